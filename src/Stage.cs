using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;
using Microsoft.DirectX.DirectSound;

namespace Bejeweled
{
    /// <summary>
    /// klasa odpowiedzialna za kontrolowanie stanu gry (m.in. za zmianę lewelu i obliczanie ilości pkt )
    /// </summary>
    public class Stage
    {
        /// <summary>
        /// wysokość planszy
        /// </summary>
        public const int HEIGHT = 8;

        /// <summary>
        /// szerokość planszy
        /// </summary>
        public const int WIDTH = 8;

        /// <summary>
        /// wielkość obrazka
        /// </summary>
        public const int SIZE = 45;

        /// <summary>
        /// szybkość klejnotów (mianownik w Ruchu klejnotu)
        /// </summary>
        public const int MOVERATIO = 9;

        /// <summary>
        /// mnożnik punktów (ilość pkt zależy też od levela)
        /// </summary>
        public const int SCORE = 10;

        /// <summary>
        /// ile po punktów trzeba uzyskać aby uzyskać bonus ( nie twardy próg )
        /// </summary>
        public const int BONUS_POINTSN = 800;

        /// <summary>
        /// ile po punktów trzeba uzyskać aby uzyskać bonus + bonus_ratio*BONUS_POINTS/2 ( nie twardy próg )
        /// </summary>
        public const int BONUS_POINTST = 2000;

        /// <summary>
        /// maks czas gry
        /// </summary>
        public const int MAX_TIME = 300;
        
        /// <summary>
        /// Backing value for m_points; in this class it is written only by the m_points setter, so
        /// every score change also passes through the time step there.
        /// </summary>
        private int _points = 0;

        /// <summary>
        /// zdobyte punkty
        /// </summary>
        public int m_points
        {
            get
            {
                return _points;
            }
            // Every assignment, including each += in the scoring code, adds play time in
            // proportion to the gain.
            set
            {
                // p is the gain since the previous value; assigning a lower value gives a negative
                // p and takes time away.
                int p = value - _points;
                // Integer division by five times the level: at level 1 a gain of 10 adds 10 / 5 =
                // 2, while at level 3 the same gain adds 10 / 15 = 0, so small gains stop adding
                // time on later levels. m_level_number must stay nonzero because it divides here;
                // it starts at 1 and this class only increments it.
                m_czasGry += p / (m_level_number * 5);
                // Stored after the time step, because that step needs the old value to compute the
                // gain.
                _points = value;
            }
        }

        /// <summary>
        /// bonusowe punkty
        /// </summary>
        public int m_bpoints = 0;

        /// <summary>
        /// współrzędna x do podpowiedzi
        /// </summary>
        public int m_xHint = -1;

        /// <summary>
        /// współrzędna y do podpowiedzi
        /// </summary>
        public int m_yHint = -1;

        /// <summary>
        /// ratio bonus
        /// </summary>
        public int m_bonusRatio = 0;

        /// <summary>
        /// stan gry
        /// </summary>
        public GameState gameState;

        /// <summary>
        /// czy ruch był niepoprawny
        /// </summary>
        public bool m_incorect_move = false;

        /// <summary>
        /// rodzaj gry
        /// </summary>
        public GameType gameType;

        /// <summary>
        /// ile p(k) trzeab uzyskac by zdobyć bonus ( n. w.)
        /// </summary>
        public int m_points_to_bonust = BONUS_POINTST;
        
        /// <summary>
        /// xa and ya hold the first selected cell in grid coordinates, with -1 meaning none; Update
        /// reads them together with m_x and m_y.
        /// </summary>
        public int xa = -1;
        public int ya = -1;
        /// <summary>
        /// m_x and m_y hold the second selected cell; a swap is only tried when this cell is one
        /// step up, down, left or right of xa, ya, and all four values go back to -1 after any
        /// attempt.
        /// </summary>
        public int m_x = -1;
        public int m_y = -1;
        /// <summary>
        /// m_xBonus and m_yBonus name the cell where the next line of four or five places its bonus
        /// jewel, with -1 in both letting SearchJewels use the second cell of the line. SwichJewels
        /// sets them to the swap destination that completes a line, and SearchJewels clears them
        /// after use.
        /// </summary>
        public int m_xBonus = -1;
        public int m_yBonus = -1;
        /// <summary>
        /// numer lewelu
        /// </summary>
        public int m_level_number = 1;

        /// <summary>
        /// tablica klejnotów na planszy
        /// </summary>
        public Jewel[,] jewels = new Jewel[HEIGHT, WIDTH];

        /// <summary>
        /// czy dostaliśmy bonusy
        /// </summary>
        public bool m_bonus = false;

        /// <summary>
        /// czy koniec gry
        /// </summary>
        public bool m_ifEnd = false;

        /// <summary>
        /// lista punktow do wyswietlenia
        /// </summary>
        public List<Points> m_list_points = new List<Points>();

        /// <summary>
        /// list eksplozji do wyswietlenia
        /// </summary>
        public List<Explosion> m_explosion_list = new List<Explosion>();

        public bool ifAnimation = false;

        /// <summary>
        /// czy włączony jest dźwięk
        /// </summary>
        public bool m_sound = true;
        
        /// <summary>
        /// delegat do danki
        /// </summary>
        public DrawSoundDelegate DrawSound;
        
        /// <summary>
        /// delegat do danki
        /// </summary>
        public Form1.GetTimerDelegate GetTimeGame;
        
        /// <summary>
        /// delegat do danki
        /// </summary>
        public DrawPointsDelegate DrawPoints;
        
        /// <summary>
        /// DirectSound device used to create cached buffers; while it is null, PlayBuffer returns
        /// without playing anything.
        /// </summary>
        public Device dSound = null;
        /// <summary>
        /// Play time counter: raised by every score gain through the m_points setter, and set to
        /// MAX_TIME / 2, which is 150, when a new level starts.
        /// </summary>
        public int m_czasGry;
        /// <summary>
        /// Raised by Update right before a valid swap starts animating, with null sender and
        /// arguments; it is invoked without a null check, so a handler must be attached before the
        /// first valid swap.
        /// </summary>
        public event EventHandler OnMoveMade;
        /// <summary>
        /// Description passed to every new DirectSound buffer that PlayBuffer creates.
        /// </summary>
        public BufferDescription bufD;
        /// <summary>
        /// Buffers keyed by the first four bytes of the SHA-256 digest of a sound's bytes;
        /// PlayBuffer adds to it and reads from it while holding a lock on this dictionary.
        /// </summary>
        public Dictionary<int, Microsoft.DirectX.DirectSound.Buffer> m_cache = new Dictionary<int, Microsoft.DirectX.DirectSound.Buffer>();

        /// <summary>
        /// Flips the sound flag and reports the new value through DrawSound, which must be assigned
        /// first; turning sound off only stops new sounds from being queued, so sounds already
        /// handed to the thread pool still play.
        /// </summary>
        internal void ToggleSound()
        {
            m_sound = !m_sound;
            DrawSound(m_sound);
        }


        /// <summary>
        /// One shared generator for board colours, explosion styles and the cells the points bonus
        /// clears; because it is static, every Stage draws from the same sequence.
        /// </summary>
        public static readonly Random Rand = new Random();

        /// <summary>
        /// delegat do tesktowego wyświetlania punktów
        /// </summary>
        /// <param name="_m_points"></param>
        public delegate void DrawPointsDelegate(int _m_points);
        
        /// <summary>
        /// delegat do ikony dźwięku
        /// </summary>
        /// <param name="_m_sound"></param>
        public delegate void DrawSoundDelegate(bool _m_sound);

        /// <summary>
        /// Fills the board at once, so jewels holds a full random grid before the first Update or
        /// Draw.
        /// </summary>
        public Stage()
        {
            NewStage();
        }

