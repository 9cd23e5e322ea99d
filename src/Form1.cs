/*
 * Runs one timer window whose mode is fixed by the constructor's type: the stopwatch counts up,
 * while the countdown and interval count down from the seconds in numericUpDown1. Time is kept as
 * the banked value elapsed plus, while running, the span since start; Elapsed() adds these and
 * ShowTime() turns the result into the label text. The constructor, the tick, reset and a value
 * change all refresh the label through ShowTime(). The tick ends a countdown through the
 * start/stop handler, begins the next interval round and plays the picked sound. Picking another
 * type or closing raises delegateForms at most once, guarded by done.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace Zeit03
{
    /// <summary>
    /// Timer window: type 0 stopwatch, type 1 countdown, type 2 interval. It asks Form0 by
    /// delegateForms to quit (item 1) or to switch to another type (item 2, value = type).
    /// </summary>
    public class Form1 : Form
    {
        public delegate void DelegateForms(object sender, int item, int value);
        public event DelegateForms delegateForms;

        /// <summary>
        /// Index into the type name arrays and comboBoxType; 0 counts up, 1 and 2 count down from
        /// numericUpDown1.
        /// </summary>
        private int type;
        private bool running;
        /// <summary>
        /// Set before each raise of delegateForms, so a switch followed by the window closing
        /// raises only the switch.
        /// </summary>
        private bool done;
        /// <summary>
        /// Moment the current run began; only meaningful while running is true.
        /// </summary>
        private DateTime start;
        /// <summary>
        /// Time banked by earlier runs; it is current only while stopped, so read the time through
        /// Elapsed().
        /// </summary>
        private TimeSpan elapsed;
        /// <summary>
        /// Points at textDE or textEN: index 0 start, 1 stop, 2 reset, 3 exit.
        /// </summary>
        private string[] text;
        private string[] textDE = { "Start", "Stopp", "Reset", "Ende" };
        private string[] textEN = { "Start", "Stop", "Reset", "Exit" };
        private string[] typeDE = { "Stoppuhr", "Countdown", "Intervall" };
        private string[] typeEN = { "Stopwatch", "Countdown", "Interval" };
        /// <summary>
        /// Prefix that PlaySound joins to the picked sound name.
        /// </summary>
        private string sounds = "c:\\stopwatch312\\sounds\\";
        private Label labelTime;
        private Button buttonStart;
        private Button buttonReset;
        private Button buttonExit;
        private NumericUpDown numericUpDown1;
        private ComboBox comboBoxSound;
        private ComboBox comboBoxType;
        private Timer timer1;
        private System.ComponentModel.IContainer components;

        public Form1(int type)
        {
            this.type = type;
            InitializeComponent();
            string[] types;
            // Language 0 selects German and any other value selects English.
            if (Properties.Settings.Default.Language == 0)
            {
                text = textDE;
                types = typeDE;
            }
            else
            {
                text = textEN;
                types = typeEN;
            }
            this.Text = types[type];
            buttonStart.Text = text[0];
            buttonReset.Text = text[2];
            buttonExit.Text = text[3];
            comboBoxType.Items.AddRange(types);
            // This raises comboBoxType_SelectedIndexChanged, but the index equals type, so nothing
            // is sent.
            comboBoxType.SelectedIndex = type;
            // The stopwatch has no target time, so the seconds box is hidden.
            numericUpDown1.Visible = type > 0;
            string[] names = { Properties.Settings.Default.Sound01, Properties.Settings.Default.Sound02,
                Properties.Settings.Default.Sound03, Properties.Settings.Default.Sound04,
                Properties.Settings.Default.Sound05, Properties.Settings.Default.Sound06,
                Properties.Settings.Default.Sound07, Properties.Settings.Default.Sound08,
                Properties.Settings.Default.Sound09, Properties.Settings.Default.Sound10 };
            // Empty slots are skipped, so list positions need not match slot numbers; with only
            // Sound03 set, it becomes item 0.
            foreach (string name in names)
            {
                if (!String.IsNullOrEmpty(name))
                {
                    comboBoxSound.Items.Add(name);
                }
            }
            // With no sounds, nothing is selected and comboBoxSound.Text stays empty.
            if (comboBoxSound.Items.Count > 0)
            {
                comboBoxSound.SelectedIndex = 0;
            }
            // Shows the starting value, for example 00:00:00.0 for the stopwatch and 00:01:00.0
            // for a 60-second countdown.
            ShowTime();
        }
        // events
        private void buttonStart_Click(object sender, EventArgs e)
        {
            if (running)
            {
                // Bank the run before clearing running, because Elapsed() adds Now minus start
                // only while running.
                elapsed = Elapsed();
                running = false;
                timer1.Stop();
                buttonStart.Text = text[0];
            }
            else
            {
                // elapsed is kept, so starting again continues from the stopped value.
                start = DateTime.Now;
                running = true;
                timer1.Start();
                buttonStart.Text = text[1];
            }
        }
        private void buttonReset_Click(object sender, EventArgs e)
        {
            elapsed = TimeSpan.Zero;
            // Reset does not stop a running timer; counting restarts from now.
            start = DateTime.Now;
            ShowTime();
        }
        private void buttonExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            ShowTime();
        }
        private void comboBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Another type asks Form0 for a new window; the close that follows raises nothing.
            if (comboBoxType.SelectedIndex != type && !done)
            {
                done = true;
                delegateForms(this, 2, comboBoxType.SelectedIndex);
            }
        }
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!done)
            {
                done = true;
                delegateForms(this, 1, 0);
            }
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Read on every tick, so changing the seconds while running moves the target.
            TimeSpan total = TimeSpan.FromSeconds((double)numericUpDown1.Value);
            // At zero the countdown stops and the interval starts its next round.
            if (type > 0 && Elapsed() >= total)
            {
                if (type == 1)
                {
                    // While running, this stops the timer and banks the overshoot; elapsed is then
                    // clamped so the label shows zero. With 1 s and a tick at 1.08 s, 1.08 is
                    // replaced by 1.
                    buttonStart_Click(this, e);
                    elapsed = total;
                }
                else
                {
                    // The interval drops the overshoot and starts the next round at once, while
                    // the timer keeps running.
                    elapsed = TimeSpan.Zero;
                    start = DateTime.Now;
                }
                PlaySound();
            }
            ShowTime();
        }
        // functions
        private TimeSpan Elapsed()
        {
            if (running)
            {
                return elapsed + (DateTime.Now - start);
            }
            return elapsed;
        }
        private void ShowTime()
        {
            TimeSpan ts = Elapsed();
            if (type > 0)
            {
                // Remaining time: with 60 s and 12.34 s elapsed this gives 47.66 s, shown as
                // 00:00:47.6.
                ts = TimeSpan.FromSeconds((double)numericUpDown1.Value) - ts;
            }
            // Hours come from TotalHours, so the maximum of 86400 s shows as 24:00:00.0; the last
            // digit is truncated tenths, so 470 ms gives 4.
            labelTime.Text = String.Format("{0:00}:{1:00}:{2:00}.{3}", (int)ts.TotalHours,
                ts.Minutes, ts.Seconds, ts.Milliseconds / 100);
        }
        private void PlaySound()
        {
            try
            {
                // A sound file that is missing or cannot be played is skipped.
                SoundPlayer player = new SoundPlayer(sounds + comboBoxSound.Text);
                // Play returns without waiting for the sound to finish, so the tick is not held
                // up.
                player.Play();
            }
            catch { }
        }
        // dispose
        protected override void Dispose(bool disposing)
        {
            // components owns timer1, so disposing it stops and releases the timer.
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
            this.components = new System.ComponentModel.Container();
            this.labelTime = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.comboBoxSound = new System.Windows.Forms.ComboBox();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTime
            // 
            this.labelTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
            this.labelTime.Location = new System.Drawing.Point(12, 9);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new System.Drawing.Size(180, 35);
            this.labelTime.TabIndex = 0;
            this.labelTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(12, 50);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 1;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonReset
            // 
            this.buttonReset.Location = new System.Drawing.Point(93, 50);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new System.Drawing.Size(75, 23);
            this.buttonReset.TabIndex = 2;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonExit
            // 
            this.buttonExit.Location = new System.Drawing.Point(174, 50);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(75, 23);
            this.buttonExit.TabIndex = 3;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(198, 17);
            this.numericUpDown1.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.numericUpDown1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(51, 20);
            this.numericUpDown1.TabIndex = 4;
            this.numericUpDown1.Value = new decimal(new int[] { 60, 0, 0, 0 });
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // comboBoxSound
            // 
            this.comboBoxSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSound.Location = new System.Drawing.Point(12, 79);
            this.comboBoxSound.Name = "comboBoxSound";
            this.comboBoxSound.Size = new System.Drawing.Size(156, 21);
            this.comboBoxSound.TabIndex = 5;
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.Location = new System.Drawing.Point(174, 79);
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.Size = new System.Drawing.Size(75, 21);
            this.comboBoxType.TabIndex = 6;
            this.comboBoxType.SelectedIndexChanged += new System.EventHandler(this.comboBoxType_SelectedIndexChanged);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(261, 112);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.comboBoxSound);
            this.Controls.Add(this.comboBoxType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
