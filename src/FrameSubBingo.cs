using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Frame for the bingo side game. The round is driven by the PlayMaker FSM on this object (states
/// BuyTicket, ShowTicket, ShowBall, Result, AddBall, see the BingoFSM* actions); this frame holds
/// the round's data, takes and pays the money and sends the FSM the player's choices as events.
/// </summary>
public class FrameSubBingo : FrameBase
{
	/// <summary>
	/// Bingos the other players of a round can take before it closes.
	/// </summary>
	private const int BINGO_COUNT = 10;
	/// <summary>
	/// Drawn balls kept in view; one more ball object is pooled so the one leaving can shrink.
	/// </summary>
	private const int BALL_VIEW_COUNT = 5;
	private const float BALL_SPACE = 110f;

	public GameObject m_BuyTicket;
	public GameObject m_GamePlay;
	public GameObject m_ResultPopup;
	public GameObject m_EffectRoot;
	public UIPanel m_panel;

	public int m_iTicketCount = 0;
	public int m_iMyBingoTicketCount = 0;
	public int m_iRemainBingoCount = 0;
	public int m_iCurBallIndex = 0;
	/// <summary>
	/// Times at which other players' bingos are announced, in ascending order.
	/// </summary>
	public Queue<float> m_queOtherBingoProcess = new Queue<float>();
	/// <summary>
	/// The round's balls in drawing order, 1..MAX_BINGO_NUM without repeats, dealt by InitBall.
	/// </summary>
	public List<int> m_listBall = new List<int>();

	private BingoTicket[] m_arrTicket;
	private BingoBall[] m_arrBall;
	private UILabel m_labelRemain;
	private UILabel m_labelBallCount;

	private bool m_bPlaying = false;
	private bool m_bEnd = false;
	private bool m_bAddBallOffer = false;
	private long m_lAddBallPrice = 0;

	public FrameSubBingo() {
	}

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);

		m_Name = FRAME_NAME.SubBingo;
		m_Type = FRAME_TYPE.Sub;
	}

	/// <summary>
	/// Children are cached here, before the FSM on this object enters its first state.
	/// </summary>
	private void Awake()
	{
		m_BuyTicket = transform.FindChild("BuyTicket").gameObject;
		m_GamePlay = transform.FindChild("GamePlay").gameObject;
		m_ResultPopup = transform.FindChild("ResultPopup").gameObject;
		m_EffectRoot = transform.FindChild("EffectRoot").gameObject;
		m_panel = transform.GetComponent<UIPanel>();

		m_labelRemain = m_GamePlay.transform.FindChild("label_remain").GetComponent<UILabel>();
		m_labelBallCount = m_GamePlay.transform.FindChild("label_ball_count").GetComponent<UILabel>();

		m_arrTicket = new BingoTicket[GameDefine.MAX_BINGO_TICKET];
		for (int i = 0; i < GameDefine.MAX_BINGO_TICKET; i++)
		{
			m_arrTicket[i] = m_GamePlay.transform.FindChild("Ticket" + i).GetComponent<BingoTicket>();
			m_arrTicket[i].m_FrameBingo = this;
		}

		m_arrBall = new BingoBall[BALL_VIEW_COUNT + 1];
		for (int i = 0; i < m_arrBall.Length; i++)
		{
			m_arrBall[i] = m_GamePlay.transform.FindChild("Balls/Ball" + i).GetComponent<BingoBall>();
		}
	}

	public override void OnEnter()
	{
		base.OnEnter();

		// Prices of one, two and three tickets for the current class.
		for (int i = 1; i <= GameDefine.MAX_BINGO_TICKET; i++)
		{
			long price = (long)TicketPrice * i;
			m_BuyTicket.transform.FindChild("BtnTicket" + i + "/label_price").GetComponent<UILabel>().text = UtilString.CommaFormat(price.ToString());
		}
	}

	/// <summary>
	/// Leaving the game room drops a round in progress (the home button warns of it first); the FSM
	/// starts again from BuyTicket when the frame is enabled.
	/// </summary>
	public override void OnLeave()
	{
		base.OnLeave();

		m_bPlaying = false;
		m_bEnd = false;
		m_bAddBallOffer = false;
		m_ResultPopup.SetActive(false);
	}

	public override void SlideInOut(bool In)
	{
		base.SlideInOut(In);
		if (In)
		{
			BaseSingleton<MgrSound>.Instance.SetVolumeGameTag(SoundTag.Bingo);
		}
	}

	public bool isPlaying
	{
		get { return m_bPlaying; }
	}

	private int TicketPrice
	{
		get { return UserData.instance.MyClassTableData.bingoBet[0]; }
	}

	private void SendFsmEvent(string eventName)
	{
		GetComponent<PlayMakerFSM>().Fsm.Event(eventName);
	}

	#region buy ticket
	public void OnClickTicket1()
	{
		BuyTicket(1);
	}
	public void OnClickTicket2()
	{
		BuyTicket(2);
	}
	public void OnClickTicket3()
	{
		BuyTicket(3);
	}

	/// <summary>
	/// Takes the price of the tickets and starts the round; without enough gold the refill and
	/// need-money prompts come up instead.
	/// </summary>
	private void BuyTicket(int count)
	{
		if (m_bPlaying)
			return;

		long price = (long)TicketPrice * count;
		if (UserData.instance.mMoney < price)
		{
			m_Root.Notify(NOTIFICATION_TYPE.NeedMoney, "bingo", price);
			return;
		}

		if (count == 1)
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_TICKET_SELECT_1, SoundLayer.Game, SoundTag.Bingo);
		else if (count == 2)
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_TICKET_SELECT_2, SoundLayer.Game, SoundTag.Bingo);
		else
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_TICKET_SELECT_3, SoundLayer.Game, SoundTag.Bingo);

		UserData.instance.SetMoney(-price);
		m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null);
		UserData.instance.addPigMoney(price);

		GameLogManager.instance.log("bingo_play_count", 1);
		GameLogManager.instance.log("bingo_use_gold", price);
		if (count == 1)
			GameLogManager.instance.log("bingo_one_card", 1);
		else if (count == 2)
			GameLogManager.instance.log("bingo_two_card", 1);
		else
			GameLogManager.instance.log("bingo_three_card", 1);

		m_iTicketCount = count;
		m_bPlaying = true;
		m_bEnd = false;

		RootData.instance.m_RootView.ApplyExp(GameType.Bingo, count);

		SendFsmEvent("ShowTicket");
	}
	#endregion

	#region round
	/// <summary>
	/// Deals the round's balls and clears the previous round's balls and counts.
	/// </summary>
	public void InitBall()
	{
		m_listBall.Clear();
		for (int i = 1; i <= GameDefine.MAX_BINGO_NUM; i++)
		{
			m_listBall.Add(i);
		}
		for (int i = m_listBall.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			int tmp = m_listBall[i];
			m_listBall[i] = m_listBall[j];
			m_listBall[j] = tmp;
		}

		m_iCurBallIndex = 0;
		m_iMyBingoTicketCount = 0;
		m_iRemainBingoCount = BINGO_COUNT;
		m_queOtherBingoProcess.Clear();

		for (int i = 0; i < m_arrBall.Length; i++)
		{
			m_arrBall[i].gameObject.SetActive(false);
		}

		m_labelRemain.text = m_iRemainBingoCount.ToString();
		m_labelBallCount.text = "0";
	}

	public IEnumerator StartAnimation(string aniName, int delay)
	{
		if (delay > 0)
			yield return new WaitForSeconds(delay);

		m_EffectRoot.SetActive(true);
		GameObject effect = m_EffectRoot.transform.FindChild(aniName).gameObject;
		effect.SetActive(true);
		effect.GetComponent<Animation>().Play(aniName);
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_READY, SoundLayer.Game, SoundTag.Bingo);

		yield return new WaitForSeconds(1.5f);
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_GO, SoundLayer.Game, SoundTag.Bingo);

		yield return new WaitForSeconds(0.8f);
		effect.SetActive(false);
		m_EffectRoot.SetActive(false);
	}

	/// <summary>
	/// Shows the next ball of the round and advances m_iCurBallIndex. The newest ball comes in at
	/// the front of the row and the oldest in view shrinks away.
	/// </summary>
	public void ShowBall()
	{
		if (m_iCurBallIndex >= m_listBall.Count)
			return;

		if (m_iCurBallIndex >= BALL_VIEW_COUNT)
		{
			m_arrBall[(m_iCurBallIndex - BALL_VIEW_COUNT) % m_arrBall.Length].Disappear();
		}
		for (int age = 1; age < BALL_VIEW_COUNT && age <= m_iCurBallIndex; age++)
		{
			BingoBall old = m_arrBall[(m_iCurBallIndex - age) % m_arrBall.Length];
			old.m_iPosIndex = age;
			TweenPosition.Begin(old.gameObject, 0.3f, new Vector3(-age * BALL_SPACE, 0f, 0f));
		}

		BingoBall ball = m_arrBall[m_iCurBallIndex % m_arrBall.Length];
		ball.transform.localScale = Vector3.one;
		ball.transform.localPosition = new Vector3(BALL_SPACE, 0f, 0f);
		ball.m_iPosIndex = 0;
		ball.UseStart(m_listBall[m_iCurBallIndex]);
		TweenPosition.Begin(ball.gameObject, 0.3f, Vector3.zero);

		m_iCurBallIndex++;
		m_labelBallCount.text = m_iCurBallIndex.ToString();
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_DROP_BALL, SoundLayer.Game, SoundTag.Bingo);
	}

	/// <summary>
	/// Marks the drawn number on every bought ticket still without a bingo; the ball count is the
	/// prize key.
	/// </summary>
	public void AutoMark(int ballIdx)
	{
		if (ballIdx < 0 || ballIdx >= m_listBall.Count)
			return;

		for (int i = 0; i < m_iTicketCount; i++)
		{
			if (!m_arrTicket[i].IsBingo())
			{
				m_arrTicket[i].CheckMark(m_listBall[ballIdx], ballIdx + 1);
			}
		}
	}

	/// <summary>
	/// The other players: once BINGO_DEADLINE_RATE of the first balls are out, the bingos still
	/// free are spread over the balls left up to FIRST_BINGO_BALL, so the round closes by then.
	/// </summary>
	public void BingoUserProcess(int ballIdx)
	{
		int ballCount = ballIdx + 1;
		if (ballCount < GameDefine.FIRST_BINGO_BALL * GameDefine.BINGO_DEADLINE_RATE)
			return;

		int waiting = m_iRemainBingoCount - m_queOtherBingoProcess.Count;
		if (waiting <= 0)
			return;

		int leftBall = GameDefine.FIRST_BINGO_BALL - ballCount;
		int count = 0;
		for (int i = 0; i < waiting; i++)
		{
			if (leftBall <= 0 || Random.Range(0, leftBall) == 0)
				count++;
		}

		float time = Time.time;
		foreach (float queued in m_queOtherBingoProcess)
		{
			time = Mathf.Max(time, queued);
		}
		for (int i = 0; i < count; i++)
		{
			time += Random.Range(0.3f, 0.6f);
			m_queOtherBingoProcess.Enqueue(time);
		}
	}

	/// <summary>
	/// One of the remaining bingos was taken by another player.
	/// </summary>
	public void UpdateRemainCount()
	{
		m_iRemainBingoCount = Mathf.Max(0, m_iRemainBingoCount - 1);
		m_labelRemain.text = m_iRemainBingoCount.ToString();
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_OTHER_COUNT, SoundLayer.Game, SoundTag.Bingo);
	}

	/// <summary>
	/// Called by a ticket when it makes a bingo: recounts the bought tickets with a bingo, and each
	/// new one takes one of the remaining bingos.
	/// </summary>
	public void UpdateMyBingoTicketCount()
	{
		int count = 0;
		for (int i = 0; i < m_iTicketCount; i++)
		{
			if (m_arrTicket[i].IsBingo())
				count++;
		}
		if (count > m_iMyBingoTicketCount)
		{
			m_iRemainBingoCount = Mathf.Max(0, m_iRemainBingoCount - (count - m_iMyBingoTicketCount));
			m_labelRemain.text = m_iRemainBingoCount.ToString();
		}
		m_iMyBingoTicketCount = count;
	}

	/// <summary>
	/// A ticket's prize: the ticket price times the rate of the row for the ball count (the row
	/// with the largest uid not above it).
	/// </summary>
	public int GetWinPaidByBallCount(int ballCount)
	{
		List<BingoRewardRateTableData> list = MgrTable.GetList<BingoRewardRateTableData>();
		BingoRewardRateTableData found = null;
		foreach (BingoRewardRateTableData item in list)
		{
			if (item.uid <= ballCount && (found == null || item.uid > found.uid))
				found = item;
		}
		if (found == null)
			return 0;
		return (int)(TicketPrice * found.rate);
	}

	public string GetSuccessSpriteName()
	{
		return "[TORRIREX]4_bingo-05_bingo-" + Mathf.Clamp(m_iMyBingoTicketCount, 1, GameDefine.MAX_BINGO_TICKET);
	}

	/// <summary>
	/// True when the number has been drawn in this round.
	/// </summary>
	public bool IsOKNum(int number)
	{
		for (int i = 0; i < m_iCurBallIndex && i < m_listBall.Count; i++)
		{
			if (m_listBall[i] == number)
				return true;
		}
		return false;
	}
	#endregion

	#region result
	/// <summary>
	/// Offers the extra balls for the tickets still without a bingo; when too few balls are left the
	/// round ends instead.
	/// </summary>
	public void ShowAddBallPopup()
	{
		if (m_iCurBallIndex + GameDefine.ADD_BINGO_BALL > m_listBall.Count)
		{
			OnEnd();
			return;
		}

		m_lAddBallPrice = (long)TicketPrice * (m_iTicketCount - m_iMyBingoTicketCount);
		m_bAddBallOffer = true;

		m_ResultPopup.SetActive(true);
		m_ResultPopup.transform.FindChild("AddBall").gameObject.SetActive(true);
		m_ResultPopup.transform.FindChild("Result").gameObject.SetActive(false);
		m_ResultPopup.transform.FindChild("AddBall/label_price").GetComponent<UILabel>().text = UtilString.CommaFormat(m_lAddBallPrice.ToString());
	}

	public void OnClickAddBall()
	{
		if (!m_bAddBallOffer)
			return;

		if (UserData.instance.mMoney < m_lAddBallPrice)
		{
			m_Root.Notify(NOTIFICATION_TYPE.NeedMoney, "bingo", m_lAddBallPrice);
			return;
		}

		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1);
		UserData.instance.SetMoney(-m_lAddBallPrice);
		m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null);
		UserData.instance.addPigMoney(m_lAddBallPrice);

		GameLogManager.instance.log("bingo_add_ball", 1);
		GameLogManager.instance.log("bingo_use_gold", m_lAddBallPrice);

		m_bAddBallOffer = false;

		SendFsmEvent("AddBall");
	}

	public void OnClickAddBallCancel()
	{
		if (!m_bAddBallOffer)
			return;

		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1);
		GameLogManager.instance.log("bingo_add_ball_cancel", 1);
		OnEnd();
	}

	/// <summary>
	/// Ends the round: the prizes of the bought tickets are credited to gold at once and the result
	/// is shown. Runs once per round.
	/// </summary>
	public void OnEnd()
	{
		if (m_bEnd)
			return;
		m_bEnd = true;
		m_bAddBallOffer = false;

		long reward = 0;
		for (int i = 0; i < m_iTicketCount; i++)
		{
			reward += m_arrTicket[i].m_iRewardMoney;
		}

		m_ResultPopup.SetActive(true);
		m_ResultPopup.transform.FindChild("AddBall").gameObject.SetActive(false);
		m_ResultPopup.transform.FindChild("Result").gameObject.SetActive(true);
		m_ResultPopup.transform.FindChild("Result/label_reward").GetComponent<UILabel>().text = UtilString.CommaFormat(reward.ToString());
		m_ResultPopup.transform.FindChild("Result/sprite_win").gameObject.SetActive(reward > 0);
		m_ResultPopup.transform.FindChild("Result/sprite_fail").gameObject.SetActive(reward <= 0);

		if (reward > 0)
		{
			UserData.instance.SetMoney(reward);
			UserData.instance.addScore(reward);
			GameLogManager.instance.log("bingo_win", 1);
			GameLogManager.instance.log("bingo_get_gold", reward);
			m_Root.Notify(NOTIFICATION_TYPE.UpdateUserInfo, null);
			m_Root.Notify(NOTIFICATION_TYPE.EffectReward, EffectGoldType.GET_BINGO_MONEY);
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GOLD_UPCOUNT);
		}
		else
		{
			GameLogManager.instance.log("bingo_fail", 1);
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_FAIL, SoundLayer.Game, SoundTag.Bingo);
		}

		m_bPlaying = false;
	}

	/// <summary>
	/// Closes the result and goes back to buying tickets.
	/// </summary>
	public void OnClickResultOK()
	{
		if (!m_bEnd)
			return;

		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1);
		m_bEnd = false;
		m_ResultPopup.SetActive(false);
		SendFsmEvent("BuyTicket");
	}
	#endregion
}
