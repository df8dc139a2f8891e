/*
 * Hosts a match-three board inside a WinForms panel: it owns a Stage, steps it when an outside
 * caller invokes UpdateFrame, and paints the board with overlays for pause, bonus, selection,
 * hover and end-of-game. Mouse clicks pick a jewel and then a second cell, storing both positions
 * on the stage. Mouse movement marks the hovered jewel as shining. Outside time mode, one-time tip
 * dialogs appear, and the tips the player confirms with OK are recorded in the nested dictionary
 * tipses. NewGame resets the panel and stage fields before building a new stage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace Bejeweled
{
    class MyPanel : Panel
    {
        /// <summary>
        /// Created only while a bonus is on screen; its 2000 ms tick clears the bonus flag and
        /// disposes the timer, and the null check in UpdateFrame keeps a second timer from
        /// starting.
        /// </summary>
        Timer m_timer;
        /// <summary>
        /// True between the first click on a jewel and the second click; it works together with
        /// stage.xa and stage.ya.
        /// </summary>
        bool picked;
        /// <summary>
        /// Marker scaled to one cell; it is drawn over both the picked cell and the hovered cell.
        /// </summary>
        static Bitmap m_zaznaczenie = new Bitmap(Properties.Resources.kwadrat, Stage.SIZE, Stage.SIZE);

        static Bitmap m_pause = new Bitmap(Properties.Resources.tapetka);
        /// <summary>
        /// Grid cell under the mouse, not pixel coordinates; -1 means no position has been recorded
        /// yet.
        /// </summary>
        private int m_mouseMoveX = -1, m_mouseMoveY = -1;

        public Stage stage = new Stage();

        /// <summary>
        /// Maps a jewel class, or object for general tips, to the tip keys the player has
        /// confirmed. A key that is present suppresses that tip for the rest of the panel's life,
        /// because NewGame does not clear this dictionary.
        /// </summary>
        public Dictionary<Type, Dictionary<string, bool>> tipses = new Dictionary<Type, Dictionary<string, bool>>();

        public MyPanel()
        {
            this.InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            this.BackColor = Color.Transparent;

            tipses.Add(typeof(Jewel), new Dictionary<string, bool>());
            tipses.Add(typeof(BonusJ), new Dictionary<string, bool>());
            // The indexer lookups in Paint and MouseClick need these keys already present. A click
            // on a jewel whose class is not a key gets no tip, because of the ContainsKey check.
            tipses.Add(typeof(object), new Dictionary<string, bool>());
        }

        #region EndGame
        public void UpdateFrame()
        {
            if (stage.gameState == GameState.end_gamen || stage.gameState == GameState.end_gamet)
            {
                HighScore scores = new HighScore(true, stage.gameType, stage.gameState);
                // The delegate is assigned before stage.Points() runs and before the modal dialog
                // opens.
                stage.DrawPoints = new Stage.DrawPointsDelegate(scores.Set_Up);
                stage.Points();
                scores.StartPosition = FormStartPosition.CenterParent;

                scores.ShowDialog();
                // Switching to game_over keeps the next UpdateFrame call out of this branch, so
                // the high-score dialog opens only once.
                stage.gameState = GameState.game_over;
            }
            else
            {
                stage.Update();
                if (stage.m_bonus)
                {
                    if (m_timer == null)
                    {
                        m_timer = new Timer();
                        m_timer.Interval = 2000;
                        m_timer.Tick += new EventHandler(m_timer_Tick);
                        m_timer.Start();
                    }
                }
                // Every non-ending frame triggers a repaint, which is what advances the visuals.
                this.Invalidate();
            }
        }
        #endregion

        #region EventHandler

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Size = new System.Drawing.Size(
                360,
                360
                );
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MyPanel_Paint);
            this.MouseMove += new MouseEventHandler(MyPanel_MouseMove);
            this.MouseClick += new MouseEventHandler(MyPanel_MouseClick);

            this.ResumeLayout(false);
        }

        private void MyPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics graph = e.Graphics;
            stage.Draw(graph);
            // Draw order matters: the board first, then the overlays on top of it.
            if (stage.gameState == GameState.pause)
            {
                graph.DrawImageUnscaled(m_pause, 4, 1);
            }

            if (stage.gameType != GameType.time)
            {
                if (stage.m_incorect_move)
                {
                    // The incorrect-move flag is cleared here only when its tip has not been
                    // confirmed yet; the dialog opens during painting.
                    Dictionary<string, bool> tips = tipses[typeof(object)];
                    if (!tips.ContainsKey(TipsType.inncorect_move.ToString()))
                    {
                        stage.m_incorect_move = false;
                        popupForm1 tips_1 = new popupForm1();
                        tips_1.StartPosition = FormStartPosition.CenterParent;
                        tips_1.Set_Up(TipsType.inncorect_move);
                        if (tips_1.ShowDialog() == DialogResult.OK)
                        {
                            tips.Add(TipsType.inncorect_move.ToString(), true);
                        }
                    }
                }
            }

            if (stage.m_bonus)
            {
                graph.DrawImage(Properties.Resources.bonus, 68, 124);
            }

            if (picked)
            {
                // stage.xa and stage.ya are cell indices, so multiplying by Stage.SIZE gives the
                // pixel corner.
                graph.DrawImageUnscaled(m_zaznaczenie, stage.xa * Stage.SIZE, stage.ya * Stage.SIZE);
            }

            if (stage.gameState == GameState.game_over)
            {
                if (stage.gameType == GameType.normal)
                {
                    graph.DrawImageUnscaled(Properties.Resources.no_more_moves, 65, 96);
                    graph.DrawImage(Properties.Resources.gameover, 25, 197);
                }
                else
                {
                    graph.DrawImageUnscaled(Properties.Resources.time_up, 60, 130);
                    graph.DrawImage(Properties.Resources.gameover, 25, 163);
                }
            }
            else if (stage.gameState == GameState.next_level)
            {
                graph.DrawImage(Properties.Resources.next_level, 36, 163);
            }
            else
            {
                if (stage.gameState != GameState.pause)
                {
                    // Hover is not drawn over the game-over, next-level or pause screens.
                    if (m_mouseMoveX < Stage.WIDTH && m_mouseMoveY < Stage.HEIGHT)
                    {
                        graph.DrawImageUnscaled(m_zaznaczenie, m_mouseMoveX * Stage.SIZE, m_mouseMoveY * Stage.SIZE);
                    }
                }
            }
        }
        void MyPanel_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks during an animation are ignored, so the selection cannot change while the
            // board moves.
            if (stage.IsAnimation()) { return; }

            // First click: accepted only when nothing is picked and no source cell is stored.
            if (!picked && stage.xa == -1 && stage.ya == -1 && stage.gameState == GameState.play)
            {

                // Integer division turns pixels into a cell; for example, with a cell size of 40,
                // X = 95 gives column 2.
                stage.xa = e.X / Stage.SIZE;
                stage.ya = e.Y / Stage.SIZE;

                // A click on the far edge divides to exactly WIDTH or HEIGHT, one past the last
                // index, so it is pulled back to the last cell.
                if (stage.xa == Stage.WIDTH) { stage.xa--; }
                if (stage.ya == Stage.HEIGHT) { stage.ya--; }

                if (stage.gameType != GameType.time)
                {
                    if (tipses.ContainsKey(stage.jewels[stage.xa, stage.ya].GetType()))
                    {
                        if (stage.jewels[stage.xa, stage.ya].GetType() == typeof(Jewel))
                        {
                            // A single confirmed plain-jewel tip of any colour makes the count
                            // nonzero, which stops this tip for every jewel.
                            if (tipses[stage.jewels[stage.xa, stage.ya].GetType()].Count == 0)
                            {
                                Jewel jewel = stage.jewels[stage.xa, stage.ya];
                                Dictionary<string, bool> tipsJ = tipses[jewel.GetType()];
                                popupForm1 tips_1 = new popupForm1();
                                tips_1.StartPosition = FormStartPosition.CenterParent;
                                tips_1.Set_Up(TipsType.normal);
                                if (tips_1.ShowDialog() == DialogResult.OK)
                                {
                                    // The key stored is the jewel's type value, but the check
                                    // above only tests whether the dictionary is empty.
                                    tipsJ.Add(stage.jewels[stage.xa, stage.ya].type.ToString(), true);
                                }
                            }
                        }
                        else if (stage.jewels[stage.xa, stage.ya].GetType() == typeof(BonusJ))
                        {
                            BonusJ bonJ = stage.jewels[stage.xa, stage.ya] as BonusJ;

                            Dictionary<string, bool> tipsB = tipses[bonJ.GetType()];

                            // Bomb and special bonuses each have their own tip, keyed by the
                            // BonusType name.
                            if (bonJ.bonusType == BonusType.bomb)
                            {
                                if (!tipsB.ContainsKey(BonusType.bomb.ToString()))
                                {
                                    popupForm1 tips_1 = new popupForm1();
                                    tips_1.StartPosition = FormStartPosition.CenterParent;
                                    tips_1.Set_Up(TipsType.super_bonus);
                                    if (tips_1.ShowDialog() == DialogResult.OK)
                                    {
                                        tipsB.Add(BonusType.bomb.ToString(), true);
                                    }
                                }
                            }
                            else if (bonJ.bonusType == BonusType.special)
                            {
                                if (!tipsB.ContainsKey(BonusType.special.ToString()))
                                {
                                    popupForm1 tips_1 = new popupForm1();
                                    tips_1.StartPosition = FormStartPosition.CenterParent;
                                    tips_1.Set_Up(TipsType.bonus);
                                    if (tips_1.ShowDialog() == DialogResult.OK)
                                    {
                                        tipsB.Add(BonusType.special.ToString(), true);
                                    }
                                }
                            }
                        }
                    }
                }

                // The picked state is set after any tip dialog has closed.
                stage.jewels[stage.xa, stage.ya].animationState.jewelState = Bejeweled.JewelState.picked;
                stage.playSoundFromResource(SoundType.picked);
                picked = true;


            }
            else if (picked && stage.xa != -1 && stage.ya != -1 && stage.gameState == GameState.play)
            {
                stage.m_x = e.X / Stage.SIZE;
                stage.m_y = e.Y / Stage.SIZE;

                // The target cell is range-checked before any indexing; clicks outside it leave
                // the selection unchanged.
                if (stage.m_x >= 0 && stage.m_x < Stage.WIDTH && stage.m_y >= 0 && stage.m_y < this.Height)
                {
                    // Clicking the same cell again cancels the pick and resets every coordinate to
                    // -1.
                    if (stage.xa == stage.m_x && stage.ya == stage.m_y)
                    {
                        stage.jewels[stage.xa, stage.ya].animationState.jewelState = Bejeweled.JewelState.normal;
                        stage.xa = -1;
                        stage.ya = -1;
                        stage.m_x = -1;
                        stage.m_y = -1;
                        picked = false;
                    }
                    else
                    {
                        // A different cell keeps xa, ya, m_x and m_y set. Because the first-click
                        // branch needs xa and ya to be -1, a new pick cannot start until something
                        // else resets them.
                        stage.jewels[stage.xa, stage.ya].animationState.jewelState = Bejeweled.JewelState.normal;
                        picked = false;
                    }
                }
            }
        }
        void m_timer_Tick(object sender, EventArgs e)
        {
            // The bonus image disappears on the next paint; the timer is set to null so
            // UpdateFrame can create a fresh one for the next bonus.
            stage.m_bonus = false;
            m_timer.Stop();
            m_timer.Dispose();
            m_timer = null;
        }

        private void MyPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // The previously hovered jewel loses its shine only if it is still shining, so a
            // picked jewel keeps its state.
            if ((m_mouseMoveX != -1 && m_mouseMoveX < Stage.WIDTH && m_mouseMoveY < Stage.HEIGHT && m_mouseMoveX >= 0 && m_mouseMoveY >= 0) && stage.jewels[m_mouseMoveX, m_mouseMoveY].animationState.jewelState == JewelState.shine)
                stage.jewels[m_mouseMoveX, m_mouseMoveY].animationState.jewelState = JewelState.normal;

            m_mouseMoveX = e.X / Stage.SIZE;
            m_mouseMoveY = e.Y / Stage.SIZE;

            // A new shine is applied only to a normal jewel, never over picked or animated states;
            // out-of-grid positions are skipped.
            if (m_mouseMoveX < Stage.WIDTH && m_mouseMoveY < Stage.HEIGHT && m_mouseMoveX >= 0 && m_mouseMoveY >= 0  && stage.jewels[m_mouseMoveX, m_mouseMoveY].animationState.jewelState == JewelState.normal)
                stage.jewels[m_mouseMoveX, m_mouseMoveY].animationState.jewelState = JewelState.shine;
        }

        #endregion

        /// <summary>
        /// Resets the panel and stage fields before NewStage builds a board, then forces a repaint.
        /// </summary>
        internal void NewGame()
        {
            stage.gameState = GameState.play;
            stage.m_points = stage.m_bpoints = 0;
            picked = false;
            // A new game starts with half of Stage.MAX_TIME on the clock.
            stage.m_czasGry = Stage.MAX_TIME / 2;
            stage.m_level_number = 1;

            // The -1 values match the "nothing hovered or picked" sentinel that MouseMove and
            // MouseClick test for.
            m_mouseMoveX = -1;
            m_mouseMoveY = -1;

            stage.xa = -1;
            stage.ya = -1;
            stage.m_x = -1;
            stage.m_y = -1;
            stage.m_xBonus = -1;
            stage.m_yBonus = -1;

            stage.m_bonus = false;
            stage.m_bonusRatio = 0;
            stage.m_bpoints = 0;
            stage.m_points = 0;
            stage.m_explosion_list.Clear();
            stage.m_list_points.Clear();
            stage.m_bonusRatio = 0;

            stage.m_cache.Clear();
            stage.m_incorect_move = false;
            stage.m_yHint = -1;
            stage.m_xHint = -1;

            // Called after all counters, lists and cached data are cleared, so the new stage
            // starts from empty state.
            stage.NewStage();

            this.Invalidate();
        }
    }
}
