/*
 * Shows a modal with last week's rank list and the weekly rank rewards. OnInit fills the reward
 * items from WeeklyRankRewardTableData. OnEnter copies RootData's last-rank entries into a new
 * ArrayList, sorts that copy with RankDataCompare, and updates the player's own rank. It then
 * loads the sorted list into the scroll view and resets its position.
 */
using UnityEngine;
using System.Collections;

public class FrameModalRank : FrameBase
{
	public FrameModalRank()
	{
	}

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);

		m_Name = FRAME_NAME.ModalRank;
		m_Type = FRAME_TYPE.Modal;

		var list = MgrTable.GetList<WeeklyRankRewardTableData>();
		// Expects children named item_0, item_1 and so on. Slots past the table length are hidden,
		// so 5 slots with 3 table rows hide item_3 and item_4.
		for (int i = 0; i < this.transform.FindChild("items").childCount; i++)
		{
			bool isValid = i < list.Count;
			Transform t = this.transform.FindChild("items/item_" + i);
			t.gameObject.SetActive(isValid);
			if (isValid)
			{
				t.FindChild("label_rewardCount").GetComponent<UILabel>().text = "x" + list[i].count;
			}
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();

		gameObject.SetActive(true);
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
		
		LastRankScrollView rankScrollView = transform.FindChild("scroll_last_rank").GetComponent<LastRankScrollView>();
        
		System.Collections.ArrayList dataList = new System.Collections.ArrayList();
		// Sorting this copy leaves the order of RootData's list unchanged.
		foreach (LastRankData data in RootData.instance.m_listLastRankData)
		{
			dataList.Add(data);
		}
		
		// sort
		dataList.Sort(new RankDataCompare());
		
		// update my rank label
		if(RootData.instance.m_myLastRankData != null)
		{
		    SetRankMe(RootData.instance.m_myLastRankData.rank);
		}

		if (dataList == null) Debug.Log("dataList null");
		if (rankScrollView == null) Debug.Log("RankScrollView null");
		rankScrollView.Init(dataList, 0);
		rankScrollView.ResetPosition();
	}

	public override void OnLeave()
	{
		base.OnLeave();

		gameObject.SetActive(false);
	}

	public void OnClose()
	{
		m_Root.DetachFrame(FRAME_NAME.ModalRank);
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
	}

    /// <summary>
    /// A rank of zero or less hides both the rank label and the marker sprite.
    /// </summary>
    public void SetRankMe(int rank)
    {
        transform.FindChild("myInfo/label_rank").gameObject.SetActive(rank > 0);
        transform.FindChild("myInfo/sprite_me").gameObject.SetActive(rank > 0);
        if (rank > 0)
        {
            transform.FindChild("myInfo/label_rank").GetComponent<UILabel>().text = rank.ToString();
        }
    }
}
