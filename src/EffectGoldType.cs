/// <summary>
/// Gold effect kinds, one for each game that pays money, plus NONE at zero.
/// </summary>
public enum EffectGoldType
{
	NONE,
	GET_SLOT_MONEY,
	GET_BACCARAT_MONEY,
	GET_DERBY_MONEY,
	GET_BINGO_MONEY,
	GET_VIDEOPOKER_MONEY
}
