using System.Drawing;

namespace Bejeweled
{
    /// <summary>
    /// A special gem (left by a line of four, in its line's colour) or a bomb (left by five, of
    /// type bonus). A swapped bomb is moved and erases the plain gems of m_jewelToErase.
    /// </summary>
    public class BonusJ : Jewel
    {
        public BonusType bonusType;
        public bool moved;
        public JewelType m_jewelToErase;

        public new BonusJ Clone()
        {
            return (BonusJ)MemberwiseClone();
        }

        public override void Draw(Graphics g)
        {
            base.Draw(g);
            if (bonusType == BonusType.special)
                g.FillEllipse(Brushes.White, currentx + 15, currenty + 15, 15, 15);
        }
    }
}
