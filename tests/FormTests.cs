/*
 * Drives the game window from the test thread. Each test opens a Form1 for a mode, takes the Stage
 * of its single MyPanel, then runs frames, pumps messages and clicks controls, and checks the
 * Stage and the static Form1.timer they share. Modal dialogs are answered by the polling timer of
 * Boards.Answering, so no test blocks on one. The static constructor runs BitmapWork.Work once
 * before any test, and Dispose closes the window the test opened.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bejeweled;
using Xunit;
using static Bejeweled.Tests.Boards;

namespace Bejeweled.Tests
{
    /// <summary>
    /// The game window as SplashForm starts it, used through its buttons and board.
    /// </summary>
    public class FormTests : IDisposable
    {
        Form1 m_form;

        static FormTests()
        {
            // This is called directly rather than through RunWorkerAsync, so it finishes before
            // any form is created.
            BitmapWork.Work(new BackgroundWorker { WorkerReportsProgress = true });
        }

        /// <summary>
        /// Show is used rather than ShowDialog, so the test keeps control and must pump messages
        /// itself with Application.DoEvents; Single throws if the window holds no board or more
        /// than one.
        /// </summary>
        public static Form1 Open(GameType type, out Stage stage)
        {
            Form1 form = new Form1(type);
            form.Show();
            stage = form.Controls.OfType<MyPanel>().Single().stage;
            return form;
        }

        public void Dispose()
        {
            // Every test in this class sets m_form, so Dispose always has a window to close.
            m_form.Close();
        }

        /// <summary>
        /// Runs at least 50 frames, then keeps going while gems move or cells are empty, up to 3000
        /// frames; any dialog that opens meanwhile is closed rather than confirmed. The time bar
        /// buttonPanel4 must be visible only in timed play.
        /// </summary>
        [Theory]
        [InlineData(GameType.normal)]
        [InlineData(GameType.time)]
        public void GameWindowRunsFramesInEachMode(GameType type)
        {
            Stage stage;
            m_form = Open(type, out stage);
            Answering(d => d.Close(), () =>
            {
                for (int i = 0; i < 3000 && (i < 50 || Unsettled(stage)); i++)
                {
                    m_form.UpdateFrame();
                    // Lets queued paint and timer messages run between frames, including the
                    // Answering timer that closes dialogs.
                    Application.DoEvents();
                }
            });

            Assert.True(m_form.Created);
            Assert.Equal(0, Count(stage, j => j.type == JewelType.empty));
            Assert.Equal(type == GameType.time, m_form.Controls["buttonPanel4"].Visible);
        }

        /// <summary>
        /// With the time set to 300, one frame moves the game to level 2 and sets the shared timer
        /// to 800 ms. Adding 100 points then adds 100 / (2 * 5) = 10 to the time, giving 160. The
        /// time is then set to 1 and must run out from the timer's own ticks, which DoEvents and
        /// the 10 ms sleeps let fire for about 3 s at most.
        /// </summary>
        [Fact]
        public void TimedGameLevelsUpAt300AndEndsWhenTimeRunsOut()
        {
            Stage stage;
            m_form = Open(GameType.time, out stage);
            stage.m_czasGry = 300;
            m_form.UpdateFrame();
            Assert.Equal(GameState.next_level, stage.gameState);
            Assert.Equal(2, stage.m_level_number);
            Assert.Equal(800, Form1.timer.Interval);

            stage.m_points += 100;
            Assert.Equal(150 + 100 / (2 * 5), stage.m_czasGry);

            stage.m_czasGry = 1;
            for (int i = 0; i < 300 && stage.gameState != GameState.end_gamet; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.Equal(GameState.end_gamet, stage.gameState);
            Assert.False(Form1.timer.Enabled);
        }

        /// <summary>
        /// A click low on the bar (y 100) changes nothing, while each click near its top (y 20)
        /// toggles pause and stops or restarts the shared timer.
        /// </summary>
        [Fact]
        public void TopOfTheTimeBarPausesAndResumes()
        {
            Stage stage;
            m_form = Open(GameType.time, out stage);
            Control bar = m_form.Controls["buttonPanel4"];

            MouseClick(bar, 20, 100);
            Assert.Equal(GameState.play, stage.gameState);
            MouseClick(bar, 20, 20);
            Assert.Equal(GameState.pause, stage.gameState);
            Assert.False(Form1.timer.Enabled);
            MouseClick(bar, 20, 20);
            Assert.Equal(GameState.play, stage.gameState);
            Assert.True(Form1.timer.Enabled);
        }

        /// <summary>
        /// 'A' gems at (5, 0), (6, 0) and (4, 1) leave a move: (4, 1) up to (4, 0) completes a line
        /// in row 0. The hint must mark that gem alone. It costs 100 points and 100 bonus points,
        /// and 100 / 5 + 5 = 25 time, taking the time from 150 to 125.
        /// </summary>
        [Fact]
        public void HintMarksTheGemThatMakesAMoveAndCostsPointsAndTime()
        {
            Stage stage;
            m_form = Open(GameType.time, out stage);
            stage.jewels = Build(GameType.time, With(With(With(NoMove, 5, 0, 'A'), 6, 0, 'A'), 4, 1, 'A')).jewels;
            stage.m_points = 250;
            stage.m_bpoints = 150;
            stage.m_czasGry = 150;

            Click(m_form.Controls["buttonPanel5"]);

            Assert.True(stage.jewels[4, 1].m_hint);
            Assert.Equal(1, Count(stage, j => j.m_hint));
            Assert.Equal(150, stage.m_points);
            Assert.Equal(50, stage.m_bpoints);
            Assert.Equal(150 - 100 / 5 - 5, stage.m_czasGry);
        }

        [Fact]
        public void SoundButtonTurnsSoundOffUntilItIsTurnedOnAgain()
        {
            Stage stage;
            m_form = Open(GameType.normal, out stage);
            PanelSound button = m_form.Controls.OfType<PanelSound>().Single();
            Color on = ((Bitmap)button.BackgroundImage).GetPixel(20, 20);
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // Each sound Buffer's Play writes a line with "played" to standard output, so
            // redirecting it counts plays; the finally restores the console even when an assert
            // fails.
            Console.SetOut(output);
            try
            {
                Click(button);
                Assert.False(stage.m_sound);
                Assert.NotEqual(on, ((Bitmap)button.BackgroundImage).GetPixel(20, 20));
                stage.playSoundFromResource(SoundType.picked);
                // Waits so that a play arriving late would still show up before the check.
                Thread.Sleep(300);
                Assert.DoesNotContain("played", output.ToString());

                Click(button);
                Assert.Equal(on, ((Bitmap)button.BackgroundImage).GetPixel(20, 20));
                for (int i = 0; i < 20; i++)
                    stage.playSoundFromResource(SoundType.picked);
                // Polls for up to about 2 s until all 20 plays have printed; all 20 must appear,
                // while m_cache holds a single entry for the one sound type used.
                for (int i = 0; i < 100 && Played(output) < 20; i++)
                    Thread.Sleep(20);
                Assert.Equal(20, Played(output));
                Assert.Single(stage.m_cache);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        static int Played(StringWriter output)
        {
            return output.ToString().Split('\n').Count(line => line.Contains("played"));
        }

        /// <summary>
        /// Clicks 1, 3 and 5 pick gem (0, 0), and clicks 2 and 4 on the same cell release it; these
        /// two run without Answering, so no dialog may open then. The tip appears on the first pick
        /// and is closed, so it appears again on the third, where OK confirms it; it stays away on
        /// the fifth. That makes two showings, and the gem ends picked.
        /// </summary>
        [Fact]
        public void TipComesAgainUntilItIsConfirmedWithOk()
        {
            Stage stage;
            m_form = Open(GameType.normal, out stage);
            stage.jewels = Build(GameType.normal, NoMove).jewels;
            MyPanel board = m_form.Controls.OfType<MyPanel>().Single();
            int shown = 0;

            Answering(d => { shown++; d.Close(); }, () => MouseClick(board, 10, 10));
            MouseClick(board, 10, 10);
            Answering(d => { shown++; ((Button)d.AcceptButton).PerformClick(); }, () => MouseClick(board, 10, 10));
            MouseClick(board, 10, 10);
            Answering(d => { shown++; d.Close(); }, () => MouseClick(board, 10, 10));

            Assert.Equal(2, shown);
            Assert.Equal(JewelState.picked, stage.jewels[0, 0].animationState.jewelState);
        }

        [Fact]
        public void RefusedSwapTipOpensOnceAndStopsAfterOk()
        {
            Stage stage;
            m_form = Open(GameType.normal, out stage);
            int shown = 0;

            for (int i = 0; i < 2; i++)
            {
                // The flag is set again each round, so only the tip's own state can keep the
                // second round from opening it.
                stage.m_incorect_move = true;
                Answering(d => { shown++; ((Button)d.AcceptButton).PerformClick(); }, () =>
                {
                    for (int f = 0; f < 20; f++)
                    {
                        // Repainting the board is where this tip is expected to open, so each pass
                        // invalidates it and pumps messages.
                        m_form.Controls.OfType<MyPanel>().Single().Invalidate();
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                });
            }

            Assert.Equal(1, shown);
        }

        [Fact]
        public void AboutButtonOpensTheAboutDialog()
        {
            Stage stage;
            m_form = Open(GameType.normal, out stage);
            Form seen = null;

            // buttonPanel3 opens the dialog modally; pressing its accept button lets Click return
            // so seen can be checked.
            Answering(d => { seen = d; ((Button)d.AcceptButton).PerformClick(); }, () => Click(m_form.Controls["buttonPanel3"]));

            Assert.IsType<AboutForm>(seen);
        }

        [Fact]
        public void CloseButtonClosesTheGame()
        {
            Stage stage;
            m_form = Open(GameType.normal, out stage);

            // A left click at (5, 5) on buttonPanel1 must destroy the window's handle, so Created
            // turns false.
            MouseClick(m_form.Controls["buttonPanel1"], 5, 5);

            Assert.False(m_form.Created);
        }
    }
}