        /// <summary>
        /// Gives every cell a fresh jewel at rest with a random colour, and leaves score, level and
        /// bonus state unchanged. Nothing here prevents three equal colours from lining up; such
        /// lines are found by the next search in Update like any other.
        /// </summary>
        public void NewStage()
        {
            for (int i = 0; i < WIDTH; i++)
            {
                for (int j = 0; j < HEIGHT; j++)
                {
                    jewels[i, j] = new Jewel();
                    jewels[i, j].animationState.jewelState = JewelState.normal;
                    // start holds the grid cell, while current and end hold the pixel position at
                    // SIZE pixels per cell, so cell (2, 5) sits at (90, 225); equal current and
                    // end positions mean the jewel is not moving.
                    jewels[i, j].startx = i;
                    jewels[i, j].starty = j;
                    jewels[i, j].currentx = i * SIZE;
                    jewels[i, j].currenty = j * SIZE;
                    jewels[i, j].endx = jewels[i, j].currentx;
                    jewels[i, j].endy = jewels[i, j].currenty;

                    // Next(1, 8) returns 1 to 7, one value for each colour case, so a new board
                    // never holds empty or bonus cells.
                    int type = Rand.Next(1, 8);
                    switch (type)
                    {
                        case 1: jewels[i, j].type = JewelType.green; break;
                        case 2: jewels[i, j].type = JewelType.red; break;
                        case 3: jewels[i, j].type = JewelType.gray; break;
                        case 4: jewels[i, j].type = JewelType.orange; break;
                        case 5: jewels[i, j].type = JewelType.pink; break;
                        case 6: jewels[i, j].type = JewelType.yellow; break;
                        case 7: jewels[i, j].type = JewelType.violet; break;
                    }
                }
            }
        }

        /// <summary>
        /// Columns are drawn left to right and each column from the bottom row up, so a jewel
        /// higher in a column is painted after the one below it. Score popups come next and
        /// explosions last, so both are drawn over the jewels. Null cells are skipped.
        /// </summary>
        public void Draw(Graphics g)
        {
            for (int i = 0; i < WIDTH; i++)
            {
                for (int j = HEIGHT - 1; j >= 0; j--)
                {
                    if (jewels[i, j] != null)
                    {
                        jewels[i, j].Draw(g);
                    }
                }
            }

            foreach (Points m in m_list_points)
            {
                m.Draw(g);
            }
            foreach (Explosion m in m_explosion_list)
            {
                m.Draw(g);
            }
        }

        /// <summary>
        /// Starts the swap animation of two cells without exchanging them in the array. Each jewel
        /// goes into the moving state at frame 0, with a direction and an end pixel position at the
        /// other jewel's start cell. Update moves the entries once all animation stops, using those
        /// end positions. With which set to false, only the bonus cell is chosen.
        /// </summary>
        public void SwichJewels(int xa, int ya, int x, int y, Jewel[,] _jewels, bool which)
        {
            if (which)
            {
                Jewel temp1 = _jewels[xa, ya];
                Jewel temp2 = _jewels[x, y];
                _jewels[xa, ya].animationState.jewelState = JewelState.go;
                _jewels[x, y].animationState.jewelState = JewelState.go;
                _jewels[xa, ya].number_frame = 0;
                _jewels[x, y].number_frame = 0;

                // Cells in the same row move horizontally. startx holds the grid column set by
                // NewStage or by the rebuild in Update, so swapping (2, 3) with (3, 3) sends the
                // first jewel to endx 3 * 45 = 135 and the second to 90.
                if (xa < x && ya == y)
                {
                    _jewels[xa, ya].animationState.where = Direction.right;
                    _jewels[x, y].animationState.where = Direction.left;
                    _jewels[xa, ya].endx = temp2.startx * SIZE;
                    _jewels[x, y].endx = temp1.startx * SIZE;
                }
                else if (xa > x && ya == y)
                {
                    _jewels[xa, ya].animationState.where = Direction.left;
                    _jewels[x, y].animationState.where = Direction.right;
                    _jewels[xa, ya].endx = temp2.startx * SIZE;
                    _jewels[x, y].endx = temp1.startx * SIZE;
                }
                // A vertical pair needs equal columns, so it never overlaps the horizontal cases
                // above; a diagonal pair or the same cell gets no direction and no end change.
                if (ya > y && xa == x)
                {
                    _jewels[xa, ya].animationState.where = Direction.up;
                    _jewels[x, y].animationState.where = Direction.down;
                    _jewels[xa, ya].endy = temp2.starty * SIZE;
                    _jewels[x, y].endy = temp1.starty * SIZE;
                }
                else if (ya < y && xa == x)
                {
                    _jewels[xa, ya].animationState.where = Direction.down;
                    _jewels[x, y].animationState.where = Direction.up;
                    _jewels[xa, ya].endy = temp2.starty * SIZE;
                    _jewels[x, y].endy = temp1.starty * SIZE;
                }
            }
            // Where_Bonus(a, b) is true when the jewel arriving at a completes a line there, so
            // the bonus cell becomes that destination. When both destinations complete a line, the
            // cell is reset to -1 and SearchJewels falls back to the second cell of each line.
            if (Where_Bonus(xa, ya, x, y))
            {
                m_xBonus = xa;
                m_yBonus = ya;
            }
            if (Where_Bonus(x, y, xa, ya))
            {
                m_xBonus = x;
                m_yBonus = y;
            }
            if (Where_Bonus(xa, ya, x, y) && Where_Bonus(x, y, xa, ya))
            {
                m_xBonus = -1;
                m_yBonus = -1;
            }
        }

