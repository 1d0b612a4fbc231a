/// <summary>
/// A TweenRotation subclass that adds no members of its own.
/// </summary>
public class MyTweenRotation : TweenRotation {}
