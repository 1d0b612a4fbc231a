/// <summary>
/// Five countries numbered 0 to 4, with KOREA at zero as the default.
/// </summary>
public enum Nation
{
    KOREA,
    USA,
    JAPAN,
    HONGKONG,
    CHINA,
}
