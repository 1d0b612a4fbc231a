/*
 * Moves along a Bezier curve for about one second of frame time, then runs the optional callback
 * and destroys itself.
 */
using UnityEngine;

public class EffectReward : MonoBehaviour {

	System.Action m_callback;
	
	Bezier bezier;
	float t;
	
	void Update () {
		if(bezier != null) {
			transform.localPosition = bezier.GetPointAtTime(t);
			t += Time.deltaTime;
			if( t > 1f) {
				FinishedAnimation();
			}
		}
	}

	public void FinishedAnimation() {
		if(m_callback != null) {
			m_callback();
		}
		DestroyObject(gameObject);
	}
}
