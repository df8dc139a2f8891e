using System.Drawing;

namespace Bejeweled
{
    /// <summary>
    /// An explosion over one cell; it grows from the cell's middle until Stage drops it at frame 41.
    /// </summary>
    public class Explosion
    {
        public ExplosionType explosionType;
        public int m_currentx, m_currenty;
        public int m_explosionNumberFrame;

        public void Update()
        {
            m_explosionNumberFrame++;
        }

        public void Draw(Graphics g)
        {
            int s = Stage.SIZE * m_explosionNumberFrame / 20;
            g.DrawImage(BitmapWork.m_explosions[(int)explosionType],
                m_currentx + (Stage.SIZE - s) / 2, m_currenty + (Stage.SIZE - s) / 2, s, s);
        }
    }
}
