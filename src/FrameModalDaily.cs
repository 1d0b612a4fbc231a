/*
 * Builds a modal list of daily entries once in Awake from the table rows whose active field is 1.
 * On each entry it refreshes every item and reorders the grid so REWARD items move to the top and
 * COMPLETED ones to the bottom. Leaving tells the root view to reset the menu and to play the
 * class-up effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrameModalDaily : FrameBase
{

	#region UnityDelegate
	private void Awake()
    {
		m_grid = transform.FindChild("scrollView/grid").GetComponent<UIGrid>();
		// Items are created only here, so the list stays fixed for the frame's lifetime and later
		// table changes are not reflected.
		List<DailyTableData> dataList = MgrTable.GetList<DailyTableData>();		
		for(int i=0; i < dataList.Count; i++)
		{
			if(dataList[i].active == 1)
			{
				GameObject go = NGUITools.AddChild(m_grid.gameObject, PrefabItem);
				DailyListItem item = go.GetComponent<DailyListItem>();
				item.SetData(dataList[i], m_grid);
				m_listItem.Add(item);
			}
		}
    }
	#endregion


	#region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalDaily;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		gameObject.SetActive(true);
		Refresh();
	}

	public override void OnLeave()
	{
		base.OnLeave();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ShowMenu, MenuType.None);
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectClassUp);		
	}
	#endregion

	#region public define
	public GameObject PrefabItem;
	#endregion

	#region private define 
	public void Refresh()
	{
		// Reordering follows iteration order: with several REWARD items, the last one iterated
		// ends up first, because each SetAsFirstSibling goes ahead of the earlier moves.
		foreach(DailyListItem item in m_listItem)
		{
			item.Refresh();
			DailyState state = item.GetState();
			if(state == DailyState.COMPLETED)
				item.transform.SetAsLastSibling();
			else if(state == DailyState.REWARD)
				item.transform.SetAsFirstSibling();
		}
		// Reposition is requested after all sibling moves, so the new order takes effect in one
		// layout pass.
		m_grid.repositionNow = true;
	}

	public void OnClickClose()
	{
		m_Root.DetachFrame(m_Name);
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
	}
	#endregion

	#region variable
	private UIGrid m_grid;
	private List<DailyListItem> m_listItem = new List<DailyListItem>();
	#endregion

} // class : FrameModalDaily
