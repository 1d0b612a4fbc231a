/*
 * Runs a baccarat round's reveal as one state of the owner's state machine: OnEnter deals four
 * cards, the cards are revealed, the third-card rules are applied and Finish is called, while
 * OnExit stops coroutines and tweens and removes callbacks. GetUserBetSide picks the reveal. With
 * no positive bet every card opens automatically. With a player bet (FP methods) the player's
 * cards are flipped by dragging under a countdown and the banker's open automatically; with a
 * banker bet (FB methods) the roles swap. Steps chain through Owner coroutines and tween-finished
 * callbacks, sharing progress in the cursors, m_CurrentFlipCards and m_CardAdd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaccaractFSMOpen : BaccaractFSMBase
{
    /// <summary>
    /// Which side still has a third card to draw. The third-card decision sets it, and it is read
    /// after each added card opens, where BOTH is turned into BANKER once the player's card is
    /// done.
    /// </summary>
    enum CARD_ADD
    {
        NONE,
        BOTH,
        PLAYER,
        BANKER
    };

    private List<Action> m_listProcess = new List<Action>();
    /// <summary>
    /// Deal and auto-open order as indices into Owner.m_listCard: player 0, banker 3, player 1,
    /// banker 4, alternating sides. m_CardResetPosition is filled in the same P0, B0, P1, B1 order,
    /// so m_CardResetPosition[i] is the slot of card m_CardIndexArr[i].
    /// </summary>
    private int[] m_CardIndexArr = new int[4] { 0, 3, 1, 4 };
    /// <summary>
    /// Cursor into m_CardIndexArr shared by the deal (MoveCard, OnCardMoveFinished) and the
    /// automatic reveal (OpenCard, OnCardOpenFinished). It runs from 0 to 3 and is set back to 0
    /// between the two.
    /// </summary>
    private int m_iCurActionIndex;
    /// <summary>
    /// Table slots for the four dealt cards. OnEnter builds it and OnExit drops it, so each entry
    /// rebuilds it.
    /// </summary>
    private List<Vector3> m_CardResetPosition;
    /// <summary>
    /// Name-to-position table of CardPos values. OnEnter builds it once per entry, and OnExit
    /// clears it and sets it to null.
    /// </summary>
    private Dictionary<string, Vector3> m_CardPosition;

    /// <summary>
    /// Running totals kept before the modulo-10 reduction. The displayed point is score % 10, so 7
    /// + 6 = 13 shows as 3.
    /// </summary>
    private int m_iPlayerScore;
    private int m_iBankerScore;

    private CARD_ADD m_CardAdd;

    /// <summary>
    /// Cursors for the automatic two-card reveal. Banker cards go 3 then 4 in the player-bet path,
    /// and player cards go 0 then 1 in the banker-bet path. Each is put back to its start value
    /// after the second card.
    /// </summary>
    private int m_bankerCardIdx = 3, m_playerCardIdx = 0;

    /// <summary>
    /// Cards in the current drag-to-flip step, either the two initial cards or one added card.
    /// SkipFlipTime, the flip-complete handlers and the reposition finishers read it, so it must be
    /// set before StartFlip runs.
    /// </summary>
    private Card[] m_CurrentFlipCards;
    /// <summary>
    /// Flip-view positions: entries 0 and 1 hold a pair side by side, and entry 2 centres a single
    /// added card.
    /// </summary>
    private List<Vector3> m_listFlipPos = new List<Vector3>()
    {
         new Vector3(-160f, -290f, 0f),
         new Vector3(160f, -290f, 0f),
         new Vector3(0f, -290f, 0f)
    };
    /// <summary>
    /// Last array handed to StartFlip. It is kept across rounds so GetCardPair and OnExit can
    /// switch off that array's drag components and arrows.
    /// </summary>
    private Card[] m_arrCards;
    /// <summary>
    /// Gates the countdown in OnUpdate. CenterCards turns it on; SkipFlipTime or the reposition
    /// methods turn it off.
    /// </summary>
    private bool m_isFlipActive = false;
    /// <summary>
    /// Seconds allowed for a manual flip before the flip is forced.
    /// </summary>
    private float m_fFlipTime = 1.5f;
    public override void OnUpdate()
    {
        base.OnUpdate();
        // The countdown runs from m_EnterTime, which CenterCards resets when dragging opens. The
        // fill goes from 1 to 0 over m_fFlipTime: at t = 0.75 s the fill is 1 - 0.75/1.5 = 0.5.
        // Past 1.5 s the fill is pinned to 0 and the flip is forced with a null sender, the same
        // method the timer button calls.
        if (m_isFlipActive)
        {
            float t = Time.time - m_EnterTime;
            Owner.m_FlipTimer.transform.FindChild("Sprite").GetComponent<UISprite>().fillAmount = 1f - (t / m_fFlipTime);
            if (t > m_fFlipTime)
            {
                Owner.m_FlipTimer.transform.FindChild("Sprite").GetComponent<UISprite>().fillAmount = 0f;
                SkipFlipTime(null);
            }
        }
    }
    public override void Reset()
    {
        base.Reset();
    }

    /// <summary>
    /// Resets per-round totals, cursors, draw mode, countdown and natural highlights so each round
    /// starts from zero, then builds the position tables, hooks the timer button and starts the
    /// deal.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        m_iCurActionIndex = 0;
        m_iPlayerScore = 0;
        m_iBankerScore = 0;
        m_bankerCardIdx = 3;
        m_playerCardIdx = 0;
        m_CardAdd = CARD_ADD.NONE;
        Owner.m_FlipTimer.SetActive(false);
        m_isFlipActive = false;
        Owner.m_PlayerPoint.gameObject.GetComponent<TweenColor>().enabled = false;
        Owner.m_PlayerPoint.gameObject.GetComponent<TweenColor>().tweenFactor = 0f;
        Owner.m_PlayerPoint.color = Color.white;
        Owner.m_BankerPoint.gameObject.GetComponent<TweenColor>().enabled = false;
        Owner.m_BankerPoint.gameObject.GetComponent<TweenColor>().tweenFactor = 0f;
        Owner.m_BankerPoint.color = Color.white;
        // Both position tables are built only when null. OnExit nulls them, so after an exit each
        // entry fills them anew.
        if (m_CardResetPosition == null)
        {
            m_CardResetPosition = new List<Vector3>();
            m_CardResetPosition.Add(CardPos.CardP0_POS_RESET);
            m_CardResetPosition.Add(CardPos.CardB0_POS_RESET);
            m_CardResetPosition.Add(CardPos.CardP1_POS_RESET);
            m_CardResetPosition.Add(CardPos.CardB1_POS_RESET);
        }
        if (m_CardPosition == null)
        {
            m_CardPosition = new Dictionary<string, Vector3>();
            m_CardPosition.Add("CardMove_Pos", CardPos.CardMove_Pos);
            m_CardPosition.Add("CardP0_POS_RESET", CardPos.CardP0_POS_RESET);
            m_CardPosition.Add("CardP0_POS_TWO_WIN", CardPos.CardP0_POS_TWO_WIN);

            m_CardPosition.Add("CardP1_POS_RESET", CardPos.CardP1_POS_RESET);
            m_CardPosition.Add("CardP1_POS_TWO_WIN", CardPos.CardP1_POS_TWO_WIN);
            m_CardPosition.Add("CardP1_POS_LEFT", CardPos.CardP1_POS_LEFT);
            m_CardPosition.Add("CardP1_POS_THREE_WIN", CardPos.CardP1_POS_THREE_WIN);

            m_CardPosition.Add("CardP2_POS_RESET", CardPos.CardP2_POS_RESET);
            m_CardPosition.Add("CardP2_POS_LEFT", CardPos.CardP2_POS_LEFT);
            m_CardPosition.Add("CardP2_POS_THREE_WIN", CardPos.CardP2_POS_THREE_WIN);

            m_CardPosition.Add("CardB0_POS_RESET", CardPos.CardB0_POS_RESET);
            m_CardPosition.Add("CardB0_POS_TWO_WIN", CardPos.CardB0_POS_TWO_WIN);

            m_CardPosition.Add("CardB1_POS_RESET", CardPos.CardB1_POS_RESET);
            m_CardPosition.Add("CardB1_POS_TWO_WIN", CardPos.CardB1_POS_TWO_WIN);
            m_CardPosition.Add("CardB1_POS_LEFT", CardPos.CardB1_POS_LEFT);
            m_CardPosition.Add("CardB1_POS_THREE_WIN", CardPos.CardB1_POS_THREE_WIN);

            m_CardPosition.Add("CardB2_POS_RESET", CardPos.CardB2_POS_RESET);
            m_CardPosition.Add("CardB2_POS_LEFT", CardPos.CardB2_POS_LEFT);
            m_CardPosition.Add("CardB2_POS_THREE_WIN", CardPos.CardB2_POS_THREE_WIN);
        }


        // Subscribed on each entry and removed in OnExit with -=. Without the matching removal,
        // one click would run SkipFlipTime once for every earlier entry.
        UIEventListener.Get(Owner.m_FlipTimer.transform.FindChild("Button").gameObject).onClick += SkipFlipTime;
        // Starts the deal; everything after this runs from coroutines and tween callbacks.
        GetCardPair();
    }

    /// <summary>
    /// 庄家是否要拉第三张牌
    /// </summary>
    /// <returns>true要拉</returns>
    /// <param name="BankerSum">Banker sum.</param>
    /// <param name="PlayerThird">Player third.</param>
    private bool isBankerAdd(int BankerSum, int PlayerThird)
    {
        // Called with the banker's two-card point (0–9) and the raw m_Num of player card 2, which
        // is compared against 0–9. A banker total of 0–2 always draws. A total of 3 draws unless
        // that value is 8; 4 draws on 2–7; 5 draws on 4–7; 6 draws only on 6 or 7; 7 or more never
        // draws. For example, BankerSum 5 with PlayerThird 4 passes every exclusion and returns
        // true, while PlayerThird 3 returns false.
        if (BankerSum < 3)
        {
            return true; // true
        }
        if (BankerSum == 3 && PlayerThird != 8)
        {
            return true; // true
        }
        if (BankerSum == 4 && PlayerThird != 0 && PlayerThird != 1 && PlayerThird != 8 && PlayerThird != 9)
        {
            return true; // true
        }
        if (BankerSum == 5 && PlayerThird != 0 && PlayerThird != 1 && PlayerThird != 2 && PlayerThird != 3 && PlayerThird != 8 && PlayerThird != 9)
        {
            return true; // true
        }
        if (BankerSum == 6 && PlayerThird != 0 && PlayerThird != 1 && PlayerThird != 2 && PlayerThird != 3 && PlayerThird != 4 && PlayerThird != 5 && PlayerThird != 8 && PlayerThird != 9)
        {
            return true; // true
        }
        return false;
    }

    /// <summary>
    /// Tears the state down at any point of the reveal. It resets counters, stops coroutines,
    /// disables tweens and removes each tween-finished callback this class adds, so a tween still
    /// running cannot call back into the next round.
    /// </summary>
    public override void OnExit()
    {
        m_iCurActionIndex = 0;
        m_iPlayerScore = 0;
        m_iBankerScore = 0;

        m_bankerCardIdx = 3;
        m_playerCardIdx = 0;
        m_CardAdd = CARD_ADD.NONE;

        m_CardPosition.Clear();
        m_CardPosition = null;
        m_CardResetPosition.Clear();
        m_CardResetPosition = null;

        // Stops every coroutine on Owner, which is where this class starts all of its coroutines,
        // including pending EndOpenAction waits and flip delays.
        Owner.StopAllCoroutines();

        Owner.m_PlayerPoint.gameObject.GetComponent<TweenColor>().enabled = false;
        Owner.m_PlayerPoint.gameObject.GetComponent<TweenColor>().tweenFactor = 0f;
        Owner.m_PlayerPoint.color = Color.white;
        Owner.m_BankerPoint.gameObject.GetComponent<TweenColor>().enabled = false;
        Owner.m_BankerPoint.gameObject.GetComponent<TweenColor>().tweenFactor = 0f;
        Owner.m_BankerPoint.color = Color.white;


        UIEventListener.Get(Owner.m_FlipTimer.transform.FindChild("Button").gameObject).onClick -= SkipFlipTime;
        Owner.m_FlipTimer.SetActive(false);

        BaseSingleton<MgrSound>.Instance.StopSound(CommonSound.BACCARAT_STOPWATCH, SoundLayer.Game, SoundTag.Baccarat);

        if (Owner.m_moveCard.GetComponent<TweenPosition>() != null)
        {
            Owner.m_moveCard.GetComponent<TweenPosition>().enabled = false;
        }
        if (Owner.m_moveCard.GetComponent<MyTweenRotation>() != null)
        {
            Owner.m_moveCard.GetComponent<MyTweenRotation>().enabled = false;
        }
        if (Owner.m_moveCard.GetComponent<TweenScale>() != null)
        {
            Owner.m_moveCard.GetComponent<TweenScale>().enabled = false;
            // Removal takes a new EventDelegate wrapping the same method; NGUI matches it against
            // the stored one by target and method.
            Owner.m_moveCard.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(OnCardMoveFinished));
        }

        // Parks the placeholder at the deal spot so the next deal starts from there.
        Owner.m_moveCard.transform.localPosition = CardPos.CardMove_Pos;

        // Hides the arrow hints on the cards from the last flip step and stops their pulse;
        // CenterCards turned them on.
        if (m_arrCards != null)
            for (int i = 0; i < m_arrCards.Length; i++)
            {
                GameObject go = m_arrCards[i].transform.FindChild("arrow").gameObject;
                go.SetActive(false);
                go.GetComponent<TweenPosition>().enabled = false;
                go.GetComponent<TweenAlpha>().enabled = false;
            }

        for (int i = 0; i < Owner.m_listCard.Count; i++)
        {
            Owner.m_listCard[i].ResetCardStatus();
            if (Owner.m_listCard[i].GetComponent<TweenPosition>() != null)
            {
                Owner.m_listCard[i].GetComponent<TweenPosition>().enabled = false;
            }
            if (Owner.m_listCard[i].GetComponent<MyTweenRotation>() != null)
            {
                Owner.m_listCard[i].GetComponent<MyTweenRotation>().enabled = false;
            }
            if (Owner.m_listCard[i].GetComponent<TweenScale>() != null)
            {
                Owner.m_listCard[i].GetComponent<TweenScale>().enabled = false;
                // Removes each callback that any reveal path may have left on a card's reused
                // scale tween. Removing one that was never added has no effect.
                Owner.m_listCard[i].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FPOnFinishThirdRepos));
                Owner.m_listCard[i].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FPOnFinishRepos));
                Owner.m_listCard[i].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FPStartFlipPlayerAddCard));
                Owner.m_listCard[i].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FBOnFinishRepos));
                Owner.m_listCard[i].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FBOnPlayerCardAddFinished));
                Owner.m_listCard[i].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FBStartFlipBankerAddCard));
                Owner.m_listCard[i].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FBOnFinishThirdRepos));
            }
        }

        Owner.OnGameMsgTweenAlphaFinished();

        Owner.DisableScoreLabels();
        base.OnExit();
    }

    /// <summary>
    /// Final step of every path. It waits fTime seconds (every caller passes 1), clears the round's
    /// totals and draw mode, then calls Finish to leave this state.
    /// </summary>
    IEnumerator EndOpenAction(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        m_iCurActionIndex = 0;
        m_iPlayerScore = 0;
        m_iBankerScore = 0;
        m_CardAdd = CARD_ADD.NONE;
        Finish();
    }

    /// <summary>
    /// Prepares a fresh deal. It resets all card objects, turns off dragging left on the last
    /// flipped cards, clears natural highlights, zeroes the depth counter, then deals after 0.2 s.
    /// </summary>
    void GetCardPair()
    {
        for (int i = 0; i < Owner.m_listCard.Count; i++)
        {
            Owner.m_listCard[i].ResetCardStatus();
        }
        if (m_arrCards != null)
            for (int i = 0; i < m_arrCards.Length; i++)
            {
				if (m_arrCards[i].transform.FindChild("Back").GetComponent<UIDragObject>() != null)
				{
					m_arrCards[i].transform.FindChild("Back").GetComponent<UIDragObject>().enabled = false;
				}
            }

        Owner.m_PlayerPoint.gameObject.GetComponent<TweenColor>().enabled = false;
        Owner.m_PlayerPoint.gameObject.GetComponent<TweenColor>().tweenFactor = 0f;
        Owner.m_PlayerPoint.color = Color.white;
        Owner.m_BankerPoint.gameObject.GetComponent<TweenColor>().enabled = false;
        Owner.m_BankerPoint.gameObject.GetComponent<TweenColor>().tweenFactor = 0f;
        Owner.m_BankerPoint.color = Color.white;

        cardNum = 0;
        Owner.StartCoroutine(MoveCard(0.2f));
    }
    /// <summary>
    /// Counts dealt cards to raise sprite depth. GetCardPair sets it to 0 before each deal.
    /// </summary>
    int cardNum;
    /// <summary>
    /// One deal step. After the delay, it flies the shared m_moveCard sprite from its parked spot
    /// to the slot for m_iCurActionIndex in 0.2 s with a rotate and scale-up, and lifts the
    /// matching real card just above it. The scale tween's finish runs OnCardMoveFinished, which
    /// advances the cursor and calls this again until four cards are down.
    /// </summary>
    IEnumerator MoveCard(float delay)
    {
        if (Owner.m_moveCard == null)
            yield break;
        yield return new WaitForSeconds(delay);
        // Each later card sits higher: cardNum 0 to 3 gives depth 32 to 35, so the fourth card
        // dealt draws over the first three.
        var basicDepth = 32 + cardNum;

        if (Owner.m_moveCard != null)
        {
            Owner.m_moveCard.GetComponent<UISprite>().depth = basicDepth;
            Owner.m_moveCard.transform.localRotation = Quaternion.EulerAngles(0f, 0f, -180f);
            // Slot and card share the cursor. For example, cursor 1 flies to the B0 slot and lifts
            // card 3.
            TweenPosition.Begin(Owner.m_moveCard.gameObject, 0.2f, m_CardResetPosition[m_iCurActionIndex]);
            TweenRotation.Begin(Owner.m_moveCard.gameObject, 0.2f, Quaternion.EulerAngles(0, 0, 0));
            TweenScale ts = TweenScale.Begin(Owner.m_moveCard.gameObject, 0.2f, Vector3.one);
            // TweenScale.Begin reuses an existing component, so a callback added here would stay
            // for later deals. OnCardMoveFinished removes it before the next deal adds it again;
            // otherwise it would fire once per earlier deal.
            ts.AddOnFinished(new EventDelegate(OnCardMoveFinished));
			cardNum++;
        }

        if (m_CardIndexArr.Length > 0 && Owner.m_listCard.Count > 0)
        {
            Owner.m_listCard[m_CardIndexArr[m_iCurActionIndex]].SetCardDepth(basicDepth + 1, basicDepth);
        }
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_DROP, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
    }

    /// <summary>
    /// Swaps the placeholder for the real card. The card at the current cursor goes to the Flip
    /// state, the placeholder shrinks to zero at its parked spot, and the next deal starts. After
    /// the fourth card the cursor returns to 0 for the reveal.
    /// </summary>
    void OnCardMoveFinished()
    {
        Owner.m_moveCard.GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(OnCardMoveFinished));
        Owner.m_listCard[m_CardIndexArr[m_iCurActionIndex]].SetState(Card.CardState.Flip);
        Owner.m_moveCard.transform.localPosition = CardPos.CardMove_Pos;
        Owner.m_moveCard.transform.localScale = Vector3.zero;
        if (m_iCurActionIndex < m_CardIndexArr.Length - 1)
        {
            m_iCurActionIndex++;
            Owner.StartCoroutine(MoveCard(0.2f));
        }
        else
        {
            m_iCurActionIndex = 0;
            OpenCard();
        }
    }

    void OpenCard()
    {
        Owner.StartCoroutine(OpenCard(0.2f));
    }

    /// <summary>
    /// Ends the manual flip, called by the timer button or by the timeout in OnUpdate with a null
    /// sender. It hides the arrows and turns off the countdown so OnUpdate does not fire again. It
    /// also resets the fill for the next flip and slides the card backs away.
    /// </summary>
    void SkipFlipTime(GameObject sender)
    {
        for (int i = 0; i < m_CurrentFlipCards.Length; i++)
            m_CurrentFlipCards[i].transform.FindChild("arrow").gameObject.SetActive(false);

        m_isFlipActive = false;
        Owner.m_FlipTimer.gameObject.SetActive(false);
        Owner.m_FlipTimer.transform.FindChild("Sprite").GetComponent<UISprite>().fillAmount = 1f;
        PlaySkipAction();
    }

    /// <summary>
    /// Moves the Back child of each card in the current flip to (100, 100, 0) over 0.5 s. This is
    /// the same object the drag component moves in CenterCards.
    /// </summary>
    void PlaySkipAction()
    {
        for (int i = 0; i < m_CurrentFlipCards.Length; i++)
        {
            TweenPosition tp = TweenPosition.Begin(m_CurrentFlipCards[i].transform.FindChild("Back").gameObject, 0.5f, new Vector3(100f, 100f, 0f));
        }
    }

    /// <summary>
    /// Picks the reveal path from the bet amounts, and a player bet takes precedence over a banker
    /// bet: player 100 with banker 50 returns "Player". "Tie" is returned whenever neither amount
    /// is positive, including when there is no bet at all, and it selects the fully automatic
    /// reveal.
    /// </summary>
    string GetUserBetSide()
    {
        if (Owner.m_playerBetMoney > 0)
            return "Player";
        else if (Owner.m_playerBetMoney <= 0 && Owner.m_bankerBetMoney > 0)
            return "Banker";
        else
            return "Tie";
    }

    /// <summary>
    /// After the delay, starts the reveal chosen by the bet side. The "Tie" branch opens the card
    /// at the current cursor with OnCardOpenFinished as its callback, and that handler calls back
    /// here for each of the four cards.
    /// </summary>
    IEnumerator OpenCard(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (GetUserBetSide().Equals("Tie"))
        {
            Owner.m_listCard[m_CardIndexArr[m_iCurActionIndex]].SetDelegateMethod(OnCardOpenFinished);
            Owner.m_listCard[m_CardIndexArr[m_iCurActionIndex]].SetState(Card.CardState.Opening);

        }
        else if (GetUserBetSide().Equals("Player"))
        {
            FPStartFlipCards();
        }
        else if (GetUserBetSide().Equals("Banker"))
        {
            Owner.StartCoroutine(FBOpenPlayerCards());
        }
    }

    /// <summary>
    /// Brings the cards of a flip step up for dragging after the delay. Two cards go to the left
    /// and right flip positions and one card goes to the centre, each scaled to 1.6 over 0.5 s.
    /// CenterCards starts at once and waits 0.6 s, so dragging and the countdown begin only after
    /// these 0.5 s tweens end.
    /// </summary>
    public IEnumerator StartFlip(Card[] arr, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (m_arrCards == null)
        {
            m_arrCards = new Card[0];
        }

        m_arrCards = arr;

        if (arr.Length.Equals(2))
        {
            for (int i = 0; i < arr.Length; i++)
            {
                // The second card is drawn above the first: i = 0 gets 33/32 and i = 1 gets 34/33.
                arr[i].SetCardDepth(32 + (i + 1), 32 + i);
                TweenPosition.Begin(arr[i].gameObject, 0.5f, m_listFlipPos[i]);
                TweenScale tsFlip = TweenScale.Begin(arr[i].gameObject, 0.5f, new Vector3(1.6f, 1.6f, 1f));
            }
        }
        else if (arr.Length.Equals(1))
        {
            arr[0].SetCardDepth(38, 37);
            TweenPosition.Begin(arr[0].gameObject, 0.5f, m_listFlipPos[2]);
            TweenScale tsFlip = TweenScale.Begin(arr[0].gameObject, 0.5f, new Vector3(1.6f, 1.6f, 1f));
        }
        Owner.StartCoroutine(CenterCards());
    }

    /// <summary>
    /// Marks the cards flippable at once. After 0.6 s it gives each card's Back a box collider and
    /// a momentum drag that targets the Back itself. It then shows pulsing arrow hints and starts
    /// the countdown by setting m_isFlipActive and m_EnterTime.
    /// </summary>
    IEnumerator CenterCards()
    {
        for (int i = 0; i < m_arrCards.Length; i++)
        {
            m_arrCards[i].transform.FindChild("Front").localRotation = Quaternion.Euler(Vector3.zero);
            m_arrCards[i].SetCardDepth(40, 38);
            // The flip-complete handlers read this flag per card and treat false as meaning that
            // card has been revealed.
            m_arrCards[i].m_IsCardFlipable = true;
        }
        yield return new WaitForSeconds(0.6f);

        for (int i = 0; i < m_arrCards.Length; i++)
        {
            // NGUI needs a collider on the Back before UIDragObject can receive drag input there.
            // The collider is 184.8 by 256.8 and centred.
            BoxCollider bc = m_arrCards[i].transform.FindChild("Back").gameObject.AddComponent<BoxCollider>();
            bc.size = new Vector2(184.8f, 256.8f);
            bc.center = Vector2.zero;
            // A drag component from an earlier round is reused and re-enabled; GetCardPair turns
            // it off between rounds.
            UIDragObject uIDrag = m_arrCards[i].transform.FindChild("Back").gameObject.GetComponent<UIDragObject>();
            if (uIDrag == null)
            {
                uIDrag = m_arrCards[i].transform.FindChild("Back").gameObject.AddComponent<UIDragObject>();
            }
            uIDrag.enabled = true;
            uIDrag.target = m_arrCards[i].transform.FindChild("Back").transform;
            uIDrag.dragEffect = UIDragObject.DragEffect.Momentum;
            uIDrag.momentumAmount = 1f;
            uIDrag.dragMovement = new Vector3(0.4f, 0.4f, 0f);

            GameObject go = m_arrCards[i].transform.FindChild("arrow").gameObject;
            go.SetActive(true);
            go.GetComponent<TweenPosition>().enabled = true;
            go.GetComponent<TweenPosition>().ResetToBeginning();
            go.GetComponent<TweenAlpha>().enabled = true;
            go.GetComponent<TweenAlpha>().ResetToBeginning();
            go.transform.FindChild("Sprite").GetComponent<UISprite>().depth = 43;
        }
        Owner.m_FlipTimer.SetActive(true);
        Owner.m_FlipTimer.transform.FindChild("Sprite").GetComponent<UISprite>().fillAmount = 1f;
        m_isFlipActive = true;
        m_EnterTime = Time.time;
    }

    /// <summary>
    /// Start of the player-bet path. Player cards 0 and 1 become the flip step, each calling
    /// FPOnFlipComplete when revealed, and StartFlip begins 0.3 s later.
    /// </summary>
    void FPStartFlipCards()
    {
        Card[] arr = new Card[2] { Owner.m_listCard[0], Owner.m_listCard[1] };
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].SetDelegateMethod(FPOnFlipComplete);
        }
        m_CurrentFlipCards = arr;
        Owner.StartCoroutine(StartFlip(arr, 0.3f));
    }

    /// <summary>
    /// Runs once per revealed card and branches on the two flippable flags. With both revealed, it
    /// shows the two-card total, highlights a natural (for example 4 + 5 = 9) and moves the cards
    /// back. With one revealed, it shows just that card's point. With neither revealed, it only
    /// logs.
    /// </summary>
    void FPOnFlipComplete()
    {
        if (!m_CurrentFlipCards[0].m_IsCardFlipable && !m_CurrentFlipCards[1].m_IsCardFlipable)
        {
            m_iPlayerScore = Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num;
            string point = (m_iPlayerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_PlayerPoint, point);
            if (m_iPlayerScore % 10 >= 8)
            {
                MarkNatural(Owner.m_PlayerPoint);
            }
            FPReposFlipedCard(m_CurrentFlipCards);
        }
        else if (!m_CurrentFlipCards[0].m_IsCardFlipable && m_CurrentFlipCards[1].m_IsCardFlipable)
        {
            m_iPlayerScore = Owner.m_listCard[0].m_Num;
            string point = (m_iPlayerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_PlayerPoint, point);
        }
        else if (m_CurrentFlipCards[0].m_IsCardFlipable && !m_CurrentFlipCards[1].m_IsCardFlipable)
        {
            m_iPlayerScore = Owner.m_listCard[1].m_Num;
            string point = (m_iPlayerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_PlayerPoint, point);
        }
        else
		{
			Debug.Log ("m_CurrentFlipCards 0 == " + m_CurrentFlipCards[0].m_IsCardFlipable + " ___ m_CurrentFlipCards 1 == " + m_CurrentFlipCards[1].m_IsCardFlipable);
		}
    }

    /// <summary>
    /// Ends the flip step: stops the countdown, tweens the cards back to their table slots at
    /// normal scale in 0.5 s and lowers their depth. Only the first card's scale tween gets the
    /// finished callback; both tweens last 0.5 s, so that one callback stands for the pair.
    /// </summary>
    void FPReposFlipedCard(Card[] cards)
    {
        m_isFlipActive = false;
        Owner.m_FlipTimer.SetActive(false);
        if (cards.Length.Equals(2))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardP0_POS_RESET);
            TweenPosition.Begin(cards[1].gameObject, 0.5f, CardPos.CardP1_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            TweenScale ts1 = TweenScale.Begin(cards[1].gameObject, 0.5f, Vector3.one);
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].SetCardDepth(35, 36);
            }
            ts.AddOnFinished(new EventDelegate.Callback(FPOnFinishRepos));
        }
        else if (cards.Length.Equals(1))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardP2_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            cards[0].SetCardDepth(40, 41);
            ts.AddOnFinished(new EventDelegate.Callback(FPOnFinishRepos));
        }
    }

    /// <summary>
    /// Removes its own callback from the reused scale tween so a later tween on that card does not
    /// call it. It then sets the flipped cards to Open and moves on to the banker's automatic
    /// reveal.
    /// </summary>
    void FPOnFinishRepos()
    {
        m_CurrentFlipCards[0].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FPOnFinishRepos));
        foreach (Card card in m_CurrentFlipCards)
        {
            card.SetState(Card.CardState.Open);
        }
        Owner.StartCoroutine(FPOpenBankerCards());
    }

    /// <summary>
    /// Opens the banker card at m_bankerCardIdx after 0.5 s with FPOnBankerOpened as the callback.
    /// It runs once for card 3 and once for card 4.
    /// </summary>
    IEnumerator FPOpenBankerCards()
    {
        yield return new WaitForSeconds(0.5f);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
        Owner.m_listCard[m_bankerCardIdx].SetDelegateMethod(FPOnBankerOpened);
        Owner.m_listCard[m_bankerCardIdx].SetState(Card.CardState.Opening);
    }

    /// <summary>
    /// Adds each opened banker card to the total. The natural check happens only at card 4, when
    /// both cards are counted, so 3 + 5 = 8 is marked. The cursor then moves to 4 and the next card
    /// opens, or it goes back to 3 and the third-card decision runs.
    /// </summary>
    void FPOnBankerOpened()
    {
        m_iBankerScore += Owner.m_listCard[m_bankerCardIdx].m_Num;
        string point = (m_iBankerScore % 10).ToString();
        PlayPointChangeAni(Owner.m_BankerPoint, point);
        if (m_bankerCardIdx.Equals(4) && m_iBankerScore % 10 >= 8)
        {
            MarkNatural(Owner.m_BankerPoint);
        }

        if (m_bankerCardIdx == 3)
        {
            m_bankerCardIdx++;
            Owner.StartCoroutine(FPOpenBankerCards());
        }
        else
        {
            m_bankerCardIdx = 3;
            FPOpenPlayerThirdCard();
        }
    }

    /// <summary>
    /// Third-card decision for the player-bet path, recomputing both two-card points from the
    /// cards. Any 8 or 9 ends the round with two cards each. A player total of 0–5 draws, and
    /// isBankerAdd decides whether the banker draws too (BOTH or PLAYER). A player total of 6–7
    /// stands, and the banker draws only on 0–5 (BANKER); otherwise nobody draws. The card counts
    /// go to Owner before any card moves.
    /// </summary>
    void FPOpenPlayerThirdCard()
    {
        // For example, cards 7 and 8 give 15 % 10 = 5, so the player draws.
        int playerSum = (Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num) % 10;
        int bankerSum = (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num) % 10;
        if (playerSum == 8 || playerSum == 9 || bankerSum == 8 || bankerSum == 9)
        {
            Owner.m_PlayerCardCount = 2;
            Owner.m_BankerCardCount = 2;
            m_CardAdd = CARD_ADD.NONE;
            Owner.StartCoroutine(EndOpenAction(1f));
        }
        else
        {
            if (playerSum < 6)
            {
                // Player card 2's m_Num is read here, before that card is dealt or opened.
                if (isBankerAdd(bankerSum, Owner.m_listCard[2].m_Num))
                {
                    Owner.m_PlayerCardCount = 3;
                    Owner.m_BankerCardCount = 3;
                    m_CardAdd = CARD_ADD.BOTH;
                    Owner.StartCoroutine(FPAddPlayerCard(1f));
                }
                else
                {
                    Owner.m_PlayerCardCount = 3;
                    Owner.m_BankerCardCount = 2;
                    m_CardAdd = CARD_ADD.PLAYER;
                    Owner.StartCoroutine(FPAddPlayerCard(1f));
                }
            }
            else
            {
                if (bankerSum < 6)
                {
                    Owner.m_PlayerCardCount = 2;
                    Owner.m_BankerCardCount = 3;
                    m_CardAdd = CARD_ADD.BANKER;
                    // In this path a banker-only draw uses the automatic AddBankerCard deal rather
                    // than a drag flip, and its open ends in OnAddCardOpened.
                    Owner.StartCoroutine(AddBankerCard(1f));
                }
                else
                {
                    Owner.m_PlayerCardCount = 2;
                    Owner.m_BankerCardCount = 2;
                    m_CardAdd = CARD_ADD.NONE;
                    Owner.StartCoroutine(EndOpenAction(1f));
                }
            }
        }
    }

    /// <summary>
    /// Deals player card 2 itself, without the placeholder. It puts the card in the Flip state and
    /// snaps it to the deal spot at zero scale. Then it rotates, moves and scales the card into the
    /// P2 slot in 0.2 s, and the finish starts the drag flip.
    /// </summary>
    IEnumerator FPAddPlayerCard(float delay)
    {
        yield return new WaitForSeconds(delay);
        Owner.m_listCard[2].SetState(Card.CardState.Flip);
        Owner.m_listCard[2].transform.localPosition = CardPos.CardMove_Pos;
        Owner.m_listCard[2].transform.localRotation = Quaternion.EulerAngles(0f, 0f, -180f);
        Owner.m_listCard[2].transform.localScale = Vector3.zero;
        Owner.m_listCard[2].SetCardDepth(38, 37);
        TweenRotation.Begin(Owner.m_listCard[2].gameObject, 0.2f, Quaternion.EulerAngles(0, 0, 0));
        TweenPosition.Begin(Owner.m_listCard[2].gameObject, 0.2f, CardPos.CardP2_POS_RESET);
        TweenScale ts = TweenScale.Begin(Owner.m_listCard[2].gameObject, 0.2f, Vector3.one);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_DROP, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
        ts.AddOnFinished(new EventDelegate.Callback(FPStartFlipPlayerAddCard));
    }

    /// <summary>
    /// Makes card 2 the single-card flip step with FPOnThirdFlipComplete as its callback, after
    /// removing this handler from the reused scale tween.
    /// </summary>
    void FPStartFlipPlayerAddCard()
    {
        Card[] arr = new Card[1] { Owner.m_listCard[2] };
        m_CurrentFlipCards = arr;
        arr[0].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FPStartFlipPlayerAddCard));
        arr[0].SetDelegateMethod(FPOnThirdFlipComplete);
        Owner.StartCoroutine(StartFlip(arr, 0.5f));
    }


    /// <summary>
    /// Shows the player's three-card point (for example 2 + 3 + 9 = 14 shows 4) and returns the
    /// card to its slot.
    /// </summary>
    void FPOnThirdFlipComplete()
    {
        m_iPlayerScore = Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num + Owner.m_listCard[2].m_Num;
        string point = (m_iPlayerScore % 10).ToString();
        PlayPointChangeAni(Owner.m_PlayerPoint, point);
        FPReposThirdFlipedCard(m_CurrentFlipCards);
    }

    /// <summary>
    /// Works like FPReposFlipedCard but ends in FPOnFinishThirdRepos; a single added card goes to
    /// the P2 slot.
    /// </summary>
    void FPReposThirdFlipedCard(Card[] cards)
    {
        m_isFlipActive = false;
        Owner.m_FlipTimer.SetActive(false);
        if (cards.Length.Equals(2))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardP0_POS_RESET);
            TweenPosition.Begin(cards[1].gameObject, 0.5f, CardPos.CardP1_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            TweenScale ts1 = TweenScale.Begin(cards[1].gameObject, 0.5f, Vector3.one);
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].SetCardDepth(35, 36);
            }
            ts.AddOnFinished(new EventDelegate.Callback(FPOnFinishThirdRepos));

        }
        else if (cards.Length.Equals(1))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardP2_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            ts.AddOnFinished(new EventDelegate.Callback(FPOnFinishThirdRepos));
            cards[0].SetCardDepth(40, 41);
        }
    }

    /// <summary>
    /// Removes its own callback, sets the flipped card to Open and moves on by draw mode.
    /// </summary>
    void FPOnFinishThirdRepos()
    {
        m_CurrentFlipCards[0].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FPOnFinishThirdRepos));
        foreach (Card card in m_CurrentFlipCards)
        {
            card.SetState(Card.CardState.Open);
        }
        FPOnPlayerAddCardOpened();
    }

    /// <summary>
    /// Runs after the player's added card. BOTH becomes BANKER, and the banker card is dealt with
    /// the automatic AddBankerCard, whose open ends in OnAddCardOpened. Otherwise the banker's
    /// three-card point is shown if the mode is BANKER, and the round ends.
    /// </summary>
    void FPOnPlayerAddCardOpened()
    {
        if (m_CardAdd == CARD_ADD.BOTH)
        {
            m_CardAdd = CARD_ADD.BANKER;
            Owner.StartCoroutine(AddBankerCard(0.2f));
        }
        else
        {
            if (m_CardAdd == CARD_ADD.BANKER)
            {
                BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
                string point = string.Empty + (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num + Owner.m_listCard[5].m_Num) % 10;
                PlayPointChangeAni(Owner.m_BankerPoint, point);
            }
            Owner.StartCoroutine(EndOpenAction(1f));
        }
    }


    /// <summary>
    /// Start of the banker-bet path. It plays the sound, then after 0.5 s opens the player card at
    /// m_playerCardIdx with FBOnPlayerOpened as the callback. It runs for card 0, then card 1.
    /// </summary>
    IEnumerator FBOpenPlayerCards()
    {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
        yield return new WaitForSeconds(0.5f);
        Owner.m_listCard[m_playerCardIdx].SetDelegateMethod(FBOnPlayerOpened);
        Owner.m_listCard[m_playerCardIdx].SetState(Card.CardState.Opening);
    }

    /// <summary>
    /// Mirrors FPOnBankerOpened for player cards 0 and 1. A natural is checked only at card 1. Then
    /// it either opens card 1, or resets the cursor to 0 and starts the banker's drag flip.
    /// </summary>
    void FBOnPlayerOpened()
    {
        m_iPlayerScore += Owner.m_listCard[m_playerCardIdx].m_Num;
        string point = (m_iPlayerScore % 10).ToString();
        PlayPointChangeAni(Owner.m_PlayerPoint, point);
        if (m_playerCardIdx.Equals(1) && m_iPlayerScore % 10 >= 8)
        {
            MarkNatural(Owner.m_PlayerPoint);
        }
        if (m_playerCardIdx == 0)
        {
            m_playerCardIdx++;
            Owner.StartCoroutine(FBOpenPlayerCards());
        }
        else
        {
            m_playerCardIdx = 0;
            FBStartFlipCards();
        }
    }

    /// <summary>
    /// Makes banker cards 3 and 4 the flip step, each calling FBOnFlipComplete when revealed.
    /// </summary>
    void FBStartFlipCards()
    {
        Card[] arr = new Card[2] { Owner.m_listCard[3], Owner.m_listCard[4] };
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i].SetDelegateMethod(FBOnFlipComplete);
        }
        m_CurrentFlipCards = arr;
        Owner.StartCoroutine(StartFlip(arr, 0.3f));
    }

    /// <summary>
    /// Uses the same flag logic as FPOnFlipComplete, applied to banker cards 3 and 4 and the banker
    /// label.
    /// </summary>
    void FBOnFlipComplete()
    {
        if (!m_CurrentFlipCards[0].m_IsCardFlipable && !m_CurrentFlipCards[1].m_IsCardFlipable)
        {
            m_iBankerScore = Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num;
            string point = (m_iBankerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_BankerPoint, point);
            if (m_iBankerScore % 10 >= 8)
            {
                MarkNatural(Owner.m_BankerPoint);
            }
            FBReposFlipedCard(m_CurrentFlipCards);
        }
        else if (!m_CurrentFlipCards[0].m_IsCardFlipable && m_CurrentFlipCards[1].m_IsCardFlipable)
        {
            m_iBankerScore = Owner.m_listCard[3].m_Num;
            string point = (m_iBankerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_BankerPoint, point);
        }
        else if (m_CurrentFlipCards[0].m_IsCardFlipable && !m_CurrentFlipCards[1].m_IsCardFlipable)
        {
            m_iBankerScore = Owner.m_listCard[4].m_Num;
            string point = (m_iBankerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_BankerPoint, point);
        }
        else
		{
			Debug.Log ("m_CurrentFlipCards 0 == " + m_CurrentFlipCards[0].m_IsCardFlipable + " ___ m_CurrentFlipCards 1 == " + m_CurrentFlipCards[1].m_IsCardFlipable);
		}
    }

    /// <summary>
    /// Works like FPReposFlipedCard but moves cards to the banker slots B0 and B1, or B2 for one
    /// card, and ends in FBOnFinishRepos.
    /// </summary>
    void FBReposFlipedCard(Card[] cards)
    {
        m_isFlipActive = false;
        Owner.m_FlipTimer.SetActive(false);
        if (cards.Length.Equals(2))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardB0_POS_RESET);
            TweenPosition.Begin(cards[1].gameObject, 0.5f, CardPos.CardB1_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            TweenScale ts1 = TweenScale.Begin(cards[1].gameObject, 0.5f, Vector3.one);
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].SetCardDepth(35, 36);
            }
            ts.AddOnFinished(new EventDelegate.Callback(FBOnFinishRepos));
        }
        else if (cards.Length.Equals(1))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardB2_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            cards[0].SetCardDepth(40, 41);
            ts.AddOnFinished(new EventDelegate.Callback(FBOnFinishRepos));
        }
    }

    /// <summary>
    /// Removes its callback, sets the banker cards to Open and runs the third-card decision.
    /// </summary>
    void FBOnFinishRepos()
    {
        m_CurrentFlipCards[0].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FBOnFinishRepos));
        foreach (Card card in m_CurrentFlipCards)
        {
            card.SetState(Card.CardState.Open);
        }
        FBOpenPlayerThirdCard();
    }

    /// <summary>
    /// Uses the same rules as FPOpenPlayerThirdCard. Here the player's added card is dealt and
    /// opened automatically, and the banker's added card is flipped by dragging (FBAddBankerCard).
    /// </summary>
    void FBOpenPlayerThirdCard()
    {
        int playerSum = (Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num) % 10;
        int bankerSum = (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num) % 10;
        if (playerSum == 8 || playerSum == 9 || bankerSum == 8 || bankerSum == 9)
        {
            Owner.m_PlayerCardCount = 2;
            Owner.m_BankerCardCount = 2;
            m_CardAdd = CARD_ADD.NONE;
            Owner.StartCoroutine(EndOpenAction(1f));
        }
        else
        {
            if (playerSum < 6)
            {
                if (isBankerAdd(bankerSum, Owner.m_listCard[2].m_Num))
                {
                    Owner.m_PlayerCardCount = 3;
                    Owner.m_BankerCardCount = 3;
                    m_CardAdd = CARD_ADD.BOTH;
                    Owner.StartCoroutine(FBAddPlayerCard(1f));
                }
                else
                {
                    Owner.m_PlayerCardCount = 3;
                    Owner.m_BankerCardCount = 2;
                    m_CardAdd = CARD_ADD.PLAYER;
                    Owner.StartCoroutine(FBAddPlayerCard(1f));
                }
            }
            else
            {
                if (bankerSum < 6)
                {
                    Owner.m_PlayerCardCount = 2;
                    Owner.m_BankerCardCount = 3;
                    m_CardAdd = CARD_ADD.BANKER;
                    Owner.StartCoroutine(FBAddBankerCard(1f));
                }
                else
                {
                    Owner.m_PlayerCardCount = 2;
                    Owner.m_BankerCardCount = 2;
                    m_CardAdd = CARD_ADD.NONE;
                    Owner.StartCoroutine(EndOpenAction(1f));
                }
            }
        }
    }

    /// <summary>
    /// Deals player card 2 directly into the P2 slot in 0.2 s like FPAddPlayerCard, but its finish
    /// opens the card automatically instead of starting a drag flip.
    /// </summary>
    IEnumerator FBAddPlayerCard(float delay)
    {
        yield return new WaitForSeconds(delay);
        Owner.m_listCard[2].SetState(Card.CardState.Flip);
        Owner.m_listCard[2].transform.localPosition = CardPos.CardMove_Pos;
        Owner.m_listCard[2].transform.localRotation = Quaternion.EulerAngles(0f, 0f, -180f);
        Owner.m_listCard[2].transform.localScale = Vector3.zero;
        Owner.m_listCard[2].SetCardDepth(38, 37);
        TweenRotation.Begin(Owner.m_listCard[2].gameObject, 0.2f, Quaternion.EulerAngles(0, 0, 0));
        TweenPosition.Begin(Owner.m_listCard[2].gameObject, 0.2f, CardPos.CardP2_POS_RESET);
        TweenScale ts = TweenScale.Begin(Owner.m_listCard[2].gameObject, 0.2f, Vector3.one);
        ts.AddOnFinished(new EventDelegate(FBOnPlayerCardAddFinished));
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_DROP, SoundLayer.Game, SoundTag.Baccarat, false, 1f);

    }

    /// <summary>
    /// Removes its callback from the reused scale tween, lowers the card's depth and schedules the
    /// automatic open.
    /// </summary>
    void FBOnPlayerCardAddFinished()
    {
        TweenScale ts = Owner.m_listCard[2].GetComponent<TweenScale>();
        ts.RemoveOnFinished(new EventDelegate(FBOnPlayerCardAddFinished));
        Owner.m_listCard[2].SetCardDepth(35, 36);
        Owner.StartCoroutine(FBOpenPlayerAddedCard());
    }

    /// <summary>
    /// Parks the placeholder, waits 0.5 s, then opens card 2. The three-card point is shown as the
    /// open starts, not in the callback.
    /// </summary>
    IEnumerator FBOpenPlayerAddedCard()
    {
        Owner.m_moveCard.transform.localPosition = CardPos.CardMove_Pos;
        Owner.m_moveCard.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        Owner.m_listCard[2].SetDelegateMethod(FBOnPlayerAddCardOpened);
        Owner.m_listCard[2].SetState(Card.CardState.Opening);
        m_iPlayerScore = Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num + Owner.m_listCard[2].m_Num;
        string point = (m_iPlayerScore % 10).ToString();
        PlayPointChangeAni(Owner.m_PlayerPoint, point);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Runs after the player's added card, and again after the banker's added card via
    /// FBOnFinishThirdRepos. On the first pass, BOTH becomes BANKER and starts the banker's drag
    /// flip. On the second pass the mode is BANKER, so the banker's three-card point is shown and
    /// the round ends. PLAYER ends the round at once.
    /// </summary>
    void FBOnPlayerAddCardOpened()
    {
        if (m_CardAdd == CARD_ADD.BOTH)
        {
            m_CardAdd = CARD_ADD.BANKER;
            Owner.StartCoroutine(FBAddBankerCard(0.2f));
        }
        else
        {
            if (m_CardAdd == CARD_ADD.BANKER)
            {
                string point = string.Empty + (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num + Owner.m_listCard[5].m_Num) % 10;
                PlayPointChangeAni(Owner.m_BankerPoint, point);
            }
            Owner.StartCoroutine(EndOpenAction(1f));
        }
    }

    /// <summary>
    /// Deals banker card 5 straight into the B2 slot in 0.2 s; the finish makes it the single-card
    /// drag flip.
    /// </summary>
    IEnumerator FBAddBankerCard(float delay)
    {
        yield return new WaitForSeconds(delay);
        Owner.m_listCard[5].SetState(Card.CardState.Flip);
        Owner.m_listCard[5].SetCardDepth(38, 37);

        Owner.m_listCard[5].transform.localPosition = CardPos.CardMove_Pos;
        Owner.m_listCard[5].transform.localRotation = Quaternion.EulerAngles(0f, 0f, -180f);
        Owner.m_listCard[5].transform.localScale = Vector3.zero;
        TweenRotation.Begin(Owner.m_listCard[5].gameObject, 0.2f, Quaternion.EulerAngles(0, 0, 0));
        TweenPosition.Begin(Owner.m_listCard[5].gameObject, 0.2f, CardPos.CardB2_POS_RESET);
        TweenScale ts = TweenScale.Begin(Owner.m_listCard[5].gameObject, 0.2f, Vector3.one);
        ts.AddOnFinished(new EventDelegate.Callback(FBStartFlipBankerAddCard));
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_DROP, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
    }

    /// <summary>
    /// Makes card 5 the flip step with FBOnThirdFlipComplete as its callback, after removing this
    /// handler from the reused tween.
    /// </summary>
    void FBStartFlipBankerAddCard()
    {
        Card[] arr = new Card[1] { Owner.m_listCard[5] };
        m_CurrentFlipCards = arr;
        arr[0].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FBStartFlipBankerAddCard));
        arr[0].SetDelegateMethod(FBOnThirdFlipComplete);
        arr[0].SetCardDepth(39, 38);
        Owner.StartCoroutine(StartFlip(arr, 0.5f));
    }

    /// <summary>
    /// Shows the banker's three-card point (for example 6 + 0 + 7 = 13 shows 3), then sends the
    /// card back.
    /// </summary>
    void FBOnThirdFlipComplete()
    {
        m_iBankerScore = Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num + Owner.m_listCard[5].m_Num;
        string point = (m_iBankerScore % 10).ToString();
        PlayPointChangeAni(Owner.m_BankerPoint, point);
        FBReposThirdFlipedCard(m_CurrentFlipCards);
    }

    /// <summary>
    /// Mirrors FPReposThirdFlipedCard for the banker slots and ends in FBOnFinishThirdRepos.
    /// </summary>
    void FBReposThirdFlipedCard(Card[] cards)
    {
        m_isFlipActive = false;
        Owner.m_FlipTimer.SetActive(false);
        if (cards.Length.Equals(2))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardB0_POS_RESET);
            TweenPosition.Begin(cards[1].gameObject, 0.5f, CardPos.CardB1_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            TweenScale ts1 = TweenScale.Begin(cards[1].gameObject, 0.5f, Vector3.one);
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i].SetCardDepth(35, 36);
            }
            ts.AddOnFinished(new EventDelegate.Callback(FBOnFinishThirdRepos));
        }
        else if (cards.Length.Equals(1))
        {
            TweenPosition.Begin(cards[0].gameObject, 0.5f, CardPos.CardB2_POS_RESET);
            TweenScale ts = TweenScale.Begin(cards[0].gameObject, 0.5f, Vector3.one);
            cards[0].SetCardDepth(40, 41);
            ts.AddOnFinished(new EventDelegate.Callback(FBOnFinishThirdRepos));
        }
    }

    /// <summary>
    /// Removes its callback, sets the card to Open and returns to FBOnPlayerAddCardOpened, which
    /// now sees BANKER and ends the round.
    /// </summary>
    void FBOnFinishThirdRepos()
    {
        m_CurrentFlipCards[0].GetComponent<TweenScale>().RemoveOnFinished(new EventDelegate(FBOnFinishThirdRepos));
        foreach (Card card in m_CurrentFlipCards)
        {
            card.SetState(Card.CardState.Open);
        }
        FBOnPlayerAddCardOpened();
    }

    /// <summary>
    /// Callback for each card in the automatic reveal. Indices below 3 add to the player and the
    /// rest to the banker, and a natural is checked after each side's second card (index 1 or 4).
    /// With order 0, 3, 1, 4: player 4, banker 2, then player 4 + 5 = 9 is marked natural, then the
    /// banker's second card opens. After the fourth card the cursor returns to 0 and OpenThirdCard
    /// runs.
    /// </summary>
    void OnCardOpenFinished()
    {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
        if (m_CardIndexArr[m_iCurActionIndex] < 3)
        {
            m_iPlayerScore += Owner.m_listCard[m_CardIndexArr[m_iCurActionIndex]].m_Num;
            string point = (m_iPlayerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_PlayerPoint, point);
            if (m_CardIndexArr[m_iCurActionIndex].Equals(1) && m_iPlayerScore % 10 >= 8)
            {
                MarkNatural(Owner.m_PlayerPoint);
            }
        }
        else
        {
            m_iBankerScore += Owner.m_listCard[m_CardIndexArr[m_iCurActionIndex]].m_Num;
            string point = (m_iBankerScore % 10).ToString();
            PlayPointChangeAni(Owner.m_BankerPoint, point);
            if (m_CardIndexArr[m_iCurActionIndex].Equals(4) && m_iBankerScore % 10 >= 8)
            {
                MarkNatural(Owner.m_BankerPoint);
            }
        }

        if (m_iCurActionIndex < m_CardIndexArr.Length - 1)
        {
            m_iCurActionIndex++;
            OpenCard();
        }
        else
        {
            m_iCurActionIndex = 0;
            OpenThirdCard();
        }
    }

    /// <summary>
    /// Restarts the label's colour tween from its start. OnEnter, OnExit and GetCardPair stop it
    /// and set the colour back to white.
    /// </summary>
    void MarkNatural(UILabel label)
    {
        label.gameObject.GetComponent<TweenColor>().enabled = true;
        label.gameObject.GetComponent<TweenColor>().ResetToBeginning();
    }

    /// <summary>
    /// Third-card decision for the automatic path. It uses the same rules as FPOpenPlayerThirdCard,
    /// and both added cards are dealt with the placeholder and opened automatically.
    /// </summary>
    void OpenThirdCard()
    {
        int playerSum = (Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num) % 10;
        int bankerSum = (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num) % 10;
        if (playerSum == 8 || playerSum == 9 || bankerSum == 8 || bankerSum == 9)
        {
            Owner.m_PlayerCardCount = 2;
            Owner.m_BankerCardCount = 2;

            m_CardAdd = CARD_ADD.NONE;
            Owner.StartCoroutine(EndOpenAction(1f));
        }
        else
        {
            if (playerSum < 6)
            {
                if (isBankerAdd(bankerSum, Owner.m_listCard[2].m_Num))
                {
                    Owner.m_PlayerCardCount = 3;
                    Owner.m_BankerCardCount = 3;
                    m_CardAdd = CARD_ADD.BOTH;
                    Owner.StartCoroutine(AddPlayerCard(1f));
                }
                else
                {
                    Owner.m_PlayerCardCount = 3;
                    Owner.m_BankerCardCount = 2;
                    m_CardAdd = CARD_ADD.PLAYER;
                    Owner.StartCoroutine(AddPlayerCard(1f));
                }
            }
            else
            {
                if (bankerSum < 6)
                {
                    Owner.m_PlayerCardCount = 2;
                    Owner.m_BankerCardCount = 3;
                    m_CardAdd = CARD_ADD.BANKER;
                    Owner.StartCoroutine(AddBankerCard(1f));
                }
                else
                {
                    Owner.m_PlayerCardCount = 2;
                    Owner.m_BankerCardCount = 2;
                    m_CardAdd = CARD_ADD.NONE;
                    Owner.StartCoroutine(EndOpenAction(1f));
                }
            }
        }
    }

    /// <summary>
    /// Callback for an automatically opened added card, in the automatic path and for the banker
    /// card of the player-bet path. BOTH shows the player's three-card point, becomes BANKER and
    /// deals the banker card. PLAYER or BANKER shows that side's three-card point and ends the
    /// round. The sound plays in every case.
    /// </summary>
    void OnAddCardOpened()
    {
        if (m_CardAdd == CARD_ADD.BOTH)
        {
            string point = string.Empty + (Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num + Owner.m_listCard[2].m_Num) % 10;
            PlayPointChangeAni(Owner.m_PlayerPoint, point);
            m_CardAdd = CARD_ADD.BANKER;
            Owner.StartCoroutine(AddBankerCard(0.2f));
        }
        else
        {
            if (m_CardAdd == CARD_ADD.PLAYER)
            {
                string point = string.Empty + (Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num + Owner.m_listCard[2].m_Num) % 10;
                PlayPointChangeAni(Owner.m_PlayerPoint, point);
            }
            else if (m_CardAdd == CARD_ADD.BANKER)
            {
                string point = string.Empty + (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num + Owner.m_listCard[5].m_Num) % 10;
                PlayPointChangeAni(Owner.m_BankerPoint, point);
            }
            Owner.StartCoroutine(EndOpenAction(1f));
        }
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_FAST, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
    }

    /// <summary>
    /// Plays the sprite animation found as the "animation" child of the label's parent at 24 fps.
    /// The label text is set only after the animation has stopped, and then the animation is
    /// hidden. Each call runs its own coroutine, so calls in quick succession each write their own
    /// text when done.
    /// </summary>
    void PlayPointChangeAni(UILabel lbl, string txt)
    {
        UISpriteAnimation ani = lbl.transform.parent.FindChild("animation").GetComponent<UISpriteAnimation>();
        ani.framesPerSecond = 24;
        ani.gameObject.SetActive(true);
        ani.Reset();
        Owner.StartCoroutine(OnCompletedSpriteAnimation(ani, delegate()
        {
            lbl.text = txt;
            ani.gameObject.SetActive(false);
        }));
    }

    /// <summary>
    /// Polls isPlaying once per frame, then waits a further 0.05 s before running the callback.
    /// </summary>
    IEnumerator OnCompletedSpriteAnimation(UISpriteAnimation animation, Action onComplete)
    {
        while (animation.isPlaying)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.05f);
        onComplete();
    }

    /// <summary>
    /// Flies the placeholder to the P2 slot in 0.2 s. SetOnFinished replaces any earlier callbacks
    /// on the reused scale tween instead of adding one, so nothing has to be removed later.
    /// </summary>
    IEnumerator AddPlayerCard(float delay)
    {
        yield return new WaitForSeconds(delay);
        Owner.m_moveCard.transform.localRotation = Quaternion.EulerAngles(0f, 0f, -180f);
        Owner.m_moveCard.GetComponent<UISprite>().depth = 37;
        TweenRotation.Begin(Owner.m_moveCard.gameObject, 0.2f, Quaternion.EulerAngles(0, 0, 0));
        TweenPosition.Begin(Owner.m_moveCard.gameObject, 0.2f, CardPos.CardP2_POS_RESET);
        TweenScale ts = TweenScale.Begin(Owner.m_moveCard.gameObject, 0.2f, Vector3.one);
        ts.SetOnFinished(new EventDelegate(OnPlayerCardAddFinished));
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_DROP, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
    }

    void OnPlayerCardAddFinished()
    {
        Owner.StartCoroutine(OpenPlayerAddedCard());
    }

    /// <summary>
    /// Swaps in real card 2: sets its Flip state and depth, hides the placeholder, then after 0.5 s
    /// opens the card with OnAddCardOpened as the callback.
    /// </summary>
    IEnumerator OpenPlayerAddedCard()
    {
        Owner.m_listCard[2].SetState(Card.CardState.Flip);
        Owner.m_listCard[2].SetCardDepth(41, 40);
        Owner.m_moveCard.transform.localPosition = CardPos.CardMove_Pos;
        Owner.m_moveCard.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        Owner.m_listCard[2].SetDelegateMethod(OnAddCardOpened);
        Owner.m_listCard[2].SetState(Card.CardState.Opening);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Works like AddPlayerCard, for banker card 5 at the B2 slot.
    /// </summary>
    IEnumerator AddBankerCard(float delay)
    {
        yield return new WaitForSeconds(delay);
        Owner.m_moveCard.transform.localRotation = Quaternion.EulerAngles(0f, 0f, -180f);
        Owner.m_moveCard.GetComponent<UISprite>().depth = 37;
        TweenRotation.Begin(Owner.m_moveCard.gameObject, 0.2f, Quaternion.EulerAngles(0, 0, 0));
        TweenPosition.Begin(Owner.m_moveCard.gameObject, 0.2f, CardPos.CardB2_POS_RESET);
        TweenScale ts = TweenScale.Begin(Owner.m_moveCard.gameObject, 0.2f, Vector3.one);
        ts.SetOnFinished(new EventDelegate(OnBankerCardAddFinished));
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_DROP, SoundLayer.Game, SoundTag.Baccarat, false, 1f);
    }

    void OnBankerCardAddFinished()
    {
        Owner.StartCoroutine(OpenBankerAddedCard());
    }

    /// <summary>
    /// Works like OpenPlayerAddedCard, for card 5.
    /// </summary>
    IEnumerator OpenBankerAddedCard()
    {
        Owner.m_listCard[5].SetState(Card.CardState.Flip);
        Owner.m_listCard[5].SetCardDepth(41, 40);
        Owner.m_moveCard.transform.localPosition = CardPos.CardMove_Pos;
        Owner.m_moveCard.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.5f);
        Owner.m_listCard[5].SetDelegateMethod(OnAddCardOpened);
        Owner.m_listCard[5].SetState(Card.CardState.Opening);
    }
}
