/*
 * Settles a finished baccarat round. Each hand is totalled modulo 10, and the higher total wins,
 * or a tie. The winning cards are moved, a history mark is added, the stake is paid times a bonus
 * multiple, and play logs are written. ResultAction runs as a coroutine on Owner and, after a 0.2
 * second pause, passes a completion callback to the animation manager. That callback starts
 * ResetCardsPos. The CardB0 tween then runs OnTweenFinished once, which starts FinishGame, and
 * FinishGame calls Finish 3.5 seconds later. Sitting stays blocked from the start of ResultAction
 * until the callback runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaccaractFSMResult : BaccaractFSMBase {

	public BaccaractFSMResult(){}

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Owner.StartCoroutine(ResultAction(2.0f));
    }

    public override void OnExit()
    {
        base.OnExit ();
        // Stops every coroutine on Owner, so leaving early cancels ResultAction or FinishGame,
        // including its pending Finish.
        Owner.StopAllCoroutines();

        for (int i = 0; i < Owner.m_listCard.Count; i++) {
            if(Owner.m_listCard[i].GetComponent<TweenPosition>() != null)
            {
                Owner.m_listCard[i].GetComponent<TweenPosition>().enabled = false;
                // Detaches the OnTweenFinished callback added in ResetCardsPos, so a tween
                // completing after this state has been left does not start FinishGame.
                Owner.m_listCard[i].GetComponent<TweenPosition>().RemoveOnFinished(new EventDelegate(new EventDelegate.Callback(OnTweenFinished)));
            }

            if(Owner.m_listCard[i].GetComponent<TweenRotation>() != null)
            {
                Owner.m_listCard[i].GetComponent<TweenRotation>().enabled = false;
            }
            if(Owner.m_listCard[i].GetComponent<TweenScale>() != null)
            {
                Owner.m_listCard[i].GetComponent<TweenScale>().enabled = false;
            }
        }

        Owner.m_IsNBetted = false;
    }

    IEnumerator ResultAction(float fTime) {
        // Set back to true only by the animation callback at the end of this coroutine.
        Owner.m_isSitAvaible = false;

        int iPlayerSum;
        // Any count other than 2 is treated as three cards. For example, m_Num values 7, 8 and 9
        // give 24 % 10 = 4.
        if(Owner.m_PlayerCardCount == 2)
        {
            iPlayerSum = (Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num) % 10;
        } else
        {
            iPlayerSum = (Owner.m_listCard[0].m_Num + Owner.m_listCard[1].m_Num + Owner.m_listCard[2].m_Num) % 10;
        }

        // Banker cards sit at indices 3 to 5 and are summed the same way, so 6 and 4 give a total
        // of 0.
        int iBankerSum;
        if(Owner.m_BankerCardCount == 2)
        {
            iBankerSum = (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num) % 10;
        } else
        {
            iBankerSum = (Owner.m_listCard[3].m_Num + Owner.m_listCard[4].m_Num + Owner.m_listCard[5].m_Num) % 10;
        }


        int bacarratUid = PlayerPrefs.GetInt("bacarratUid");
        long winMoney;

        // Higher total wins; equal totals fall through to the tie branch.
        if (iPlayerSum > iBankerSum) {
            if (Owner.m_PlayerCardCount == 2)
            {
                // The first card keeps its TWO_WIN slot even in a three-card hand; only the second
                // and third cards use THREE_WIN slots.
                TweenPosition.Begin (Owner.m_listCard [0].gameObject, 0.2f, CardPos.CardP0_POS_TWO_WIN);
                TweenPosition.Begin (Owner.m_listCard [1].gameObject, 0.2f, CardPos.CardP1_POS_TWO_WIN);
            }
            else
            {
                TweenPosition.Begin (Owner.m_listCard [0].gameObject, 0.2f, CardPos.CardP0_POS_TWO_WIN);
                TweenPosition.Begin (Owner.m_listCard [1].gameObject, 0.2f, CardPos.CardP1_POS_THREE_WIN);
                TweenPosition.Begin (Owner.m_listCard [2].gameObject, 0.2f, CardPos.CardP2_POS_THREE_WIN);
            }

            Owner.m_HistoryGraph.AddHistoryData ("P");
            Owner.OnResult (BaccaratBetType.PLAYER, Owner.m_PlayerCardCount, Owner.m_BankerCardCount);
            // No stake on the winning side calls ResetWinCount; a positive stake calls
            // SaveWinCount and logs a bet count.
            if (Owner.m_playerBetMoney == 0) {
                Owner.ResetWinCount ();
            } else if (Owner.m_playerBetMoney > 0) {
                Owner.SaveWinCount ();
				PlayLogManager.instance.log( "baccarat_player_bet_count", 1, 0 );
            }
           

            // Only the player stake is paid here. For example, 100 staked with a multiple of 2
            // gives winMoney 200. Stakes on banker or tie add nothing to it.
            winMoney = Owner.m_playerBetMoney * Owner.GetWinBonusMultiple ("P"); //player가 베팅한 돈 1배를 딴다. 보너스 이긴 판수 *2배
            long winMoneyOnly = Owner.m_playerBetMoney * Owner.GetWinBonusMultiple ("P");
            UserData.instance.SetMoney (winMoneyOnly);

            
            // Stake bookkeeping, logs, score and the daily mission run only for a positive stake.
            // SetMoney above always runs, and passes 0 when nothing was bet.
            if (Owner.m_playerBetMoney > 0) {	//배팅 금액이 0 이상일 때만 assets, profit 에서 우선 배팅 금액을 제외
				Debug.Log ("Owner.m_playerBetMoney > 0");
				UserData.instance.addPigMoney (Owner.m_playerBetMoney);
				GameLogManager.instance.log ("baccarat_use_gold", Owner.m_playerBetMoney);
				PlayLogManager.instance.log( "baccarat_use_gold", Owner.m_playerBetMoney, 0 );

				if (winMoney > 0) {
					GameLogManager.instance.log ("baccarat_get_gold", winMoney);
					PlayLogManager.instance.log( "baccarat_get_gold", winMoney, 0 );

					UserData.instance.addScore (winMoney);

					UserData.instance.AddDailyMissionCount (GameMissionType.PlayGambleBaccarat, 1);
					RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateMenuInfo, null, null);
				}
			}
        } else if (iPlayerSum < iBankerSum) {
            if (Owner.m_BankerCardCount == 2) {
                TweenPosition.Begin (Owner.m_listCard [3].gameObject, 0.2f, CardPos.CardB0_POS_TWO_WIN);
                TweenPosition.Begin (Owner.m_listCard [4].gameObject, 0.2f, CardPos.CardB1_POS_TWO_WIN);
            } else {
                TweenPosition.Begin (Owner.m_listCard [3].gameObject, 0.2f, CardPos.CardB0_POS_TWO_WIN);
                TweenPosition.Begin (Owner.m_listCard [4].gameObject, 0.2f, CardPos.CardB1_POS_THREE_WIN);
                TweenPosition.Begin (Owner.m_listCard [5].gameObject, 0.2f, CardPos.CardB2_POS_THREE_WIN);
            }
            
            Owner.m_HistoryGraph.AddHistoryData("B");
            Owner.OnResult(BaccaratBetType.BANKER, Owner.m_PlayerCardCount, Owner.m_BankerCardCount);
            if (Owner.m_bankerBetMoney == 0) {
                Owner.ResetWinCount ();
            } else if (Owner.m_bankerBetMoney > 0) {
                Owner.SaveWinCount ();
				PlayLogManager.instance.log( "baccarat_banker_bet_count", 1, 0 );
            }

            // Same settlement as the player branch, using the banker stake and the banker mission
            // type.
            winMoney = Owner.m_bankerBetMoney * Owner.GetWinBonusMultiple ("B");
			UserData.instance.SetMoney(Owner.m_bankerBetMoney * Owner.GetWinBonusMultiple ("B"));
			Debug.Log ("Owner.m_bankerBetMoney > 0");
			if (Owner.m_bankerBetMoney > 0) {
				UserData.instance.addPigMoney (Owner.m_bankerBetMoney);
				GameLogManager.instance.log ("baccarat_use_gold", Owner.m_bankerBetMoney);
				
				PlayLogManager.instance.log( "baccarat_use_gold", Owner.m_bankerBetMoney, 0 );

				if (winMoney > 0) {
					GameLogManager.instance.log ("baccarat_get_gold", winMoney);
					
					PlayLogManager.instance.log( "baccarat_get_gold", winMoney, 0 );

					UserData.instance.addScore (winMoney);
					UserData.instance.AddDailyMissionCount (GameMissionType.PlayGambleBaccaratBanker, 1);
					RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateMenuInfo, null, null);
				}
			}
        } else {
            Owner.m_HistoryGraph.AddHistoryData("T");
            Owner.OnResult(BaccaratBetType.TIE, Owner.m_PlayerCardCount, Owner.m_BankerCardCount);

			// With no tie stake, the win count is reset only if player or banker had a stake. With
			// no bets at all, it is left as it was.
			if (Owner.m_tieBetMoney > 0)
			{
				PlayLogManager.instance.log( "baccarat_tie_bet_count", 1, 0 );
				Owner.SaveWinCount();
			}
			else if (Owner.m_tieBetMoney == 0)
			{
				if (Owner.m_bankerBetMoney > 0 || Owner.m_playerBetMoney > 0)
				{
					Owner.ResetWinCount();
				}
			}

            // The tie stake is multiplied by 4 before the bonus multiple. For example, 50 staked
            // with a multiple of 1 gives winMoney 200.
            winMoney = Owner.m_tieBetMoney * 4 * Owner.GetWinBonusMultiple ("T");
  			UserData.instance.SetMoney(Owner.m_tieBetMoney * 4 * Owner.GetWinBonusMultiple ("T") );
  			if (Owner.m_tieBetMoney > 0) {
  				Debug.Log ("Owner.m_tieBetMoney > 0");
	  			UserData.instance.addPigMoney (Owner.m_tieBetMoney);
				GameLogManager.instance.log ("baccarat_use_gold", Owner.m_tieBetMoney);
				
				PlayLogManager.instance.log( "baccarat_use_gold", Owner.m_tieBetMoney, 0 );
                if (winMoney > 0) {
	                GameLogManager.instance.log ("baccarat_get_gold", winMoney);
					
					PlayLogManager.instance.log( "baccarat_get_gold", winMoney, 0 );

	    			UserData.instance.addScore (winMoney);
		            UserData.instance.AddDailyMissionCount (GameMissionType.PlayGambleBaccaratTie, 1);
		            RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateMenuInfo, null, null);
	    		}
  			}
        }


        // 게임하나 마치면 플레이횟수 1회 증가
		if (Owner.m_tieBetMoney > 0 || Owner.m_bankerBetMoney > 0 || Owner.m_playerBetMoney > 0)
		{
	        // Only rounds with some positive stake are counted. winMoney comes from the winning
	        // side alone, so a stake placed only on the losing side is logged as a fail.
	        GameLogManager.instance.log ("baccarat_play_count", 1);
			PlayLogManager.instance.log( "baccarat_play_count", 1, 0 );

	        if (winMoney > 0) {
	            GameLogManager.instance.log("baccarat_win", 1);
				
				PlayLogManager.instance.log( "baccarat_win", 1, 0 );
	        } else {
	            GameLogManager.instance.log("baccarat_fail", 1);
				
				PlayLogManager.instance.log( "baccarat_fail", 1, 0 );

	        }
		}

       
        Owner.ShowWins();

        // Waits as long as the 0.2 second winning-card tweens take before the win animation
        // starts.
        yield return new WaitForSeconds(0.2f);

        // Runs when the win animation reports completion. It refreshes money and user info,
        // gathers the cards and allows sitting again.
        System.Action animationComplete = () => {
           
            Owner.OnUpdateMoney();
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null, null);
            ResetCardsPos();
            Owner.m_isSitAvaible = true;
        };

        // The animation manager is found as a sibling of Owner under Owner's parent. The message
        // comes from m_DicWinMsg, keyed by Owner.m_Bettype.
        Owner.transform.parent.transform.FindChild("AnimationManager").GetComponent<BaccaratAnimationManager>().PlayWinAnimation(
            Owner.m_DicWinMsg[Owner.m_Bettype],
            Owner.m_IsWonGame,
			winMoney,
            animationComplete
        );


    }

    void ResetCardsPos()
    {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_SHUFFLE, SoundLayer.Game, SoundTag.Baccarat, false, 1.0f);

        foreach(Card card in Owner.m_listCard)
        {
            // Every card flies to the deck position, turns and shrinks. Scale ends after 0.3
            // seconds; position and rotation end after 0.4 seconds.
            TweenPosition tweent = TweenPosition.Begin (card.gameObject, 0.4f, CardPos.CardMove_Pos);
            // Only CardB0 gets the callback, so OnTweenFinished runs once per gathering instead of
            // once per card.
            if (card.gameObject.name.Equals ("CardB0")) {
                tweent.AddOnFinished (new EventDelegate(new EventDelegate.Callback(OnTweenFinished)));
            }
            TweenRotation.Begin (card.gameObject, 0.4f, Quaternion.EulerAngles (0, 0, 180));
            TweenScale.Begin (card.gameObject, 0.3f, Vector3.zero);

        }
    }

    void OnTweenFinished() {
        // ResetCardsPos started position, rotation and scale tweens on every card, so these
        // GetComponent calls rely on all three being present.
        for(int i=0;i<Owner.m_listCard.Count;i++) {
            Owner.m_listCard[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
            Owner.m_listCard[i].GetComponent<TweenPosition>().enabled = false;
            Owner.m_listCard[i].GetComponent<TweenRotation>().enabled = false;
            Owner.m_listCard[i].GetComponent<TweenScale>().enabled = false;
        }

        // Removed here so the callback does not stay attached to CardB0's tween after this
        // gathering.
        TweenPosition tweent = Owner.transform.FindChild("CardB0").GetComponent<TweenPosition> ();
        tweent.RemoveOnFinished (new EventDelegate(new EventDelegate.Callback(OnTweenFinished)));

        Owner.StartCoroutine(FinishGame());
    }

    IEnumerator FinishGame() {
        // The history graph appears 0.5 seconds after the cards are gathered and stays up 3
        // seconds before Finish.
        yield return new WaitForSeconds(0.5f);

        Owner.m_HistoryGraph.DownUpHistory(true);

        yield return new WaitForSeconds(3.0f);

        // 상태 전환
        Finish();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }
}
