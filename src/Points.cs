using System.Drawing;

namespace Bejeweled
{
    /// <summary>
    /// A score popup that drifts up and fades; Stage drops it once opacity reaches 0.
    /// </summary>
    public class Points
    {
        static Font m_font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);

        public string points;
        public int currentx, currenty;
        public float opacity;

        public void Update()
        {
            currenty--;
            opacity -= 0.02f;
        }

        public void Draw(Graphics g)
        {
            using (SolidBrush br = new SolidBrush(Color.FromArgb((int)(255 * opacity), Color.White)))
            {
                g.DrawString(points, m_font, br, currentx, currenty);
            }
        }
    }
}
