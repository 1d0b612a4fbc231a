/*
 * Level-up reward modal. SetReward scales the base reward by the VIP multiplier, shows both values
 * and counts the reward label up. OnEnter starts a 10-second timer that collects automatically
 * unless the player already did. Collecting adds the money, notifies the root, detaches the frame
 * and then invokes the callback from SetCallback, so SetCallback must be called first. OnLeave
 * stops both coroutines and the coin effect.
 */
using UnityEngine;
using System.Collections;

using System;

public class FrameModalLevelUp : FrameBase
{
	#region UnityDelegate
	private void Awake()
	{
		label_reward = transform.FindChild ("contents/label_win_reward").GetComponent<DynamicLabel>();
    }
	#endregion

	#region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalLevelUp;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();

		MgrSound.Instance.PlaySound(CommonSound.COMMON_LEVEL_UP, SoundLayer.None);

		gameObject.SetActive(true);

		StartCoroutine("autoClose");
	}

	public override void OnLeave()
	{
		EffectCoinManager.instance.Stop();
		StopCoroutine("autoClose");
		StopCoroutine("rewardAnimation");
		base.OnLeave();
	}

	#endregion

	#region public define
	private IEnumerator autoClose()
	{
		yield return new WaitForSeconds(10);
		// isCollect prevents a second grant when the player tapped collect within the 10 seconds.
		if(isCollect == false)
			OnClickCollect();
		yield return null;
	}

	public override void Escape()
	{
		
	}

	public void SetReward(int _reward)
	{
		// The cast truncates a fractional product; for example, 1001 with a multiplier of 1.5
		// gives 1501. The coin label below shows the unscaled input.
		reward = (int)(_reward * UserData.instance.MyVipLevelTableData.type3);
		transform.FindChild ("contents/label_reward_coin").GetComponent<UILabel>().text = _reward.ToString();
		transform.FindChild ("contents/label_vip_bonus").GetComponent<UILabel>().text = "x" + UserData.instance.MyVipLevelTableData.type3;
		StartCoroutine("rewardAnimation");
	}

	public void SetCallback(Action _callback)
	{
		callback = _callback;
	}

	public void OnClickCollect()
	{
		isCollect = true;
		// The count-up is stopped first so it cannot overwrite the exact total written next.
		label_reward.Stop ();

		label_reward.label.text = "$" + UtilString.CommaFormat(reward.ToString());				
		UserData.instance.SetMoney(reward);

		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
		m_Root.Notify (NOTIFICATION_TYPE.EffectReward, EffectGoldType.NONE );
		m_Root.Notify (NOTIFICATION_TYPE.UpdateUserInfo );
		EffectCoinManager.instance.Stop();
		m_Root.DetachFrame(m_Name);
		callback.Invoke();
	}

	private void onAnimationEvent(int type)
	{
		if(type == 1) { // 각 action 이 끝난후 튕기는 setting
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
			EffectCoinManager.instance.Play2(transform.FindChild("contents"), 0, 33, 3, 0.05f);
		}
	}
	#endregion

	#region variable
	private IEnumerator rewardAnimation()
	{
		label_reward.SetValue(0, reward);
		// Waits the label's count-up duration, then writes the exact formatted total.
		yield return new WaitForSeconds(label_reward.GetDestTime());
		label_reward.label.text = "$" + UtilString.CommaFormat(reward.ToString());
	}

	private DynamicLabel label_reward;

	Action callback;
	int reward;

	bool isCollect = false;
	#endregion
} // class : FrameModalLevelUp
