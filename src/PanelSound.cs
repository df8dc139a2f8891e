namespace Bejeweled
{
    /// <summary>
    /// The sound button. Sound is on when the game starts.
    /// </summary>
    public class PanelSound : ButtonPanel
    {
        public PanelSound()
        {
            Set_Up(true);
        }

        public void Set_Up(bool _sound)
        {
            this.BackgroundImage = _sound ? Properties.Resources.sound_on : Properties.Resources.sound_off;
            this.Invalidate();
        }
    }
}
