using UnityEngine;

/// <summary>
/// 3D view shown during the betting time, the counterpart of RacingMain. The roots find it under
/// "Root3D", and RootView.SetRaceMode shows it beside the SubShow frame and ends it when the race
/// starts.
/// </summary>
public class ShowMain : MonoBehaviour {

	public void Show() {
		gameObject.SetActive( true );
	}

	public void End() {
		gameObject.SetActive( false );
	}
}
