using System;
using System.Drawing;

namespace Bejeweled
{
    /// <summary>
    /// What a gem is doing and, while it moves, which way.
    /// </summary>
    public struct AnimationState
    {
        public JewelState jewelState;
        public Direction where;
    }

    /// <summary>
    /// One gem of the board. startx and starty are its cell; currentx and currenty the pixel where
    /// it is drawn; endx and endy the pixel it moves to while its state is go.
    /// </summary>
    public class Jewel
    {
        static Pen m_hintPen = new Pen(Color.White, 3);

        public JewelType type;
        public AnimationState animationState;
        public int startx, starty;
        public int currentx, currenty;
        public int endx, endy;
        public int number_frame;
        public bool m_hint;

        /// <summary>
        /// Puts the gem at rest on cell (i, j).
        /// </summary>
        public void SetCoords(int i, int j)
        {
            startx = i;
            starty = j;
            currentx = endx = i * Stage.SIZE;
            currenty = endy = j * Stage.SIZE;
        }

        /// <summary>
        /// All fields are values, so the copy shares no state with this gem.
        /// </summary>
        public Jewel Clone()
        {
            return (Jewel)MemberwiseClone();
        }

        /// <summary>
        /// Moves a going gem 5 px toward its end and lands it there exactly. A picked or moving
        /// gem loses its hint mark.
        /// </summary>
        public void Update()
        {
            if (animationState.jewelState == JewelState.picked)
                m_hint = false;
            if (animationState.jewelState != JewelState.go)
                return;
            m_hint = false;
            number_frame++;
            int step = Stage.SIZE / Stage.MOVERATIO;
            currentx += Math.Max(-step, Math.Min(step, endx - currentx));
            currenty += Math.Max(-step, Math.Min(step, endy - currenty));
            if (currentx == endx && currenty == endy)
                animationState.jewelState = JewelState.normal;
        }

        public virtual void Draw(Graphics g)
        {
            if (type == JewelType.empty)
                return;
            g.DrawImageUnscaled(BitmapWork.m_jewels[(int)type], currentx, currenty);
            if (m_hint)
                g.DrawEllipse(m_hintPen, currentx + 6, currenty + 6, Stage.SIZE - 12, Stage.SIZE - 12);
        }
    }
}
