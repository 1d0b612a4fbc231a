/// <summary>
/// Mission result kinds MOVE, ACCEPT and DONE, numbered 0 to 2.
/// </summary>
public enum MissionResultType
{
	MOVE,
	ACCEPT,
	DONE
}