        /// <summary>
        /// sprawdza czy są jakieś bonusy do zebrania itd
        /// </summary>
        /// <param name="_jewels"></param>
        /// <param name="IfCount"></param>
        /// <returns></returns>
        public bool SearchBonus(ref Jewel[,] _jewels, bool IfCount)
        {
            // Runs three passes over the board. First, every bomb marked moved erases all plain
            // jewels of its stored colour; then special jewels with at least two same-coloured
            // neighbours in their column go off; then those with two in their row. Returns true
            // when any pass acted. With IfCount false the board is still changed, which is why
            // CheckMove passes a clone, but explosions, sounds and the special-line scores are
            // skipped.
            bool found = false;
            int jewelsUp = 0;
            int jewelsDown = 0;

            //wybuchajacy klejnot

            for (int i = 0; i < WIDTH; i++)
            {
                for (int k = 0; k < HEIGHT; k++)
                {

                    // Exact type checks: BonusJ marks bonus jewels, and only a bomb that CheckMove
                    // has marked moved goes off in this pass.
                    if (_jewels[i, k].GetType() == typeof(BonusJ))
                    {
                        if (((BonusJ)_jewels[i, k]).bonusType == BonusType.bomb && ((BonusJ)_jewels[i, k]).moved)
                        {
                            for (int m = 0; m < WIDTH; m++)
                            {
                                for (int l = 0; l < HEIGHT; l++)
                                {
                                    // Only plain Jewel objects of the stored colour are erased;
                                    // special jewels of that colour stay.
                                    if (_jewels[m, l].GetType() == typeof(Jewel))
                                    {
                                        if (_jewels[m, l].type == ((BonusJ)_jewels[i, k]).m_jewelToErase)
                                        {
                                            Jewel emptyJ = new Jewel();
                                            emptyJ.type = JewelType.empty;
                                            emptyJ.SetCoords(m, l);
                                            _jewels[m, l] = emptyJ;
                                            // Points for each erased jewel are added whether or
                                            // not IfCount is set. In easy mode each jewel is worth
                                            // (m_bonusRatio + 1) * 5, so 5 before any bonus and 15
                                            // after two. Otherwise it is level * (SCORE + (level -
                                            // 1) * SCORE / 2): 10 at level 1 and 3 * (10 + 10) =
                                            // 60 at level 3.
                                            int addpoints = 0;
                                            if (gameType == GameType.easy)
                                            {
                                                m_points += ((m_bonusRatio + 1) * 5);
                                                m_bpoints += ((m_bonusRatio + 1) * 5);
                                                addpoints = ((m_bonusRatio + 1) * 5);
                                            }
                                            else
                                            {
                                                m_points += (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                                m_bpoints += (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                                addpoints = (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                            }
                                            Points PP = new Points();
                                            PP.points = addpoints.ToString();
                                            PP.currentx = m * SIZE;
                                            PP.currenty = l * SIZE;
                                            PP.opacity = 1;
                                            m_list_points.Add(PP);
                                        }
                                    }
                                }
                            }
                            // The bomb's own cell is emptied after the sweep, so the bomb is spent
                            // and the later passes no longer see it.
                            Jewel emptyJ1 = new Jewel();
                            emptyJ1.type = JewelType.empty;
                            emptyJ1.SetCoords(i, k);
                            _jewels[i, k] = emptyJ1;
                            if (IfCount)
                            {
                                Explosion EI = new Explosion();
                                // Next(1, 4) gives 1 to 3, one value for each explosion style.
                                int typ = Rand.Next(1, 4);
                                switch (typ)
                                {
                                    case 1: EI.explosionType = ExplosionType.one; break;
                                    case 2: EI.explosionType = ExplosionType.two; break;
                                    case 3: EI.explosionType = ExplosionType.three; break;
                                }
                                EI.m_currentx = i * SIZE;
                                EI.m_currenty = k * SIZE;
                                m_explosion_list.Add(EI);
                                playSoundFromResource(SoundType.eksplosion);
                                // The bomb itself scores once more, using the same formula as each
                                // erased jewel.
                                int addpoints = 0;
                                if (gameType == GameType.easy)
                                {
                                    addpoints = ((m_bonusRatio + 1) * 5);
                                    m_points += ((m_bonusRatio + 1) * 5);
                                    m_bpoints += ((m_bonusRatio + 1) * 5);
                                }
                                else
                                {
                                    m_points += (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                    m_bpoints += (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                    addpoints = (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                }
                                Points P = new Points();
                                P.points = addpoints.ToString();
                                P.currentx = i * SIZE;
                                P.currenty = k * SIZE;
                                P.opacity = 1;
                                m_list_points.Add(P);
                            }
                            // found records that a bomb went off, even when IfCount is false.
                            found = true;
                        }
                    }
                }
            }

            // Column pass: for each special jewel, counts the same-coloured cells directly above
            // it (jewelsUp) and below it (jewelsDown), stopping at the first different colour.
            for (int j = 0; j < WIDTH; j++)
            {
                for (int k = 0; k < HEIGHT; k++)
                {
                    // Reset for every cell, so the check below can only fire for a special jewel
                    // whose counts were just taken.
                    jewelsUp = 0;
                    jewelsDown = 0;
                    if (_jewels[j, k].GetType() == typeof(BonusJ))
                    {
                        if (((BonusJ)_jewels[j, k]).bonusType == BonusType.special)
                        {
                            BonusJ g = (BonusJ)_jewels[j, k];
                            if (k > 0)
                            {
                                for (int l = k - 1; l >= 0; l--)
                                {
                                    // Compares the colour field, so plain jewels and other
                                    // specials of the same colour both count.
                                    if (_jewels[j, l].type != g.type)
                                        break;
                                    jewelsUp++;
                                }
                            }
                            if (k < WIDTH)
                            {
                                for (int l = k + 1; l < HEIGHT; l++)
                                {
                                    if (_jewels[j, l].type != g.type)
                                        break;
                                    jewelsDown++;
                                }
                            }
                        }
                    }
                    // Two neighbours plus the special make a line of three or more. Example: a
                    // special at row 4 with the same colour at rows 3, 5 and 6 gives 1 + 2 = 3.
                    if ((jewelsUp + jewelsDown) >= 2)
                    {
                        for (int l = 1; l < (jewelsUp + 1); l++)
                        {
                            if (k - l >= 0)
                            {
                                // Plain cells in the line are emptied; a bonus jewel in the line
                                // is set off with DoExplosion, which also clears the cells around
                                // it.
                                if (_jewels[j, k - l].GetType() != typeof(BonusJ))
                                {
                                    Jewel emptyJ = new Jewel();
                                    emptyJ.type = JewelType.empty;
                                    emptyJ.SetCoords(j, k - l);
                                    _jewels[j, k - l] = emptyJ;
                                }
                                else
                                {
                                    DoExplosion(ref _jewels, j, k - l, IfCount);
                                }

                            }
                        }
                        for (int l = 1; l < (jewelsDown + 1); l++)
                        {
                            if (k + l < HEIGHT)
                            {
                                if (_jewels[j, k + l].GetType() != typeof(BonusJ))
                                {
                                    Jewel emptyJ = new Jewel();
                                    emptyJ.type = JewelType.empty;
                                    emptyJ.SetCoords(j, k + l);
                                    _jewels[j, k + l] = emptyJ;
                                }
                                else
                                {
                                    DoExplosion(ref _jewels, j, k + l, IfCount);
                                }


                            }
                        }
                        // The special's own cell is emptied before its surrounding block is
                        // processed.
                        Jewel empty = new Jewel();
                        empty.type = JewelType.empty;
                        empty.SetCoords(j, k);
                        _jewels[j, k] = empty;
                        // Clears the 3 by 3 block around the special, clipped at the board edge;
                        // bonus jewels in the block explode through DoExplosion instead of being
                        // overwritten.
                        for (int m = j - 1; m <= j + 1; m++)
                        {
                            for (int n = k - 1; n <= k + 1; n++)
                            {
                                if (m >= 0 && m < WIDTH && n >= 0 && n < HEIGHT)
                                {
                                    if (_jewels[m, n].GetType() == typeof(BonusJ))
                                    {
                                        DoExplosion(ref _jewels, m, n, IfCount);
                                    }
                                    else
                                    {
                                        Jewel empty1 = new Jewel();
                                        empty1.type = JewelType.empty;
                                        empty1.SetCoords(m, n);
                                        _jewels[m, n] = empty1;
                                    }
                                }
                            }
                        }



                        // Only when counting: a cut sound, an explosion of random style at the
                        // special's cell, an explosion sound, a score and a popup.
                        if (IfCount)
                        {
                            playSoundFromResource(SoundType.cut);
                            Explosion EI = new Explosion();
                            int typ = Rand.Next(1, 4);
                            switch (typ)
                            {
                                case 1: EI.explosionType = ExplosionType.one; break;
                                case 2: EI.explosionType = ExplosionType.two; break;
                                case 3: EI.explosionType = ExplosionType.three; break;
                            }
                            EI.m_currentx = j * SIZE;
                            EI.m_currenty = k * SIZE;
                            m_explosion_list.Add(EI);
                            playSoundFromResource(SoundType.eksplosion);
                            int addpoints = 0;
                            // Special-line score. In easy mode it is SCORE + ratio * 5 + ratio * 5
                            // + SIZE, which is 55 before any bonus and 65 after one. Otherwise it
                            // is level * ((SCORE + (level - 1) * 5) + ((level - 1) * 5 + SIZE)),
                            // which is 55 at level 1 and 2 * 65 = 130 at level 2.
                            if (gameType == GameType.easy)
                            {
                                addpoints = SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                                m_points += SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                                m_bpoints += SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                            }
                            else
                            {
                                addpoints = (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                                m_points += (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                                m_bpoints += (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                            }
                            Points P = new Points();
                            P.points = addpoints.ToString();
                            P.currentx = j * SIZE;
                            P.currenty = k * SIZE;
                            P.opacity = 1;
                            m_list_points.Add(P);
                            // Skips the cells below that the line just emptied; this skip only
                            // happens when counting.
                            k += jewelsDown;
                        }
                        // found is set for a special line whether or not IfCount is set, which is
                        // what lets CheckMove accept a swap that completes one.
                        found = true;
                    }
                }
            }

            // Row pass, the same as the column pass with rows and columns exchanged: jewelsUp
            // counts same colours to the left and jewelsDown to the right.
            for (int k = 0; k < HEIGHT; k++)
            {
                for (int j = 0; j < WIDTH; j++)
                {
                    jewelsUp = 0;
                    jewelsDown = 0;
                    if (_jewels[j, k].GetType() == typeof(BonusJ))
                    {
                        if (((BonusJ)_jewels[j, k]).bonusType == BonusType.special)
                        {
                            BonusJ g = (BonusJ)_jewels[j, k];
                            if (j > 0)
                            {
                                for (int l = j - 1; l >= 0; l--)
                                {
                                    if (_jewels[l, k].type != g.type)
                                        break;
                                    jewelsUp++;
                                }
                            }
                            if (j < WIDTH)
                            {
                                for (int l = j + 1; l < HEIGHT; l++)
                                {
                                    if (_jewels[l, k].type != g.type)
                                        break;
                                    jewelsDown++;
                                }
                            }
                        }
                    }
                    // Same clearing as in the column pass: the line first, then the special's
                    // cell, then its 3 by 3 block.
                    if ((jewelsUp + jewelsDown) >= 2)
                    {
                        for (int l = 1; l < (jewelsUp + 1); l++)
                        {
                            if (j - l >= 0)
                            {
                                if (_jewels[j - l, k].GetType() != typeof(BonusJ))
                                {
                                    Jewel emptyJ = new Jewel();
                                    emptyJ.type = JewelType.empty;
                                    emptyJ.SetCoords(j - l, k);
                                    _jewels[j - l, k] = emptyJ;
                                }
                                else
                                {
                                    DoExplosion(ref _jewels, j - l, k, IfCount);
                                }
                            }
                        }
                        for (int l = 1; l < (jewelsDown + 1); l++)
                        {
                            if (j + l < WIDTH)
                            {
                                if (_jewels[j + l, k].GetType() != typeof(BonusJ))
                                {
                                    Jewel emptyJ = new Jewel();
                                    emptyJ.type = JewelType.empty;
                                    emptyJ.SetCoords(j + l, k);
                                    _jewels[j + l, k] = emptyJ;
                                }
                                else
                                {
                                    DoExplosion(ref _jewels, j + l, k, IfCount);
                                }
                            }
                        }

                        Jewel empty = new Jewel();
                        empty.type = JewelType.empty;
                        empty.SetCoords(j, k);
                        _jewels[j, k] = empty;
                        for (int m = j - 1; m <= j + 1; m++)
                        {
                            for (int n = k - 1; n <= k + 1; n++)
                            {
                                if (m >= 0 && m < WIDTH && n >= 0 && n < HEIGHT)
                                {
                                    if (_jewels[m, n].GetType() == typeof(BonusJ))
                                    {
                                        DoExplosion(ref _jewels, m, n, IfCount);
                                    }
                                    else
                                    {
                                        Jewel empty1 = new Jewel();
                                        empty1.type = JewelType.empty;
                                        empty1.SetCoords(m, n);
                                        _jewels[m, n] = empty1;
                                    }

                                }


                            }

                        }

                        // Sounds, the explosion, the popup and the score use the same formulas as
                        // the column pass.
                        if (IfCount)
                        {
                            playSoundFromResource(SoundType.cut);
                            Explosion EI = new Explosion();
                            int typ = Rand.Next(1, 4);
                            switch (typ)
                            {
                                case 1: EI.explosionType = ExplosionType.one; break;
                                case 2: EI.explosionType = ExplosionType.two; break;
                                case 3: EI.explosionType = ExplosionType.three; break;
                            }
                            EI.m_currentx = j * SIZE;
                            EI.m_currenty = k * SIZE;
                            m_explosion_list.Add(EI);
                            playSoundFromResource(SoundType.eksplosion);
                            int addpoints = 0;
                            if (gameType == GameType.easy)
                            {
                                addpoints = SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                                m_points += SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                                m_bpoints += SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                            }
                            else
                            {
                                addpoints = (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                                m_points += (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                                m_bpoints += (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                            }
                            Points P = new Points();
                            P.points = addpoints.ToString();
                            P.currentx = j * SIZE;
                            P.currenty = k * SIZE;
                            P.opacity = 1;
                            m_list_points.Add(P);
                            // Skips the cells to the right that the line just emptied, again only
                            // when counting.
                            j += jewelsDown;
                        }
                        found = true;
                    }
                }
            }
            // True when any bomb or special went off in any of the three passes.
            return found;
        }

        /// <summary>
        /// czy w podanym miejscu jest bonus
        /// </summary>
        /// <param name="xf"></param>
        /// <param name="yf"></param>
        /// <param name="xs"></param>
        /// <param name="ys"></param>
        /// <returns></returns>
        public bool Where_Bonus(int xf, int yf, int xs, int ys)
        {
            // Works on a copy of the jewels field, not on a parameter. Every Jewel or BonusJ is
            // cloned, the two cells are exchanged in the copy, and the result reports whether the
            // jewel landing on (xf, yf) has at least two same-coloured neighbours in an unbroken
            // run along its column or its row. The live board is left as it is.
            bool Found = false;
            Jewel[,] Bonus_jewels = new Jewel[WIDTH, HEIGHT];
            for (int i = 0; i < WIDTH; i++)
            {
                for (int j = 0; j < HEIGHT; j++)
                {
                    if (jewels[i, j].GetType() == typeof(Jewel))
                    {
                        Bonus_jewels[i, j] = jewels[i, j].Clone();
                    }
                    else
                        if (jewels[i, j].GetType() == typeof(BonusJ))
                        {
                            // The cell is cast to BonusJ before cloning, so the bonus type's own
                            // Clone runs.
                            Bonus_jewels[i, j] = ((BonusJ)jewels[i, j]).Clone();
                        }
                }
            }
            Jewel temp1 = Bonus_jewels[xf, yf];
            Jewel temp2 = Bonus_jewels[xs, ys];
            Bonus_jewels[xf, yf] = temp2;
            Bonus_jewels[xs, ys] = temp1;
            int jewelsUpV = 0;
            int jewelsDownV = 0;
            int jewelsRightH = 0;
            int jewelsLeftH = 0;
            // g is the jewel now at the first cell, which came from the second cell.
            Jewel g = Bonus_jewels[xf, yf];
            for (int l = yf - 1; l >= 0; l--)
            {
                if (Bonus_jewels[xf, l].type != g.type)
                    break;
                jewelsUpV++;
            }
            for (int l = yf + 1; l < HEIGHT; l++)
            {
                if (Bonus_jewels[xf, l].type != g.type)
                    break;
                jewelsDownV++;
            }

            for (int l = xf - 1; l >= 0; l--)
            {
                if (Bonus_jewels[l, yf].type != g.type)
                    break;
                jewelsLeftH++;
            }
            for (int l = xf + 1; l < WIDTH; l++)
            {
                if (Bonus_jewels[l, yf].type != g.type)
                {
                    break;
                }
                jewelsRightH++;
            }
            // Two neighbours in either direction make a line of three. Example: landing in row 5
            // between equal colours at rows 4 and 6 gives 1 + 1 = 2 vertically, so the result is
            // true.
            if ((jewelsUpV + jewelsDownV >= 2) || (jewelsRightH + jewelsLeftH >= 2))
            {
                Found = true;
            }
            return Found;
        }

        /// <summary>
        /// znajduje klejnoty do wyeliminowania i eiminuje je
        /// </summary>
        /// <param name="_jewels"></param>
        /// <param name="IfCount"></param>
        /// <param name="_mx"></param>
        /// <param name="_my"></param>
        /// <returns></returns>
        public bool SearchJewels(ref Jewel[,] _jewels, bool IfCount, int _mx, int _my)
        {
            // Scans every cell for a run of one colour that starts there and goes in the direction
            // (_mx, _my), which callers pass as (1, 0) for rows and (0, 1) for columns. Returns
            // true when any run of three or more exists. With IfCount false nothing is written, so
            // the method also serves as a test on a cloned board; with true, each run is removed,
            // replaced by a bonus jewel when long enough, and scored.
            bool Found = false;
            for (int i = 0; i < WIDTH; i++)
            {
                for (int k = 0; k < HEIGHT; k++)
                {
                    // The run counts its first cell, so ile_klejnotow starts at 1.
                    int ile_klejnotow = 1;
                    Jewel first = _jewels[i, k];
                    if (first != null)
                        if (first.type != JewelType.empty)
                        {
                            // Walks forward while inside the board and while the colour matches.
                            // Once counting has emptied a run, its later cells are empty and
                            // cannot start a new run; without counting, every tail of three or
                            // more is found again, which only repeats the true result.
                            for (int l = i + _mx, m = k + _my; l >= 0 && l < WIDTH && m >= 0 && m < HEIGHT; l += _mx, m += _my)
                            {
                                if (_jewels[l, m].type != first.type)
                                {
                                    break;
                                }
                                ile_klejnotow++;
                            }
                            if (ile_klejnotow >= 3)
                            {
                                Found = true;
                                if (IfCount)
                                {
                                    // A run of four places a special jewel of the run's colour, a
                                    // run of five or more places a bomb, and a run of three only
                                    // clears.
                                    bool bonusPlaced = false;
                                    if (ile_klejnotow == 4)
                                    {
                                        // Uses the cell chosen by SwichJewels, or the run's second
                                        // cell when none is set. When the chosen cell lies outside
                                        // this run, every cell of the run is emptied, no bonus
                                        // jewel appears and the stored cell stays set for later
                                        // runs.
                                        if (((m_xBonus == -1) && (m_yBonus == -1)) || bonusPlaced)
                                        {
                                            m_xBonus = i + _mx;
                                            m_yBonus = k + _my;
                                        }
                                        for (int l = 0; l < ile_klejnotow; l++)
                                        {
                                            int x = i + _mx * l;
                                            int y = k + _my * l;
                                            if (x >= WIDTH || x < 0 || y >= HEIGHT || y < 0)
                                                break;
                                            // The special keeps the run's colour, is not marked
                                            // moved and replaces the chosen cell; the stored cell
                                            // is cleared so the next run starts over.
                                            if (x == m_xBonus && y == m_yBonus)
                                            {
                                                BonusJ newJewel = new BonusJ();
                                                newJewel.type = first.type;
                                                newJewel.bonusType = BonusType.special;
                                                newJewel.animationState.jewelState = JewelState.normal;
                                                newJewel.SetCoords(x, y);
                                                newJewel.moved = false;
                                                _jewels[x, y] = newJewel;
                                                playSoundFromResource(SoundType.bonus);
                                                m_xBonus = -1;
                                                m_yBonus = -1;
                                                bonusPlaced = true;
                                            }
                                            else
                                            {
                                                // Emptied cells get their cell's pixel position;
                                                // MoveJewels, CompleteJewels and the rebuild in
                                                // Update treat them as gaps.
                                                _jewels[x, y] = new Jewel();
                                                _jewels[x, y].type = JewelType.empty;
                                                _jewels[x, y].currentx = x * SIZE;
                                                _jewels[x, y].currenty = y * SIZE;
                                                if (bonusPlaced)
                                                {
                                                    m_xBonus = -1;
                                                    m_yBonus = -1;
                                                    bonusPlaced = false;
                                                }
                                            }
                                        }
                                    }//wszedł bonus 1
                                    else if (ile_klejnotow >= 5)
                                    {
                                        if (((m_xBonus == -1) && (m_yBonus == -1)) || bonusPlaced)
                                        {
                                            m_xBonus = i + _mx;
                                            m_yBonus = k + _my;
                                        }
                                        for (int l = 0; l < ile_klejnotow; l++)
                                        {
                                            int x = i + _mx * l;
                                            int y = k + _my * l;
                                            if (x >= WIDTH || x < 0 || y >= HEIGHT || y < 0)
                                                break;
                                            if (x == m_xBonus && y == m_yBonus)
                                            {
                                                BonusJ newJewel = new BonusJ();
                                                // The bomb's type is bonus, not a colour, so it
                                                // never matches a coloured jewel in a run, and
                                                // CheckMove handles swaps with it on a separate
                                                // path.
                                                newJewel.type = JewelType.bonus;
                                                newJewel.bonusType = BonusType.bomb;
                                                newJewel.animationState.jewelState = JewelState.normal;
                                                newJewel.SetCoords(x, y);
                                                newJewel.moved = false;
                                                _jewels[x, y] = newJewel;
                                                playSoundFromResource(SoundType.bonus);
                                                m_xBonus = -1;
                                                m_yBonus = -1;
                                                bonusPlaced = true;
                                            }
                                            else
                                            {
                                                _jewels[x, y] = new Jewel();
                                                _jewels[x, y].type = JewelType.empty;
                                                _jewels[x, y].currentx = x * SIZE;
                                                _jewels[x, y].currenty = y * SIZE;
                                                if (bonusPlaced)
                                                {
                                                    m_xBonus = -1;
                                                    m_yBonus = -1;
                                                    bonusPlaced = false;
                                                }
                                            }
                                        }
                                    }//wszedł bonus 2
                                    else
                                    {
                                        for (int l = 0; l < ile_klejnotow; l++)
                                        {
                                            int x = i + _mx * l;
                                            int y = k + _my * l;
                                            if (x >= WIDTH || x < 0 || y >= HEIGHT || y < 0)
                                                break;
                                            _jewels[x, y] = new Jewel();
                                            _jewels[x, y].type = JewelType.empty;
                                            _jewels[x, y].currentx = x * SIZE;
                                            _jewels[x, y].currenty = y * SIZE;
                                        }
                                        // A plain run of three also clears any stored bonus cell.
                                        m_xBonus = -1;
                                        m_yBonus = -1;
                                        bonusPlaced = false;
                                        playSoundFromResource(SoundType.cut);
                                    }
                                    int addpoints = 0;
                                    // Score for a run of three. In easy mode it is SCORE + ratio *
                                    // 5, so 20 after two bonuses; otherwise it is level * (SCORE +
                                    // (level - 1) * 5), so 2 * 15 = 30 at level 2.
                                    if (ile_klejnotow == 3)
                                    {
                                        if (gameType == GameType.easy)
                                        {
                                            m_points += (SCORE + m_bonusRatio * SCORE / 2);
                                            m_bpoints += (SCORE + m_bonusRatio * SCORE / 2);
                                            addpoints = (SCORE + m_bonusRatio * SCORE / 2);
                                        }
                                        else
                                        {
                                            m_points += (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                            m_bpoints += (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                            addpoints = (m_level_number * (SCORE + (m_level_number - 1) * SCORE / 2));
                                        }
                                    }
                                    else
                                        if (ile_klejnotow > 3)
                                        {
                                            // Score for four or more. In easy mode it is length *
                                            // SCORE + ratio * 5, so 40 for four before any bonus;
                                            // otherwise it is level * (length * SCORE + (level -
                                            // 1) * 5), so 2 * (50 + 5) = 110 for five at level 2.
                                            if (gameType == GameType.easy)
                                            {
                                                m_points += (ile_klejnotow * SCORE + m_bonusRatio * SCORE / 2);
                                                m_bpoints += (ile_klejnotow * SCORE + m_bonusRatio * SCORE / 2);
                                                addpoints = (ile_klejnotow * SCORE + m_bonusRatio * SCORE / 2);
                                            }
                                            else
                                            {
                                                m_points += m_level_number * (ile_klejnotow * SCORE + (m_level_number - 1) * SCORE / 2);
                                                m_bpoints += m_level_number * (ile_klejnotow * SCORE + (m_level_number - 1) * SCORE / 2);
                                                addpoints = m_level_number * (ile_klejnotow * SCORE + (m_level_number - 1) * SCORE / 2);
                                            }
                                        }
                                    // One popup per run, placed at the run's first cell.
                                    Points P = new Points();
                                    P.points = addpoints.ToString();
                                    P.currentx = i * SIZE;
                                    P.currenty = k * SIZE;
                                    P.opacity = 1;
                                    m_list_points.Add(P);

                                }
                            }
                        }

                }

            }
            return Found;
        }

        /// <summary>
        /// spada klejnot um
        /// </summary>
        /// <param name="_jewels"></param>
        /// <returns></returns>
        public bool MoveJewels(ref Jewel[,] _jewels)
        {
            // Starts the fall of every non-empty jewel that has empty cells below it in its
            // column. It only sets the animation and end positions; the rebuild in Update moves
            // the entries later. Returns true when any jewel starts falling.
            bool Found = false;
            int empty = 0;
            for (int i = 0; i < WIDTH; i++)
            {
                empty = 0;
                for (int k = WIDTH - 1; k >= 0; k--)
                {
                    if (_jewels[i, k] != null)
                        if (_jewels[i, k].type != JewelType.empty)
                        {
                            empty = 0;
                            // Counts every empty cell below, not only adjacent ones, because
                            // jewels from above fill all of them. Example: a jewel at row 2 with
                            // empty rows 5 and 7 below falls 2 * 45 = 90 pixels.
                            for (int l = k + 1; l < HEIGHT; l++)
                            {
                                if (_jewels[i, l].type == JewelType.empty)
                                    empty++;
                            }
                            if (empty > 0)
                            {
                                _jewels[i, k].animationState.jewelState = JewelState.go;
                                _jewels[i, k].animationState.where = Direction.down;
                                _jewels[i, k].endx = _jewels[i, k].currentx;
                                // The end is taken from the current pixel position, so the jewel
                                // must be at rest; Update calls this only when nothing is moving.
                                _jewels[i, k].endy = _jewels[i, k].currenty + empty * SIZE;

                                Found = true;
                            }
                        }
                }
            }
            return Found;
        }

        /// <summary>
        /// losowanie klejnotu
        /// </summary>
        /// <returns></returns>
        public Jewel RandJewel()
        {
            // Returns a new plain jewel of one of the seven colours, chosen the same way as in
            // NewStage; the caller must set its position and animation.
            Jewel Jewel = new Jewel();
            int jew = Rand.Next(1, 8);
            switch (jew)
            {
                case 1: Jewel.type = JewelType.green; break;
                case 2: Jewel.type = JewelType.red; break;
                case 3: Jewel.type = JewelType.gray; break;
                case 4: Jewel.type = JewelType.orange; break;
                case 5: Jewel.type = JewelType.pink; break;
                case 6: Jewel.type = JewelType.yellow; break;
                case 7: Jewel.type = JewelType.violet; break;
            }
            return Jewel;
        }

        /// <summary>
        /// sprawdza czy ruch jest poprawny
        /// </summary>
        /// <param name="_jewels"></param>
        /// <param name="xa"></param>
        /// <param name="ya"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ifCount"></param>
        /// <returns></returns>
        internal bool CheckMove(ref Jewel[,] _jewels, int xa, int ya, int x, int y,bool ifCount)
        {
            // Reports whether swapping two cells gives a match. Plain and special jewels are
            // tested by exchanging them on a full clone and running SearchBonus and both
            // SearchJewels directions without counting, so the live board is untouched. A swap
            // involving a bomb (type bonus) is accepted only when ifCount is set, and then the
            // live bomb is armed instead of any test being run.
            bool flaga_result = false;
            if(_jewels[xa,ya].type != JewelType.bonus && _jewels[x,y].type != JewelType.bonus)
            {
                Jewel[,] tmp = new Jewel[WIDTH, HEIGHT];
                for (int i = 0; i < WIDTH; i++)
                {
                    for (int j = 0; j < HEIGHT; j++)
                    {
                        if (_jewels[i, j].GetType() == typeof(Jewel))
                        {
                            tmp[i, j] = _jewels[i, j].Clone();
                        }
                        else if (_jewels[i, j].GetType() == typeof(BonusJ))
                        {
                            tmp[i, j] = ((BonusJ)_jewels[i, j]).Clone();
                        }
                    }
                }

                Jewel temp1 = tmp[xa, ya];
                Jewel temp2 = tmp[x, y];
                tmp[xa, ya] = temp2;
                tmp[x, y] = temp1;


                // Short-circuits: the row and column searches run only when no special line is
                // found.
                if (this.SearchBonus(ref tmp,false) || this.SearchJewels(ref tmp,false,1,0) || this.SearchJewels(ref tmp,false,0,1))
                {
                    flaga_result = true;
                }
            }
            else if(ifCount)
            {
                // A bomb in the first cell is armed only against a plain Jewel; it stores the
                // partner's colour and is marked moved, which the first pass of SearchBonus acts
                // on.
                if(_jewels[xa,ya].GetType() == typeof(BonusJ))
                {
                    if(((BonusJ)_jewels[xa,ya]).bonusType == BonusType.bomb && _jewels[x, y].GetType() == typeof(Jewel))
                    {
                        ((BonusJ)_jewels[xa, ya]).moved = true;
                        ((BonusJ)_jewels[xa, ya]).m_jewelToErase = _jewels[x, y].type;
                        flaga_result = true;
                    }
                }
                // A bomb in the second cell is armed against any partner and stores that partner's
                // type.
                if(_jewels[x, y].GetType() == typeof(BonusJ))
                {
                    if (((BonusJ)_jewels[x, y]).bonusType == BonusType.bomb)
                    {
                        ((BonusJ)_jewels[x, y]).moved = true;
                        ((BonusJ)_jewels[x, y]).m_jewelToErase = _jewels[xa, ya].type;
                        flaga_result = true;
                    }
                }
            }
            // With ifCount false and a bomb involved, the result stays false; IfEndGame checks for
            // bombs separately.
            return flaga_result;
        }

        /// <summary>
        /// uzupełnia stan planszy
        /// </summary>
        /// <param name="_jewels"></param>
        /// <returns></returns>
        internal bool CompleteJewels(ref Jewel[,] _jewels)
        {
            // Refills each empty or null cell that does not hold a bonus jewel with a random
            // colour dropping in from above the board. Each column is filled from the bottom row
            // up: the first new jewel starts at y = -45, the next at -90, and so on, each ending
            // at its own row. Example: empty rows 1 and 0 start at -45 and -90 and end at 45 and
            // 0, so both travel 90 pixels. The return value is always false.
            bool Found = false;


            for (int i = 0; i < WIDTH; i++)
            {
                int y = -SIZE;
                for (int j = WIDTH - 1; j >= 0; j--)
                {
                    // Bonus jewels are never replaced here.
                    if (_jewels[i, j].GetType() != typeof(BonusJ))
                    {
                        if (_jewels[i, j] == null || _jewels[i, j].type == JewelType.empty)
                        {
                            Jewel ran = RandJewel();
                            if (ran == null)
                            {
                                throw new Exception();
                            }
                            ran.currentx = i * SIZE;
                            ran.currenty = y;
                            y -= SIZE;
                            ran.animationState.jewelState = JewelState.go;
                            ran.animationState.where = Direction.down;
                            // start stays at -1 until the rebuild in Update assigns the real cell
                            // from the end position.
                            ran.startx = -1;
                            ran.starty = -1;
                            ran.endx = i * SIZE;
                            ran.endy = j * SIZE;
                            _jewels[i, j] = ran;
                        }
                    }
                }
            }
            return Found;
        }
        #region sprawdzanie czy koniec gry
        /// <summary>
        /// czy koniec gry
        /// </summary>
        /// <param name="_jewels"></param>
        /// <returns></returns>
        public bool IfEndGame(ref Jewel[,] _jewels)
        {
            // Returns true only when no move is left. For each cell it tries a swap with each
            // in-board neighbour through CheckMove without counting. Each try clones the whole
            // board, so one full check can make up to four clones per cell.
            for (int j = 0; j < HEIGHT; j++)
            {
                for (int i = 0; i < WIDTH; i++)
                {
                    if (j - 1 >= 0)
                    {
                        if (CheckMove(ref _jewels, i, j, i, j - 1,false))
                            return false;
                    }
                    if (i + 1 < WIDTH)
                    {
                        if (CheckMove(ref _jewels, i, j, i + 1, j,false))
                            return false;
                    }
                    if (i - 1 >= 0)
                    {
                        if (CheckMove(ref _jewels, i, j, i - 1, j,false))
                            return false;
                    }
                    if (j + 1 < HEIGHT)
                    {
                        if (CheckMove(ref _jewels, i, j, i, j + 1,false))
                            return false;
                    }
                    // Any bomb on the board counts as a move left, since a swap with it can be
                    // accepted by CheckMove when counting.
                    if (_jewels[i, j].GetType() == typeof(BonusJ))
                    {
                        if (((BonusJ)_jewels[i, j]).bonusType == BonusType.bomb)
                            return false;
                    }
                }
            }
            return true;
        }
        #endregion

        /// <summary>
        /// eksplozja z dynamit
        /// </summary>
        /// <param name="_jewels"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="ifCount">czy w rzeczywistości czy sprawdzamy czy ten klejnot da się wybuchnąć</param>
        public void DoExplosion(ref Jewel[,] _jewels, int x, int y, bool ifCount)
        {
            // Empties the cell at (x, y) and its in-board neighbours in the 3 by 3 block around
            // it. A neighbouring special jewel is set off with its own DoExplosion call, a
            // neighbouring bomb is left in place, and plain jewels are emptied.
            for (int i = x - 1; i <= x + 1; i++)
            {
                for (int j = y - 1; j <= y + 1; j++)
                {
                    if (i >= 0 && i < WIDTH && j >= 0 && j < HEIGHT)
                    {
                        if (i == x && j == y)
                        {
                            Jewel empty1 = new Jewel();
                            empty1.type = JewelType.empty;
                            empty1.SetCoords(i, j);
                            _jewels[i, j] = empty1;
                        }
                        else
                        {
                            if (_jewels[i, j].GetType() == typeof(BonusJ))
                            {
                                if (((BonusJ)_jewels[i, j]).bonusType == BonusType.special)
                                {
                                    DoExplosion(ref _jewels, i, j, ifCount);
                                }
                            }
                            else
                            {
                                Jewel empty1 = new Jewel();
                                empty1.type = JewelType.empty;
                                empty1.SetCoords(i, j);
                                _jewels[i, j] = empty1;
                            }
                        }
                    }
                }
            }

            // When counting, each call, nested ones included, adds an explosion of random style, a
            // sound, a popup and the special-line score: 55 in easy mode before any bonus, or 130
            // at level 2 otherwise.
            if (ifCount)
            {
                Explosion EI = new Explosion();
                int typ = Rand.Next(1, 4);
                switch (typ)
                {
                    case 1: EI.explosionType = ExplosionType.one; break;
                    case 2: EI.explosionType = ExplosionType.two; break;
                    case 3: EI.explosionType = ExplosionType.three; break;
                }
                EI.m_currentx = x * SIZE;
                EI.m_currenty = y * SIZE;
                m_explosion_list.Add(EI);
                playSoundFromResource(SoundType.eksplosion);
                int addpoints = 0;
                if (gameType == GameType.easy)
                {
                    addpoints = SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                    m_points += SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                    m_bpoints += SCORE + ((m_bonusRatio * SCORE / 2) + ((m_bonusRatio * SCORE / 2) + SIZE));
                }
                else
                {
                    addpoints = (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                    m_points += (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                    m_bpoints += (m_level_number * ((SCORE + (m_level_number - 1) * SCORE / 2) + (((m_level_number - 1) * SCORE / 2) + SIZE)));
                }
                Points P = new Points();
                P.points = addpoints.ToString();
                P.currentx = x * SIZE;
                P.currenty = y * SIZE;
                P.opacity = 1;
                m_list_points.Add(P);
            }
        }

        /// <summary>
        /// czy uzyskano bonus
        /// </summary>
        /// <returns></returns>
        public bool Bonus()
        {
            // Awards the points bonus once m_bpoints reaches the threshold for the current bonus
            // count. The threshold is 800 in easy mode and 2000 otherwise, raised by half of that
            // for each earlier bonus, so easy mode needs 800, then 1200, then 1600.
            int threshold = 0;
            int cleared = 0;
            if (gameType == GameType.easy)   //normalny
            {
                threshold = BONUS_POINTSN;
            }
            else   // trudny
            {
                threshold = BONUS_POINTST;
            }
            if (m_bpoints >= threshold + (m_bonusRatio * threshold / 2))
            {
                playSoundFromResource(SoundType.sbonus);
                // Empties eight randomly picked cells that do not hold bonus jewels; a cell
                // already emptied can be picked again and still counts. The next refill step in
                // Update fills the gaps.
                while (true)
                {
                    int ix = Rand.Next(0, WIDTH);
                    int iy = Rand.Next(0, HEIGHT);
                    if (jewels[ix, iy].GetType() == typeof(BonusJ))
                        continue;
                    jewels[ix, iy] = new Jewel();
                    jewels[ix, iy].type = JewelType.empty;
                    cleared++;
                    // The popups show 5 each, but these points are not added to the score.
                    int addpoints = 5;
                    Points P = new Points();
                    P.points = addpoints.ToString();
                    P.currentx = ix * SIZE;
                    P.currenty = iy * SIZE;
                    P.opacity = 1;
                    m_list_points.Add(P);
                    if (cleared == 8)
                        break;
                }
                Explosion EI = new Explosion();
                EI.m_currentx = 180;
                EI.m_currenty = 180;
                m_explosion_list.Add(EI);
                playSoundFromResource(SoundType.eksplosion);
                // The score gain is (ratio + 1) * 80 / 2, which is 40 for the first bonus and 80
                // for the second; it passes through the m_points setter, so it also adds time.
                m_points += (((m_bonusRatio + 1) * 80) / 2);
                // Raising the count lifts the next threshold and the easy-mode scores, and
                // m_bpoints starts again from zero.
                m_bonusRatio++;
                m_bpoints = 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// metoda pomocnicza do załadowania pliku dźwiękowego
        /// </summary>
        /// <param name="o"></param>
        private void PlayBuffer(object o)
        {
            // Runs on a thread-pool thread. Each request brings a new stream over the resource, so
            // buffers are cached by a hash of the sound's bytes, and the same sound reuses its
            // buffer. The lock lets one sound at a time use the cache. Without a DirectSound device
            // nothing plays.
            if (dSound != null)
            {
                Stream S = (Stream)o;
                int code;
                using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
                    code = BitConverter.ToInt32(sha.ComputeHash(S), 0);
                lock (m_cache)
                {
                    Microsoft.DirectX.DirectSound.Buffer tmpBuffer;
                    if (!m_cache.ContainsKey(code))
                    {
                        // Rewinds, because hashing has read the stream.
                        S.Seek(0, SeekOrigin.Begin);
                        try
                        {
                            tmpBuffer = new Microsoft.DirectX.DirectSound.Buffer(S, bufD, dSound);
                            m_cache.Add(code, tmpBuffer);
                        }
                        catch
                        {
                            // When a buffer cannot be created nothing is cached, so the next
                            // request for that sound tries again.
                            return;
                        }
                    }
                    // Both the newly created case and the cached case reach playback through this
                    // single lookup.
                    Microsoft.DirectX.DirectSound.Buffer BUFF = null;
                    m_cache.TryGetValue(code, out BUFF);
                    if (BUFF != null)
                    {
                        try
                        {
                            // Priority 0 and no flags, so the sound does not loop; errors while
                            // starting playback are ignored.
                            BUFF.Play(0, 0);
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }

        /// <summary>
        /// metoda odtwarzająca wymagany dźwięk
        /// </summary>
        /// <param name="which_sound"></param>
        public void playSoundFromResource(SoundType which_sound)
        {
            // Maps each SoundType to a resource stream and queues it; a value with no branch plays
            // nothing, and while sound is off nothing is queued.
            if (m_sound)
            {
                if (which_sound == SoundType.eksplosion)
                    PlaySound(Bejeweled.Properties.Resources.eksplozja_nowa);
                else
                    if (which_sound == SoundType.brak_ruchu)
                        PlaySound(Bejeweled.Properties.Resources.brak_ruchu1);
                    else
                        if (which_sound == SoundType.bonus)
                            PlaySound(Bejeweled.Properties.Resources.bonus_nowy);
                        else
                            if (which_sound == SoundType.cut)
                                PlaySound(Bejeweled.Properties.Resources.sciecie);
                            else
                                if (which_sound == SoundType.picked)
                                    PlaySound(Bejeweled.Properties.Resources.zaznaczenie1);
                                else
                                    if (which_sound == SoundType.hint)
                                        PlaySound(Bejeweled.Properties.Resources.podpowiedz2);
                                    else
                                        if (which_sound == SoundType.sbonus)
                                            PlaySound(Bejeweled.Properties.Resources.bonus3);
                                        else
                                            if (which_sound == SoundType.next_levels)
                                                PlaySound(Bejeweled.Properties.Resources.next_level_sound);
            }
        }

        /// <summary>
        /// Hands the stream to a thread-pool thread, so hashing, buffer creation and playback never
        /// hold up the game step that asked for the sound.
        /// </summary>
        private void PlaySound(Stream stream)
        {
            if (m_sound)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(PlayBuffer, stream);
            }
        }

        /// <summary>
        /// metoda wywołujaca funkcję rysujaca punkty
        /// </summary>
        internal void Points()
        {
            // Pushes the current score to the display through DrawPoints, which must be assigned
            // before this is called.
            DrawPoints(m_points);
        }

        /// <summary>
        /// Advances the game one step according to gameState. Pause stops the timer and does
        /// nothing else. next_level only advances the animations of jewels, popups and explosions
        /// until nothing moves, then returns to play. play and high_score run the full chain below,
        /// and any other state changes nothing.
        /// </summary>
        public void Update()
        {
            if (gameState == GameState.pause)
            {
                // GetTimeGame must be assigned; the timer it returns is the one stopped here.
                GetTimeGame().Stop();
                return;
            }
            else if (gameState == GameState.next_level)
            {
                for (int i = 0; i < WIDTH; i++)
                {
                    for (int j = HEIGHT - 1; j >= 0; j--)
                    {
                        if (jewels[i, j] != null)
                        {
                            jewels[i, j].Update();
                        }
                    }
                }
                for (int j = 0; j < m_list_points.Count; j++)
                {
                    m_list_points[j].Update();
                }
                for (int j = 0; j < m_explosion_list.Count; j++)
                {
                    m_explosion_list[j].Update();
                }

                // Popups are dropped once faded out, and explosions once their frame counter
                // reaches 41.
                m_list_points.RemoveAll(ppp => ppp.opacity <= 0);
                m_explosion_list.RemoveAll(eee => eee.m_explosionNumberFrame == 41);
                // The new board dropped in at the level change finishes falling before play
                // resumes.
                if (IsAnimation() == false)
                {
                    gameState = GameState.play;
                    return;
                }
                return;
            }
            else if (gameState == GameState.play || gameState == GameState.high_score)
            {
                // Each step runs only while no jewel moves, so a step that starts an animation
                // holds back the following steps until a later call finds the board at rest.
                // Explosions come before line matches, and line matches before falls.
                if (!IsAnimation()) SearchBonus(ref jewels, true);
                if (!IsAnimation())
                {
                    SearchJewels(ref jewels, true, 1, 0);
                    SearchJewels(ref jewels, true, 0, 1);
                }
                if (!IsAnimation()) MoveJewels(ref jewels);
                // Refills only when some cell is empty; CompleteJewels then drops new jewels into
                // every gap.
                if (!IsAnimation())
                {
                    bool foundV = false;
                    for (int i = 0; i < WIDTH; i++)
                    {
                        for (int j = 0; j < HEIGHT; j++)
                        {
                            if (jewels[i, j].type == JewelType.empty)
                            {
                                foundV = true;
                                break;
                            }
                        }
                        if (foundV)
                        {
                            break;
                        }
                    }
                    if (foundV)
                    {
                        this.CompleteJewels(ref jewels);
                    }
                }

                if (!IsAnimation())
                {
                    // m_bonus is set here and never cleared in this class.
                    if (Bonus())
                    {
                        Console.WriteLine("Bonus");
                        m_bonus = true;
                    }
                }

                if (!IsAnimation())
                {
                    // With no move left, easy mode ends the game. Otherwise the level goes up, the
                    // whole board is replaced by one dropping in, the time is set to 150 and the
                    // timer interval shortens.
                    if (IfEndGame(ref jewels))
                    {
                        if (gameType == GameType.easy)
                        {
                            gameState = GameState.end_gamen;
                        }
                        else
                        {
                            if (gameState != GameState.next_level)
                            {
                                gameState = GameState.next_level;
                                playSoundFromResource(SoundType.next_levels);
                                m_level_number++;
                                // Every cell is emptied first, so CompleteJewels refills the whole
                                // board with jewels dropping in from above.
                                for (int i = 0; i < WIDTH; i++)
                                {
                                    for (int j = 0; j < HEIGHT; j++)
                                    {
                                        Jewel emptyJ = new Jewel();
                                        emptyJ.type = JewelType.empty;
                                        emptyJ.SetCoords(i, j);
                                        jewels[i, j] = emptyJ;
                                    }
                                }
                                CompleteJewels(ref jewels);
                                m_czasGry = MAX_TIME / 2;
                                // The interval becomes 1000 - level * 100 only while it is above
                                // 100: level 2 gives 800 and level 9 gives 100, and once the
                                // interval is 100 or less it is not changed again.
                                if (Form1.timer.Interval > 100)
                                    Form1.timer.Interval = 1000 - m_level_number * 100;
                            }
                        }
                    }
                    else gameState = GameState.play;
                }

                // Advances every jewel's animation once per call, whatever the chain did above.
                for (int i = 0; i < WIDTH; i++)
                {
                    for (int j = HEIGHT - 1; j >= 0; j--)
                    {
                        if (jewels[i, j] != null)
                        {
                            jewels[i, j].Update();
                        }
                    }
                }

                // Once all jewels are at rest, the array is rebuilt from each jewel's end pixel
                // position: a jewel whose end is (135, 90) moves to cell (3, 2) and takes that as
                // its start cell. This turns finished swaps and falls into real array moves. Empty
                // jewels are dropped, and every cell left unfilled gets a new empty jewel.
                if (!IsAnimation())
                {
                    Jewel[,] tmpjewel = new Jewel[HEIGHT, WIDTH];
                    for (int i = 0; i < WIDTH; i++)
                    {
                        for (int j = 0; j < HEIGHT; j++)
                        {
                            if (jewels[i, j] != null)
                            {
                                // Plain jewels and BonusJ are each cloned through their own type,
                                // so a bonus jewel stays a bonus jewel.
                                if (jewels[i, j].GetType() == typeof(Jewel))
                                {
                                    Jewel jewCopy = jewels[i, j].Clone();
                                    if (jewCopy.type != JewelType.empty)
                                    {
                                        jewCopy.startx = jewCopy.endx / SIZE;
                                        jewCopy.starty = jewCopy.endy / SIZE;
                                        tmpjewel[jewCopy.endx / SIZE, jewCopy.endy / SIZE] = jewCopy;
                                    }
                                }
                                else
                                {
                                    Jewel jewCopy = ((BonusJ)jewels[i, j]).Clone();
                                    if (jewCopy.type != JewelType.empty)
                                    {
                                        jewCopy.startx = jewCopy.endx / SIZE;
                                        jewCopy.starty = jewCopy.endy / SIZE;
                                        tmpjewel[jewCopy.endx / SIZE, jewCopy.endy / SIZE] = jewCopy;
                                    }
                                }
                            }
                        }
                    }
                    // From here on, jewels refers to the rebuilt array.
                    jewels = tmpjewel;
                    for (int i = 0; i < WIDTH; i++)
                    {
                        for (int j = 0; j < HEIGHT; j++)
                        {
                            if (jewels[i, j] == null)
                            {
                                jewels[i, j] = new Jewel();
                                jewels[i, j].type = JewelType.empty;
                            }
                        }
                    }
                }

                //zamiana elementów
                if (!IsAnimation())
                {
                    // Tried only when both selections are set and nothing moves. The two cells
                    // must be orthogonal neighbours with different types; otherwise the selection
                    // is simply cleared.
                    if (m_x != -1 && xa != -1 && ya != -1 && m_x != -1 && m_y != -1)
                    {
                        if ((((m_x == (xa + 1)) || (m_x == (xa - 1))) && (m_y == ya)) || (((m_y == (ya - 1)) || (m_y == (ya + 1))) && (m_x == xa)))
                        {
                            if (jewels[m_x, m_y].type != jewels[xa, ya].type)
                            {
                                // CheckMove with ifCount true also arms a bomb taking part in the
                                // swap, before the animation starts.
                                if (CheckMove(ref jewels, xa, ya, m_x, m_y, true))
                                {
                                    // OnMoveMade fires before the swap animation is started.
                                    OnMoveMade(null, null);
                                    SwichJewels(xa, ya, m_x, m_y, jewels, true);
                                    jewels[xa, ya].animationState.jewelState = JewelState.go;
                                    jewels[m_x, m_y].animationState.jewelState = JewelState.go;
                                }
                                else
                                {
                                    // A rejected swap sets m_incorect_move, plays the no-move
                                    // sound and puts the first jewel back to normal.
                                    m_incorect_move = true;
                                    playSoundFromResource(SoundType.brak_ruchu);
                                    jewels[xa, ya].animationState.jewelState = JewelState.normal;
                                }
                            }
                        }
                        // Both selections are cleared after any attempt, valid or not.
                        xa = -1;
                        ya = -1;
                        m_x = -1;
                        m_y = -1;
                    }
                }
                // Popups and explosions are advanced and pruned here just as in the next_level
                // state.
                for (int j = 0; j < m_list_points.Count; j++)
                {
                    m_list_points[j].Update();
                }
                for (int j = 0; j < m_explosion_list.Count; j++)
                {
                    m_explosion_list[j].Update();
                }

                m_list_points.RemoveAll(ppp => ppp.opacity <= 0);
                m_explosion_list.RemoveAll(eee => eee.m_explosionNumberFrame == 41);
            }
        }

        /// <summary>
        /// True when any jewel is in the moving state; popups and explosions do not count, so they
        /// never hold back the chain in Update.
        /// </summary>
        public bool IsAnimation()
        {
            for (int i = 0; i < WIDTH; i++)
            {
                for (int j = 0; j < HEIGHT; j++)
                {
                    if (jewels[i, j] != null)
                        if (jewels[i, j].animationState.jewelState == JewelState.go)
                            return true;
                }
            }
            return false;
        }
    }
}
