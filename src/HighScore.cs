/*
 * Shows a borderless high-score board for one of two game modes, and can submit a new score. The
 * constructor downloads the board as newline-separated "points name" records through FetchPage and
 * parses them into scores. OnPaint then draws the mode's background with one row per entry. When
 * m_save is set, a name box is shown; clicking OK sends that name with the text stored by Set_Up,
 * then closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Net.Cache;
using System.Xml.Serialization;
using System.Linq;

namespace Bejeweled
{
    public class HighScore : Form
    {
        /// <summary>
        /// Layout in pixels: MOVEY is the row spacing, POZ_X the left edge of names and the name
        /// box, and POZ_YC and POZ_YT the first row's y for normal and time mode. For example, row
        /// 2 in normal mode is at 90 + 2 * 36 = 162.
        /// </summary>
        public const int MOVEY = 36;
        public const int POZ_X = 62;
        public const int POZ_YC = 90;
        public const int POZ_YT = 85;
        private IContainer components;
        private ButtonPanel buttonPanel1;
        private TextBox tbName;
        public List<Score> scores;
       public Bitmap m_tloc = new Bitmap(Bejeweled.Properties.Resources.hi_scores_classic);
       public Bitmap m_tlot = new Bitmap(Bejeweled.Properties.Resources.hi_scores_time_attack);
       public bool m_save;
       public GameType game_type;
       public GameState game_state;
       public string m_name;
       public string m_points;
       /// <summary>
       /// Records are split on newlines, then each record is split on its first space only, so
       /// names containing spaces stay whole.
       /// </summary>
       char[] m_separator = new char[] { '\n' };
       char[] m_separator2 = new char[] { ' ' };
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The two background bitmaps come from field initializers and are released only on the
            // disposing path.
            if (disposing)
            {
                m_tloc.Dispose();
                m_tlot.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbName = new System.Windows.Forms.TextBox();
            this.buttonPanel1 = new Bejeweled.ButtonPanel();
            this.SuspendLayout();
            // 
            // tbName
            // 
            this.tbName.BackColor = System.Drawing.Color.Purple;
            this.tbName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbName.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.tbName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(214)))), ((int)(((byte)(227)))));
            this.tbName.Location = new System.Drawing.Point(POZ_X, 48);
            this.tbName.Name = "tbName";
            this.tbName.Size = new System.Drawing.Size(188, 14);
            this.tbName.TabIndex = 1;
            // 
            // buttonPanel1
            // 
            this.buttonPanel1.BackColor = System.Drawing.Color.Transparent;
            this.buttonPanel1.BackgroundImage = Bejeweled.Properties.Resources.ok;
            this.buttonPanel1.Location = new System.Drawing.Point(284, 39);
            this.buttonPanel1.Name = "buttonPanel1";
            this.buttonPanel1.Size = new System.Drawing.Size(29, 31);
            this.buttonPanel1.TabIndex = 0;
            this.buttonPanel1.Click += new System.EventHandler(this.buttonPanel1_Click);
            // 
            // HighScore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 508);
            this.Controls.Add(this.tbName);
            this.Controls.Add(this.buttonPanel1);
            this.Name = "HighScore";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "HighScore";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public HighScore(bool _save, GameType _game_type, GameState _game_state)
        {
            InitializeComponent();
            // With user painting and AllPaintingInWmPaint, OnPaint draws the whole surface,
            // background included.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();
            // The client size follows the classic background, and it is used for both modes.
            this.ClientSize = new System.Drawing.Size(m_tloc.Width, m_tloc.Height);
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = Color.FromArgb(11, 65, 103);
            // Pixels matching the back colour become see-through, which gives the borderless
            // window the shape of its bitmap.
            this.TransparencyKey = this.BackColor;
            tbName.Select();
            m_save = _save;
            game_type = _game_type;
            game_state = _game_state;

            // The y values 42 and 47 line up the box with the "Name" label that OnPaint draws for
            // each mode.
            if (game_type==GameType.time)
            {
                tbName.Location = new Point(POZ_X, 42);
            }
            else
            {
                tbName.Location = new Point(POZ_X, 47);
            }

            this.ActiveControl = tbName;
            scores = new List<Score>();
            this.Dock = DockStyle.Fill;
            string response = string.Empty;
            // The g query value picks the board, and buttonPanel1_Click uses the same value when
            // submitting.
            if (game_type == GameType.normal)
            {
                response = HighScore.FetchPage("http://scores.example/free/games/get.php?g=2", 10000);
            }
            else
            {
                response = HighScore.FetchPage("http://scores.example/free/games/get.php?g=3", 10000);
            }
            // FetchPage returns null on any failure, so the list stays empty and only the
            // background and name box are drawn.
            if (!String.IsNullOrEmpty(response))
            {
                string[] records =response.Split(m_separator,StringSplitOptions.RemoveEmptyEntries);
                foreach (string record in records)
                {
                    Score sc = new Score();
                    // "1500 Jane Doe" splits into "1500" and "Jane Doe". Records with no space, or
                    // whose first field is not an integer, are skipped, which keeps
                    // Convert.ToInt32 in OnPaint from throwing.
                    string[] s1 = record.Split(m_separator2, 2);
                    int value;
                    if (s1.Length < 2 || !int.TryParse(s1[0], out value))
                    {
                        continue;
                    }
                    sc.points = s1[0];
                    sc.name = s1[1];
                    scores.Add(sc);
                }
            }
        }
        protected override void WndProc(ref Message m)
        {
            // This is WM_NCHITTEST. Reporting a client-area hit (1) as a caption hit (2) lets the
            // user drag the borderless window by its body, except while the game is paused.
            if (m.Msg == 0x0084)
            {
                base.WndProc(ref m);
                if (game_state != GameState.pause)
                {
                    if (m.Result == (IntPtr)0x01)
                    {
                        m.Result = (IntPtr)0x02;
                    }
                }

            }
            else
            {
                base.WndProc(ref m);
            }

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (game_type == GameType.normal)
            {
                e.Graphics.DrawImageUnscaled(m_tloc, 0, 0);              
            }
            else
            {
                e.Graphics.DrawImageUnscaled(m_tlot, 0, 0);  
            }
            Color kol = Color.FromArgb(196, 214, 227);
            if (m_save)
            {
                using (SolidBrush br = new SolidBrush(kol))
                {
                    using (Font fo = new Font("Times New Roman", 8f, FontStyle.Italic))
                    {
                        if (game_type == GameType.time)
                        {
                            e.Graphics.DrawString("Name", fo, br, 15, 42);
                        }
                        else
                        {
                            e.Graphics.DrawString("Name", fo, br, 15, 47);
                        }
                    }
                }
            }
            else
            {
                // Without saving there is no name to enter, so the box is hidden and no label is
                // drawn.
                tbName.Visible = false;
            }

            for (int i = 0; i < scores.Count; i++)
            {
                using (SolidBrush br = new SolidBrush(kol))
                {
                    using (Font fo = new Font("Times New Roman", 12f, FontStyle.Italic))
                    {
                        // Points are right-aligned to x = 305 at 14 px per digit; "1500" gives 56,
                        // so drawing starts at 249. Their y sits 4 px below the name row: 93 + 1
                        // against 90 in normal mode.
                        int pos = scores[i].points.Length * 14;
                        if (game_type == GameType.normal)
                        {
                            e.Graphics.DrawString(scores[i].name, fo, br, POZ_X, POZ_YC + i * MOVEY);
                            Form1.PointsDraw(e.Graphics, Convert.ToInt32(scores[i].points),305 - pos, 93 + (i * MOVEY + 1));
                        }
                        else
                        {
                            e.Graphics.DrawString(scores[i].name, fo, br, POZ_X, POZ_YT + i * MOVEY);
                            Form1.PointsDraw(e.Graphics, Convert.ToInt32(scores[i].points), 305 - pos, 88 + (i * MOVEY + 1));
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Performs an HTTP GET with the given timeout in milliseconds and returns the whole body
        /// as a string. Any exception is printed to the console and turns into null, so callers
        /// treat null as "no data".
        /// </summary>
        public static string FetchPage(string pURL, int pTimeout)
        {
            HttpWebResponse objGETResp = null;
            try
            {
                Stream objStream = null;
                HttpWebRequest objGETReq;
                objGETReq = (HttpWebRequest)WebRequest.Create(pURL);
                // Bypassing the cache makes every call reach the server, so a just-submitted score
                // appears the next time the board is fetched.
                objGETReq.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                objGETReq.Timeout = pTimeout;
                objGETResp = (HttpWebResponse)objGETReq.GetResponse();
                objStream = objGETResp.GetResponseStream();
                StreamReader objSR = new StreamReader(objStream);
                string sPageResponse = objSR.ReadToEnd();
                objStream.Close();
                objGETResp.Close();
                objSR.Close();
                objSR.Dispose();
                objStream.Dispose();
                return sPageResponse;
            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex.Message);
                return null;
            }
            finally
            {
                // Closing the response also closes its stream, so a failed read frees the connection.
                if (objGETResp != null)
                    objGETResp.Close();
            }
        }

        /// <summary>
        /// Stores the score as text; buttonPanel1_Click puts it into the submit request, so it is
        /// called before OK is clicked.
        /// </summary>
        public void Set_Up(int _points)
        {
            m_points = _points.ToString();
        }

        private void buttonPanel1_Click(object sender, EventArgs e)
        {
            // Only a non-empty name is sent, and it is URL-escaped so spaces or '&' cannot break
            // the query. The reply is ignored and exceptions are swallowed, so a network failure
            // still lets the form close.
            if (m_save)
            {
                try
                {
                if (tbName.Text != "")
                {
                    m_name = this.tbName.Text;
                    string data;
                    if (game_type == GameType.normal)
                    {
                        data= "http://scores.example/free/games/set.php?n={0}&s={1}&g=2";
                    }
                    else
                    {
                        data = "http://scores.example/free/games/set.php?n={0}&s={1}&g=3";
                    }
                    string url = string.Format(data, Uri.EscapeDataString(m_name), m_points);
                    FetchPage(url, 10000);
                }
                }
                catch
                {
                }
            }
            // The form closes whether or not anything was submitted.
            Close();
            this.Dispose(true);
        }
    }
}
