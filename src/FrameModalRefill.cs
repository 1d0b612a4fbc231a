/*
 * Shows a modal that counts the refill money amount up from 0. It can only be dismissed with
 * Collect, because Escape does nothing. Collect stops the animation, writes the final amount,
 * detaches the frame and runs the callback given to setCloseCallback.
 */
using UnityEngine;
using System;

public class FrameModalRefill : FrameBase
{
	private DynamicLabel label_reward = null;
	private Action closeCallback = null;
	
	void Awake() {
		label_reward = transform.Find("contents/label_reward").GetComponent<DynamicLabel>();
	}
	
	public override void OnInit(RootBase root) {
		base.OnInit(root);
		
		m_Name = FRAME_NAME.ModalRefill;
		m_Type = FRAME_TYPE.Modal;
	}
	
	public override void OnEnter() {
		base.OnEnter();
		
		
		label_reward.SetValue(0, GameDefine.REFILL_MONEY_AMOUNT, 1f);
		
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
		
		gameObject.SetActive(true);
	}
	
	public override void Escape() {} // ignore
	
	public void setCloseCallback(Action method) {
		closeCallback = method;
	}
	
	public void OnClickCollect() {
		    
		label_reward.Stop();
		// Replaces the animated value with the exact final amount, with a "$" prefix and comma
		// formatting.
		label_reward.label.text = "$" + UtilString.CommaFormat(GameDefine.REFILL_MONEY_AMOUNT.ToString());
			
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.None);
		m_Root.DetachFrame(m_Name);
		// Expects setCloseCallback to have been called first.
		closeCallback();
	}
	
	/// <summary>
	/// Event 1 sets the contents scale to 1.001. Any other event type is ignored.
	/// </summary>
	void onAnimationEvent(int type) {
		switch(type) {
			case 1:
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
			break;
		}
	}
}
