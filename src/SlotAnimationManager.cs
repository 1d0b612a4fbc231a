/*
 * Drives the win display of the slot screen with NGUI sprites. Awake caches five line markers and
 * ten inside lights by child name and hides them, SetState switches the display for each
 * SlotState, and CorrectAnimation runs a coroutine that lights each winning line and its tiles,
 * then shows a tiered banner with coins and counting labels before calling back. Every frame,
 * Update bobs the highlighted tiles, pulses the sign sprite while SlotMachine.m_isSign is set, and
 * blinks the paid label once its count ends. It reads SlotMachine's static reel list, bet line
 * count and start row, and label_win_paid comes only from SetObject.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TupleList = System.Collections.Generic.List<System.Tuple<string, object>>;
using HutongGames.PlayMaker;

public class SlotAnimationManager : MonoBehaviour {
    private UISpriteAnimation animation_win_light;
    private UISpriteAnimation animation_win_border;
    private GameObject             sprite_shadow;
    private UISprite               sprite_sign;
    private UISprite               sprite_win_word_1;
    private UISprite               sprite_win_word_2;
    private DynamicLabel           label_win_reward;
    private DynamicLabel           label_win_paid;
    
    /// <summary>
    /// Holds markers item_0 to item_4; the list index is the line number used as a key in
    /// SlotResultData.correctTileList.
    /// </summary>
    private List<GameObject>       m_correctItems                      = new List<GameObject>();
    private List<GameObject>       m_insideLightsItems               = new List<GameObject>();
    /// <summary>
    /// Tiles currently bobbing. The win coroutine adds to it without duplicates, and
    /// ResetCorrectAnimation empties it.
    /// </summary>
    private List<SlotTile>         m_correctTiles                      = new List<SlotTile>();
    private Dictionary<int,Vector3>  m_animationWinWordPosition = new Dictionary<int,Vector3>();
    
    private float m_waveAngle;
    private float m_signAngle;
    /// <summary>
    /// Amplitude and angular speed of the bob: offset = sin(angle) * 5 with the angle advancing 7
    /// radians per second, so one full bob takes about 0.9 s.
    /// </summary>
    private float m_waveHeight                                = 5;
    private float m_waveSpeed                                 = 7;
    
    private bool  m_isSign;

    /// <summary>
    /// Grows by 3 per second and its integer part decides visibility, so the paid label toggles
    /// every third of a second.
    /// </summary>
    private float m_winPaidFlickerTime = 0f;

	void Awake ()
    {
        for(int index = 0;index<5;index++)
        {
            // FindChild returns null for a missing name, so Awake throws unless every child name
            // below exists exactly as written.
            GameObject item = transform.FindChild("item_" + index).gameObject;

            item.transform.FindChild("sprite_animation_left_0").gameObject.SetActive(false);
            item.transform.FindChild("sprite_animation_left_1").gameObject.SetActive(false);
            item.transform.FindChild("sprite_animation_line").gameObject  .SetActive(false);
            item.transform.FindChild("sprite_animation_right_0").gameObject.SetActive(false);
            item.transform.FindChild("sprite_animation_right_1").gameObject.SetActive(false);
            item.transform.FindChild("sprite_line").gameObject.SetActive(false);
            item.transform.FindChild("sprite_right").gameObject.SetActive(true);
            item.transform.FindChild("sprite_left").gameObject.SetActive(true);

            m_correctItems.Add(item);
        }

        // The lights are found by path under the insideLights child, as item_0 to item_9.
        for(int index = 0;index<10;index++)
        {
            GameObject item = transform.FindChild("insideLights/item_" + index).gameObject;
            item.SetActive(false);
            m_insideLightsItems.Add(item);
        }

        animation_win_light     = transform.FindChild("sprite_animation_win_light").GetComponent<UISpriteAnimation>();
        animation_win_border    = transform.FindChild("sprite_animation_win_border").GetComponent<UISpriteAnimation>();
        sprite_shadow           = transform.FindChild("sprite_shadow").gameObject;
        sprite_sign             = transform.FindChild("sprite_sign").GetComponent<UISprite>();
        sprite_win_word_1       = transform.FindChild("sprite_win_word_1").GetComponent<UISprite>();
        sprite_win_word_2       = transform.FindChild("sprite_win_word_2").GetComponent<UISprite>();
        label_win_reward        = transform.FindChild("label_win_reward").GetComponent<DynamicLabel>();

        animation_win_light.gameObject  .SetActive(false);
        animation_win_border.gameObject.SetActive(false);
        sprite_shadow                   .SetActive(false);
        sprite_sign.gameObject  .SetActive(false);
        sprite_win_word_1.gameObject    .SetActive(false);
        sprite_win_word_2.gameObject    .SetActive(false);
        label_win_reward.gameObject     .SetActive(false);


        m_animationWinWordPosition.Add(1, new Vector3(0,-179,0));
        m_animationWinWordPosition.Add(2, new Vector3(0,-207,0));
        m_animationWinWordPosition.Add(3, new Vector3(3,-180,0));
	}
	
	void Update ()
    {
        // Only tiles lit by the win coroutine move. The angle keeps growing while any are listed
        // and is zeroed by ResetCorrectAnimation.
        if(m_correctTiles.Count > 0)
        {
            foreach(SlotTile tile in m_correctTiles)
            {
                tile.SetSymbolPosY(Mathf.Sin(m_waveAngle) * m_waveHeight);
            }

            m_waveAngle += m_waveSpeed * Time.deltaTime;
        }

        if(SlotMachine.m_isSign)
        {
            // Alpha follows 0.5 * sin of an angle that advances 5 radians per second.
            sprite_sign.alpha = 0.5f * Mathf.Sin(m_signAngle);
            m_signAngle += Time.deltaTime * 5;
        }

        //WinPaid自动变化
        if (label_win_paid.currentValue > 0 && label_win_paid.currentTime >= label_win_paid.GetDestTime())
        {
            // Blinking starts only once the paid label holds a positive value and its count time
            // has reached its destination time; label_win_paid must already have been set through
            // SetObject.
            m_winPaidFlickerTime += Time.deltaTime * 3;
            label_win_paid.gameObject.SetActive((int)m_winPaidFlickerTime % 2 == 0);
        }

        // Keypad Enter plays a sample win using pay row uid 4, a reward of 100000 and an empty
        // callback. correctTileList stays empty, so no line is traced and only the tier and reward
        // part runs.
        if(Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            SlotResultData resultData = new SlotResultData();

            resultData.payTableDataList.Add(MgrTable.GetValue<SlotPayTableData>("uid","4"));
            resultData.reward = 100000;

            Action correct = delegate()
            {
            };

            CorrectAnimation(resultData, correct);
        }
    }

    private void SetInsideLightsType(int type)
    {
        // Stopping by name before starting keeps just one light coroutine running. The name form
        // is needed because StopCoroutine with a string only stops coroutines that were started by
        // name.
        StopCoroutine("delayInsideLights");
        StartCoroutine("delayInsideLights", type);
    }

    IEnumerator delayInsideLights(int type)
    {
        // Every call restores full alpha. Type 0 also hides all the lights, while types 1, 2 and 3
        // change nothing else here.
        foreach(GameObject item in m_insideLightsItems)
        {
            item.GetComponent<UISprite>().alpha = 1f;
        }

        if(type == 0)
        {
            foreach(GameObject item in m_insideLightsItems)
            {
                item.SetActive(false);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Must be called before the first Update and before SetState, since both use label_win_paid.
    /// </summary>
    public void SetObject(DynamicLabel winnerPaid)
    {
        label_win_paid = winnerPaid;
    }

    public void SetState(SlotState state)
    {
        switch (state)
        {
        // INIT clears any previous win and shows the sign only while SlotMachine.m_isSign is set.
        case SlotState.SLOT_INIT:
            ResetCorrectAnimation();
            sprite_sign.gameObject  .SetActive(SlotMachine.m_isSign);
            break;

        // PLAYING shows the first m_bet_line markers in their idle form and hides the rest; for
        // example, m_bet_line 3 shows item_0 to item_2.
        case SlotState.SLOT_PLAYING:
            label_win_paid.gameObject.SetActive(true);
            SetInsideLightsType(1);
            for(int index = 0;index<m_correctItems.Count;index++)
            {
                Transform item  = m_correctItems[index].transform;
                bool open       = (index < SlotMachine.m_bet_line) ? true : false;

                if(open)
                {
                    ResetCorrectItem(item);
                }
                
                item.gameObject.SetActive(open);
            }
            break;

        case SlotState.SLOT_WIN:
            SetInsideLightsType(3);
            sprite_sign.gameObject.SetActive(SlotMachine.m_isSign);
            break;

        // Any other state hides every line marker.
        default:
            for(int index = 0;index<m_correctItems.Count;index++)
            {
                m_correctItems[index].SetActive(false);
            }
            break;
        }
    }

    /// <summary>
    /// Restores the idle look; which markers stay visible depends on SlotMachine.m_bet_line at the
    /// time of the call.
    /// </summary>
    public void ResetCorrectAnimation()
    {
        // Emptying the list stops Update from moving tiles.
        m_correctTiles.Clear();

        SetInsideLightsType(0);
        
        m_waveAngle = 0;

        for(int index = 0;index<m_correctItems.Count;index++)
        {
            Transform item  = m_correctItems[index].transform;
            bool open       = (index < SlotMachine.m_bet_line) ? true : false;

            ResetCorrectItem(item);
            
            item.gameObject.SetActive(open);
        }

        animation_win_light             .gameObject.SetActive(false);
        animation_win_border            .gameObject.SetActive(false);
        sprite_shadow                   .SetActive(false);
        sprite_sign             .gameObject.SetActive(false);
        sprite_win_word_1       .gameObject.SetActive(false);
        sprite_win_word_2       .gameObject.SetActive(false);
        label_win_reward        .gameObject.SetActive(false);
    }

    /// <summary>
    /// The idle look of one marker: animations and line sprite off, and both end markers on at 0.8
    /// scale, which the win coroutine raises to 1.
    /// </summary>
    private void ResetCorrectItem(Transform item)
    {
        item.transform.FindChild("sprite_animation_left_0") .gameObject.SetActive(false);
        item.transform.FindChild("sprite_animation_left_1") .gameObject.SetActive(false);
        item.transform.FindChild("sprite_animation_line")   .gameObject.SetActive(false);
        item.transform.FindChild("sprite_animation_right_0").gameObject.SetActive(false);
        item.transform.FindChild("sprite_animation_right_1").gameObject.SetActive(false);
        item.transform.FindChild("sprite_line")             .gameObject.SetActive(false);
        item.transform.FindChild("sprite_left")             .gameObject.SetActive(true );
        item.transform.FindChild("sprite_right")            .gameObject.SetActive(true );
        item.transform.FindChild("sprite_left") .transform.localScale = new Vector3(0.8f,0.8f,0.8f);
        item.transform.FindChild("sprite_right").transform.localScale = new Vector3(0.8f,0.8f,0.8f);
    }
    /// <summary>
    /// The coroutine invokes complete when the presentation ends, or straight away for a win below
    /// every tier.
    /// </summary>
    public void CorrectAnimation(SlotResultData resultData, Action complete)
    {
        StartCoroutine(delayCorrectAnimation(resultData, complete));
    }

    public IEnumerator delayCorrectAnimation(SlotResultData resultData, Action complete)
    {
        // Inside light type 2 is set only when at least one line won.
        if(resultData.correctTileList.Count > 0)
        {
            SetInsideLightsType(2);
        }

        // Each entry is one winning line: the key picks the marker and the value holds one row idx
        // per reel, in reel order. Lines play one after another because each iteration yields.
        foreach (KeyValuePair<int, List<int>> pair in resultData.correctTileList)
        {
            Transform item        = m_correctItems[pair.Key].transform;
            
            item.FindChild("sprite_line")                       .gameObject.SetActive(false);
            item.FindChild("sprite_left")                       .gameObject.SetActive(true );
            item.FindChild("sprite_right")                      .gameObject.SetActive(true );
            item.FindChild("sprite_animation_left_0")           .gameObject.SetActive(false);
            item.FindChild("sprite_animation_left_1")           .gameObject.SetActive(false);
            item.FindChild("sprite_animation_line")             .gameObject.SetActive(false);
            item.FindChild("sprite_animation_right_0")          .gameObject.SetActive(false);
            item.FindChild("sprite_animation_right_1")          .gameObject.SetActive(false);

            // The left marker grows to full scale when its line starts, and the right marker only
            // after the line sprite has filled.
            item.FindChild("sprite_left").                      transform.localScale = new Vector3(1,1,1);


            item.                                   gameObject.SetActive(true );
            item.FindChild("sprite_animation_left_0")     .gameObject.SetActive(true );
            item.FindChild("sprite_animation_left_0")     .GetComponent<UISpriteAnimation>().Reset();
            item.FindChild("sprite_animation_left_1")     .gameObject.SetActive(true );

            //이미지의 정답.
            for(int index = 0;index<pair.Value.Count;index++)
            {
                // The list position is the reel number and the value is the tile idx. For example,
                // [2,3,4] lights reel 0 idx 2, reel 1 idx 3 and reel 2 idx 4, 0.05 s apart.
                yield return new WaitForSeconds(0.05f);

                SlotTile tile = SlotMachine.m_lineList[index].GetTile(pair.Value[index]);
                
                // A tile shared by two winning lines is added to the bobbing list only once.
                if(!m_correctTiles.Contains(tile))
                {
                    m_correctTiles.Add(tile);
                }

                tile.ShowCorrect(true);
            }

            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.SLOT_LINE_CORRECT, SoundLayer.Game, SoundTag.Slot, false, 1f);

            item.FindChild("sprite_line")                       .gameObject.SetActive(true );
            item.FindChild("sprite_animation_line")             .gameObject.SetActive(true );
            item.FindChild("sprite_line")                       .GetComponent<UISprite>().spriteName = "[DV]2_slot(2)-05_linesellect-1Straight(win)";
            item.FindChild("sprite_line")                       .GetComponent<UISprite>().SetDimensions(756,22);

            float currentFillAmount = 0f;
            UISprite lineSprite = item.FindChild("sprite_line").GetComponent<UISprite>();
            // The fill grows by 0.15 per fixed update from 0 until the counter passes 1.05,
            // revealing the line over a few physics steps.
            while(currentFillAmount <= 1.05f)
            {
                lineSprite.fillAmount = currentFillAmount;
                currentFillAmount += 0.15f;
                yield return new WaitForFixedUpdate();
            }

            yield return new WaitForSeconds(0.05f);

            item.FindChild("sprite_right").                     transform.localScale = new Vector3(1,1,1);    
            item.FindChild("sprite_animation_right_0")          .gameObject.SetActive(true );
            item.FindChild("sprite_animation_right_0")          .GetComponent<UISpriteAnimation>().Reset();
            item.FindChild("sprite_animation_right_1")          .gameObject.SetActive(true );
        }

        // Turns off the highlight on the visible 3x3 window, rows m_StartIndexY to m_StartIndexY +
        // 2 of each reel. TOTAL_LINE serves as both the reel count and the row count.
        for (int lineIndex = 0; lineIndex < SlotMachine.TOTAL_LINE; lineIndex++)
        {
            for (int leftRightIndex = 0; leftRightIndex < SlotMachine.TOTAL_LINE; leftRightIndex++)
            {
                SlotMachine.m_lineList[lineIndex].GetTile(SlotMachine.m_StartIndexY + leftRightIndex).ShowCorrect(false);
            }
        }

        SlotTile correctTile   = SlotMachine.m_lineList[0].GetTile(0);

        yield return new WaitForSeconds(0.2f);

        // totalPay sums the pay multipliers of the winning rows, not money.
        float   totalPay           = 0;
        int     winType            = -1;

        foreach(SlotPayTableData pay in resultData.payTableDataList)
        {
            totalPay += pay.pay;
        }

        // Win type rows are read in stored order, and the first row whose limitRate is at most
        // totalPay wins. With limits stored largest first, such as 50, 20, 10, a totalPay of 12
        // picks the 10 row; if no row qualifies, winType stays -1.
        foreach(SlotWinTypeTableData winTypeTable in MgrTable.GetList<SlotWinTypeTableData>())
        {
            if(totalPay >= winTypeTable.limitRate)
            {
                winType = winTypeTable.winType;
                break;
            }
        }

        // Below every tier the paid label counts up over 0.5 s and complete is called at once,
        // with no banner.
        if(winType == -1)
        {
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_0, SoundLayer.Game, SoundTag.Slot, false, 1f);
            label_win_paid.gameObject.SetActive(true);
            label_win_paid.SetValue(0, resultData.reward, 0.5f);
            complete();
            yield return new WaitForSeconds(0.5f);
        }
        else if(winType >-1)
        {
            // The tier number picks the banner sprite by name, so each win type needs a sprite
            // with a matching name.
            sprite_win_word_1.spriteName = "slot_win_sprite_word_winType_" + winType;
            sprite_win_word_1.MakePixelPerfect();
            sprite_win_word_1.transform.localScale = new Vector3(0,0,0);
            TweenScale.Begin(sprite_win_word_1.gameObject, 0.5f, new Vector3(1,1,1)).method = UITweener.Method.BounceIn;
            sprite_win_word_1.gameObject.SetActive(true);

            // winWord2 宣言.
            sprite_win_word_2.transform.localScale = new Vector3(0,0,0);
            yield return new WaitForSeconds(0.3f);

            TweenScale.Begin(sprite_win_word_2.gameObject, 0.5f, new Vector3(1,1,1)).method = UITweener.Method.BounceIn;
            sprite_win_word_2.gameObject.SetActive(true);

            animation_win_border.gameObject.SetActive(true);

            // win 종류 마다 이펙트.
            if(winType == 0)
            {
                // Tiers 0 to 3 differ in sound, coin burst and count duration (1, 1.2, 1.5 and 2
                // seconds). A tier above 3 gets the banner without sound, coins or counting.
                BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_1, SoundLayer.Game, SoundTag.Slot, false, 1f);
                //각 주화 생성 -> 100%.

                EffectCoinManager.instance.Play(transform, 5, 15, 5, 0.1f);

                label_win_reward.SetValue(0, resultData.reward, 1);
                label_win_paid  .SetValue(0, resultData.reward, 1);
            }
            else if(winType == 1)
            {
                BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_2, SoundLayer.Game, SoundTag.Slot, false, 1f);

                //각 주화 생성 -> 300%.

                EffectCoinManager.instance.Play(transform, 5, 17, 7, 0.1f);

                label_win_reward.SetValue(0, resultData.reward, 1.2f);
                label_win_paid  .SetValue(0, resultData.reward, 1.2f);
            }
            else if(winType == 2)
            {
                BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_3, SoundLayer.Game, SoundTag.Slot, false, 1f);

                //각 주화 생성 -> 500%.
                EffectCoinManager.instance.Play(transform, 5, 20, 10, 0.1f);
                label_win_reward.SetValue(0, resultData.reward, 1.5f);
                label_win_paid  .SetValue(0, resultData.reward, 1.5f);
            }
            else if(winType == 3)
            {
                BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_3, SoundLayer.Game, SoundTag.Slot, false, 1f);

                //각 주화 생성 -> 1000%.
                EffectCoinManager.instance.Play(transform, 5, 25, 15, 0.1f);
                label_win_reward.SetValue(0, resultData.reward, 2.0f);
                label_win_paid  .SetValue(0, resultData.reward, 2.0f);
            }


            animation_win_light .gameObject.SetActive(true);
            sprite_shadow       .           SetActive(true);
            label_win_reward    .gameObject.SetActive(true);
            label_win_paid      .gameObject.SetActive(true);
            
            // Waits until the reward count finishes, then writes the exact amount with thousands
            // separators.
            yield return new WaitForSeconds(label_win_reward.GetDestTime());

            label_win_reward.label.text = "$" + UtilString.CommaFormat(resultData.reward.ToString());

            // Holds the banner for 0.5 s per winning line plus 2 s, so three lines give 3.5 s.
            yield return new WaitForSeconds(0.5f * resultData.correctTileList.Count + 2.0f);
            // The words are shrunk to zero rather than deactivated, and the border stays on until
            // ResetCorrectAnimation.
            TweenScale.Begin(sprite_win_word_1.gameObject, 0.1f, new Vector3(0, 0, 0)).method = UITweener.Method.BounceOut;
            TweenScale.Begin(sprite_win_word_2.gameObject, 0.1f, new Vector3(0, 0, 0)).method = UITweener.Method.BounceOut;
            label_win_reward.gameObject.SetActive(false);
            animation_win_light.gameObject.SetActive(false);
            sprite_shadow.SetActive(false);
            // Here complete runs only after the whole tiered presentation has played.
            complete();
        }
    }

    /// <summary>
    /// lineCount is not used; the win animation is reset first, then the line sprites of the
    /// bet lines are shown.
    /// </summary>
    public void SetCorrectLine(int lineCount, int betLine)
    {
        ResetCorrectAnimation();

        for(int index = 0;index<m_correctItems.Count;index++)
        {
            Transform item  = m_correctItems[index].transform;
            bool open       = (index < betLine) ? true : false;

            if(open)
            {
                item.FindChild("sprite_animation_left_0")   .gameObject.SetActive(false);
                item.FindChild("sprite_animation_left_1")   .gameObject.SetActive(false);
                item.FindChild("sprite_animation_line")     .gameObject.SetActive(false);
                item.FindChild("sprite_animation_right_0")  .gameObject.SetActive(false);
                item.FindChild("sprite_animation_right_1")  .gameObject.SetActive(false);
                item.FindChild("sprite_line")               .gameObject.SetActive(true );
                item.FindChild("sprite_left")               .gameObject.SetActive(true );
                item.FindChild("sprite_right")              .gameObject.SetActive(true );

                item.FindChild("sprite_left") .transform.localScale = new Vector3(0.8f,0.8f,0.8f);
                item.FindChild("sprite_right").transform.localScale = new Vector3(0.8f,0.8f,0.8f);

				// The idle line uses the thin 738x4 sprite, while the win coroutine switches to
				// the 756x22 one, so both name and size are set back here.
				item.FindChild ("sprite_line").GetComponent<UISprite> ().spriteName = "[DV]2_slot(2)-05_linesellect-1Straight";
				item.FindChild ("sprite_line").GetComponent<UISprite> ().SetDimensions(738,4);
            }

            item.gameObject.SetActive(open);
        }
    }
}
