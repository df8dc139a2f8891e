using System;
using System.Reflection;
using System.Windows.Forms;
using Bejeweled;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Bejeweled.Tests
{
    /// <summary>
    /// Boards built by hand, and the user's clicks, both driven the way MyPanel and Form1 drive them.
    /// </summary>
    static class Boards
    {
        /// <summary>
        /// Cell (x, y) holds colour (x + y) mod 7: no line and no move anywhere.
        /// </summary>
        public static readonly string[] NoMove =
        {
            "GRYOPAVG",
            "RYOPAVGR",
            "YOPAVGRY",
            "OPAVGRYO",
            "PAVGRYOP",
            "AVGRYOPA",
            "VGRYOPAV",
            "GRYOPAVG",
        };

        public static Stage Build(GameType type, params string[] rows)
        {
            Stage stage = new Stage();
            stage.gameType = type;
            stage.OnMoveMade += delegate { };
            for (int y = 0; y < 8; y++)
                for (int x = 0; x < 8; x++)
                {
                    Jewel jewel = rows[y][x] == 'B'
                        ? new BonusJ { type = JewelType.bonus, bonusType = BonusType.bomb }
                        : new Jewel { type = Colour(rows[y][x]) };
                    jewel.SetCoords(x, y);
                    stage.jewels[x, y] = jewel;
                }
            return stage;
        }

        public static string[] With(string[] rows, int x, int y, char c)
        {
            string[] copy = (string[])rows.Clone();
            copy[y] = copy[y].Substring(0, x) + c + copy[y].Substring(x + 1);
            return copy;
        }

        public static JewelType Colour(char c)
        {
            return (JewelType)("GRYOPAV".IndexOf(c) + 1);
        }

        /// <summary>
        /// Picks (xa, ya), then (x, y), and runs frames until the swap has landed.
        /// </summary>
        public static void Swap(Stage stage, int xa, int ya, int x, int y)
        {
            stage.xa = xa; stage.ya = ya; stage.m_x = x; stage.m_y = y;
            stage.Update();
            for (int i = 0; i < 100 && stage.IsAnimation(); i++)
                stage.Update();
        }

        /// <summary>
        /// True while gems move or cells wait for the refill.
        /// </summary>
        public static bool Unsettled(Stage stage)
        {
            return stage.IsAnimation() || Count(stage, j => j.type == JewelType.empty) > 0;
        }

        public static int Count(Stage stage, Func<Jewel, bool> test)
        {
            int n = 0;
            foreach (Jewel j in stage.jewels)
                if (test(j)) n++;
            return n;
        }

        public static void Click(Control control)
        {
            Invoke(control, "OnClick", EventArgs.Empty);
        }

        public static void MouseClick(Control control, int x, int y)
        {
            Invoke(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        static void Invoke(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Answers each dialog that opens while <paramref name="act"/> runs, as a user would.
        /// </summary>
        public static void Answering(Action<Form> answer, Action act)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f.Modal && f.Visible) { answer(f); break; }
            };
            timer.Start();
            try { act(); }
            finally { timer.Dispose(); }
        }
    }
}
