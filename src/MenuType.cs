/// <summary>
/// Menu entries; None is -1, so Mail through Roulette run from 0 to 4.
/// </summary>
public enum MenuType
{
    None = -1,

    Mail,
    Daily,
    Shop,
    Option,
    Roulette
}
