namespace Bejeweled
{
    /// <summary>
    /// Classic play is named normal by the forms and easy by Stage's scoring; both name one mode.
    /// </summary>
    public enum GameType { normal, time, easy = normal }

    /// <summary>
    /// play comes first: nothing sets the state before the first game, so it starts in play.
    /// </summary>
    public enum GameState { play, pause, next_level, end_gamen, end_gamet, game_over, high_score }

    public enum JewelType { empty, green, red, yellow, orange, pink, gray, violet, bonus }

    /// <summary>
    /// normal comes first, so a new Jewel is at rest.
    /// </summary>
    public enum JewelState { normal, picked, go, shine }

    public enum Direction { up, down, left, right }

    public enum BonusType { special, bomb }

    public enum ExplosionType { one, two, three }

    public enum SoundType { eksplosion, brak_ruchu, bonus, cut, picked, hint, sbonus, next_levels }

    public enum TipsType { normal, bonus, super_bonus, inncorect_move }
}
