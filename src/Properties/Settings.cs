/*
 * Gives the program one shared settings object, Default, through which every value is read by name
 * from the base class indexer and cast to its declared type. The attribute value is used when
 * nothing else is stored for that name. The application-scoped values have only getters, while
 * Language and the ten sound slots are user-scoped and also have setters. Form1 reads Language and
 * the sound slots when it is built.
 */
using System.Configuration;

namespace Zeit03.Properties
{
    /// <summary>
    /// The settings that Form0 and Form1 read. The application-scoped ones are read-only and are
    /// changed in Zeit03.exe.config; the user-scoped ones are saved with Save().
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once when the type is first used; Synchronized wraps it so that every caller
        /// shares one thread-synchronized instance.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// There is no setter, but the indexer still changes the in-memory value, as the tests do
        /// before starting Form0.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int Type
        {
            get
            {
                // An unboxing cast, so the stored value must really be an int or this throws
                // InvalidCastException.
                return ((int)(this["Type"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("False")]
        public bool Init
        {
            get
            {
                return ((bool)(this["Init"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("1.4.0.0")]
        public string Version
        {
            get
            {
                return ((string)(this["Version"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("1")]
        public string Release
        {
            get
            {
                return ((string)(this["Release"]));
            }
        }

        /// <summary>
        /// Form1 builds its sound path from its own literal, not from this value.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("c:\\stopwatch312")]
        public string Folder
        {
            get
            {
                return ((string)(this["Folder"]));
            }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("7")]
        public int Delete
        {
            get
            {
                return ((int)(this["Delete"]));
            }
        }

        /// <summary>
        /// Form1 treats 0 as German and every other value as English.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Language
        {
            get
            {
                return ((int)(this["Language"]));
            }
            set
            {
                // Changes only the in-memory value; Save() writes user-scoped values to the user's
                // store.
                this["Language"] = value;
            }
        }

        /// <summary>
        /// An empty default marks an unused slot; Form1 lists only slots that are neither null nor
        /// empty.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound01
        {
            get
            {
                // A stored null comes back as null, which Form1 handles in the same way as an
                // empty string.
                return ((string)(this["Sound01"]));
            }
            set
            {
                this["Sound01"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound02
        {
            get
            {
                return ((string)(this["Sound02"]));
            }
            set
            {
                this["Sound02"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound03
        {
            get
            {
                return ((string)(this["Sound03"]));
            }
            set
            {
                this["Sound03"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound04
        {
            get
            {
                return ((string)(this["Sound04"]));
            }
            set
            {
                this["Sound04"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound05
        {
            get
            {
                return ((string)(this["Sound05"]));
            }
            set
            {
                this["Sound05"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound06
        {
            get
            {
                return ((string)(this["Sound06"]));
            }
            set
            {
                this["Sound06"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound07
        {
            get
            {
                return ((string)(this["Sound07"]));
            }
            set
            {
                this["Sound07"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound08
        {
            get
            {
                return ((string)(this["Sound08"]));
            }
            set
            {
                this["Sound08"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound09
        {
            get
            {
                return ((string)(this["Sound09"]));
            }
            set
            {
                this["Sound09"] = value;
            }
        }

        /// <summary>
        /// The last of ten slots, which caps the sound list in Form1 at ten entries.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Sound10
        {
            get
            {
                return ((string)(this["Sound10"]));
            }
            set
            {
                this["Sound10"] = value;
            }
        }
    }
}
