/*
 * Shows one bingo ball. UseStart activates it, picks a sprite by number range and writes the
 * number; Disappear shrinks it to zero scale over 0.2 s and deactivates it afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BingoBall : MonoBehaviour {

	
	public bool			m_bMove = false;
	public int 			m_iNum = 0;
	public int			m_iPosIndex = 0;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void UseStart(int iNum) {
		gameObject.SetActive(true);
		UISprite spriteBall = GetComponent<UISprite> ();
		// Bands are 15 wide: anything below 16, including 0 or negatives, gets the first sprite,
		// and anything 61 or above gets the last.
		if (iNum< 16) {
			spriteBall.spriteName = "[TORRIREX]4_bingo-02_ball-1B";
		} else if (iNum< 31) {
			spriteBall.spriteName = "[TORRIREX]4_bingo-02_ball-2I";
		} else if (iNum< 46) {
			spriteBall.spriteName = "[TORRIREX]4_bingo-02_ball-3N";
		} else if (iNum< 61) {
			spriteBall.spriteName = "[TORRIREX]4_bingo-02_ball-4G";
		} else {
			spriteBall.spriteName = "[TORRIREX]4_bingo-02_ball-5O";
		}
		transform.FindChild ("Number").GetComponent<UILabel> ().text = iNum.ToString ();
		m_iNum = iNum;
	}

	public void Disappear() {
		TweenScale.Begin(gameObject, 0.2f, Vector3.zero);
		StartCoroutine(UseEnd());
	}

	public IEnumerator UseEnd() {
		// The wait matches the 0.2 s scale tween, so the ball deactivates once it has shrunk.
		yield return new WaitForSeconds(0.2f);
		gameObject.SetActive (false);
	}
}
