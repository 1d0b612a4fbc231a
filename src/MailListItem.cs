/*
 * Shows one mail row with its message and reward, and accepts it through the server. SetData only
 * stores the mail and its parent frame, so the caller must call Refresh afterwards. On accept, the
 * server callback shows the reward, updates user info and hands the row back to the parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailListItem : MonoBehaviour
{
	private UILabel indexLabel;
	private UILabel messageLabel;
	
	private UILabel rewardAmountLabel;
	private UISprite rewardIconSprite;
	
	private MailData m_data;
	private FrameModalMail m_parent;
	
	void Awake()
	{
		indexLabel = transform.FindChild("label_index").GetComponent<UILabel>();
		messageLabel = transform.FindChild("label_message").GetComponent<UILabel>();
		
		rewardAmountLabel = transform.FindChild("label_reward_amount").GetComponent<UILabel>();
		rewardIconSprite = transform.FindChild("sprite_reward_icon").GetComponent<UISprite>();
	}
	
	public void SetData(MailData data, FrameModalMail parent)
	{
		m_data = data;
		m_parent = parent;
	}
	
	public void Refresh()
	{
		indexLabel.text = m_data.idx.ToString();
		messageLabel.text = m_data.message;
		
		// Reward 0 shows diamond, 1 coin with comma formatting and 2 ticket; other values leave
		// the icon and amount unchanged.
		if (m_data.reward == 0)
		{
			rewardIconSprite.spriteName = "[DV]popup-06_reward-icon_2-diamond";
			rewardAmountLabel.text = m_data.count.ToString();
		}
		else if (m_data.reward == 1)
		{
			rewardIconSprite.spriteName = "[DV]popup-06_reward-icon_1-coin";
			rewardAmountLabel.text = UtilString.CommaFormat(m_data.count.ToString());
		}
		else if (m_data.reward == 2)
		{
			rewardIconSprite.spriteName = "[DV]popup-06_reward-icon_3-ticket";
			rewardAmountLabel.text = m_data.count.ToString();
		}
	}
	
	public void OnClickAccept()
	{
		// This runs after the server accepts the mail. It shows the reward alert with the mail's
		// own text, then hides the loading overlay and lets the parent act on this row.
		System.Action reqeustSend = delegate
		{
			Dictionary<RewardType, int> rewards = new Dictionary<RewardType, int>();
			rewards.Add((RewardType)m_data.reward, m_data.count);
			
			RootData.instance.m_RootView.ShowAlertReward(StringTable.ALERT_TITLE_MAIL, m_data.message, rewards);
			
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null, null);
			RootData.instance.m_RootView.ShowLoading(false);
			
			m_parent.AcceptMailItem(this, m_data);
		};
		
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup);
		
		RootData.instance.m_RootView.ShowLoading(true);
		UserData.instance.SendAcceptMail(m_data.idx, reqeustSend);
	}
}
