/*
 * Shows one tip in a fixed-size dialog whose only button, OK, is also its accept button.
 * InitializeComponent leaves the label empty, so Set_Up must run before the dialog is shown.
 * Set_Up picks the text from a TipsType, and a value that matches no case leaves the text as it
 * was.
 */
using System.Windows.Forms;

namespace Bejeweled
{
    /// <summary>
    /// A tip of classic play. OK returns DialogResult.OK and the caller stops showing that tip;
    /// closing it otherwise returns Cancel, so the tip comes again.
    /// </summary>
    public class popupForm1 : Form
    {
        private Label lTip;
        private Button bOk;

        public popupForm1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each call replaces the label text, so one instance can show another tip after a new
        /// call.
        /// </summary>
        public void Set_Up(TipsType _tip)
        {
            switch (_tip)
            {
                case TipsType.normal:
                    lTip.Text = "Pick a gem, then pick a neighbour to swap it with. A swap must line up three or more gems of one colour.";
                    break;
                case TipsType.bonus:
                    lTip.Text = "This special gem was left by a line of four. When it is in a line of three, it also clears the 3x3 square around it.";
                    break;
                case TipsType.super_bonus:
                    lTip.Text = "This bomb was left by a line of five. Swap it with a gem, and every plain gem of that colour is erased.";
                    break;
                case TipsType.inncorect_move:
                    lTip.Text = "That swap was refused: it makes no line of three. Only a swap that lines up three or more gems is taken.";
                    break;
            }
        }

        private void InitializeComponent()
        {
            this.lTip = new System.Windows.Forms.Label();
            this.bOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lTip
            // 
            this.lTip.Location = new System.Drawing.Point(12, 12);
            this.lTip.Name = "lTip";
            this.lTip.Size = new System.Drawing.Size(276, 60);
            // 
            // bOk
            // 
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOk.Location = new System.Drawing.Point(213, 80);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(75, 26);
            this.bOk.TabIndex = 0;
            this.bOk.Text = "OK";
            // 
            // popupForm1
            // 
            this.AcceptButton = this.bOk;
            this.ClientSize = new System.Drawing.Size(300, 118);
            this.Controls.Add(this.lTip);
            this.Controls.Add(this.bOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "popupForm1";
            this.ShowInTaskbar = false;
            this.Text = "Tip";
            this.ResumeLayout(false);
        }
    }
}
