/// <summary>
/// The five games, numbered 0 to 4, with Derby at zero as the default.
/// </summary>
public enum GameType
{
    Derby,
    Slot,
	Baccarat,
	Bingo,
    Videopoker
}
