using UnityEngine;

public class FirstCapBilboard : MonoBehaviour {
	public Camera m_Camera;
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Points forward (+Z) at the camera every frame. m_Camera must be assigned.
		transform.LookAt(m_Camera.transform);
	}
}
