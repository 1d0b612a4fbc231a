/*
 * Lets the player place a derby bet on one, two or three horse numbers with one of five stake
 * buttons. A caller picks the bet kind with SetSingleData, SetDoubleData or SetTrioData. These
 * fill the numbers, the rate label and the button texts, and record horseNum1 to horseNum3 and
 * betRateString. The caller then registers callbacks with SetCallback. OnClickBetting checks the
 * player's money, logs the bet, runs the complete callback, updates the SubShow betting board and
 * passes the stake to addPigMoney. Leaving plays a hide animation through the close coroutine,
 * which also runs the cancel callback, before the base leave runs.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class FrameModalBetting : FrameBase
{
	/// <summary>
	/// Check mark moved onto the chosen stake button after a successful bet. Every Set*Data call
	/// hides it again.
	/// </summary>
	GameObject CheckSprite = null;
	string m_currentCombine = null;
	const int BET_COUNT = 5;

	/// <summary>
	/// The completion callback receives the stake button index. close runs the cancel callback once
	/// and then clears it.
	/// </summary>
	System.Action<int> m_callbackComplete = null;
	System.Action m_callbackCancel = null;
	string betRateString = string.Empty;
	
	void Awake()
	{
		CheckSprite = transform.FindChild ("content/sprite_check").gameObject;
	}
	
	public override void OnInit( RootBase root )
	{
		base.OnInit( root );
		m_Name = FRAME_NAME.ModalBetting;
		m_Type = FRAME_TYPE.Modal;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		gameObject.SetActive (true);
		
		// Stops a close coroutine still waiting out its hide animation, so reopening within 0.5
		// seconds isn't followed by a late base.OnLeave.
		StopCoroutine ("close");
		gameObject.GetComponent<Animation> ().Play ("BettingPopupShow");
		MgrSound.Instance.PlaySound (CommonSound.DERBY_BETTING_SHOW, SoundLayer.Game);
	}
	
	public override void OnLeave()
	{
		// Defers the base leave to close so the hide animation plays first.
		StartCoroutine ("close");
	}
	
	private IEnumerator close ()
	{
		if( m_callbackCancel != null ) m_callbackCancel();
		m_callbackCancel = null;
		
		gameObject.GetComponent<Animation> ().Play ("BettingPopupHide");
		// The hide animation gets 0.5 seconds before base.OnLeave runs.
		yield return new WaitForSeconds (0.5f);
		
		base.OnLeave();
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
	}

	/// <summary>
	/// The bet's horse numbers. SetSingleData zeroes the second and third, and SetDoubleData zeroes
	/// the third. OnClickBetting tells the bet kind from which of them are zero.
	/// </summary>
	int horseNum1,horseNum2,horseNum3;
	
	public void SetSingleData(string objName,int number,double betRate)
	{
		transform.FindChild ("content/number_single").gameObject.SetActive (true);
		transform.FindChild ("content/number_double").gameObject.SetActive (false);
		transform.FindChild ("content/number_trio").gameObject.SetActive (false);
		
		transform.FindChild ("content/number_single/sprite_num_0").GetComponent<UISprite> ().spriteName = "[DV]1_derby-popup_horse-number_" + number;
		// The #.## format drops trailing zeros and a zero integer part, so 2.50 shows x2.5, 3.456
		// shows x3.46 and 0.5 shows x.5.
		transform.FindChild ("content/label_bet_rate").GetComponent<UILabel> ().text = "x" + betRate.ToString ("#.##");
		
		CheckSprite.SetActive (false);

		horseNum1 = number;
		horseNum2 = 0;
		horseNum3 = 0;
		betRateString = betRate.ToString ("#.##");

		// Labels the five stake buttons from the class's derbyBet values. -100 shows HALF, -200
		// shows ALL IN, and any other value is formatted as money.
		for (int i = 0; i < BET_COUNT; i++)
		{
			if(UserData.instance.MyClassTableData.derbyBet[i] == -100)
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = "HALF";
			}
			else if(UserData.instance.MyClassTableData.derbyBet[i] == -200)
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = "ALL IN";
			}
			else
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = 
				UtilString.MoneySimpleFormat((long)UserData.instance.MyClassTableData.derbyBet[i]);
			}
		}
	}
	
	public void SetDoubleData(string objName,int number0,int number1,double betRate)
	{
		transform.FindChild ("content/number_single").gameObject.SetActive (false);
		transform.FindChild ("content/number_double").gameObject.SetActive (true);
		transform.FindChild ("content/number_trio").gameObject.SetActive (false);
		
		transform.FindChild ("content/number_double/sprite_num_0").GetComponent<UISprite> ().spriteName = "[DV]1_derby-popup_horse-number_" + number0;
		transform.FindChild ("content/number_double/sprite_num_1").GetComponent<UISprite> ().spriteName = "[DV]1_derby-popup_horse-number_" + number1;
		transform.FindChild ("content/label_bet_rate").GetComponent<UILabel> ().text = "x" + betRate.ToString ("#.##");
		
		CheckSprite.gameObject.SetActive (false);
		
		horseNum1 = number0;
		horseNum2 = number1;
		horseNum3 = 0;
		betRateString = betRate.ToString ("#.##");
		
		// Same stake-button labelling as SetSingleData.
		for (int i = 0; i < BET_COUNT; i++)
		{
			if(UserData.instance.MyClassTableData.derbyBet[i] == -100)
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = "HALF";
			}
			else if(UserData.instance.MyClassTableData.derbyBet[i] == -200)
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = "ALL IN";
			}
			else
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = 
				UtilString.MoneySimpleFormat((long)UserData.instance.MyClassTableData.derbyBet[i]);
			}
		}
	}
	
	public void SetTrioData(string objName, int number0, int number1, int number2, double betRate)
	{
		Debug.Log ("objName : " + objName+ " number0 : " +number0 + " number1 : " + number1 + " number2 : " + number2 + " betRate : " + betRate);
		
		transform.FindChild ("content/number_single").gameObject.SetActive (false);
		transform.FindChild ("content/number_double").gameObject.SetActive (false);
		transform.FindChild ("content/number_trio").gameObject.SetActive (true);
		
		transform.FindChild ("content/number_trio/sprite_num_0").GetComponent<UISprite> ().spriteName = "[DV]1_derby-popup_horse-number_" + number0;
		transform.FindChild ("content/number_trio/sprite_num_1").GetComponent<UISprite> ().spriteName = "[DV]1_derby-popup_horse-number_" + number1;
		transform.FindChild ("content/number_trio/sprite_num_2").GetComponent<UISprite> ().spriteName = "[DV]1_derby-popup_horse-number_" + number2;
		transform.FindChild ("content/label_bet_rate").GetComponent<UILabel> ().text = "x" + betRate.ToString ("#.##");
		
		CheckSprite.gameObject.SetActive (false);
		
		horseNum1 = number0;
		horseNum2 = number1;
		horseNum3 = number2;
		betRateString = betRate.ToString ("#.##");
		
		// Same stake-button labelling as SetSingleData.
		for (int i = 0; i < BET_COUNT; i++)
		{
			if(UserData.instance.MyClassTableData.derbyBet[i] == -100)
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = "HALF";
			}
			else if(UserData.instance.MyClassTableData.derbyBet[i] == -200)
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = "ALL IN";
			}
			else
			{
				transform.FindChild("content/" + i + "_BtnBetting/text").GetComponent<UILabel>().text = 
				UtilString.MoneySimpleFormat((long)UserData.instance.MyClassTableData.derbyBet[i]);
			}
		}
	}
	
	public void SetCallback( System.Action<int> complete , System.Action cancel )
	{
		m_callbackComplete = complete;
		m_callbackCancel = cancel;
	}
	
	public void OnClickClose()
	{
		m_Root.DetachFrame( m_Name );
		MgrSound.Instance.PlaySound (CommonSound.DERBY_BETTING_COMPLETE, SoundLayer.Game, SoundTag.Derby);
	}

	/// <summary>
	/// Runs the base leave directly, without the cancel callback or the wait that close adds.
	/// </summary>
	public void OnAnimationFinished()
	{
		base.OnLeave();
	}

	public void OnClickBetting(GameObject go)
	{
		MgrSound.Instance.PlaySound (CommonSound.DERBY_BETTING_CHECK, SoundLayer.Game, SoundTag.Derby);

		// The stake index is the button name's first character, so 3_BtnBetting gives 3. Names
		// must start with a digit from 0 to 4 to index derbyBet.
		int index = int.Parse (go.name.Substring (0, 1));
		// The stake the bet takes: HALF (-100) and ALL IN (-200) resolve to half and all of the
		// player's money, as the list items' BettingComplete resolves them.
		long betMoney = UserData.instance.MyClassTableData.derbyBet[index];
		if(betMoney == -100) betMoney = UserData.instance.mMoney / 2;
		else if(betMoney == -200) betMoney = UserData.instance.mMoney;

		// A stake above the player's money, or no money at all, sends a NeedMoney notice with the
		// stake and starts close, which runs the cancel callback. Nothing is logged or charged.
		// With 1000 money, a 5000 stake takes this path, and so does ALL IN with 0 money.
		if(betMoney > UserData.instance.mMoney || UserData.instance.mMoney <= 0)
		{
			m_Root.Notify(NOTIFICATION_TYPE.NeedMoney, "race", betMoney);
			StartCoroutine ("close");
			return;
		}

		addBetLog (index);

		// The completion callback runs before the stake reaches addPigMoney below.
		if( m_callbackComplete != null ) m_callbackComplete(index);

		CheckSprite.SetActive (true);
		CheckSprite.transform.localPosition = go.transform.localPosition;
		// Plays the hide animation directly rather than through close, so the cancel callback is
		// not run here.
		gameObject.GetComponent<Animation> ().Play ("BettingPopupHide");

		m_Root.Notify (NOTIFICATION_TYPE.UpdateUserInfo, null, null);

		// Hands the recorded horse numbers and rate text to the SubShow frame's board, then
		// refreshes it.
		m_Root.GetFrame (FRAME_NAME.SubShow).GetComponent<FrameSubShow>().ChangeBettingBoardRates(horseNum1, horseNum2, horseNum3, betRateString);
		m_Root.GetFrame (FRAME_NAME.SubShow).GetComponent<FrameSubShow>().RefreshBettingBoardRates ();

		// Bet kind comes from the zeroed numbers. 5, 0, 0 logs horse_single; 5, 2, 0 logs
		// horse_double; three non-zero numbers log horse_trio.
		if(horseNum2 == 0)
		{
			GameLogManager.instance.log("horse_single", 1);
			PlayLogManager.instance.log("horse_single", 1);
		}
		else if(horseNum3 == 0)
		{
			GameLogManager.instance.log("horse_double", 1);
			PlayLogManager.instance.log("horse_double", 1);
		}
		else
		{
			GameLogManager.instance.log("horse_trio", 1);
			PlayLogManager.instance.log("horse_trio", 1);
		}

		// The stake resolved above is what addPigMoney receives and what horse_use_gold logs; HALF
		// with 1000 money gives 500.
		UserData.instance.addPigMoney(betMoney);
		GameLogManager.instance.log("horse_use_gold", betMoney);
		PlayLogManager.instance.log("horse_use_gold", betMoney);
		
		// Cleared so that a further click during this showing does not run the completion callback
		// again.
		m_callbackComplete = null;

		// When REAL_TIME_LOG is above zero, the game log is sent at once and deleted locally only
		// after the server reports success.
		if(GameDefine.REAL_TIME_LOG > 0)
		{
			Action<JsonData> OnSucceed = (data) => {
				GameLogManager.instance.deleteGameLog();
			};
			
			ServerProcess.instance.SendGameLog(GameLogManager.instance.data, OnSucceed);
		}
	}

	/// <summary>
	/// Logs one count under a key built from the stake index and the current class type. An index
	/// outside 0 to 4, or a class type other than the five listed, logs nothing.
	/// </summary>
	private void addBetLog(int index)
	{
		switch(index)
		{
		// Indexes 0 through 4 select the five key groups in order. Within each group, BASIC
		// through PLATINUM select suffixes 0 through 4.
		case 0 :
			if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BASIC)
			{
				GameLogManager.instance.log("bet_horse_b_0", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BRONZE)
			{
				GameLogManager.instance.log("bet_horse_b_1", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.SILVER)
			{
				GameLogManager.instance.log("bet_horse_b_2", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.GOLD)
			{
				GameLogManager.instance.log("bet_horse_b_3", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.PLATINUM)
			{
				GameLogManager.instance.log("bet_horse_b_4", 1);
			}
			break;
		case 1 :
			if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BASIC)
			{
				GameLogManager.instance.log("bet_horse_s_0", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BRONZE)
			{
				GameLogManager.instance.log("bet_horse_s_1", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.SILVER)
			{
				GameLogManager.instance.log("bet_horse_s_2", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.GOLD)
			{
				GameLogManager.instance.log("bet_horse_s_3", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.PLATINUM)
			{
				GameLogManager.instance.log("bet_horse_s_4", 1);
			}
			break;
		case 2 :
			if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BASIC)
			{
				GameLogManager.instance.log("bet_horse_g_0", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BRONZE)
			{
				GameLogManager.instance.log("bet_horse_g_1", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.SILVER)
			{
				GameLogManager.instance.log("bet_horse_g_2", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.GOLD)
			{
				GameLogManager.instance.log("bet_horse_g_3", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.PLATINUM)
			{
				GameLogManager.instance.log("bet_horse_g_4", 1);
			}
			break;
		case 3 :
			if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BASIC)
			{
				GameLogManager.instance.log("bet_horse_p_0", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BRONZE)
			{
				GameLogManager.instance.log("bet_horse_p_1", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.SILVER)
			{
				GameLogManager.instance.log("bet_horse_p_2", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.GOLD)
			{
				GameLogManager.instance.log("bet_horse_p_3", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.PLATINUM)
			{
				GameLogManager.instance.log("bet_horse_p_4", 1);
			}
			break;
		case 4 :
			if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BASIC)
			{
				GameLogManager.instance.log("bet_horse_d_0", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.BRONZE)
			{
				GameLogManager.instance.log("bet_horse_d_1", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.SILVER)
			{
				GameLogManager.instance.log("bet_horse_d_2", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.GOLD)
			{
				GameLogManager.instance.log("bet_horse_d_3", 1);
			}
			else if(RootData.instance.m_currentClassType == (int)CLASS_TYPE.PLATINUM)
			{
				GameLogManager.instance.log("bet_horse_d_4", 1);
			}
			break;
		}
	}
}
