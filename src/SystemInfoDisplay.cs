using UnityEngine;

/// <summary>
/// Debug overlay that survives scene loads, added by RootEntry and RootMain while GameDebug.SYSTEM_INFO
/// is set: draws the device model, the OS and the frame rate.
/// </summary>
public class SystemInfoDisplay : MonoBehaviour {
	void Awake() {
		DontDestroyOnLoad (this);
	}

	void OnGUI() {
		GUI.Label(new Rect(0f, Screen.height - 30, Screen.width, 30), SystemInfo.deviceModel + " / " + SystemInfo.operatingSystem + " / " + (1f / Time.deltaTime).ToString("##") + " fps");
	}
}
