using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Bonus round where the outcome (win, lose or draw) is rolled before the player picks up or down;
/// the cards shown are then chosen to match that outcome.
/// </summary>
public class HighLowMachine : MonoBehaviour
{
    private Card m_card0;
    private Card m_card1;

    private UISprite sprite_result;
    private UILabel LabelBest;
    private UILabel LabelWin;
    private UILabel LabelMessage;

    private UIButton ButtonUp;
    private UIButton ButtonDown;
    private UIButton ButtonPayOut;
    private UISpriteAnimation animation_flicker;

    /// <summary>
    /// 상태 처리 콜백
    /// </summary>
    private Action<SlotState, object> m_stateCallback;

    /// <summary>
    /// 결과 처리 콜백
    /// </summary>
    private Action<int, float> m_resultCallback;

    /// <summary>
    /// 현재 진행중인 결과 유형
    /// </summary>
    private SlotState m_resultType;

    /// <summary>
    /// 첫번째로 선택된 카드
    /// </summary>
    private int m_cardNumber0;

    /// <summary>
    /// 위/아래 선택에 따라 등장하는 카드
    /// </summary>
    private int m_cardNumber1;

    /// <summary>
    /// 현재 연승 횟수
    /// </summary>
    private int m_winCount;

    /// <summary>
    /// 최대 연승 횟수
    /// </summary>
    private int m_winBestCount;

    /// <summary>
    /// 미리 세팅 해둔 카드 등장 조합
    /// </summary>
    private Dictionary<SlotState, List<int>> m_cardCombinations = new Dictionary<SlotState, List<int>>();

    void Awake()
    {
        m_card0 = transform.FindChild("card_0").GetComponent<Card>();
        m_card1 = transform.FindChild("card_1").GetComponent<Card>();
        sprite_result = transform.FindChild("sprite_result").GetComponent<UISprite>();
        LabelBest = transform.FindChild("label_best").GetComponent<UILabel>();
        LabelWin = transform.FindChild("label_win").GetComponent<UILabel>();
        LabelMessage = transform.FindChild("label_message").GetComponent<UILabel>();
        ButtonUp = transform.FindChild("ButtonPanel/button_up").GetComponent<UIButton>();
        ButtonDown = transform.FindChild("ButtonPanel/button_down").GetComponent<UIButton>();
        ButtonPayOut = transform.FindChild("ButtonPanel/button_payout").GetComponent<UIButton>();
        animation_flicker = transform.FindChild("ButtonPanel/animation").GetComponent<UISpriteAnimation>();
    }

    /// <summary>
    /// 미리 정해 놓은 카드 등장 조합을 셋팅
    /// </summary>
    /// <param name="stateCallback"></param>
    /// <param name="resultCallback"></param>
    public void SetData(System.Action<SlotState, object> stateCallback, System.Action<int, float> resultCallback)
    {
        m_stateCallback = stateCallback;
        m_resultCallback = resultCallback;

        // 카드 조합 채우기
        List<SlotDoubleCardTableData> list = MgrTable.GetList<SlotDoubleCardTableData>();
        List<int> winList = new List<int>();
        List<int> loseList = new List<int>();
        List<int> drawList = new List<int>();
        foreach (SlotDoubleCardTableData data in list)
        {
            for (int i = 0; i < data.win; ++i)
            {
                winList.Add(data.number);
            }
            for (int i = 0; i < data.lose; ++i)
            {
                loseList.Add(data.number);
            }
            for (int i = 0; i < data.tie; ++i)
            {
                drawList.Add(data.number);
            }
        }

        // 순서 섞기
        UtilArray.Shuffle<int>(ref winList);
        UtilArray.Shuffle<int>(ref loseList);
        UtilArray.Shuffle<int>(ref drawList);

        // An outcome whose pool ends up empty makes GetCardNumber1 index an empty list and throw,
        // so every outcome needs at least one row with a nonzero weight.
        m_cardCombinations[SlotState.HIGHLOW_WIN] = winList;
        m_cardCombinations[SlotState.HIGHLOW_LOSE] = loseList;
        m_cardCombinations[SlotState.HIGHLOW_DRAW] = drawList;
    }
    
