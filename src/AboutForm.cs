/*
 * A fixed-size About dialog; its OK button is also the accept button and closes it with
 * DialogResult.OK.
 */
using System.Windows.Forms;

namespace Bejeweled
{
    /// <summary>
    /// The about dialog.
    /// </summary>
    public class AboutForm : Form
    {
        private Label label1;
        private Button bOk;

        public AboutForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.bOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(276, 70);
            this.label1.Text = "Bejeweled\n\nSwap two neighbouring gems to line up three or more of one colour. "
                + "Classic play ends when no move is left; timed play ends when the time runs out.";
            // 
            // bOk
            // 
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOk.Location = new System.Drawing.Point(213, 90);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 26);
            this.bOk.TabIndex = 0;
            this.bOk.Text = "OK";
            // 
            // AboutForm
            // 
            this.AcceptButton = this.bOk;
            this.ClientSize = new System.Drawing.Size(300, 128);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.Text = "About";
            this.ResumeLayout(false);
        }
    }
}
