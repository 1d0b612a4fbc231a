/*
 * Coin sprite launched upward by a physics impulse and returned to EffectCoinManager's pool once
 * it falls below its start height.
 */
using UnityEngine;

public class EffectCoin : MonoBehaviour {
	UIWidget widget;
	
	void Awake() {
		widget = transform.FindChild("sprite").GetComponent<UIWidget>();
	}

	/// <summary>
	/// Starts near the centre with a sideways tilt, while play2 spreads the start across x ±950 and
	/// pushes straight up.
	/// </summary>
	public void play(int depth) {
		widget.depth = depth;
		float scale = Random.Range(1f, 1.5f);
		transform.localScale = new Vector3(scale, scale, scale);
		transform.localPosition = new Vector3(Random.Range(-20,20), -600, 0);
		GetComponent<Rigidbody2D>().AddForce
			(new Vector3(Random.Range(-0.37f, 0.37f), Random.Range(0.95f, 1.2f), 0) * Random.Range(200,250));
	}
	
	public void play2(int depth) {
		widget.depth = depth;
		float scale = Random.Range(1f, 1.5f);
		transform.localScale = new Vector3(scale, scale, scale);
		transform.localPosition = new Vector3(Random.Range(-950, 950), -600, 0);
		GetComponent<Rigidbody2D>().AddForce
			(new Vector3(0, Random.Range(0.95f, 1.2f), 0) * Random.Range(230,250));
	}
	
	void Update () {
		// The start y is exactly -600, so the strict < keeps a fresh coin from returning before it
		// rises.
		if( transform.localPosition.y < -600) {
			EffectCoinManager.instance.pullObject(gameObject);
		}
	}
}
