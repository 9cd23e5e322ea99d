/*
 * Acts as an invisible host for the program: it starts minimized, borderless and out of the
 * taskbar, prepares folders and files on load, and then opens a Form1 window whose kind comes from
 * the stored Type setting. On load, Init01 reads sound file names from stopwatch312.ini in the
 * current directory into the settings. Init02 then creates the c:\stopwatch312 folders and copies
 * the ini and .wav files there, and Init03 bumps the run counter in stopwatch312.txt and reads the
 * language from it. The order matters because Init01 only parses the ini while the sounds folder
 * is still absent, and Init02 creates that folder. Form1 reports back through a delegate to close
 * the host or to switch to another window type, and on closing, old files in the configured folder
 * are deleted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.IO;
using System.Xml.Xsl;
using Zeit03.Properties;
using System.Globalization;

namespace Zeit03
{
    /// <summary>
    /// The form never shows controls of its own; designer code sets its client area to 120 by 42,
    /// and Load shrinks it further to 50 by 50.
    /// </summary>
    public class Form0 : Form
    {
        /// <summary>
        /// The Form1 window opened last; it is replaced each time ShowForm creates a new one.
        /// </summary>
        private Form1 form1;
        private string message = "";
        private string dir;
        private string dirx;
        private string[] s1;
        /// <summary>
        /// Window kind to show: values below 3 open a Form1, other values open nothing.
        /// </summary>
        private int type;
        /// <summary>
        /// The last type that was actually opened as a window.
        /// </summary>
        private int lastType;
        /// <summary>
        /// 0 when the version file's language line reads DE, 1 for any other code.
        /// </summary>
        private int language;
        private bool init;
        private int number;
        /// <summary>
        /// Written as the second line of stopwatch312.txt and compared with it on each start; a
        /// mismatch makes Init03 return true.
        /// </summary>
        private string versionNumber = "version  1.4.0.0";
        /// <summary>
        /// Count of usable ini entries seen by Init01, including those past the 20 that fit in s1.
        /// </summary>
        private int nn;
        /// <summary>
        /// Program start counter kept in stopwatch312.txt, raised by one on each Init03 pass
        /// through an existing file.
        /// </summary>
        private int run;
        private CultureInfo ci;
        private string logfile;
        private string version;
        private string release;
        private StreamWriter swLog;
        private System.ComponentModel.IContainer components;

        public Form0()
        {
            InitializeComponent();
        }
        public Form0(int l)
        {
            // Form0_Load replaces this with the Language setting, so the passed value only holds
            // until the form loads.
            this.language = l;
            InitializeComponent();
        }
        // load and exit
        private void Form0_Load(object sender, EventArgs e)
        {
            this.type = Properties.Settings.Default.Type;
            this.init = Properties.Settings.Default.Init;
            this.language = Properties.Settings.Default.Language;
            version = Zeit03.Properties.Settings.Default.Version;
            release = Zeit03.Properties.Settings.Default.Release;
            this.Size = new Size(50, 50);
            // Records the starting type as the last one shown before any switch happens.
            this.lastType = this.type;
            Init();
            // Init03 may have replaced the language from the version file, so the possibly changed
            // value is written back into the settings object; no Save follows in this method.
            Properties.Settings.Default.Language = this.language;
            // If the stored type is 3 or more, no window opens and only this hidden form remains.
            ShowForm(this.type);
        }
        // functions
        private void ShowForm(int type)
        {
            if (type<3)
            {
                form1 = new Form1(type);
                // Subscribing before Show lets Form1 send its close and switch requests back into
                // EventForms.
                form1.delegateForms += new Form1.DelegateForms(EventForms);
                form1.Show();
            }
        }
        /// <summary>
        /// Handles Form1's requests: item 1 closes this host form, and item 2 switches to the
        /// window type in value; other item codes are ignored. Example: item 2 with value 1 closes
        /// the current window and opens Form1(1), while item 2 with value 5 closes it and opens
        /// nothing.
        /// </summary>
        private void EventForms(object sender, int item, int value)
        {
            if (item == 1)
            {
                this.Close();
            }
            if (item == 2)
            {
                this.type = value;
                if (form1 != null)
                {
                    // The old window is closed before a new one is created, so the previous window
                    // does not stay open beside the new one.
                    form1.Close();
                }
                if ((this.type<3))
                {
                    this.lastType = this.type;
                    ShowForm(this.type);
                }
            }
        }
        /// <summary>
        /// Deletes files in the folder named by the Folder setting when their creation time lies
        /// more than Delete whole days back. Example: with Delete 7, a file created 7 days and 20
        /// hours ago has ts.Days 7 and stays, while one created 8 days ago is removed.
        /// </summary>
        private void Form0_FormClosing(object sender, FormClosingEventArgs e)
        {
            string[] fileNames;
            string fileName;
            string folder = Zeit03.Properties.Settings.Default.Folder;
            int days = Zeit03.Properties.Settings.Default.Delete;

            if (Directory.Exists(folder))
            {
                fileNames = Directory.GetFiles(folder);
                int count = fileNames.Length;
                DateTime dtNow = DateTime.Now;
                for (int i = 0; i < count; i++)
                {
                    fileName = fileNames[i];
                    DateTime dtCreation = File.GetCreationTime(fileName);
                    TimeSpan ts = dtNow - dtCreation;
                    // stopwatch312.txt in that folder is kept; the full path from GetFiles is
                    // compared case-sensitively with the setting plus the file name.
                    if (string.Compare(fileName, folder + "\\stopwatch312.txt") != 0)
                    {
                        if (ts.Days > days)
                        {
                            // A file that cannot be deleted, for example one still in use, is left
                            // in place and the loop continues.
                            try
                            {
                                File.Delete(fileName);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        private void SoundNames()
        {
	        string mg = "";
            mg = mg + "\n01  " + Properties.Settings.Default.Sound01;
            mg = mg + "\n02  " + Properties.Settings.Default.Sound02;
            mg = mg + "\n03  " + Properties.Settings.Default.Sound03;
            mg = mg + "\n04  " + Properties.Settings.Default.Sound04;
            mg = mg + "\n05  " + Properties.Settings.Default.Sound05;
            mg = mg + "\n06  " + Properties.Settings.Default.Sound06;
            mg = mg + "\n07  " + Properties.Settings.Default.Sound07;
            mg = mg + "\n08  " + Properties.Settings.Default.Sound08;
            mg = mg + "\n09  " + Properties.Settings.Default.Sound09;
            mg = mg + "\n10  " + Properties.Settings.Default.Sound10;
			mg = mg + "\n";
        }
        // initialization
        private void Init()
        {
            // Init01 has to run before Init02 creates the sounds folder, because once that folder
            // exists Init01 no longer reads the ini into the settings.
            this.Init01();
            this.Init02();
            this.Init03();
        }
        /// <summary>
        /// Reads sound entries from stopwatch312.ini in the current directory into the Sound01 to
        /// Sound10 settings and returns whether it parsed them. A usable line has a two-character
        /// number, one separator and a file name, and may end in a slash comment.
        /// </summary>
        private bool Init01()
        {
	        bool ok01 = true;
			int cmpZero = 0;
			int cmpComment = 0;
			int slashIndex = 0;
			string s = "";
			string m = "";

            string dir01 = System.Environment.CurrentDirectory;
            string fili = Path.Combine(dir01, "stopwatch312.ini");
            string filx = "c:\\stopwatch312\\stopwatch312.txt";
            string dirz = "c:\\stopwatch312\\sounds";
            string fileName = "";
            nn = 0;

            if (File.Exists(filx))
            {
                ok01 = false;
            }
            else
            {
                ok01 = true;
            }

            // This test overwrites the result of the file test above, so ok01 is true exactly when
            // c:\stopwatch312\sounds does not exist yet.
            if (Directory.Exists(dirz))
            {
                ok01 = false;
            }
            else
            {
                ok01 = true;
            }
            m = m + "dirs            " + dir01;
            m = m + "\nfili               " + fili + "    " + File.Exists(fili).ToString();
            m = m + "\nfilx              " + filx + "    " + File.Exists(filx).ToString();
            m = m + "\ndirz            " + dirz + "    " + Directory.Exists(dirz).ToString();
            m = m + "\nfirst             " + ok01.ToString();
            m = m + "\n";
            if (ok01)
            {
                s1 = new string[20];
                if (File.Exists(fili))
                {
                    FileStream aFile = new FileStream(fili, FileMode.Open,
                        FileAccess.Read);
                    StreamReader sr = new StreamReader(aFile);


                    while (sr.Peek() != -1)
                    {
                        s = sr.ReadLine();
                        // Lines shorter than six characters are ignored; below, lines starting
                        // with 00 or // are ignored as well.
                        if (s.Length >= 6)
                        {
                            try
                            {
                                string z = s.Substring(0, 2);
                                cmpZero = String.Compare(z, "00");
                                cmpComment = String.Compare(z, "//");
                            }
                            catch
                            {
                                m = m + "\n" + s + "   " + s.Length.ToString() + "   ERROR";
                            }
                            if (cmpZero != 0 && cmpComment != 0)
                            {
                                if (s.Length > 5)
                                {
                                    // Drops the number and the separator. Example: "01 beep.wav
                                    // // short" becomes "beep.wav   // short".
                                    fileName = s.Substring(3);
                                }
                                // A slash after the first character starts a comment: the name is
                                // cut there and all spaces are removed, so the example ends as
                                // "beep.wav". Without a slash, the spaces stay.
                                slashIndex = fileName.IndexOf('/');
                                if (slashIndex > 0)
                                {
                                    fileName = fileName.Substring(0, slashIndex);
                                    fileName = fileName.Replace(" ", "");
                                }
                                // s1 has room for 20 names and names beyond are skipped. Only
                                // the first 10 go into the settings, and unfilled slots stay null.
                                if (nn < s1.Length)
                                {
                                    s1[nn] = fileName;
                                    m = m + "\n" + nn.ToString().PadLeft(2, '0') + " " + s1[nn]
                                        + "    " + File.Exists(fileName).ToString();
                                }
                                // Counts every usable entry, even those that no longer fit into
                                // s1.
                                nn++;
                            }
                        }
                    }
                    aFile.Close();
                    sr.Close();
                    m = m + "\nnn           " + nn.ToString();
                    // assign sounds
                    Properties.Settings.Default.Sound01 = s1[0];
                    Properties.Settings.Default.Sound02 = s1[1];
                    Properties.Settings.Default.Sound03 = s1[2];
                    Properties.Settings.Default.Sound04 = s1[3];
                    Properties.Settings.Default.Sound05 = s1[4];
                    Properties.Settings.Default.Sound06 = s1[5];
                    Properties.Settings.Default.Sound07 = s1[6];
                    Properties.Settings.Default.Sound08 = s1[7];
                    Properties.Settings.Default.Sound09 = s1[8];
                    Properties.Settings.Default.Sound10 = s1[9];
                    // Persists the ten names, so later starts still have them after the parsing
                    // above stops running once the sounds folder exists.
                    Properties.Settings.Default.Save();
                }
            }
            return ok01;
        }
        /// <summary>
        /// Makes sure c:\stopwatch312, its sounds subfolder and stopwatch312.txt exist. It then
        /// copies the ini and up to 30 .wav files from the current directory into them, overwriting
        /// earlier copies.
        /// </summary>
        private void Init02()
        {
            string m = "";
            string filx = "c:\\stopwatch312\\stopwatch312.txt";
            string dirs = "c:\\stopwatch312";
            string dirz = "c:\\stopwatch312\\sounds";
            string dirc = System.Environment.CurrentDirectory;
            string fili = Path.Combine(dirc, "stopwatch312.ini");
            int n = 0;
            m = m + "dirc         " + dirc + "    " +
                "\ndirs         " + dirs + "    " + Directory.Exists(dirs).ToString()
                + "\nfilx           " + filx + "    " + File.Exists(filx).ToString()
                + "\nfili            " + fili + "    " + File.Exists(fili).ToString()
                + "\ndirz         " + dirz + "    " + Directory.Exists(dirz).ToString();

            if (!Directory.Exists(dirs))
            {
                Directory.CreateDirectory(dirs);
                m = m + "\ndirs         " + dirs + "    created";
            }
            if (!Directory.Exists(dirz))
            {
                Directory.CreateDirectory(dirz);
                m = m + "\ndirz         " + dirz + "    created";
            }
            if (!File.Exists(filx))
            {
                // File.Create returns an open stream; closing it at once leaves an empty file for
                // Init03 to fill.
                File.Create(filx).Close();
                m = m + "\nfilx         " + filx + "    created";
            }
            if (File.Exists(fili))
            {
                File.Copy(fili, dirs + "\\stopwatch312.ini", true);
                m = m + "\nfili            " + fili + "    copied";
            }
            string[] fileNames = Directory.GetFiles(dirc);

            m = m + "\n";
            int count = fileNames.Length;
            for (int i = 0; i < count; i++)
            {
                string fileName = fileNames[i];
                int length = fileName.Length;
                // The test looks at the last three characters in lower case, so BEEP.WAV matches
                // as well.
                if (String.Compare(fileName.Substring(length - 3).ToLower(), "wav") == 0)
                {
                    // Only the first 30 matches are copied; n keeps counting past that.
                    if (n < 30)
                    {
                        string shortName = Path.GetFileName(fileName);
                        string copyName = dirz + "\\" + shortName;
                        File.Copy(fileName, copyName, true);
                        m = m + "\n" + (n + 1).ToString().PadLeft(2, '0') + "  " + shortName;
                    }
                    n++;
                }
            }

        }
        /// <summary>
        /// Maintains c:\stopwatch312\stopwatch312.txt, a four-line file holding the file name, the
        /// version string, a six-digit run counter and the language line. Returns true when the
        /// file had to be created, when its version line differs from versionNumber, or when
        /// reading failed.
        /// </summary>
        private bool Init03()
        {
            // dload and set parameters

            bool ok;
            string m = "";
            string path = "c:\\stopwatch312\\stopwatch312.txt";
            bool b = File.Exists(path);
            m = "path               " + path + "   " + b.ToString();

            // Reached through Init, the file normally exists already because Init02 creates it
            // empty. An empty file goes through the else branch, reads nothing and is rewritten
            // with run 000001 and language DE.
            if (!b)               // no file existing
            {
                ok = true;        // new file will be set up
                m = m + "\nfirst                " + ok.ToString();
                string[] array = new string[10];
                array[0] = "stopwatch312.txt";       // file name
                array[1] = this.versionNumber;       // version
                array[2] = "run       000000";       // program starts
                array[3] = "language      DE";       // language DE/EN
                FileStream aFile = new FileStream(path, FileMode.Create);
                StreamWriter sw = new StreamWriter(aFile);
                sw.WriteLine(array[0]);
                sw.WriteLine(array[1]);
                sw.WriteLine(array[2]);
                sw.WriteLine(array[3]);
                sw.Close();
                aFile.Close();
                m = m + "\n\n--> application initialized";
            }
            else            // file existing
            {
                ok = false;            // file exists
                m = m + "\nfirst                 " + ok.ToString();
                // Defaults for any line the file does not supply.
                string[] array = new string[10];
                array[0] = "stopwatch312.txt";       // file name
                array[1] = this.versionNumber;       // version
                array[2] = "run       000000";       // program starts
                array[3] = "language      DE";       // language DE/EN
                ci = CultureInfo.CurrentCulture;
                // read file
                FileStream aFile = new FileStream(path, FileMode.Open,
                        FileAccess.Read);
                StreamReader sr = new StreamReader(aFile);
                string s;
                int cmp;
                int n = 0;
                try
                {
                    while (sr.Peek() != -1)
                    {
                        s = sr.ReadLine();
                        if (n == 1)
                        {
                            cmp = String.Compare(s, this.versionNumber);
                            if (cmp != 0)
                            {
                                ok = true;
                            }
                            else
                            {
                                ok = false;
                            }
                            m = m + "\nFile                " + s;
                            m = m + "\nSource          " + this.versionNumber;
                            m = m + "\ncmp                " + cmp.ToString();
                            m = m + "\nfirst                 " + ok.ToString();
                        }
                        if (n == 2)
                        {
                            // The counter starts at column 10, after "run" and seven spaces; for
                            // "run       000041" the value is 41.
                            string value = s.Substring(10);
                            this.run = Int32.Parse(value);

                        }
                        if (n == 3)
                        {
                            // The language code starts at column 14, after "language" and six
                            // spaces; DE gives 0, and any other text gives 1.
                            string value = s.Substring(14);
                            cmp = String.Compare(value, "DE");
                            if (cmp == 0)
                            {
                                this.language = 0;
                            }
                            else
                            {
                                this.language = 1;
                            }
                            // The line is kept as read, so a code other than DE is written back
                            // unchanged.
                            array[3] = s;
                        }
                        n++;
                    }
                }
                catch 
                {
                    // A run line that is too short or not numeric, or a short language line,
                    // throws. Reading stops at that line, so later lines are not applied and run
                    // keeps its earlier value, but the file is still rewritten below.
                    ok = true;
                }
                sr.Close();
                aFile.Close();

                // Example: 41 read from the file is written back as 000042. The stream below opens
                // with Truncate, so the old contents are replaced by the four lines written next.
                this.run = run + 1;

                // update file
                aFile = new FileStream(path, FileMode.Truncate,
                    FileAccess.Write);
                StreamWriter sw = new StreamWriter(aFile);
                // The name and version lines are written from the default array, so the file ends
                // up holding the current versionNumber. The run count and language come from the
                // file.
                sw.WriteLine(array[0]);
                sw.WriteLine(array[1]);
                // PadLeft keeps at least six digits so the column-10 parsing still lines up;
                // counts above 999999 simply grow longer and still parse.
                s = "run       " + run.ToString().PadLeft(6, '0');
                sw.WriteLine(s);
                sw.WriteLine(array[3]);
                sw.Close();
                aFile.Close();
                m = m + "\nrun                 " + run.ToString();
                m = m + "\nlanguage       " + language.ToString();
                m = m + "\nci                    " + ci;
            }
            return ok;
        }
        // dispose
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form0));
            this.SuspendLayout();
            // 
            // Form0
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(120, 42);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form0";
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form0_FormClosing);
            this.Load += new System.EventHandler(this.Form0_Load);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
