// The path animation of a race track's spline prefab (Game/prefabs/SplineNNNN), which Unity keeps as an asset: while
// its clip "Take 001" plays, the marker Box01 that the horses follow runs in a straight line from the gate to the
// goal, the clip's time over its length giving the share of the distance. The track itself is a blank placeholder.
using UnityEngine;

public class TrackPath : MonoBehaviour
{
	public float Distance;

	void LateUpdate()
	{
		Animation path = GetComponent<Animation>();
		if (path.isPlaying)
			transform.Find("Box01").localPosition = new Vector3(-Distance * path["Take 001"].time / path["Take 001"].length, 0, 0);
	}
}
