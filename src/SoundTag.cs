/// <summary>
/// Sound tags: None, then one per game, each valued at its GameType value plus one.
/// </summary>
public enum SoundTag
{
    None,
    Derby,
    Slot,
    Baccarat,
    Bingo,
    Videopoker
}
