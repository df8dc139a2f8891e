namespace Bejeweled
{
    /// <summary>
    /// One row of the high-score board.
    /// </summary>
    public class Score
    {
        public string points;
        public string name;
    }
}
