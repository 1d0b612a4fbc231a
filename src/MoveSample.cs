/// <summary>
/// On start, moves this object 2 units along x and back, endlessly, with in-out exponential easing.
/// </summary>
public class MoveSample : UnityEngine.MonoBehaviour
{
	void Start () {
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
