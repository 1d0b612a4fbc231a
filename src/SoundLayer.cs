/// <summary>
/// Sound layers: None at zero, then Popup, Simulation, Game and Bgm.
/// </summary>
public enum SoundLayer
{
    None,
    Popup,
    Simulation,
    Game,
    Bgm,
}
