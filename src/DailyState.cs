/// <summary>
/// Three daily states, NORMAL, REWARD and COMPLETED, numbered 0 to 2.
/// </summary>
public enum DailyState
{
    NORMAL, 
    REWARD, 
    COMPLETED
}
