/*
 * One row of the pair betting list: it shows a live rate and the stake placed on a two-horse pair,
 * blinks the rate on request, and handles the click that opens the betting dialog. CreateUI must
 * run first, because every other method uses the child references it caches. SetData picks the
 * pair, its base rate and a rate curve from the BettingRateTableData list, and UpdateBetRate is
 * then called repeatedly to scale the base rate along that curve. A click checks the race state
 * and the bet limit, then opens FrameModalBetting, whose callbacks BettingComplete and
 * BettingCancel either record the bet or restore the row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class BettingDoubleListItem : MonoBehaviour
{
    private UILabel LabelBetRate;
    private UILabel LabelBetMoney;

    private UISprite SpriteNumber;
    private UISprite SpriteBetRate;
    private GameObject SpriteBetMoney;
    private GameObject SpriteBetOn;
    private GameObject SpriteBetMy;
    private BettingData m_bettingData;
    private BettingRateTableData m_bettingRateData;

    private int m_number1;
    private int m_number2;

    /// <summary>
    /// m_betRate is the base rate from SetData. m_currentBetRate is that base times the curve
    /// value, and it is what the label and the betting dialog show.
    /// </summary>
    private float m_betRate;
    private float m_currentBetRate;

    private bool isFlicker;
    private bool isShowBetRate = true;
    /// <summary>
    /// Time.time after which Update next toggles the rate's visibility.
    /// </summary>
    private float nextFlickTime;

    /// <summary>
    /// Set by BettingComplete. Once true, each UpdateBetRate also reports the new rate to the
    /// parent BettingDoubleView.
    /// </summary>
    public bool isItemBetted = false;


	// Update is called once per frame
	void Update ()
    {
        // Each pass shows or hides the rate label and sprite together, then flips the flag for the
        // next pass, so the rate blinks with one second visible and one second hidden.
        if (isFlicker && Time.time > nextFlickTime)
        {
            LabelBetRate.gameObject.SetActive(isShowBetRate);
            SpriteBetRate.gameObject.SetActive(isShowBetRate);

            nextFlickTime = Time.time + 1.0f;
            isShowBetRate = !isShowBetRate;
        }
	}

    public void CreateUI()
    {
        LabelBetRate = transform.FindChild("label_bet_rate").GetComponent<UILabel>();
        LabelBetMoney = transform.FindChild("label_bet_money").GetComponent<UILabel>();

        SpriteNumber = transform.FindChild("sprite_number").GetComponent<UISprite>();
        SpriteBetRate = transform.FindChild("sprite_bet_rate").GetComponent<UISprite>();
        SpriteBetMoney = transform.FindChild("sprite_bet_money").gameObject;
        SpriteBetOn = transform.FindChild("sprite_bet_on").gameObject;
        SpriteBetMy = transform.FindChild("sprite_bet_my").gameObject;
    }

    public void SetData(int index0, int index1, float betRate, int totalPr)
    {
        m_number1 = index0;
        m_number2 = index1;

        m_betRate = betRate;

        LabelBetRate.text = "x" + betRate;

        // A fresh pair starts visible and not blinking, which undoes any blink left from the row's
        // previous use.
        LabelBetRate.gameObject.SetActive(true);
        SpriteBetRate.gameObject.SetActive(true);


        isFlicker = false;
        nextFlickTime = 0.0f;

        // Holds the existing bet on this pair for the current race, or null. UpdateMoneyLabel uses
        // it to show either the stake or the grey title.
        m_bettingData = UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, m_number1, m_number2);

        // The table row comes from the sum of the race index, both numbers and totalPr, wrapped by
        // the table size. For example, idx 10, pair 2 and 5, and totalPr 3 give 20, which is row 4
        // in an 8-row table. The same inputs always pick the same curve.
        int tableIndex = (RootData.instance.m_CurrentRaceData.idx + m_number1 + m_number2 + totalPr) % MgrTable.GetList<BettingRateTableData>().Count;

        m_bettingRateData = MgrTable.GetList<BettingRateTableData>()[tableIndex];

        UpdateMoneyLabel();
    }

    public float UpdateBetRate(double passRate)
    {  
        // Without a curve there is nothing to interpolate, so the method logs, returns 0 and
        // leaves the label unchanged.
        if (m_bettingRateData == null || m_bettingRateData.rateArray == null)
        {
            Debug.Log("error check 0: " + m_bettingRateData);
            Debug.Log("error check 1: " + (m_bettingRateData != null ? m_bettingRateData.rateArray : null));
            Debug.Log("error check 2: " + (m_bettingRateData != null && m_bettingRateData.rateArray != null ? m_bettingRateData.rateArray.Length : 0));
            Debug.Log("Error!!!!!");
            return 0f;
        }
        // step times 10 is just the array length, so the value is passRate spread across the
        // curve's indices, nudged up by 0.0001 before it becomes text. With 5 entries and a
        // passRate of 0.5, the text is about 2.5001, which gives whole part 2 and a fraction near
        // 0.5.
        float step = m_bettingRateData.rateArray.Length * 0.1f;
        string tempStr = ((step * passRate * 10) + 0.0001f).ToString(CultureInfo.InvariantCulture);
        string [] temp = tempStr.Split(".".ToCharArray());

        int num = int.Parse(temp[0]);

        // The whole part is clamped to the last index, and num2 is the next entry or, at the end,
        // the same one. With 5 entries and a passRate of 1.0, num and num2 are both 4, so the last
        // rate is used unchanged.
        num = m_bettingRateData.rateArray.Length -1 <= num ? ( m_bettingRateData.rateArray.Length - 1 ): num ;

        int num2 = m_bettingRateData.rateArray.Length - 1 <= num ? (num) : (num + 1);

        float rate = float.Parse(m_bettingRateData.rateArray[num], CultureInfo.InvariantCulture);
        float rate2 = float.Parse(m_bettingRateData.rateArray[num2], CultureInfo.InvariantCulture);

        // The digits after the point are parsed as a fraction: "5001" gives 0.5001, which sets how
        // far the result lies between rate and rate2.
        float point =  float.Parse("0." + temp[1], CultureInfo.InvariantCulture);

        // With rates 1.2 and 1.6 and a fraction of 0.5, the curve value is 1.4, so a base rate of
        // 3 becomes x4.2.
        float currentBetRate = Mathf.Lerp(rate, rate2, point);
        m_currentBetRate = m_betRate * currentBetRate;
        LabelBetRate.text = "x" + m_currentBetRate.ToString("#.##");

        if (isItemBetted )
        {
            // The pair is passed with 0 as its third number, and the rate is formatted the same
            // way as in the label.
            transform.parent.parent.GetComponent<BettingDoubleView>().AddDoubleBettedItemIndex(new int[] { m_number1, m_number2, 0 }, m_currentBetRate.ToString("#.##"));
        }

        return m_currentBetRate;
    }

    public void SetBetRateStatus(int type, bool flicker)
    {
        // Types 0, 1 and 2 select the normal, low and high colours with their matching sprites.
        // Any other type keeps the current look.
        if (type == 0)
        {
            LabelBetRate.color = GameDefine.BETTING_RATE_NORMAL_COLOR;
            SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_1green";
        }
        else if (type == 1)
        {
            LabelBetRate.color = GameDefine.BETTING_RATE_LOW_COLOR;
            SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_2red";
        }
        else if (type == 2)
        {
            LabelBetRate.color = GameDefine.BETTING_RATE_HIGH_COLOR;
            SpriteBetRate.spriteName = "[DV]1_derby(double)-list_1rate-on_3blue";
        }

        // When flickering is already on and stays on, the running blink is left alone; otherwise
        // the label and sprite are shown again and the next toggle is one second away.
        if (isFlicker && flicker)
        {
        }
        else
        {
            isShowBetRate = true;
            LabelBetRate.gameObject.SetActive(true);
            SpriteBetRate.gameObject.SetActive(true);
            nextFlickTime = Time.time + 1.0f;
        }

        // Stored only after the check above, so that check sees whether blinking was already
        // running.
        isFlicker = flicker;
    }

    public void OnClickBetting()
    {
        // Clicks in states other than Racing and Betting do nothing.
        if (RootData.instance.m_BettingState == BettingState.Racing)
        {
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_POPUP_SHOW, SoundLayer.Popup);
            RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_CANT_BETTING_RACING_STATE, AlertButtonType.OK, null, null);
        }
        else if (RootData.instance.m_BettingState == BettingState.Betting)
        {
            List<int> betCount = UserData.instance.GetBettingCount(RootData.instance.m_CurrentRaceData.endDate);
            // betCount[1] is compared with the VIP level's quinella limit, and a player at the
            // limit gets an alert instead of the dialog.
            if (betCount[1] >= UserData.instance.MyVipLevelTableData.quinellaBetLimit)
            {
                BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_POPUP_SHOW, SoundLayer.Popup);
                RootData.instance.ShowAlert(StringTable.ALERT_TITLE_NOTICE, StringTable.ALERT_CANT_BETTING_QUINELLA_LIMIT, AlertButtonType.OK, null, null);
            }
            else
            {

                // Only the first bet of a race logs which other games were running and how many.
                if (UserData.instance.isHaveBettingData(RootData.instance.m_CurrentRaceData.endDate) == false)
                {
                    // 처음 베팅권을 구매하는 순간
                    int playingSlotOrBingo = 0;
                    if (RootData.instance.m_slotIsPlaying)
                    {
                        playingSlotOrBingo += 1;

                        GameLogManager.instance.log("horse_betting_play_slot", 1);
                    }
                    if (RootData.instance.m_baccaratIsPlaying)
                    {
                        playingSlotOrBingo += 1;

                        GameLogManager.instance.log("horse_betting_play_baccarat", 1);
                    }
                    if (RootData.instance.m_bingoIsPlaying)
                    {
                        playingSlotOrBingo += 1;

                        GameLogManager.instance.log("horse_betting_play_bingo", 1);
                    }

                    GameLogManager.instance.log("horse_betting_play_other_games_count", playingSlotOrBingo);
                }

                // The dialog opens only when this pair has no bet yet in this race. The title and
                // markers are lit in advance, and BettingCancel turns them off again through
                // UpdateMoneyLabel.
                if (UserData.instance.GetBettingData(RootData.instance.m_CurrentRaceData.endDate, m_number1, m_number2) == null)
                {
                    SpriteNumber.spriteName = "[DV]1_derby(double)-list_title_" + m_number2;

                    FrameModalBetting frame = (FrameModalBetting)RootData.instance.m_RootView.AttachFrame(FRAME_NAME.ModalBetting);
                    frame.SetDoubleData(this.gameObject.name, m_number1, m_number2, m_currentBetRate);
                    frame.SetCallback(BettingComplete, BettingCancel);
                    SpriteBetOn.SetActive(true);
                    SpriteBetMy.SetActive(true);
                }
            }
        }
    }
    private void BettingCancel()
    {
        UpdateMoneyLabel();
    }

    public void BettingComplete(int index)
    {
        
        RaceData data = RootData.instance.m_CurrentRaceData;
        
        // index picks an amount from derbyBet. The values -100 and -200 are read as half and all
        // of the current money, so with 1000 in hand they become 500 and 1000.
        long betMoney = UserData.instance.MyClassTableData.derbyBet[index];

        if(betMoney == -100)        
        {
            betMoney = UserData.instance.mMoney / 2;
        }
        else if(betMoney == -200)
        {
            betMoney = UserData.instance.mMoney;
        }

        // A new record stores the base rate m_betRate rather than the interpolated one, and keeps
        // the pair in the order shown on this row.
        if (m_bettingData == null)
        {
            m_bettingData = new BettingData();

            m_bettingData.raceIndex = data.idx;
            m_bettingData.endDate = data.endDate;
            m_bettingData.type = 2;
            m_bettingData.betRate = m_betRate.ToString();
            m_bettingData.number = new List<List<int>>();
           
            m_bettingData.number.Add(new List<int>());
            m_bettingData.number[0].Add(m_number1);
            m_bettingData.number[0].Add(m_number2);
        }

        // Stakes add up, so a second completion on the same record raises its money.
        m_bettingData.money += betMoney;

        // 베팅 정보 저장
        UserData.instance.AddBettingData(m_bettingData);

        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingUpdate);
        RootData.instance.m_RootView.ApplyExp(GameType.Derby);

        // 돈 제감
        UserData.instance.SetMoney(-(long)betMoney);
        Kochava.Tracker.SendEvent(KochavaEvent.RACE_BET_2.ToString());

        // The race result is already in data when the bet is placed. If the first two places match
        // the pair in either order, the bet pays double_ times the stake through AddRaceReward;
        // for example, 3.5 on a stake of 200 gives 700.
        if ((data.result.ranks[0] == m_number1 && data.result.ranks[1] == m_number2) 
            || (data.result.ranks[0] == m_number2 && data.result.ranks[1] == m_number1))
        {
            long reward = (long)(data.result.double_ * betMoney);

            // 상금 증가
            UserData.instance.AddRaceReward(data.endDate, reward);

            Kochava.Tracker.SendEvent(KochavaEvent.RACE_WIN_2.ToString());
        }

        UpdateMoneyLabel();
        // 금액 정보 변경
        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo);

        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.BettingComplete);

        // From here on, UpdateBetRate also forwards every new rate to the view.
        isItemBetted = true;

        transform.parent.parent.GetComponent<BettingDoubleView>().AddDoubleBettedItemIndex(new int[] { m_number1, m_number2, 0 }, m_currentBetRate.ToString("#.##"));
        
        UserData.instance.AddDailyMissionCount(1, 1);
        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo);
    }

    /// <summary>
    /// With no bet, the stake and markers are hidden and the title switches to its grey sprite.
    /// With a bet, they are all shown with the formatted money.
    /// </summary>
    private void UpdateMoneyLabel()
    {
        if (m_bettingData == null)
        {
            LabelBetMoney.text = string.Empty;
            SpriteBetMoney.SetActive(false);
            SpriteBetOn.SetActive(false);
            SpriteBetMy.SetActive(false);
            SpriteNumber.spriteName = "[DV]1_derby(double)-list_title_" + m_number2 + "_gray";
        }
        else
        {
            LabelBetMoney.text = UtilString.MoneySimpleFormat(m_bettingData.money);
            SpriteBetMoney.SetActive(true);
            SpriteBetOn.SetActive(true);
            SpriteBetMy.SetActive(true);
            SpriteNumber.spriteName = "[DV]1_derby(double)-list_title_" + m_number2;
        }
    }
}
