using System.Windows.Forms;

namespace Bejeweled
{
    /// <summary>
    /// A panel used as an image button and as a drawing surface. It is double-buffered, so the
    /// bars that repaint every frame do not flicker.
    /// </summary>
    public class ButtonPanel : Panel
    {
        public ButtonPanel()
        {
            this.DoubleBuffered = true;
        }
    }
}
