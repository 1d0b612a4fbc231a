/// <summary>
/// Background music setting: None at zero, then Play and Mute.
/// </summary>
public enum BgmOption
{
    None,
    Play,
    Mute
}
