/// <summary>
/// App store platforms: AOS is 0 and the default, IOS is 1.
/// </summary>
public enum Market
{
    AOS,
    IOS
}
