/*
 * Loads each gem, explosion and digit bitmap from the resources in a fixed order, and reports
 * progress to the splash's BackgroundWorker after each one. Work must finish before Jewel.Draw or
 * Explosion.Draw runs, because both draw from these arrays.
 */
using System.ComponentModel;
using System.Drawing;

namespace Bejeweled
{
    /// <summary>
    /// Loads, behind the splash, the bitmaps that gems, explosions and score digits are drawn with.
    /// </summary>
    public static class BitmapWork
    {
        /// <summary>Indexed by JewelType.</summary>
        public static Bitmap[] m_jewels = new Bitmap[9];

        /// <summary>Indexed by ExplosionType.</summary>
        public static Bitmap[] m_explosions = new Bitmap[3];

        /// <summary>The glyphs of 0 to 9, 14 px wide.</summary>
        public static Bitmap[] m_digits = new Bitmap[10];

        public static void Work(BackgroundWorker worker)
        {
            // The 8 counts the jewel types from green to bonus; empty gets no bitmap, so
            // m_jewels[0] stays null. That makes 8 + 3 + 10 = 21 loads.
            int total = 8 + m_explosions.Length + m_digits.Length;
            int done = 0;
            for (JewelType t = JewelType.green; t <= JewelType.bonus; t++)
            {
                m_jewels[(int)t] = Load("jewel_" + t, worker, ++done, total);
            }
            for (ExplosionType t = ExplosionType.one; t <= ExplosionType.three; t++)
            {
                m_explosions[(int)t] = Load("explosion_" + t, worker, ++done, total);
            }
            for (int i = 0; i < m_digits.Length; i++)
            {
                m_digits[i] = Load("digit_" + i, worker, ++done, total);
            }
        }

        private static Bitmap Load(string name, BackgroundWorker worker, int done, int total)
        {
            Bitmap bmp = new Bitmap((Bitmap)Properties.Resources.ResourceManager.GetObject(name));
            // Integer division rounds the percentage down: the 7th of 21 loads reports 700 / 21 =
            // 33, and the last load reports exactly 100.
            worker.ReportProgress(done * 100 / total);
            return bmp;
        }
    }
}
