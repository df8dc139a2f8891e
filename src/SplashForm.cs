/*
 * Shows a fixed-size, shaped splash screen while BitmapWork.Work runs on a background worker,
 * drawing a progress bar from the reported percentage. When the work finishes, the splash hides
 * and an Options dialog chooses the game mode. It then creates Program.MainForm and drives that
 * form's frame loop itself until the main form is destroyed, then closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bejeweled
{
    public class SplashForm : Form
    {
        private System.ComponentModel.IContainer components;
        private BackgroundWorker backgroundWorker1;
        private ButtonPanel lstripe;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.lstripe = new Bejeweled.ButtonPanel();
            this.SuspendLayout();
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // lstripe
            // 
            this.lstripe.BackColor = System.Drawing.Color.Transparent;
            this.lstripe.Location = new System.Drawing.Point(37, 38);
            this.lstripe.Name = "lstripe";
            this.lstripe.Size = new System.Drawing.Size(160, 76);
            this.lstripe.TabIndex = 1;
            this.lstripe.Paint += new System.Windows.Forms.PaintEventHandler(this.lstripe_Paint);
            // 
            // SplashForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(234, 152);
            this.Controls.Add(this.lstripe);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashForm";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.SplashForm_Shown);
            this.ResumeLayout(false);

        }

        public Bitmap m_tlo = new Bitmap(Bejeweled.Properties.Resources.loading_tlo);
        public Bitmap m_pasek = new Bitmap(Bejeweled.Properties.Resources.paseczek);
        public Bitmap m_ramka = new Bitmap(Bejeweled.Properties.Resources.loading_ramka);
        public Bitmap m_blysk = new Bitmap(Bejeweled.Properties.Resources.blysk_loading);
        private int postep;

        public SplashForm()
        {
            InitializeComponent();
            // Equal minimum and maximum sizes lock the window to the background bitmap's size.
            this.ClientSize = new System.Drawing.Size(m_tlo.Width, m_tlo.Height);
            this.MinimumSize = this.ClientSize;
            this.MaximumSize = this.ClientSize;
            this.BackColor = Color.FromArgb(11, 65, 103);
            this.TransparencyKey = this.BackColor;
        }

        private void SplashForm_Shown(object sender, EventArgs e)
        {
            // Starting the work on Shown lets the splash appear before loading begins.
            this.backgroundWorker1.RunWorkerAsync();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BitmapWork.Work(backgroundWorker1);
            
        }

        void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This runs on the thread that started the worker, so lstripe can be invalidated
            // without Invoke.
            postep = e.ProgressPercentage;
            lstripe.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawImageUnscaled(m_tlo, 0, 0);
        }

        void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Hide();
            Options o = new Options();
            o.StartPosition = FormStartPosition.CenterScreen;
            // OK selects time mode; any other result, including closing the dialog, selects normal
            // mode.
            if (o.ShowDialog()==DialogResult.OK)
            {
                Program.MainForm = new Form1(GameType.time);
            }
            else
            {
                Program.MainForm = new Form1(GameType.normal);
            }
            Program.MainForm.Show();
            // Each pass calls UpdateFrame, then DoEvents to pump messages, so this handler does
            // not return until the main form is destroyed.
            while (Program.MainForm.Created)
            {
                Program.MainForm.UpdateFrame();
                Application.DoEvents();
            }
            this.Close();
        }

        private void lstripe_Paint(object sender, PaintEventArgs e)
        {
            // The percentage maps to a bar width of 0 to 139 px; 50 gives 69. The glint's x is pos
            // + 38 minus 1.5 glint widths, so it follows the bar's right end. It is drawn last,
            // above the bar and frame.
            int pos = (int)((postep / 100f) * 139f);
            int blys = pos + 38 - m_blysk.Width -m_blysk.Width/2;
            e.Graphics.DrawImage(m_pasek, 11, 38, pos, 27);
            e.Graphics.DrawImageUnscaled(m_ramka, 0, 0);
            e.Graphics.DrawImage(m_blysk, blys, 13, m_blysk.Width, m_blysk.Height);
        }

        private delegate DialogResult voidd();
    }
}
