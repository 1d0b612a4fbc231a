/// <summary>
/// Alert categories; None is -1, so NOTICE starts the real values at zero.
/// </summary>
public enum AlertType
{
    None = -1,
    NOTICE,
    ERROR,
    SHOP,
	REWARD,
	LEVEL_UP,
}
