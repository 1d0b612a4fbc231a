/// <summary>
/// Tween kinds, with all at zero, followed by move through look.
/// </summary>
public enum iTweenFSMType
{
    all,

    move,

    rotate,

    scale,

    shake,

    position,

    value,

    look
}
