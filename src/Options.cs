/*
 * A fixed-size mode dialog: Classic closes it with DialogResult.No, Timed with DialogResult.OK,
 * and Classic comes first in tab order.
 */
using System.Windows.Forms;

namespace Bejeweled
{
    /// <summary>
    /// The mode dialog: Timed returns OK, Classic returns No.
    /// </summary>
    public class Options : Form
    {
        private Label label1;
        private Button bTimed;
        private Button bClassic;

        public Options()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.bTimed = new System.Windows.Forms.Button();
            this.bClassic = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(236, 20);
            this.label1.Text = "Choose the game mode:";
            // 
            // bClassic
            // 
            this.bClassic.DialogResult = System.Windows.Forms.DialogResult.No;
            this.bClassic.Location = new System.Drawing.Point(12, 40);
            this.bClassic.Name = "bClassic";
            this.bClassic.Size = new System.Drawing.Size(110, 30);
            this.bClassic.TabIndex = 0;
            this.bClassic.Text = "Classic";
            // 
            // bTimed
            // 
            this.bTimed.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bTimed.Location = new System.Drawing.Point(138, 40);
            this.bTimed.Name = "bTimed";
            this.bTimed.Size = new System.Drawing.Size(110, 30);
            this.bTimed.TabIndex = 1;
            this.bTimed.Text = "Timed";
            // 
            // Options
            // 
            this.ClientSize = new System.Drawing.Size(260, 82);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bClassic);
            this.Controls.Add(this.bTimed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.Text = "New game";
            this.ResumeLayout(false);
        }
    }
}
