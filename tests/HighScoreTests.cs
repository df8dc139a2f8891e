/*
 * Tests high-score saving and viewing against a local score server that starts once per test class
 * as a fixture. The server script is found by walking up from the test directory and is started
 * with port 0 and a new temporary file. Its first line of output gives the port, which becomes the
 * default web proxy, so the game's requests reach it. Dialogs are answered by typing a name and
 * clicking the board's button, or by choosing Timed in the mode dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Bejeweled;
using Xunit;
using static Bejeweled.Tests.Boards;

namespace Bejeweled.Tests
{
    /// <summary>
    /// Starts the stand-in score server on a free port of 127.0.0.1 and sends the game's requests
    /// to it as their proxy.
    /// </summary>
    public class ScoreServer : IDisposable
    {
        readonly Process m_server;

        public ScoreServer()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up the directory tree; at the root Path.GetDirectoryName returns null, so if
            // the script is never found, Path.Combine throws instead of looping.
            while (!File.Exists(Path.Combine(dir, "stubs", "score_server.py")))
                dir = Path.GetDirectoryName(dir);
            m_server = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(dir, "stubs", "score_server.py") + "\" 0 \"" + Path.GetTempFileName() + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until the server prints its port; the proxy is process-wide, so
            // every request that uses the default proxy goes to this server.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", int.Parse(m_server.StandardOutput.ReadLine()));
        }

        public void Dispose()
        {
            m_server.Kill();
        }
    }

    public class HighScoreTests : IClassFixture<ScoreServer>
    {
        /// <summary>
        /// A HighScore dialog gets the name and a click on its single ButtonPanel; any other dialog
        /// is taken as the mode dialog and answered Timed.
        /// </summary>
        static void Answer(Form dialog, string name)
        {
            HighScore scores = dialog as HighScore;
            if (scores != null)
            {
                scores.Controls.OfType<TextBox>().Single().Text = name;
                Click(scores.Controls.OfType<ButtonPanel>().Single());
            }
            else
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Timed").PerformClick();
        }

        static string Board(GameType type)
        {
            // Reads one mode's board through a HighScore made with false, as comma-joined "points
            // name" entries.
            return string.Join(",", new HighScore(false, type, GameState.game_over).scores.Select(s => s.points + " " + s.name));
        }

        /// <summary>
        /// Three saves are made, one with an empty name. The classic board must end holding only
        /// "1500 Ann Lee", so the nameless 9000 is not kept, and the timed board only "700 Bo".
        /// Each dialog must be disposed once ShowDialog returns.
        /// </summary>
        [Fact]
        public void SavedScoreGoesOnTheBoardOfItsMode()
        {
            foreach (var save in new[] { Tuple.Create(GameType.normal, "Ann Lee", 1500), Tuple.Create(GameType.time, "Bo", 700), Tuple.Create(GameType.normal, "", 9000) })
            {
                HighScore dialog = new HighScore(true, save.Item1, GameState.end_gamen);
                dialog.Set_Up(save.Item3);
                Answering(d => Answer(d, save.Item2), () => dialog.ShowDialog());
                Assert.True(dialog.IsDisposed);
            }

            Assert.Equal("1500 Ann Lee", Board(GameType.normal));
            Assert.Equal("700 Bo", Board(GameType.time));
        }

        /// <summary>
        /// While the board opened from buttonPanel2 is showing, the timed game must be paused with
        /// the timer stopped; afterwards the window is enabled, play is back and the timer runs.
        /// </summary>
        [Fact]
        public void ViewingTheBoardPausesATimedGameAndGivesItBack()
        {
            Stage stage;
            Form1 form = FormTests.Open(GameType.time, out stage);
            bool paused = false;

            Answering(d => { paused = stage.gameState == GameState.pause && !Form1.timer.Enabled; Answer(d, ""); },
                () => Click(form.Controls["buttonPanel2"]));
            bool enabled = form.Enabled;
            form.Close();

            Assert.True(paused);
            Assert.True(enabled);
            Assert.Equal(GameState.play, stage.gameState);
            Assert.True(Form1.timer.Enabled);
        }

        /// <summary>
        /// buttonPanel6 must save the running 1234 points under the typed name and then ask for the
        /// mode; answering Timed leaves this same Stage at 0 points, in timed play, with the timer
        /// running.
        /// </summary>
        [Fact]
        public void NewGameSavesTheRunningScoreFirstThenDealsAFreshGame()
        {
            Stage stage;
            Form1 form = FormTests.Open(GameType.normal, out stage);
            stage.m_points = 1234;

            Answering(d => Answer(d, "Cy"), () => Click(form.Controls["buttonPanel6"]));
            form.Close();

            Assert.Contains("1234 Cy", Board(GameType.normal));
            Assert.Equal(0, stage.m_points);
            Assert.Equal(GameType.time, stage.gameType);
            Assert.True(Form1.timer.Enabled);
        }
    }
}
