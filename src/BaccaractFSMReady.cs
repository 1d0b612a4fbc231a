/*
 * Gets the baccarat table ready for a new round when the state is entered. Every card is shown
 * with its tweens stopped, given a random number and the Hide state, and moved to its reset slot.
 * Bet buttons are hidden, chips and status objects are shown, and all bet amounts are cleared.
 * Reset slots are ordered like the card list: player cards at indices 0 to 2, banker cards at 3 to
 * 5. Finish is called just over 0.3 seconds after m_EnterTime, and exiting calls
 * Owner.OnGameMsgTweenAlphaFinished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaccaractFSMReady : BaccaractFSMBase {

	/// <summary>
	/// Reset positions indexed like Owner.m_listCard, so OnEnter can only handle a card list of six
	/// entries or fewer.
	/// </summary>
	List<Vector3> m_listResetpos;

	public BaccaractFSMReady(){
		List<Vector3> m_listResetpos = new List<Vector3>{
			CardPos.CardP0_POS_RESET,
			CardPos.CardP1_POS_RESET,
			CardPos.CardP2_POS_RESET,
			CardPos.CardB0_POS_RESET,
			CardPos.CardB1_POS_RESET,
			CardPos.CardB2_POS_RESET  
		};
		this.m_listResetpos = m_listResetpos;
	}

    public override void Reset()
    {
        base.Reset();
    }

    public override void OnEnter()
    {
        base.OnEnter();
        Owner.SetChangeTabelBtnCollider(true);

        // 카드 초기화
        for (int i=0;i<Owner.m_listCard.Count;i++) {
            Owner.m_listCard[i].gameObject.SetActive(true);
            Owner.m_listCard[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
            Owner.m_listCard[i].SetState(Card.CardState.Flip);
            if (Owner.m_listCard[i].GetComponent<TweenPosition>()!=null) {
                Owner.m_listCard[i].GetComponent<TweenPosition>().enabled = false;
                Owner.m_listCard[i].GetComponent<TweenPosition>().to = this.m_listResetpos[i];
            }
            if (Owner.m_listCard[i].GetComponent<TweenScale>()!=null) {
                Owner.m_listCard[i].GetComponent<TweenScale>().enabled = false;
            }
            if (Owner.m_listCard[i].GetComponent<MyTweenRotation>()!=null) {
                Owner.m_listCard[i].GetComponent<MyTweenRotation>().enabled = false;
            }
            if (Owner.m_listCard[i].GetComponent<TweenRotation>()!=null) {
                Owner.m_listCard[i].GetComponent<TweenRotation>().to.z = 0;
                Owner.m_listCard[i].GetComponent<TweenRotation>().enabled = false;
            }
        }

        //초기화 시 맞추기 버튼을 숨긴다.
        Owner.m_ButtonBetBanker.SetActive(false);
        Owner.m_ButtonBetPlayer.SetActive(false);
        Owner.m_ButtonBetTie.SetActive(false);

        Owner.m_BankerChip.SetActive(true);
        Owner.m_PlayerChip.SetActive(true);
        Owner.m_TieChip.SetActive(true);

        Owner.m_ToggleChip_0.gameObject.SetActive(true);
        Owner.m_ToggleChip_1.gameObject.SetActive(true);
        Owner.m_ToggleChip_2.gameObject.SetActive(true);
        Owner.transform.FindChild("TotalBet").gameObject.SetActive(true);

        Owner.transform.FindChild("betStatus_Player").gameObject.SetActive(true);
        Owner.transform.FindChild("betStatus_Banker").gameObject.SetActive(true);
        Owner.transform.FindChild("betStatus_Tie").gameObject.SetActive(true);

        Owner.transform.FindChild("Score").gameObject.SetActive(true);
        Owner.transform.FindChild("Wins").gameObject.SetActive(true);

        Owner.m_moveCard.SetActive(true);
        Owner.m_FlipTimer.SetActive(false);

        Owner.m_HistoryGraph.DownUpHistory(false);


        // 카드 번호 랜덤으로 뿌리기
        for (int i=0;i<Owner.m_listCard.Count;i++) {
            // Unity's integer Random.Range excludes its upper bound, so each card gets 1 to 52.
            // Draws are independent, so two cards can get the same value.
            Owner.m_listCard[i].SetNum(UnityEngine.Random.Range(1,53));
            Owner.m_listCard[i].SetState(Card.CardState.Hide);
        }


        // 카드 초기 위치 셋팅
        Owner.m_listCard[0].transform.localPosition = CardPos.CardP0_POS_RESET;
        Owner.m_listCard[1].transform.localPosition = CardPos.CardP1_POS_RESET;
        Owner.m_listCard[2].transform.localPosition = CardPos.CardP2_POS_RESET;
        Owner.m_listCard[3].transform.localPosition = CardPos.CardB0_POS_RESET;
        Owner.m_listCard[4].transform.localPosition = CardPos.CardB1_POS_RESET;
        Owner.m_listCard[5].transform.localPosition = CardPos.CardB2_POS_RESET;

        Owner.m_moveCard.transform.localPosition = CardPos.CardMove_Pos;
        // Zero scale keeps the moving card invisible even though it was activated above.
        Owner.m_moveCard.transform.localScale = Vector3.zero;


        // 베팅 포인트 초기화, 금액 초기화
        Owner.m_PlayerPoint.text = "0";
        Owner.m_BankerPoint.text = "0";
        Owner.m_playerBetMoney = 0;
        Owner.m_bankerBetMoney = 0;
        Owner.m_tieBetMoney = 0;
        Owner.m_dicBetChips.Clear(); 
        Owner.OnUpdateMoney();

        // 버튼 초기화
        if(Owner.m_selectedBetIndex == 0) {
            Owner.m_ToggleChip_0.value = true;
        } else if(Owner.m_selectedBetIndex == 1) {
            Owner.m_ToggleChip_1.value = true;
        } else if(Owner.m_selectedBetIndex == 2){
            Owner.m_ToggleChip_2.value = true;
        }

        Owner.m_BankerChip.SendMessage("Reset");
        Owner.m_PlayerChip.SendMessage("Reset");
        Owner.m_TieChip.SendMessage("Reset");

        // Chip labels show the table's three bet amounts, indices 0 to 2, after a dollar sign.
        Owner.m_ToggleChip_0.transform.FindChild("label").GetComponent<UILabel>().text = "$ " + UtilString.MoneySimpleFormat(UserData.instance.MyClassTableData.baccaratBet[0]); 
        Owner.m_ToggleChip_1.transform.FindChild("label").GetComponent<UILabel>().text = "$ " + UtilString.MoneySimpleFormat(UserData.instance.MyClassTableData.baccaratBet[1]); 
        Owner.m_ToggleChip_2.transform.FindChild("label").GetComponent<UILabel>().text = "$ " + UtilString.MoneySimpleFormat(UserData.instance.MyClassTableData.baccaratBet[2]);

        Owner.m_FlipTimer.transform.FindChild ("Sprite").GetComponent<UISprite> ().fillAmount = 1f;
       
        Owner.OnResult(BaccaratBetType.NONE, 0, 0);
    }

    public override void OnExit()
    {
        base.OnExit();
        Owner.OnGameMsgTweenAlphaFinished();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Holds the state for just over 0.3 seconds after m_EnterTime before moving the FSM on.
        if (Time.time-this.m_EnterTime>0.3f) {
            Finish();
        }
    }
}
