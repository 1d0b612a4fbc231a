/*
 * Shows one daily mission row: its description, progress toward a target count and the reward. A
 * row is in one of three states: completed, reward ready when progress reaches the target, or
 * normal. SetData binds the table row and the user's progress and then calls Refresh.
 * OnClickReward asks the server for the reward; when the server answers, the callback refreshes
 * the row and moves it to the end of the grid it was given.
 */
using UnityEngine;

public class DailyListItem : MonoBehaviour
{
	private UILabel indexLabel;
	private UILabel descriptLabel;
	private UILabel countLabel;
	
	private GameObject rewardButton;
	private GameObject moveButton;
	private GameObject completedLabel;	

	private UISprite rewardIconSprite;
	private UILabel rewardAmountLabel;

	private DailyTableData m_tableData;
	private DailyData m_data;
	
	private UIGrid m_grid = null;

	void Awake()
	{
		indexLabel = transform.FindChild("label_index").GetComponent<UILabel>();
		descriptLabel = transform.FindChild("label_descript").GetComponent<UILabel>();
		countLabel = transform.FindChild("label_count").GetComponent<UILabel>();
			
		rewardButton = transform.FindChild("button_reward").gameObject;
		moveButton = transform.FindChild("button_move").gameObject;
		completedLabel = transform.FindChild("label_completed").gameObject;
		
		rewardIconSprite = transform.FindChild("sprite_reward_icon").GetComponent<UISprite>();
		rewardAmountLabel = transform.FindChild("label_reward_amount").GetComponent<UILabel>();
	}
	
	public void SetData(DailyTableData data, UIGrid grid)
	{
		m_tableData = data;
		
		m_data = UserData.instance.GetDailyData(data.uid);
		
		m_grid = grid;
		
		Refresh();
	}
	
	/// <summary>
	/// Completed wins over everything else. Otherwise, progress at or above the target means
	/// REWARD; for example, count 5 with target 5 gives REWARD and count 4 gives NORMAL.
	/// </summary>
	public DailyState GetState()
	{
		if (m_data.completed)
			return DailyState.COMPLETED;
		else if (m_data.count >= m_tableData.count)
			return DailyState.REWARD;
		else
			return DailyState.NORMAL;
	}
	
	public void Refresh()
	{
		indexLabel.text = m_tableData.uid.ToString();
		descriptLabel.text = StringTable.GetTableString(m_tableData.stringTable);
		// Progress is capped at the target, so count 7 with target 5 reads "5/5".
		countLabel.text = Mathf.Min(m_data.count, m_tableData.count) + "/" + m_tableData.count;
		
		// These three flags match GetState, so exactly one of reward button, move button or
		// completed label is visible.
		rewardButton.SetActive(!m_data.completed && m_data.count >= m_tableData.count);
		moveButton.SetActive(!m_data.completed && m_data.count < m_tableData.count);
		completedLabel.SetActive(m_data.completed);	
		
		// Type 0 shows diamond, type 1 coin and type 2 ticket; only coin amounts get comma
		// formatting. Any other type leaves the icon and amount as they were.
		if (m_tableData.rewardType == 0)
		{
			rewardIconSprite.spriteName = "[DV]popup-06_reward-icon_2-diamond";
			rewardIconSprite.MakePixelPerfect();
			
			rewardAmountLabel.text = m_tableData.rewardCount.ToString();
		}
		else if (m_tableData.rewardType == 1)
		{
			rewardIconSprite.spriteName = "[DV]popup-06_reward-icon_1-coin";
			rewardIconSprite.MakePixelPerfect();
			
			rewardAmountLabel.text = UtilString.CommaFormat(m_tableData.rewardCount.ToString());
		}
		else if (m_tableData.rewardType == 2)
		{
			rewardIconSprite.spriteName = "[DV]popup-06_reward-icon_3-ticket";
			rewardIconSprite.MakePixelPerfect();
			
			rewardAmountLabel.text = m_tableData.rewardCount.ToString();
		}
	}
	
	public void OnClickMove()
	{
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup);
		
		// The menu is shown before the view switch. The table's enterViewType is cast straight to
		// ENTER_VIEW_TYPE.
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ShowMenu, -1);
		
		RootData.instance.m_RootView.EnterView((ENTER_VIEW_TYPE)m_tableData.enterViewType);
	}
	
	public void OnClickReward()
	{
		// This runs only after the server accepts the reward. It updates the user and menu info,
		// hides the loading overlay, moves the row last, and has the grid reposition it on its
		// next update. Then it refreshes the row and shows a reward alert with one entry keyed by
		// the cast reward type.
		System.Action reqeustSend = delegate
		{
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null, null);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo, null, null);
			RootData.instance.m_RootView.ShowLoading(false);

			transform.SetAsLastSibling();
			m_grid.repositionNow = true;
			
			Refresh();
			
			System.Collections.Generic.Dictionary<RewardType, int> rewards = new System.Collections.Generic.Dictionary<RewardType, int>();
			rewards.Add((RewardType)m_tableData.rewardType, m_tableData.rewardCount);
			
			RootData.instance.m_RootView.ShowAlertReward(StringTable.ALERT_TITLE_DAILY_MISSION, 
														 StringTable.ALERT_DAILY_REWARD, 
														 rewards);
		};
		
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup);
		
		// The loading overlay stays up until the callback above hides it.
		RootData.instance.m_RootView.ShowLoading(true);
		UserData.instance.SendDailyReward(m_data.uid, reqeustSend);
		
		// The log is written when the request is sent, without waiting for the reply. Only uids 0
		// to 15 are logged, as "day_mission_" plus the uid; other uids log nothing.
		switch (m_tableData.uid)
		{
		case(0):
			GameLogManager.instance.log("day_mission_0", 1);
			break;
		case(1):
			GameLogManager.instance.log("day_mission_1", 1);
			break;
		case(2):
			GameLogManager.instance.log("day_mission_2", 1);
			break;
		case(3):
			GameLogManager.instance.log("day_mission_3", 1);
			break;
		case(4):
			GameLogManager.instance.log("day_mission_4", 1);
			break;
		case(5):
			GameLogManager.instance.log("day_mission_5", 1);
			break;
		case(6):
			GameLogManager.instance.log("day_mission_6", 1);
			break;
		case(7):
			GameLogManager.instance.log("day_mission_7", 1);
			break;
		case(8):
			GameLogManager.instance.log("day_mission_8", 1);
			break;
		case(9):
			GameLogManager.instance.log("day_mission_9", 1);
			break;
		case(10):
			GameLogManager.instance.log("day_mission_10", 1);
			break;
		case(11):
			GameLogManager.instance.log("day_mission_11", 1);
			break;
		case(12):
			GameLogManager.instance.log("day_mission_12", 1);
			break;
		case(13):
			GameLogManager.instance.log("day_mission_13", 1);
			break;
		case(14):
			GameLogManager.instance.log("day_mission_14", 1);
			break;
		case(15):
			GameLogManager.instance.log("day_mission_15", 1);
			break;
		}
	}
}
