/// <summary>
/// Names the button sets an alert can show, from OK alone to help.
/// </summary>
public enum AlertButtonType
{
    OK,
    OK_CANCEL,
    REWARD,
    HELP,
}
