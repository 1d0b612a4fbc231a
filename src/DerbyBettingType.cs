/// <summary>
/// Derby bet kinds: Single is 0 and the default, Double is 1.
/// </summary>
public enum DerbyBettingType
{
	Single,
	Double
}
