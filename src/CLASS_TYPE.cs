/// <summary>
/// Room class index: BASIC is 0, PLATINUM is 4.
/// </summary>
public enum CLASS_TYPE
{
	BASIC,
	BRONZE,
	SILVER,
	GOLD,
	PLATINUM,
}