    /// <summary>
    /// 바인드를 통해 카드 등장 상태 정보 셋팅
    /// </summary>
    public void Initialize()
    {
        // 베스트 점수를 가져옴
        m_winBestCount = PlayerPrefs.GetInt("slot_highlow_best", 0);
        LabelBest.text = m_winBestCount.ToString();
        LabelWin.text = "0";
		LabelMessage.text = string.Empty;
        
        // 승리 횟수에 따른 임의의 결과 도출 (결과는 정해진 후에 유저가 선택을 해야함.)
        SlotDoublePayTableData payTable = MgrTable.GetValue<SlotDoublePayTableData>("uid", Mathf.Min(9, m_winCount).ToString());
        float result = UnityEngine.Random.Range(0.0f, 1.0f);
        // The roll is split into bands: [0, tie) is a draw, [tie, tie + win) is a win, and the
        // rest is a loss. For example, with tie 0.1 and win 0.4, a roll of 0.3 wins and 0.6 loses.
        if (result < payTable.tie)
        {
            m_resultType = SlotState.HIGHLOW_DRAW;
        }
        else if (result < (payTable.win + payTable.tie))
        {
            m_resultType = SlotState.HIGHLOW_WIN;
        }
        else
        {
            m_resultType = SlotState.HIGHLOW_LOSE;
        }
        // The revealed card is chosen from the pool of the outcome already rolled, so the open
        // card is consistent with that outcome.
        m_cardNumber1 = GetCardNumber1(m_resultType);

        // 하이로우 결과 로그
        if (GameDebug.LOG)
        {
            Debug.Log("<HIGH LOW RESULT> 승:" + m_winCount + ", 확률(0~1)" + result + ", 승률[" + payTable.win + ", " + payTable.lose + ", " + payTable.tie + "]" + ", 결과[" + m_resultType + ", " + m_cardNumber1 + "]");
        }
        
        // The current scale is stored as the origin before any state change, so card animations
        // return to the layout scale.
        m_card0.SetOriginScale(m_card0.transform.localScale);
        m_card1.SetOriginScale(m_card1.transform.localScale);

        m_card1.SetNum(m_cardNumber1);
        m_card0.SetState(Card.CardState.Flip);
        m_card1.SetState(Card.CardState.Opening);
    }

    /// <summary>
    /// 하이로우를 보여 줌.
    /// </summary>
    /// <returns></returns>
    public IEnumerator Show()
    {
        // 액티브 처리함.
        gameObject.SetActive(true);

        // 첫 등장일 경우
        if (m_winCount == 0)
        {
            // 버튼을 가림
            ButtonUp.gameObject.SetActive(false);
            ButtonDown.gameObject.SetActive(false);
            ButtonPayOut.gameObject.SetActive(false);

            animation_flicker.gameObject.SetActive(true);
            animation_flicker.Reset();
            // Waits for three animation frames; for example, at 12 fps this is 0.25 s.
            float delay = 3.0f / animation_flicker.framesPerSecond;
            yield return new WaitForSeconds(delay);

            // 버튼을 보여줌.
            ButtonUp.gameObject.SetActive(true);
            ButtonDown.gameObject.SetActive(true);
            ButtonPayOut.gameObject.SetActive(true);
            animation_flicker.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 하이로우를 끔
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        // 승리 횟수를 초기화 함.
        m_winCount = 0;
    }

    /// <summary>
    /// 결과 타입에 따라 페이아웃 버튼 활성/비활성화를 조절
    /// </summary>
    /// <param name="state"></param>
    public void SetPayoutButtonState(SlotState state)
    {
        // After a win only payout is enabled; otherwise only up and down are, so the player cannot
        // pay out from a loss or draw.
        bool bActive = state == SlotState.HIGHLOW_WIN;
        ButtonPayOut.enabled = bActive;
        ButtonPayOut.state = bActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        ButtonUp.enabled = !bActive;
        ButtonUp.state = !bActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
        ButtonDown.enabled = !bActive;
        ButtonDown.state = !bActive ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled;
    }

    /// <summary>
    /// 선택시 결과 체크를 하여 그에 따른 반응
    /// </summary>
    /// <param name="selectType"></param>
    public void Check(int selectType)
    {
        if (m_resultType == SlotState.HIGHLOW_WIN)
        {
            // 어차피 이기는 거에서 고른 값에 따른 분기 처리
            if (selectType == 0)
            {
                m_cardNumber0 = GetCardNumber0(m_cardNumber1, 1);
            }
            else
            {
                m_cardNumber0 = GetCardNumber0(m_cardNumber1, 0);
            }

            // 똑같은 숫자면 무승부
            if (m_cardNumber0 == m_cardNumber1)
            {
                m_resultType = SlotState.HIGHLOW_DRAW;
            }
        }
        else if (m_resultType == SlotState.HIGHLOW_LOSE)
        {
            // 어차피 지는 거에서 고른 값에 따른 분기 처리 (승리의 반대)
            if (selectType == 0)
            {
                m_cardNumber0 = GetCardNumber0(m_cardNumber1, 0);
            }
            else
            {
                m_cardNumber0 = GetCardNumber0(m_cardNumber1, 1);
            }

            // 똑같은 숫자면 무승부
            if (m_cardNumber0 == m_cardNumber1)
            {
                m_resultType = SlotState.HIGHLOW_DRAW;
            }
        }
        else
        {
            // A draw shows the same number on both cards.
            m_cardNumber0 = m_cardNumber1;
        }

        // 선택된 카드 세팅
        m_card0.SetNum(m_cardNumber0);

        // 결과 처리 상태로 바꿔줌
        m_stateCallback(SlotState.HIGHLOW_PLAYING, null);

        // 카드 오픈으로 처리
        m_card0.SetState(Card.CardState.Opening);

        // 카드 오픈 처리 사운드
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_DOUBLE_CARD_FLIP, SoundLayer.Game, SoundTag.Slot, false, 1f);

        // The state is passed in explicitly because Check may have changed a win or loss into a
        // draw above.
        StartCoroutine(delayCheck(m_resultType));
    }

