/*
 * Countdown popup: Show sets a deadline 15 or 30 seconds ahead, and Update writes the remaining
 * whole seconds to the label and, once time runs out, sets betting to Initializing.
 */
using UnityEngine;

public class EndSimulPopup : MonoBehaviour {
	float m_fEndTime;
	UILabel m_CountDown;
	
	void Awake() {
		m_CountDown = transform.FindChild("CountDown").GetComponent<UILabel>();
		m_fEndTime = 0f;
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// 0 means no countdown is running; it is set back to 0 after firing, so the notification
		// is sent once.
		if(m_fEndTime == 0f) {
			return;
		}
		// In a tutorial race Update returns here, so the countdown never fires.
		if(RootData.instance.m_CurrentRaceData.isTutorial) {
			return;
		}
		// The cast truncates toward zero, so -0.5 becomes 0 and firing comes about one second
		// after the deadline.
		int nCount = (int)(m_fEndTime - Time.time);
		if(nCount < 0) {
			m_fEndTime = 0f;
			if(m_CountDown.gameObject.activeSelf) {
				m_CountDown.text = "0";
			}
			//view real race
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingStateUpdate, (object)BettingState.Initializing, null);
		}
		else if(m_CountDown.gameObject.activeSelf) {
			m_CountDown.text = nCount.ToString();
		}
	}//Update
	
	public void Show() {
		if(RootData.instance.m_CurrentRaceData.isTutorial) {
			m_fEndTime = Time.time + 15f;
		}
		else {
			m_fEndTime = Time.time + 30f;
		}
		this.gameObject.SetActive(true);
	}//Show

	public void OnBack() {
		//view real race
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingStateUpdate, (object)BettingState.Initializing, null);
	}
}
