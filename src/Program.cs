using System;
using System.Windows.Forms;

namespace Bejeweled
{
    static class Program
    {
        /// <summary>
        /// The game window; SplashForm makes it once the mode is chosen and runs its frames.
        /// </summary>
        public static Form1 MainForm;

        [STAThread]
        static void Main()
        {
            Application.Run(new SplashForm());
        }
    }
}
