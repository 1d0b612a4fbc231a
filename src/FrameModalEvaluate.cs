/*
 * Shows a five-star rating modal. Tapping a star lights that star and every star before it.
 * Confirm stores the count in PlayerPrefs and opens the store page only for a full five stars.
 * Cancel stores 0 instead.
 */
using UnityEngine;
using LitJson;

public class FrameModalEvaluate : FrameBase 
{
	#region UnityDelegate
	private void Awake()
    {
    }
	#endregion

	#region implemented abstract members of FrameBase
	public override void OnInit (RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalEvaluate;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
		
		gameObject.SetActive(true);

		// startCount carries over from the previous open, so the stars reopen as last chosen; at
		// its initial 0 all stars are hidden.
		setStars(startCount);
	}

	/// <summary>
	/// The empty body replaces the base Escape handling for this modal.
	/// </summary>
	public override void Escape()
	{
		
	}
	#endregion

	public void OnPressStars(GameObject go) {
		// The star index is taken from the text after the underscore in the object name; for
		// example, item_2 gives index 2 and lights three stars.
		int index = int.Parse(go.name.Split("_".ToCharArray())[1]);
		MgrSound.Instance.PlaySound(CommonSound.SLOT_BET_CHANGE, SoundLayer.Popup);
		setStars(index + 1);
	}

	private void setStars(int count) {
		for (int i = 0; i < 5; i++) {
			// Star i is shown when i + 1 <= count, so count 3 shows item_0 to item_2 and count 0
			// hides all five.
			transform.FindChild("contents/items/item_" + i).gameObject.SetActive(i + 1 <= count);
		}
		startCount = count;
	}

	public void OnConfirm() {
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.None);

		m_Root.DetachFrame(m_Name);

		PlayerPrefs.SetInt(UserData.LOCAL_EVALUATE_INDEX, startCount);

		if (startCount >= 5) {
			Application.OpenURL(GameDebug.GOOGLEPLAY_URL);
		}
	}

	public void OnCancel() {
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.None);

		m_Root.DetachFrame(m_Name);

		PlayerPrefs.SetInt(UserData.LOCAL_EVALUATE_INDEX, 0);
	}

	private void onAnimationEvent(int type)
	{
		if(type == 1) { // 각 action 이 끝난후 튕기는 setting
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
		}
	}
	private int startCount = 0;
} // class : FrameModalEvaluate
