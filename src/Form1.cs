/*
 * Runs the main game window: it sizes itself to a fixed background bitmap, hosts the board panel
 * (myPanel1) and several image panels that act as buttons and gauges, and sets up sound through
 * DirectSound. The board panel's stage object holds the shared game state: game type, game state,
 * points, bonus points, level and the countdown m_czasGry. In time mode a single static Timer
 * lowers m_czasGry once per second, while UpdateFrame moves the game to the next level when the
 * countdown reaches m_time. Button handlers pause and resume that timer around modal dialogs, and
 * they rebuild it when a new game starts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Bejeweled
{
    public class Form1 : Form
    {
        /// <summary>
        /// Signature of getTimer, which is handed to the stage as GetTimeGame so that the stage can
        /// reach the countdown timer.
        /// </summary>
        public delegate Timer GetTimerDelegate();
        /// <summary>
        /// Static, so every Form1 instance shares one timer; startujTimer replaces it with a new
        /// Timer each time it is called.
        /// </summary>
        public static Timer timer;
        /// <summary>
        /// Makes timer_Tick set the end-of-game state, stop the timer and dispose it once, even if
        /// another tick arrives.
        /// </summary>
        private bool was_game_over;

        private IContainer components;
        private ToolStripMenuItem gameToolStripMenuItem;
        private ToolStripMenuItem newGameToolStripMenuItem;
        private MyPanel myPanel1;
        private ButtonPanel buttonPanel1;
        private ButtonPanel buttonPanel2;
        private ButtonPanel buttonPanel3;
        private ButtonPanel buttonPanel5;
        private ButtonPanel buttonPanel6;
        private ButtonPanel buttonPanel7;
        private ButtonPanel buttonPanel8;
        private PanelSound panelSound1;
        private ToolTip toolTip1;
        private ButtonPanel buttonPanel4;

        // metoda zwracająca zegarek !!
        public Timer getTimer()
        {
            return timer;
        }

        // TIMER !!! sekundy do końca poziomu
        public float m_time = Stage.MAX_TIME;

        /// <summary>
        /// InitializeComponent must run first, because every line after it uses myPanel1,
        /// panelSound1 or buttonPanel4.
        /// </summary>
        public Form1(GameType TimeMode )
        {
           
            InitializeComponent();

            myPanel1.stage.gameType = TimeMode;
            if (TimeMode == GameType.time)
                startujTimer();
            // With UserPaint and AllPaintingInWmPaint, the window draws everything in OnPaint and
            // does not erase the background separately.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            this.UpdateStyles();

            // The client size comes from the 586x498 background bitmap and is fixed by making the
            // minimum and maximum sizes equal; this replaces the 618x518 set in
            // InitializeComponent.
            ClientSize = new Size(m_forma_tlo.Width, m_forma_tlo.Height);
            MinimumSize = ClientSize;
            MaximumSize = ClientSize;

            FormBorderStyle = FormBorderStyle.None;

            myPanel1.stage.DrawSound = new Stage.DrawSoundDelegate(this.panelSound1.Set_Up);
            myPanel1.stage.GetTimeGame = new GetTimerDelegate( this.getTimer );
            
            // The back colour is also used as TransparencyKey, so pixels of exactly that colour
            // show through; this replaces the Fuchsia key set in InitializeComponent.
            this.BackColor = Color.FromArgb(11, 65, 103);
            this.TransparencyKey = this.BackColor;

            // inicjujemy muzykę :D
            try
            {
                // Any exception while creating or configuring the DirectSound device leaves
                // stage.dSound null.
                myPanel1.stage.dSound = new Microsoft.DirectX.DirectSound.Device();
                myPanel1.stage.dSound.SetCooperativeLevel(this.Handle, Microsoft.DirectX.DirectSound.CooperativeLevel.Priority);
                myPanel1.stage.bufD = new Microsoft.DirectX.DirectSound.BufferDescription();
                myPanel1.stage.bufD.Control3D = false;
                myPanel1.stage.bufD.ControlEffects = false;
            }
             
            catch
            {
                myPanel1.stage.dSound = null;
            }


            // After each move the time bar is repainted, because a move can change the values it
            // shows.
            myPanel1.stage.OnMoveMade += new EventHandler(stage_OnMoveMade);

            if (TimeMode == GameType.time)
                buttonPanel4.Visible = true;
            else
                buttonPanel4.Visible = false;
        }


        private void stage_OnMoveMade(object sender, EventArgs e)
        {
            buttonPanel4.Invalidate();
        }

        protected override void WndProc(ref Message m)
        {
            // 0x84 is WM_NCHITTEST. When the default handler answers HTCLIENT (1), the result
            // becomes HTCAPTION (2), so the borderless window can be dragged from any point of its
            // client area.
            if (m.Msg == 0x84)
            {
                base.WndProc(ref m);
                if ((int)m.Result == 0x1)
                    m.Result = (IntPtr)0x2;
            }
            else
                base.WndProc(ref m);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.Style ^= 0x00010000; // Toggle WS_MAXIMIZEBOX 
                cp.Style |= 0x00020000; // Add WS_MINIMIZEBOX 
                cp.Style |= 0x00080000; // Add WS_SYSMENU 
                return cp;
            }
        }

        private void bEndGame_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void Application_Idle(object sender, EventArgs e)
        {
            buttonPanel7.Invalidate();
            buttonPanel8.Invalidate();
        }
        /// <summary>
        /// Each frame the board advances and the score and bonus panels repaint. In time mode the
        /// level ends when m_czasGry reaches m_time, which starts at Stage.MAX_TIME.
        /// </summary>
        public void UpdateFrame()
        {
            myPanel1.UpdateFrame();
            buttonPanel7.Invalidate();
            buttonPanel8.Invalidate();

            if (myPanel1.stage.gameType == GameType.time)
            {
                // TIMER
                Console.WriteLine("{0}", myPanel1.stage.m_czasGry);
                // The next_level check keeps the level-up block from running again on later frames
                // while the state stays next_level.
                if( myPanel1.stage.m_czasGry >= m_time &&
                    myPanel1.stage.gameState != GameState.next_level)
                {
                    myPanel1.stage.playSoundFromResource(SoundType.next_levels);
                    myPanel1.stage.gameState = GameState.next_level;
                    myPanel1.stage.m_level_number++;

                    // Every cell is first filled with an empty jewel at its own coordinates, and
                    // CompleteJewels then refills the board, so no jewels from the finished level
                    // remain.
                    for (int i = 0; i < Stage.WIDTH; i++)
                        for (int j = 0; j < Stage.HEIGHT; j++)
                        {
                            Jewel emptyJ = new Jewel();
                            emptyJ.type = JewelType.empty;
                            emptyJ.SetCoords(i, j);
                            myPanel1.stage.jewels[i, j] = emptyJ;
                        }


                     myPanel1.stage.CompleteJewels( ref myPanel1.stage.jewels);
                    myPanel1.stage.m_czasGry = Stage.MAX_TIME / 2;
                    // The tick interval shrinks with each level only while it is above 100 ms. For
                    // example, m_level_number 3 after the increment gives 1000 - 300 = 700 ms per
                    // tick.
                    if (timer.Interval > 100)
                        timer.Interval = 1000 - myPanel1.stage.m_level_number * 100;

                }
            }

        }

        /// <summary>
        /// Starts the countdown at half of Stage.MAX_TIME, so the time bar begins half full. It
        /// then creates, subscribes and starts a fresh 1-second timer in the static field.
        /// </summary>
        private void startujTimer()
        {
            myPanel1.stage.m_czasGry = Stage.MAX_TIME / 2;
            was_game_over = false;
            timer = new Timer();
            timer.Interval = 1000;
            timer.Tick += new System.EventHandler(this.timer_Tick);
            timer.Start();
            Console.WriteLine("Start Timera");
        }

        /// <summary>
        /// Each tick takes one unit from m_czasGry; once it is at or below zero, the game moves to
        /// end_gamet a single time.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            myPanel1.stage.m_czasGry--;

            if (myPanel1.stage.m_czasGry <= 0
                && !was_game_over) 
            {
                myPanel1.stage.gameState = GameState.end_gamet;
                timer.Stop();
                timer.Dispose();
                was_game_over = true;
            }

            buttonPanel4.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImageUnscaled(m_forma_tlo, 0, 0);
        }
        private void buttonPanel1_MouseClick(object sender, MouseEventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Releases the sound buffer description, the device and every cached buffer. The empty
        /// catch swallows any exception, such as the one raised when dSound stayed null, and
        /// disposal stops at the first failing call.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // czyszczenie zasobów :D
            try
            {
            myPanel1.stage.bufD.Dispose();
            myPanel1.stage.dSound.Dispose();

            foreach (Microsoft.DirectX.DirectSound.Buffer buff in myPanel1.stage.m_cache.Values)
                buff.Dispose();
            }

            catch 
            { }



        }

        // Nowa gra
        private void buttonPanel6_Click(object sender, EventArgs e)
        {
            // zanim rozpoczniemy nową grę to zapytamy się czy w tym poziomie czasowym 
            // jesteśmy w highScores
            if ( myPanel1.stage.gameState != GameState.game_over)
            {
                // In time mode the running timer is stopped and disposed before the high-score
                // check, so it cannot tick during the dialogs; startujTimer builds a new one if
                // time mode is chosen again.
                if (myPanel1.stage.gameType == GameType.time)
                {
                    timer.Stop();
                    timer.Dispose();
                }
                // DrawPoints is pointed at hs_check.Set_Up before stage.Points() runs, so that
                // delegate is in place for the call.
                HighScore hs_check = new HighScore(true,
                    myPanel1.stage.gameType,
                    myPanel1.stage.gameState
                    );
                // metoda pobierająca punkty do okienka
                myPanel1.stage.DrawPoints = new Stage.DrawPointsDelegate(hs_check.Set_Up);
                myPanel1.stage.Points();
                hs_check.StartPosition = FormStartPosition.CenterParent;
                hs_check.ShowDialog();
            }

            Options op_dialog = new Options();
            op_dialog.StartPosition = FormStartPosition.CenterParent;

            // OK in the options dialog selects time mode and starts a new countdown; any other
            // result selects normal mode and hides the time bar.
            if (op_dialog.ShowDialog() == DialogResult.OK)
            {
                myPanel1.stage.gameType = GameType.time;

                buttonPanel4.Visible = true;
                startujTimer();
            }
             
            else
            {
                myPanel1.stage.gameType = GameType.normal;
                buttonPanel4.Visible = false;
            }

            buttonPanel4.Invalidate();

            // The board is reset only after the mode is chosen, and the state becomes play only
            // after that reset.
            myPanel1.NewGame();
            myPanel1.stage.gameState = GameState.play;
        }

        /// <summary>
        /// These bitmaps are loaded once for the type. Only the background is scaled to 586x498,
        /// and its size sets the window size.
        /// </summary>
        private static Bitmap m_forma_tlo = new Bitmap(Bejeweled.Properties.Resources.Tlo, 586, 498);
        private static Bitmap m_stripe = new Bitmap(Bejeweled.Properties.Resources.bonus_pasek);
        private static Bitmap m_koncowka = new Bitmap(Bejeweled.Properties.Resources.koncoofka);
        private static Bitmap m_blysk = new Bitmap(Bejeweled.Properties.Resources.blysk);

        private static Bitmap m_time_stripe = new Bitmap(Bejeweled.Properties.Resources.belka);
        private static Bitmap m_timer_pause = new Bitmap(Bejeweled.Properties.Resources.tarcza_pause);
        private static Bitmap m_timer_play = new Bitmap(Bejeweled.Properties.Resources.tarcza_play);
        private static Bitmap m_timer_blysk = new Bitmap(Bejeweled.Properties.Resources.blysk_time);
        private static Bitmap m_timer_pasek = new Bitmap(Bejeweled.Properties.Resources.pasek_time);

        /// <summary>
        /// Draws _points as digit bitmaps placed left to right, each after the previous one's
        /// width. For example, 305 draws m_digits[3] at _x, m_digits[0] at _x plus that width, then
        /// m_digits[5] after both.
        /// </summary>
        public static void PointsDraw(Graphics g, int _points, int _x, int _y)
        {
            Bitmap bmp = null;

            int offset = 0;
            string txt = _points.ToString();
            foreach (char c in txt)
            {
                switch (c)
                {
                    case '0':
                        bmp = BitmapWork.m_digits[0];
                        break;

                    case '1':
                        bmp = BitmapWork.m_digits[1];
                        break;

                    case '2':
                        bmp = BitmapWork.m_digits[2];
                        break;

                    case '3':
                        bmp = BitmapWork.m_digits[3];
                        break;

                    case '4':
                        bmp = BitmapWork.m_digits[4];
                        break;

                    case '5':
                        bmp = BitmapWork.m_digits[5];
                        break;

                    case '6':
                        bmp = BitmapWork.m_digits[6];
                        break;

                    case '7':
                        bmp = BitmapWork.m_digits[7];
                        break;

                    case '8':
                        bmp = BitmapWork.m_digits[8];
                        break;

                    case '9':
                        bmp = BitmapWork.m_digits[9];
                        break;
                }

                g.DrawImageUnscaled(bmp, _x + offset, _y);
                offset += bmp.Width;
            }
        }
        private void buttonPanel7_Paint(object sender, PaintEventArgs e)
        {
            //  rysuj punkty :)
            PointsDraw(e.Graphics, this.myPanel1.stage.m_points, 0, 0);
        }

        // Zasilanie PASKA
        private void buttonPanel8_Paint(object sender, PaintEventArgs e)
        {

            // obliczamy długość paska
            DrawStripe(e.Graphics);
        }

        /// <summary>
        /// The bar starts at x = 40 and has a length of (_width / wsp) * m_bpoints; the flash image
        /// is centred on the bar's end by subtracting half its width. For example, with m_bpoints
        /// at half of wsp, the bar covers half of _width.
        /// </summary>
        public void DrawStripe(Graphics g)
        {
            int _bonus = myPanel1.stage.m_bpoints;
            int ratio = myPanel1.stage.m_bonusRatio;
            int r;
            // Normal and time modes use different bonus bases, so the same m_bpoints fills the bar
            // to different lengths.
            if (myPanel1.stage.gameType == GameType.normal)
                r = Stage.BONUS_POINTSN;
            else
                r = Stage.BONUS_POINTST;


            // szerokość paska do rysowania
            float _width = buttonPanel8.Width - 40
                - m_blysk.Width / 2;
            // ratio * r / 2 is integer arithmetic before the float conversion. In normal mode with
            // m_bonusRatio 2, wsp = 800 + 800 = 1600, so the bar is full at m_bpoints 1600.
            float wsp = r + ratio * r / 2;
            // wyliczamy wspólczynnik
            float x = ((_width) / wsp) * _bonus
                - m_blysk.Width / 2;

            // rysowanie paska
            g.DrawImage(m_stripe, 40, 5, ((_width) / wsp) * _bonus, m_stripe.Height);

            // rysowanie błysku
            g.DrawImage(m_blysk, 40 + x, -2, m_blysk.Width, m_blysk.Height);

            // The end-cap image is drawn last, so it sits on top of the left end of the bar.
            g.DrawImageUnscaled(m_koncowka, 0, 0);


        }

        // pokaż info o programie
        private void buttonPanel3_Click(object sender, EventArgs e)
        {
            AboutForm aboutform = new AboutForm();
            aboutform.StartPosition = FormStartPosition.CenterParent;
            aboutform.ShowDialog();

        }

        /// <summary>
        /// The hint button works only while the game is in play and no animation is running.
        /// </summary>
        private void buttonPanel5_Click(object sender, EventArgs e)
        {

            // sprawdzenie czy gra jest w stanie PLAY oraz jesli nie ma animacji
            if (myPanel1.stage.gameState == GameState.play
                && !myPanel1.stage.IsAnimation()
               )
            {
                // The board is scanned row by row. For each cell, Where_Bonus is tried with the
                // right neighbour and then the lower neighbour, each pair in both orders, and
                // after that the cell is checked for a bomb bonus. The first match marks one jewel
                // with m_hint.
                bool flaga = false;
                // czy podpowiedz juz nie została wykonana
                if (!flaga)
                {
                    // szukamy podpowiedzi
                    for (int y = 0; y < Stage.HEIGHT; y++)
                    {
                        for (int x = 0; x < Stage.WIDTH; x++)
                        {

                            // sprawdzamy w prawo
                            if (x + 1 < Stage.WIDTH && !flaga)
                            {
                                if (myPanel1.stage.Where_Bonus(x, y, x + 1, y))
                                {
                                    myPanel1.stage.jewels[x + 1, y].m_hint = true;
                                    flaga = true;

                                    Console.WriteLine("{0},{1}", x + 1, y);
                                    
                                    // These breaks leave only the inner x loop; the flaga check
                                    // after it ends the outer y loop.
                                    break;
                                }
                                if (myPanel1.stage.Where_Bonus(x + 1, y, x, y))
                                {
                                    myPanel1.stage.jewels[x, y].m_hint = true;
                                    flaga = true;

                                    Console.WriteLine("{0},{1}", x, y);
                                    break;
                                }
                            }

                            // sprawdzamy w dół
                            if (y + 1 < Stage.HEIGHT && !flaga)
                            {
                                if (myPanel1.stage.Where_Bonus(x, y, x, y + 1))
                                {
                                    myPanel1.stage.jewels[x, y + 1].m_hint = true;
                                    flaga = true;
                                    Console.WriteLine("{0},{1}", x, y + 1);
                                    break;
                                }
                                if (myPanel1.stage.Where_Bonus(x, y + 1, x, y))
                                {
                                    myPanel1.stage.jewels[x, y].m_hint = true;
                                    flaga = true;
                                    Console.WriteLine("{0},{1}", x, y);
                                    break;
                                }
                            }
                            // sprawdzamy czy nie ma bomby :)

                            if (myPanel1.stage.jewels[x, y].GetType() == typeof(BonusJ)
                                && (myPanel1.stage.jewels[x, y] as BonusJ).bonusType == BonusType.bomb)
                            {
                                myPanel1.stage.jewels[x, y].m_hint = true;
                                flaga = true;
                                Console.WriteLine("{0},{1}", x, y);
                                break;
                            }


                        }
                        if (flaga)
                            break;
                    }

                    // dźwięk podpowiedzi :P
                    myPanel1.stage.playSoundFromResource(SoundType.hint);
                    // The cost is charged whether or not a hint was found. If either total is
                    // below 100, both are set to zero: for example, points 250 and bonus 60 both
                    // become 0.
                    if (myPanel1.stage.m_points >= 100
                        && myPanel1.stage.m_bpoints >= 100)
                    {
                        myPanel1.stage.m_points -= 100;
                        myPanel1.stage.m_bpoints -= 100;
                    }
                    else
                    {
                        myPanel1.stage.m_points = 0;
                        myPanel1.stage.m_bpoints = 0;
                    }

                    // In time mode a hint also takes 5 from the countdown, with a floor of zero.
                    if (myPanel1.stage.gameType == GameType.time)
                    {
                        // czasowy poziom obniżenie wskaźnika czasu o 5 sekund
                        if (myPanel1.stage.m_czasGry >= 5)
                            myPanel1.stage.m_czasGry -= 5;
                        else
                            myPanel1.stage.m_czasGry = 0;
                    }



                }
            }
        }

        private void panelSound1_Click(object sender, EventArgs e)
        {
            myPanel1.stage.ToggleSound();
        }

        // pokaż highscores
        private void buttonPanel2_Click(object sender, EventArgs e)
        {
            // After game over the high scores are shown without touching the timer.
            if (myPanel1.stage.gameState == GameState.game_over)
            {
                HighScore _hs = new HighScore(false,
                    myPanel1.stage.gameType,
                    myPanel1.stage.gameState);
                _hs.StartPosition = FormStartPosition.CenterParent;
                _hs.ShowDialog();

            }
            else
            {

                // In time mode the game is paused and the timer stopped while the modal dialog is
                // open; when it closes, the timer restarts and the state is set to play.
                if (myPanel1.stage.gameType == GameType.time
                    && myPanel1.stage.gameState != GameState.game_over)
                {
                    myPanel1.stage.gameState = GameState.pause;
                    timer.Stop();
                }
                HighScore hs = new HighScore(false,
                    myPanel1.stage.gameType,
                    myPanel1.stage.gameState);
                hs.StartPosition = FormStartPosition.CenterParent;
                hs.ShowDialog();

                // zegarek
                if (myPanel1.stage.gameType == GameType.time)
                {
                    timer.Start();
                    myPanel1.stage.gameState = GameState.play;
                }
            }

        }

        // !!!!!  BELKA CZASU !!
        private void buttonPanel4_Paint(object sender, PaintEventArgs e)
        {
            // The fill height is the share of Stage.MAX_TIME still left, scaled to the bar image
            // height minus 20. For example, at half of MAX_TIME it fills half of that height.
            float jednostka =  myPanel1.stage.m_czasGry / (float)Stage.MAX_TIME;
            float hight = jednostka * (m_time_stripe.Height - 20);
            e.Graphics.DrawImageUnscaled(m_time_stripe, 11, 15);
            
            e.Graphics.DrawImage(m_timer_pasek, 11, 35,
                m_timer_pasek.Width, hight);

            // The top icon shows play while paused and pause otherwise, so it shows the action a
            // click will take.
            if( myPanel1.stage.gameState == GameState.pause)
                e.Graphics.DrawImageUnscaled(m_timer_play, 0, 0);
            else
                e.Graphics.DrawImageUnscaled(m_timer_pause, 0, 0);
        }

        // MOUSE CLICK !!!!!!!!
        private void buttonPanel4_MouseClick(object sender, MouseEventArgs e)
        {
            // Only clicks in the top 40 pixels of the bar toggle between pause and play; after
            // game over such clicks only repaint the bar.
            Panel panel = (Panel)sender;

            Rectangle r = new Rectangle(0, 0, panel.Width, 40);
            if (r.Contains(e.X, e.Y))
            {
                if (myPanel1.stage.gameState != GameState.game_over)
                {
                    if (myPanel1.stage.gameState != GameState.pause)
                    {
                        myPanel1.stage.gameState = GameState.pause;
                        timer.Stop();
                    }
                    else
                    {
                        myPanel1.stage.gameState = GameState.play;
                        timer.Start();
                    }
                }
                buttonPanel4.Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child panels, tooltips and click and paint handlers. The constructor later
        /// replaces the client size and transparency key set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.gameToolStripMenuItem = new ToolStripMenuItem();
            this.newGameToolStripMenuItem = new ToolStripMenuItem();
            this.toolTip1 = new ToolTip(this.components);
            this.panelSound1 = new PanelSound();
            this.buttonPanel6 = new ButtonPanel();
            this.buttonPanel5 = new ButtonPanel();
            this.buttonPanel2 = new ButtonPanel();
            this.buttonPanel3 = new ButtonPanel();
            this.buttonPanel1 = new ButtonPanel();
            this.buttonPanel4 = new ButtonPanel();
            this.buttonPanel8 = new ButtonPanel();
            this.buttonPanel7 = new ButtonPanel();
            this.myPanel1 = new MyPanel();
            this.SuspendLayout();
            // 
            // gameToolStripMenuItem
            // 
            this.gameToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.newGameToolStripMenuItem});
            this.gameToolStripMenuItem.Name = "gameToolStripMenuItem";
            this.gameToolStripMenuItem.Size = new Size(46, 20);
            this.gameToolStripMenuItem.Text = "Game";
            // 
            // newGameToolStripMenuItem
            // 
            this.newGameToolStripMenuItem.Name = "newGameToolStripMenuItem";
            this.newGameToolStripMenuItem.Size = new Size(136, 22);
            this.newGameToolStripMenuItem.Text = "New Game";
            // 
            // panelSound1
            // 
            this.panelSound1.BackColor = Color.Transparent;
            this.panelSound1.Location = new Point(486, 275);
            this.panelSound1.Name = "panelSound1";
            this.panelSound1.Size = new Size(41, 41);
            this.panelSound1.TabIndex = 17;
            this.toolTip1.SetToolTip(this.panelSound1, "Turn sounds on/off");
            this.panelSound1.Click += new EventHandler(this.panelSound1_Click);
            // 
            // buttonPanel6
            // 
            this.buttonPanel6.BackColor = Color.Transparent;
            this.buttonPanel6.BackgroundImage = Bejeweled.Properties.Resources._new;
            this.buttonPanel6.Location = new Point(90, 464);
            this.buttonPanel6.Name = "buttonPanel6";
            this.buttonPanel6.Size = new Size(117, 35);
            this.buttonPanel6.TabIndex = 14;
            this.toolTip1.SetToolTip(this.buttonPanel6, "Start new game");
            this.buttonPanel6.Click += new EventHandler(this.buttonPanel6_Click);
            // 
            // buttonPanel5
            // 
            this.buttonPanel5.BackColor = Color.Transparent;
            this.buttonPanel5.BackgroundImage = Bejeweled.Properties.Resources.hint;
            this.buttonPanel5.Location = new Point(497, 350);
            this.buttonPanel5.Name = "buttonPanel5";
            this.buttonPanel5.Size = new Size(61, 61);
            this.buttonPanel5.TabIndex = 13;
            this.toolTip1.SetToolTip(this.buttonPanel5, "Show available move. This cost 100 points.");
            this.buttonPanel5.Click += new EventHandler(this.buttonPanel5_Click);
            // 
            // buttonPanel2
            // 
            this.buttonPanel2.BackColor = Color.Transparent;
            this.buttonPanel2.BackgroundImage = Bejeweled.Properties.Resources.high_scores;
            this.buttonPanel2.Location = new Point(486, 232);
            this.buttonPanel2.Name = "buttonPanel2";
            this.buttonPanel2.Size = new Size(41, 41);
            this.buttonPanel2.TabIndex = 10;
            this.toolTip1.SetToolTip(this.buttonPanel2, "Show highscores");
            this.buttonPanel2.Click += new EventHandler(this.buttonPanel2_Click);
            // 
            // buttonPanel3
            // 
            this.buttonPanel3.BackColor = Color.Transparent;
            this.buttonPanel3.BackgroundImage = Bejeweled.Properties.Resources.about;
            this.buttonPanel3.Location = new Point(486, 189);
            this.buttonPanel3.Name = "buttonPanel3";
            this.buttonPanel3.Size = new Size(41, 41);
            this.buttonPanel3.TabIndex = 11;
            this.toolTip1.SetToolTip(this.buttonPanel3, "About");
            this.buttonPanel3.Click += new EventHandler(this.buttonPanel3_Click);
            // 
            // buttonPanel1
            // 
            this.buttonPanel1.BackColor = Color.Transparent;
            this.buttonPanel1.BackgroundImage = ((Image)(resources.GetObject("buttonPanel1.BackgroundImage")));
            this.buttonPanel1.Location = new Point(486, 146);
            this.buttonPanel1.Name = "buttonPanel1";
            this.buttonPanel1.Size = new Size(41, 41);
            this.buttonPanel1.TabIndex = 9;
            this.toolTip1.SetToolTip(this.buttonPanel1, "Close game");
            this.buttonPanel1.MouseClick += new MouseEventHandler(this.buttonPanel1_MouseClick);
            // 
            // buttonPanel4
            // 
            this.buttonPanel4.BackColor = Color.Transparent;
            this.buttonPanel4.Location = new Point(25, 83);
            this.buttonPanel4.Name = "buttonPanel4";
            this.buttonPanel4.Size = new Size(41, 320);
            this.buttonPanel4.TabIndex = 18;
            this.buttonPanel4.Paint += new PaintEventHandler(this.buttonPanel4_Paint);
            this.buttonPanel4.MouseClick += new MouseEventHandler(this.buttonPanel4_MouseClick);
            // 
            // buttonPanel8
            // 
            this.buttonPanel8.BackColor = Color.Transparent;
            this.buttonPanel8.Location = new Point(79, 416);
            this.buttonPanel8.Name = "buttonPanel8";
            this.buttonPanel8.Size = new Size(362, 41);
            this.buttonPanel8.TabIndex = 16;
            this.buttonPanel8.Paint += new PaintEventHandler(this.buttonPanel8_Paint);
            // 
            // buttonPanel7
            // 
            this.buttonPanel7.BackColor = Color.Transparent;
            this.buttonPanel7.Location = new Point(310, 472);
            this.buttonPanel7.Name = "buttonPanel7";
            this.buttonPanel7.Size = new Size(180, 36);
            this.buttonPanel7.TabIndex = 15;
            this.buttonPanel7.Paint += new PaintEventHandler(this.buttonPanel7_Paint);
            // 
            // myPanel1
            // 
            this.myPanel1.BackColor = Color.Transparent;
            this.myPanel1.Location = new Point(103, 54);
            this.myPanel1.MaximumSize = new Size(360, 360);
            this.myPanel1.MinimumSize = new Size(360, 360);
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Size = new Size(360, 360);
            this.myPanel1.TabIndex = 5;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(618, 518);
            this.Controls.Add(this.buttonPanel4);
            this.Controls.Add(this.panelSound1);
            this.Controls.Add(this.buttonPanel8);
            this.Controls.Add(this.buttonPanel7);
            this.Controls.Add(this.buttonPanel6);
            this.Controls.Add(this.buttonPanel5);
            this.Controls.Add(this.buttonPanel2);
            this.Controls.Add(this.buttonPanel3);
            this.Controls.Add(this.buttonPanel1);
            this.Controls.Add(this.myPanel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Bejeweled";
            this.TransparencyKey = Color.Fuchsia;
            this.ResumeLayout(false);
        }
    }
}
