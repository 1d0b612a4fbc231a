/*
 * Builds and refreshes the single-horse bet list, holding one item per possible horse with a
 * zero-based list index. The dividend and user-data lookups use one-based horse numbers. CreateUI
 * must run before the other methods. RefreshData shows and fills the entered horses, and
 * RefreshBetRate updates and ranks their rates, then forwards changes recorded by
 * AddSingleBettedItemIndex to the SubShow frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 左边投注界面的单式投注视图
/// </summary>
public class BettingSingleView : MonoBehaviour {

	//简易容器，便于在二维数组中访问
	List<BettingSingleListItem> m_bettingItemList = new List<BettingSingleListItem>();

	/// <summary>
	/// Same role as in the pair view: index arrays map to changed values, matched by array
	/// reference and cleared by RefreshData.
	/// </summary>
	Dictionary<int[], string> m_dicItemIndex = new Dictionary<int[], string>();

	//初始化本UI的列表
	public void CreateUI() {
		for (int _i = 0; _i < GameDefine.MAX_HORSE_COUNT; ++_i) {
			// List index equals the numeric suffix of "BetSingleListItem_" and the zero-based
			// horse index.
			BettingSingleListItem _item = transform.FindChild("BetSingleListItem_" + _i).GetComponent<BettingSingleListItem>();
			_item.CreateUI();
			m_bettingItemList.Add(_item);
		}
	}

	//刷新界面显示
	public void RefreshData(){
		RaceData _raceData = RootData.instance.m_CurrentRaceData;
		m_dicItemIndex.Clear();
		for (int _i = 0; _i < GameDefine.MAX_HORSE_COUNT; ++_i) {
			bool _active = (_raceData.horseEntryCount > _i) ? true : false;
			if (_active) {
				RaceInfoCommonData _common = _raceData.raceInfo[0].common[_i];
				// single_ is keyed by the one-based horse number, so index 0 reads key "1".
				float _dividend = (float)_raceData.dividend.single_[(_i+1).ToString()];
				m_bettingItemList[_i].SetData(_i, _common, _dividend);
				// Item i is marked as bet when user data holds a bet for horse i + 1 in this race.
				if (UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, _i + 1) == null) {
					m_bettingItemList[_i].isItemBetted = false;
				} else {
					m_bettingItemList[_i].isItemBetted = true;
				}
			}
			m_bettingItemList[_i].gameObject.SetActive(_active);
		}
	}

	//按剩余时间刷新数据
	public void RefreshBetRate(double passTime){
		RaceData _raceData = RootData.instance.m_CurrentRaceData;
		List<KeyValuePair<int, float>> listRate = new List<KeyValuePair<int, float>>(_raceData.horseEntryCount);
		for(int _i = 0; _i < _raceData.horseEntryCount; ++_i) {
			// Elapsed share of the wait, e.g. half the wait gives 0.5.
			double _multiple = passTime / GameDefine.BETTING_WAIT_TIME;
			float _rate = m_bettingItemList[ _i ].UpdateBetRate(_multiple);
			// The key keeps the list index, so ranks map back to items after sorting.
			listRate.Add(new KeyValuePair<int, float>(_i, _rate));
		}
		listRate.Sort(new DerbySingleRateCompare());

		for (int _i = 0; _i < listRate.Count; ++_i) {
			int _level = 0;
			bool _showPopular = false;
			if (_i == 0) {
				_showPopular = true;
			}

			// The first horse is popular, the first two get level 1, the last two (index > count −
			// 3) get level 2, and the rest get 0; for 8 horses, 0–1 get 1, 2–5 get 0 and 6–7 get
			// 2.
			if (_i < 2)	{
				_level = 1;
			} else if (_i > (listRate.Count - 3)) {
				_level = 2;
			}
			m_bettingItemList[listRate[_i].Key].SetBetRateStatus(_level, _showPopular);
		}
		
		UpdateSubShowRates(m_dicItemIndex);
	}

	/// <summary>
	/// Calls setBettingState only for the entered horses.
	/// </summary>
	public void UpdateHint() {
		RaceData _raceData = RootData.instance.m_CurrentRaceData;
		for (int _i = 0; _i < GameDefine.MAX_HORSE_COUNT; ++_i) {
			bool _active = (_raceData.horseEntryCount > _i) ? true : false;
			if (_active) {
				m_bettingItemList[_i].setBettingState();
			}
		}
	}

	public void AddSingleBettedItemIndex(int[] itemArr, string changedValue) {
		if (!m_dicItemIndex.ContainsKey(itemArr)) {
			m_dicItemIndex.Add(itemArr, changedValue);
		} else {
			m_dicItemIndex[itemArr] = changedValue;
		}
	}

	/// <summary>
	/// Runs only while the SubShow frame exists and is active; the entries stay in the map after
	/// being sent.
	/// </summary>
	private void UpdateSubShowRates(Dictionary<int[], string> ItemIndex) {
		// update sub numbers;
		FrameSubShow _frmSubShow = RootBase.GetRoot.GetFrame(FRAME_NAME.SubShow) as FrameSubShow;
		if (_frmSubShow != null && _frmSubShow.IsActive()) {
			foreach(KeyValuePair<int[], string> keyPair in ItemIndex) {
				_frmSubShow.ChangeBettingBoardRates(keyPair.Key[0],keyPair.Key[1],keyPair.Key[2], keyPair.Value);
			}
			_frmSubShow.RefreshBettingBoardRates();
		}
	}
}
