/*
 * Drives a trio betting board where the player picks a first horse from a row of top buttons and
 * sees every pair of higher-numbered horses to go with it. CreateUI must run first: it finds each
 * list item under the Trioitems_/items_/BetTrioListItem_ hierarchy and stores it in a three-level
 * map keyed by zero-based indices as strings. SetBetView then shows the selected group, trims its
 * rows and items to the race's entry count, and fills each item with dividend, popularity and bet
 * state from RootData and UserData. RefreshBetRate ranks the shown items by bet rate and pushes
 * rate texts to the SubShow frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class BettingTrioView : MonoBehaviour {

    /// <summary>
    /// Zero-based index of the first horse shown, so the horse number is selectedNumber + 1.
    /// SetBetView reads this field, not its parameter, to choose which group stays active, so it
    /// must be set before that call.
    /// </summary>
    private int selectedNumber = 0;
    /// <summary>
    /// Maps first, second and third index strings to list items. CreateUI adds an inner map for
    /// every first and second index, but a third-level entry only where the item exists in the
    /// scene.
    /// </summary>
    private Dictionary<string, Dictionary<string, Dictionary<string, BettingTrioListItem>>> m_bettingItemList = new Dictionary<string, Dictionary<string, Dictionary<string, BettingTrioListItem>>>();
    /// <summary>
    /// Rate text per horse triple, forwarded to the SubShow frame. The int[] keys compare by
    /// reference, so a new array with the same numbers adds a separate entry.
    /// </summary>
    private Dictionary<int[], string> m_dicItemIndex = new Dictionary<int[], string>();
    private List<KeyValuePair<string, float>> rateList;
    public BettingTrioView()
    {
    }

    public void CreateUI()
    {
        // Tries every index triple below MAX_HORSE_COUNT; paths that don't resolve are skipped, so
        // the map holds only items the scene contains.
        for (int iFirstNumber = 0; iFirstNumber < GameDefine.MAX_HORSE_COUNT; ++iFirstNumber)
        {
            string buttonName = "Trioitems_" + iFirstNumber;

            m_bettingItemList.Add(iFirstNumber.ToString(), new Dictionary<string, Dictionary<string, BettingTrioListItem>>());

            for (int iSecondNumber = 0; iSecondNumber < GameDefine.MAX_HORSE_COUNT; ++iSecondNumber)
            {
                m_bettingItemList[iFirstNumber.ToString()].Add(iSecondNumber.ToString(), new Dictionary<string, BettingTrioListItem>());

                for (int iThirdNumber = 0; iThirdNumber < GameDefine.MAX_HORSE_COUNT; ++iThirdNumber)
                {
                    Transform cTransform = transform.FindChild(buttonName + "/items_"+iSecondNumber+"/BetTrioListItem_" + iThirdNumber);

                    if (null != cTransform)
                    {
                        string itemname = buttonName + "/items_" + iSecondNumber + "/BetTrioListItem_" + iThirdNumber;

                        BettingTrioListItem _item = transform.FindChild(itemname).GetComponent<BettingTrioListItem>();
                        _item.CreateUI();
                        m_bettingItemList[iFirstNumber.ToString()][iSecondNumber.ToString()].Add(iThirdNumber.ToString(), _item);
                    }
                }
            }
        }

        updateTrioSelectedButton(selectedNumber);
    }

    void SetBetView(int selectNumber)
    {
        RaceData rd = RootData.instance.m_CurrentRaceData;
        int nextCount = 0;
        for (int i = 0; i < GameDefine.MAX_HORSE_COUNT - 2; i++)
        {
            string buttonname = "TopButtons/button_" + i;
            // A first horse needs two higher-numbered horses after it: with horseEntryCount 8,
            // buttons 0 to 5 (horses 1 to 6) are shown.
            bool status = rd.horseEntryCount - 2 > i;
            transform.FindChild(buttonname).gameObject.SetActive(status);

            string betList = "Trioitems_" + i;
            if (i == selectedNumber)
                transform.FindChild(betList).gameObject.SetActive(true);
            else
                transform.FindChild(betList).gameObject.SetActive(false);

            nextCount++;
            // nextCount equals i + 1 here, so group i hides its first MAX_HORSE_COUNT - 2 - i
            // rows; the selected group's needed rows are switched back on below.
            for (int j = 0; j < GameDefine.MAX_HORSE_COUNT - 1 - nextCount; j++)
            {
                string betListTemp = "Trioitems_" + i;
                string secondItems = "items_" + j;
                transform.FindChild(betListTemp + "/" + secondItems).gameObject.SetActive(false);
            }
        }

        string _betList = "Trioitems_" + selectNumber;
        int nextBetCount = 0;
        // Rows needed for the selected first horse; row j stands for second horse selectNumber + j
        // + 2. With horseEntryCount 8 and selectNumber 0 this gives 6 rows, seconds 2 to 7.
        int setCount = rd.horseEntryCount - 2 - selectNumber;
        for (int j = 0; j < setCount; j++)
        {
            string _secondItems = "items_" + j;

            transform.FindChild(_betList + "/" + _secondItems).gameObject.SetActive(true);

            nextBetCount++;
            // nextBetCount equals j + 1; slot k is third horse second + k + 1 and stays visible
            // only if that horse is entered. With 8 entries, selectNumber 0 and j 0, slots 0 to 5
            // show thirds 3 to 8.
            for (int k = 0; k < GameDefine.MAX_HORSE_COUNT - 1 - selectNumber - nextBetCount; k++)
            {
                string itemString = "BetTrioListItem_" + k;
                bool status = rd.horseEntryCount - 1 - selectNumber - nextBetCount > k;
                transform.FindChild(_betList + "/" + _secondItems + "/" + itemString).gameObject.SetActive(status);
                // A row whose layout has a single slot is hidden as a whole once that slot is
                // hidden.
                if (GameDefine.MAX_HORSE_COUNT - 1 - selectNumber - nextBetCount == 1 && !status)
                {
                    transform.FindChild(_betList + "/" + _secondItems).gameObject.SetActive(false);
                }

                // Indexing throws if CreateUI found no item at this index triple, so every slot
                // reached here must exist in the scene.
                BettingTrioListItem _trioItem = m_bettingItemList[selectNumber.ToString()][j.ToString()][k.ToString()];
                int _secondButtonNumber = j + 1 + (selectNumber + 1);
                int _thirdButtonNumber = j + 1 + (selectNumber + 1) + (k + 1);
                // Dividends are keyed by 1-based horse numbers as strings; the first-horse key
                // must exist, and a missing second or third key just skips SetData.
                bool _hasDividentValue = rd.dividend.triple_[(selectNumber + 1).ToString()].ContainsKey(_secondButtonNumber.ToString());
                if (_hasDividentValue)
                {
                    _hasDividentValue = rd.dividend.triple_[(selectNumber + 1).ToString()][_secondButtonNumber.ToString()].ContainsKey(_thirdButtonNumber.ToString());
                    if (_hasDividentValue)
                    {
                        float dividend = (float)rd.dividend.triple_[(selectNumber + 1).ToString()][_secondButtonNumber.ToString()][_thirdButtonNumber.ToString()];
                        // Popularity is the sum of the three horses' p_r values, read at index
                        // horse number - 1; int.Parse throws on non-numeric text.
                        int popularity = int.Parse(rd.raceInfo[0].common[selectNumber].p_r) + int.Parse(rd.raceInfo[0].common[_secondButtonNumber - 1].p_r) + int.Parse(rd.raceInfo[0].common[_thirdButtonNumber - 1].p_r);
                        _trioItem.SetData(selectNumber + 1, _secondButtonNumber, _thirdButtonNumber, dividend, popularity);
                    }
                }

                BettingData _betObj;
                _betObj = UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, selectNumber + 1, _secondButtonNumber, _thirdButtonNumber);

                if (_betObj == null) _trioItem.isItemBetted = false;
                else _trioItem.isItemBetted = true;

                // k + 2 + nextBetCount + selectNumber equals the third horse number: selectNumber
                // 0, j 0, k 0 gives 3.
                transform.FindChild(_betList + "/" + _secondItems + "/" + itemString + "/sprite_number").GetComponent<UISprite>().spriteName = "[DV]1_derby(double)-list_title_" + (k + 2 + nextBetCount + selectNumber) + "_gray";

            }
        }
        // Leaves button 0 highlighted; callers that want another button call
        // updateTrioSelectedButton after this.
        updateTrioSelectedButton(0);
    }


    public void OnClickChangeHorseNumber(GameObject selected)
    {
        // The number is the text after the first underscore of the clicked object's name, e.g.
        // "button_3" gives 3.
        string[] selectedName = selected.name.Split("_".ToCharArray());
        int _selectNumber = int.Parse(selectedName[1]);
        setChangeHorseNumber(_selectNumber);
        RefreshBetRate(0.1);
    }

    public void setChangeHorseNumber(int number)
    {
        selectedNumber = number;
        SetBetView(number);
        // Must follow SetBetView, which resets the highlight to button 0.
        updateTrioSelectedButton(number);
    }

    void updateTrioSelectedButton(int number)
    {
        for (int i = 0; i < 8; i++)
        {
            if (i == number)
            {
                transform.FindChild("TopButtons/button_" + i + "/button_bet/sprite").GetComponent<UISprite>().spriteName = "derby_button_trio_head_" + (i + 1) + "_on";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().normalSprite = "derby_button_trio_head_" + (i + 1) + "_on";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().pressedSprite = "derby_button_trio_head_" + (i + 1) + "_on";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().hoverSprite = "derby_button_trio_head_" + (i + 1) + "_on";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().disabledSprite = "derby_button_trio_head_" + (i + 1) + "_on";
            }
            else
            {
                transform.FindChild("TopButtons/button_" + i + "/button_bet/sprite").GetComponent<UISprite>().spriteName = "derby_button_trio_head_" + (i + 1) + "_off";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().normalSprite = "derby_button_trio_head_" + (i + 1) + "_off";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().hoverSprite = "derby_button_trio_head_" + (i + 1) + "_off";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().pressedSprite = "derby_button_trio_head_" + (i + 1) + "_off";
                transform.FindChild("TopButtons/button_" + i + "/button_bet").GetComponent<UIButton>().disabledSprite = "derby_button_trio_head_" + (i + 1) + "_off";
            }
        }
    }
    public void RefreshData()
    {
        // Falls back to the first group when fewer than two horses follow the selected one: 6
        // entries and selectedNumber 4 resets to 0.
        if (selectedNumber >= RootData.instance.m_CurrentRaceData.horseEntryCount - 2)
        {
            selectedNumber = 0;
        }
        SetBetView(selectedNumber);
        updateTrioSelectedButton(selectedNumber);
    }

    public void RefreshBetRate(double passTime)
    {
        // Every item ranked last time is reset to status 0 and SubShow is updated before new ranks
        // are computed, so old highlights don't linger.
        if (rateList != null)
        {
            //ここでbetRanteListの要素に対してループ
            for (int i = 0; i < rateList.Count; i++)
            {
                int rateStatus = 0;
                string[] keys = rateList[i].Key.Split("_".ToCharArray());
                m_bettingItemList[keys[0]][keys[1]][keys[2]].SetBetRateStatus(rateStatus, true);
            }
            UpdateSubShowRates(m_dicItemIndex);
            rateList.Clear();
        }

        RaceData rd = RootData.instance.m_CurrentRaceData;
        rateList = new List<KeyValuePair<string, float>>(rd.horseEntryCount);
        int nextCount = 0;
        // Unlike SetBetView, each map level is checked with ContainsKey, so slots missing from the
        // scene are skipped instead of throwing.
        for (int j = 0; j < GameDefine.MAX_HORSE_COUNT - selectedNumber; j++)
        {
            nextCount++;
            for (int k = 0; k < GameDefine.MAX_HORSE_COUNT - 1 - selectedNumber - nextCount; k++)
            {
                bool isBettingBoardHasData = m_bettingItemList[selectedNumber.ToString()].ContainsKey(j.ToString());
                if (isBettingBoardHasData)
                {
                    isBettingBoardHasData = m_bettingItemList[selectedNumber.ToString()][j.ToString()].ContainsKey(k.ToString());
                    if (isBettingBoardHasData)
                    {
                        BettingTrioListItem _trioItem = m_bettingItemList[selectedNumber.ToString()][j.ToString()][k.ToString()];
                        int _selectNumber = selectedNumber + 1;
                        int _secondButtonNumber = j + 1 + (selectedNumber + 1);
                        int _thirdButtonNumber = j + 1 + (selectedNumber + 1) + (k + 1);

                        isBettingBoardHasData = rd.dividend.triple_[(_selectNumber).ToString()].ContainsKey(_secondButtonNumber.ToString());
                        if (isBettingBoardHasData)
                        {
                            isBettingBoardHasData = rd.dividend.triple_[_selectNumber.ToString()][_secondButtonNumber.ToString()].ContainsKey(_thirdButtonNumber.ToString());
                            if (isBettingBoardHasData)
                            {
                                double dividend = rd.dividend.triple_[_selectNumber.ToString()][_secondButtonNumber.ToString()][_thirdButtonNumber.ToString()];
                                double arg = passTime / GameDefine.BETTING_WAIT_TIME;

                                float _betRate = _trioItem.UpdateBetRate(arg);
                                rateList.Add(new KeyValuePair<string, float>(selectedNumber + "_" + j + "_" + k, _betRate));
                            }
                        }
                    }
                }
            }
        }

        int rank = 0;
        //ここでソートを行う
        rateList.Sort(new DerbyDoubleRateCompare());
        foreach (KeyValuePair<string, float> pair in rateList)
        {
            string[] keys = pair.Key.Split("_".ToCharArray());
            int status = 0;
            bool neeBettingIcon = false;

            if (rank == 0)
            {
                rank = 1;
                neeBettingIcon = true;
            }

            if (pair.Value < 100f)
            {
                status = 1;
            }
            else
            {
                status = 0;
            }
            m_bettingItemList[keys[0]][keys[1]][keys[2]].SetBetRateStatus(status, neeBettingIcon);

        }
        UpdateSubShowRates(m_dicItemIndex);
    }

    public void AddTrioBettedItemIndex(int[] itemArr, string changedValue)
    {
        // Adds or overwrites; matching uses the array reference, not its contents.
        if (!m_dicItemIndex.ContainsKey(itemArr))
            m_dicItemIndex.Add(itemArr, changedValue);
        else m_dicItemIndex[itemArr] = changedValue;
    }

    void UpdateSubShowRates(Dictionary<int[], string> ItemIndex)
    {
        FrameSubShow framesubshow = (FrameSubShow)RootBase.GetRoot.GetFrame(FRAME_NAME.SubShow);
        // Nothing is sent while SubShow is missing or inactive; entries stay in the map for the
        // next call.
        if (framesubshow != null && framesubshow.IsActive())
        {
            foreach (KeyValuePair<int[], string> trioitems in ItemIndex)
            {
                framesubshow.ChangeBettingBoardRates(trioitems.Key[0], trioitems.Key[1], trioitems.Key[2], trioitems.Value);
            }
            framesubshow.RefreshBettingBoardRates();
        }
    }
}
