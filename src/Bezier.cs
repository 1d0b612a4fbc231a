using UnityEngine;

/// <summary>
/// Cubic Bezier curve from p0 to p3 with the control points p1 and p2 (EffectReward's path).
/// </summary>
public class Bezier {
	public Vector3 p0, p1, p2, p3;

	public Bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
		this.p0 = p0; this.p1 = p1; this.p2 = p2; this.p3 = p3;
	}

	// t runs from 0 (p0) to 1 (p3).
	public Vector3 GetPointAtTime(float t) {
		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}
}
