/// <summary>
/// On start, punches this object's position 0.25 units along y after a 0.4-second delay.
/// </summary>
public class RotateSample : UnityEngine.MonoBehaviour
{
	void Start () {
		iTween.PunchPosition (gameObject, iTween.Hash ("y", 0.25, "easeType", "easeInOutBack", "delay", .4));
	}
}