    /// <summary>
    /// Updates the streak and best score, plays the result effects, then reports through the result
    /// callback as (0, 2.0) for a win, (1, 0) for a loss or (2, 0) for a draw.
    /// </summary>
    IEnumerator delayCheck(SlotState type)
    {
        // 판별
        if (type == SlotState.HIGHLOW_WIN)
        {
            m_winCount += 1;
            if (m_winCount > m_winBestCount)
            {
                m_winBestCount = m_winCount;
                // The best streak is saved as soon as it is beaten, so it persists even if the
                // round ends afterwards.
                PlayerPrefs.SetInt("slot_highlow_best", m_winBestCount);
                LabelBest.text = m_winBestCount.ToString();
            }
            LabelMessage.text = "WIN";
            LabelWin.text = m_winCount.ToString();

            yield return new WaitForSeconds(0.5f);

            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_DOUBLE_WIN, SoundLayer.Game, SoundTag.Slot, false, 1f);

            // 스프라이트 애니메이션 재생
            sprite_result.spriteName = "slot_double_win";
            sprite_result.gameObject.SetActive(true);

            // 튕기는 효과를 줌.
            sprite_result.transform.localScale = Vector3.zero;
            TweenScale.Begin(sprite_result.gameObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;

            yield return new WaitForSeconds(1.0f);
            sprite_result.gameObject.SetActive(false);

            // 2배를 지급.
            m_resultCallback(0, 2.0f);
        }
        else if (type == SlotState.HIGHLOW_LOSE)
        {
            LabelMessage.text = "LOSE";
            LabelWin.text = m_winCount.ToString();

            yield return new WaitForSeconds(0.5f);

            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_DOUBLE_LOSE, SoundLayer.Game, SoundTag.Slot, false, 1f);

            // 스프라이트 애니메이션 재생
            sprite_result.spriteName = "slot_double_lose";
            sprite_result.gameObject.SetActive(true);

            // 튕기는 효과를 줌.
            sprite_result.transform.localScale = Vector3.zero;
            TweenScale.Begin(sprite_result.gameObject, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1.0f);
            sprite_result.gameObject.SetActive(false);

            m_resultCallback(1, 0.0f);
        }
        else
        {
            LabelMessage.text = "DRAW";

            yield return new WaitForSeconds(0.5f);

            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_DOUBLE_LOSE, SoundLayer.Game, SoundTag.Slot, false, 1f);

            yield return new WaitForSeconds(0.5f);

            m_resultCallback(2, 0.0f);
        }
    }

    /// <summary>
    /// 선택지에 따라 분기 처리 하는 카드 생성 숫자 가지고 오기
    /// </summary>
    /// <param name="number"></param>
    /// <param name="dir"></param>
    /// <returns></returns>
    private int GetCardNumber0(int number, int dir)
    {
        if (dir == 0)
        {
            // The integer Random.Range upper bound is exclusive.
            return Mathf.Max(1, UnityEngine.Random.Range(1, number));
        }
        return Mathf.Min(13, UnityEngine.Random.Range(number + 1, 14));
    }

    /// <summary>
    /// 위/아래 선택 후에 등장할 카드 숫자를 미리 세팅하므로 이를 가져옴
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private int GetCardNumber1(SlotState type)
    {
        int index = UnityEngine.Random.Range(0, m_cardCombinations[type].Count);
        return m_cardCombinations[type][index];
    }
}
