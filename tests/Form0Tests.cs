/*
 * Each test runs in a fresh temporary folder set as the current directory, builds Form0 as Program
 * does and then finds the Form1 it opened in Application.OpenForms. The test drives that window by
 * control name and checks captions, label text and files. Wait pumps the message loop so that
 * Windows Forms timer ticks fire inside a test. Dispose closes every open form, resets the
 * settings and returns to the original directory before deleting the temporary folder. The count
 * file and the sound folder lie outside the temporary folder.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Zeit03.Properties;

namespace Zeit03.Tests
{
    /// <summary>
    /// Starts Form0 as Program does, in an empty start folder, and works the timer window through
    /// its controls.
    /// </summary>
    public class Form0Tests : IDisposable
    {
        /// <summary>
        /// Fixed path outside the temporary folder; tests read its third line, which holds the run
        /// count.
        /// </summary>
        private const string CountFile = "c:\\stopwatch312\\stopwatch312.txt";
        private string home = Environment.CurrentDirectory;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private Form0 form0;

        public Form0Tests()
        {
            Directory.CreateDirectory(dir);
            // Files written by relative name, such as the ini and the wav files, land where Form0
            // is started.
            Environment.CurrentDirectory = dir;
        }

        public void Dispose()
        {
            // Copied first because closing a form removes it from OpenForms, which would change
            // the collection mid-loop.
            Form[] forms = new Form[Application.OpenForms.Count];
            ((ICollection)Application.OpenForms).CopyTo(forms, 0);
            foreach (Form form in forms)
            {
                form.Close();
            }
            // Undoes in-memory changes such as Settings.Default["Type"], so the next test starts
            // from the defaults.
            Settings.Default.Reset();
            Environment.CurrentDirectory = home;
            Directory.Delete(dir, true);
        }

        private Form1 Start()
        {
            form0 = new Form0();
            form0.Show();
            // Expects Form0 to have opened a Form1 by the time Show returns; otherwise this
            // returns null.
            return Timer();
        }

        private static Form1 Timer()
        {
            Form1 found = null;
            foreach (Form form in Application.OpenForms)
            {
                // The last match wins, which after a switch is the newly opened window.
                if (form is Form1) found = (Form1)form;
            }
            return found;
        }

        private static T Get<T>(Form1 form1, string name) where T : Control
        {
            // Looks up the form's direct Controls by Name; Form1 adds every control directly to
            // itself.
            return (T)form1.Controls[name];
        }

        private static bool Wait(Func<bool> done, double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // DoEvents lets pending messages, timer ticks among them, run; the final check is
            // returned so callers can assert on it, and Wait(() => false, s) is a plain pumping
            // delay.
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        [Fact]
        public void StartCountsRunsAndOpensTheWindowOfTheSettingsType()
        {
            Settings.Default["Type"] = 2;
            Form1 form1 = Start();
            // The run line is a label padded to ten characters followed by a six-digit count.
            Assert.Equal("run       000001", File.ReadAllLines(CountFile)[2]);
            Assert.Equal("Intervall", form1.Text);
            form1.Close();
            // A second start in the same folder is expected to raise the count to 2.
            Start();
            Assert.Equal("run       000002", File.ReadAllLines(CountFile)[2]);
        }

        [Fact]
        public void StopwatchRunsStopsAndResets()
        {
            Form1 form1 = Start();
            Label time = Get<Label>(form1, "labelTime");
            Get<Button>(form1, "buttonStart").PerformClick();
            Assert.True(Wait(() => time.Text != "00:00:00.0", 3));
            Get<Button>(form1, "buttonStart").PerformClick();
            string stopped = time.Text;
            // Pumps messages so a timer that was still running would have changed the label.
            Wait(() => false, 0.3);
            Assert.Equal(stopped, time.Text);
            Get<Button>(form1, "buttonReset").PerformClick();
            Assert.Equal("00:00:00.0", time.Text);
        }

        [Fact]
        public void CountdownStopsAtZeroAndIntervalStartsTheNextRound()
        {
            Settings.Default["Type"] = 1;
            Form1 form1 = Start();
            // 1 is the box minimum, giving the shortest countdown; before starting, the label
            // shows the full second.
            Get<NumericUpDown>(form1, "numericUpDown1").Value = 1;
            Assert.Equal("00:00:01.0", Get<Label>(form1, "labelTime").Text);
            Get<Button>(form1, "buttonStart").PerformClick();
            // The caption returning to Start shows that the tick took the stop path.
            Assert.True(Wait(() => Get<Button>(form1, "buttonStart").Text == "Start", 3));
            Assert.Equal("00:00:00.0", Get<Label>(form1, "labelTime").Text);

            // Switching closes this window, so the interval window has to be fetched anew.
            Get<ComboBox>(form1, "comboBoxType").SelectedIndex = 2;
            form1 = Timer();
            Get<NumericUpDown>(form1, "numericUpDown1").Value = 1;
            Get<Button>(form1, "buttonStart").PerformClick();
            // 1.5 s passes the 1 s mark; the interval keeps running and its restarted round is not
            // at zero.
            Wait(() => false, 1.5);
            Assert.Equal("Stopp", Get<Button>(form1, "buttonStart").Text);
            Assert.NotEqual("00:00:00.0", Get<Label>(form1, "labelTime").Text);
        }

        [Fact]
        public void SwitchClosesTheWindowAndOpensThePickedType()
        {
            Form1 form1 = Start();
            Get<ComboBox>(form1, "comboBoxType").SelectedIndex = 1;
            Assert.True(form1.IsDisposed);
            Assert.Equal("Countdown", Timer().Text);
            Assert.False(form0.IsDisposed);
        }

        [Fact]
        public void ExitClosesForm0AndCleansTheStorageFolder()
        {
            Form1 form1 = Start();
            string old = Path.Combine(Settings.Default.Folder, "old.txt");
            string young = Path.Combine(Settings.Default.Folder, "young.txt");
            File.WriteAllText(old, "");
            File.WriteAllText(young, "");
            // Both times are moved 9 days back, while the young file keeps the current time.
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-9));
            File.SetCreationTime(old, DateTime.Now.AddDays(-9));
            Get<Button>(form1, "buttonExit").PerformClick();
            Assert.True(form0.IsDisposed);
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(young));
        }

        [Fact]
        public void CountFileInEnglishGivesEnglishCaptions()
        {
            // Four lines whose last one asks for English; the captions are expected in English.
            File.WriteAllLines(CountFile, new string[] { "stopwatch312.txt", "version  1.4.0.0", "run       000005", "language      EN" });
            Form1 form1 = Start();
            Assert.Equal("Stopwatch", form1.Text);
            Assert.Equal("Exit", Get<Button>(form1, "buttonExit").Text);
        }

        [Fact]
        public void StartFolderSoundsAreReadAndCopied()
        {
            // A comment line, an entry with number 00, an entry with a missing file, one with a
            // trailing comment and an uppercase name; only the two entries whose files exist are
            // expected, in that order.
            File.WriteAllLines("stopwatch312.ini", new string[] { "// sounds", "00 zero.wav", "03 x", "01 beep.wav  // short", "02 ALARM.WAV" });
            File.WriteAllText("beep.wav", "");
            File.WriteAllText("ALARM.WAV", "");
            Form1 form1 = Start();
            Assert.Equal(new object[] { "beep.wav", "ALARM.WAV" }, Get<ComboBox>(form1, "comboBoxSound").Items.Cast<object>());
            Assert.True(File.Exists("c:\\stopwatch312\\sounds\\beep.wav"));
            Assert.True(File.Exists("c:\\stopwatch312\\sounds\\ALARM.WAV"));
            Assert.True(File.Exists("c:\\stopwatch312\\stopwatch312.ini"));
        }

        [Fact]
        public void IniWithMoreThanTwentySoundsStillStarts()
        {
            // 21 entries named "01 s1.wav" and onward; only ten fit the ten sound slots in
            // Settings.
            File.WriteAllLines("stopwatch312.ini", Enumerable.Range(1, 21).Select(i => i.ToString("00") + " s" + i + ".wav").ToArray());
            Form1 form1 = Start();
            Assert.Equal(10, Get<ComboBox>(form1, "comboBoxSound").Items.Count);
        }

        [Fact]
        public void RunLineThatDoesNotParseStartsTheCountAgain()
        {
            // A run line whose count is not a number is expected to restart the count at 1.
            File.WriteAllLines(CountFile, new string[] { "stopwatch312.txt", "version  1.4.0.0", "run       x" });
            Start();
            Assert.Equal("run       000001", File.ReadAllLines(CountFile)[2]);
        }
    }
}
