/*
 * Builds and refreshes the list of two-horse pair bets, one item for each pair i < k. CreateUI
 * must run first; it caches the items in a nested dictionary keyed by horse-number strings and
 * sets their sprites. RefreshData shows the pairs that have a dividend in the current race data.
 * RefreshBetRate updates and ranks their rates, then forwards changes recorded by
 * AddDoubleBettedItemIndex to the SubShow frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 左边投注界面的复式投注视图
/// </summary>
public class BettingDoubleView : MonoBehaviour {

	//简易容器，便于在二维数组中访问
	Dictionary<string, Dictionary<string, BettingDoubleListItem>> m_bettingItemList = new Dictionary<string, Dictionary<string, BettingDoubleListItem>>();

	/// <summary>
	/// Maps index arrays to changed values; the first three elements of each key go to
	/// ChangeBettingBoardRates. int[] keys match by array reference, and RefreshData clears the
	/// map.
	/// </summary>
	Dictionary<int[], string> m_dicItemIndex = new Dictionary<int[], string>();

	//初始化本UI的列表
	public void CreateUI() {
		for (int _i = 1; _i < GameDefine.MAX_HORSE_COUNT; ++_i) {
			m_bettingItemList[_i.ToString()] = new Dictionary<string, BettingDoubleListItem>();
			transform.FindChild("items_" + _i + "/BetDoubleListItem_title/sprite").GetComponent<UISprite>().spriteName = "[DV]1_derby(double)-list_title_" + _i + "_top";
			// k starts above i, so each unordered pair gets one item, and row 2 holds pairs (2,3)
			// up to (2, MAX_HORSE_COUNT).
			for (int _k = _i + 1; _k < GameDefine.MAX_HORSE_COUNT + 1; ++_k) {
				BettingDoubleListItem _item = transform.FindChild("items_" + _i + "/BetDoubleListItem_" + _k).GetComponent<BettingDoubleListItem>();
				_item.CreateUI();
				m_bettingItemList[_i.ToString()][_k.ToString()] = _item;
				_item.transform.FindChild("sprite_number").GetComponent<UISprite>().spriteName = "[DV]1_derby(double)-list_title_" + _k + "_gray";
			}
		}
	}

	//刷新界面显示
	public void RefreshData(){
		RaceData _raceData = RootData.instance.m_CurrentRaceData;
		m_dicItemIndex.Clear();
		for (int _i = 1; _i < GameDefine.MAX_HORSE_COUNT; ++_i) {
			// Row i needs a partner numbered above i, so it shows only when more than i horses
			// entered.
			bool _active = (_raceData.horseEntryCount > _i) ? true : false;
			if (_active) {
				for (int _k = _i + 1; _k < GameDefine.MAX_HORSE_COUNT + 1; ++_k) {
					BettingDoubleListItem _item = m_bettingItemList[_i.ToString()][_k.ToString()];
					//如果不同时下注这两匹马，则返回
					bool _doubleBetActive = _raceData.dividend.double_[_i.ToString()].ContainsKey(_k.ToString());
					if (_doubleBetActive) {
						float _dividend = (float)_raceData.dividend.double_[_i.ToString()][_k.ToString()];
						// The popularity value adds the two horses' p_r values parsed as ints;
						// common is zero-based, so horse i is at i − 1.
						int _popval = int.Parse((_raceData.raceInfo[0].common[(_i - 1)] as RaceInfoCommonData).p_r) + int.Parse((_raceData.raceInfo[0].common[(_k - 1)] as RaceInfoCommonData).p_r);
						_item.SetData(_i, _k, _dividend, _popval);
					}
					_item.gameObject.SetActive(_doubleBetActive);
					// The pair is marked as bet when user data holds a bet for this race's end
					// date and this pair.
					if (UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, _i, _k) == null) {
						_item.isItemBetted = false;
					} else {
						_item.isItemBetted = true;
					}
				}
			}
			transform.FindChild("items_" + _i).gameObject.SetActive(_active);
		}
	}


	//按剩余时间刷新数据
	public void RefreshBetRate(double passTime){
		RaceData _raceData = RootData.instance.m_CurrentRaceData;
		List<KeyValuePair<string, float>> listRate = new List<KeyValuePair<string, float>>(_raceData.horseEntryCount);
		for (int _i = 1; _i < _raceData.horseEntryCount; ++_i) {
			for (int _k = _i + 1; _k < _raceData.horseEntryCount + 1; ++_k) {
				BettingDoubleListItem _item = m_bettingItemList[_i.ToString()][_k.ToString()];
				//如果不同时下注这两匹马，则返回
				bool _active = _raceData.dividend.double_[_i.ToString()].ContainsKey(_k.ToString());
				if (_active) {
					// Elapsed share of the wait, e.g. half the wait gives 0.5.
					double _multiple = passTime / GameDefine.BETTING_WAIT_TIME;
					float _rate = _item.UpdateBetRate(_multiple);
					listRate.Add(new KeyValuePair<string, float>(_i + "_" + _k, _rate));
				}
			}
		}
		listRate.Sort(new DerbyDoubleRateCompare());

		for (int _i = 0; _i < listRate.Count; ++_i) {
			int _level = 0;
			bool _showPopular = false;
			if (_i == 0) {
				_showPopular = true;
			}
			
			// After sorting, the first pair is marked popular, the first four get level 1, the
			// last four (index > count − 5) get level 2, and the rest get 0; for 10 pairs, 0–3 get
			// 1, 4–5 get 0 and 6–9 get 2.
			if (_i < 4)	{
				_level = 1;
			} else if (_i > (listRate.Count - 5)) {
				_level = 2;
			}
			// The "i_k" key is split back into the two dictionary keys.
			string[] split = listRate[_i].Key.Split("_".ToCharArray());

			m_bettingItemList[split[0]][split[1]].SetBetRateStatus(_level, _showPopular);
		}

		UpdateSubShowRates(m_dicItemIndex);
	}

	public void AddDoubleBettedItemIndex(int[] itemArr, string changedValue) {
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
