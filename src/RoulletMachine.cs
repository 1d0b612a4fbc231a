using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One roulette wheel of FrameModalRoullet ("RoulletMachineFree" paid with tickets,
/// "RoulletMachineCash" paid with cash). A spin is paid through the server, the winning cell is
/// picked here by the table's rates, the wheel turns onto it, and the reward is shown through the
/// frame and credited to gold.
/// </summary>
public class RoulletMachine : MonoBehaviour {

	private bool m_isCoupon;
	private Action m_onSpinDone;
	private bool m_isSpinning = false;

	private Transform m_Wheel;
	private Transform m_Pin;
	private UILabel[] m_labelAmount;

	/// <summary>
	/// The wheel's current angle, 0 when cell 0 is under the pin.
	/// </summary>
	private float m_fAngle = 0f;

	/// <summary>
	/// Finds the wheel's parts and writes the cell amounts; isCoupon picks the ticket table, else the
	/// cash table.
	/// </summary>
	public void Init(bool isCoupon)
	{
		m_isCoupon = isCoupon;

		m_Wheel = transform.FindChild("Wheel");
		m_Pin = transform.FindChild("Pin");
		m_labelAmount = new UILabel[RoulletDefine.CELL_COUNT];
		for (int i = 0; i < RoulletDefine.CELL_COUNT; i++)
		{
			m_labelAmount[i] = m_Wheel.FindChild("Cell" + i + "/label_amount").GetComponent<UILabel>();
			// Cell i sits CELL_ANGLE * i round the wheel, so turning the wheel by that angle brings it
			// under the pin.
			m_Wheel.FindChild("Cell" + i).localRotation = Quaternion.Euler(0f, 0f, -RoulletDefine.CELL_ANGLE * i);
		}
		UpdateFreeRewardAmt(1);
	}

	/// <summary>
	/// onSpinDone is called when a spin's reward has been credited, so the frame can update its
	/// buttons.
	/// </summary>
	public void Enter(Action onSpinDone)
	{
		m_onSpinDone = onSpinDone;
		// A spin cut off by closing the popup, or refused by the server, does not hold the wheel.
		m_isSpinning = false;
	}

	/// <summary>
	/// Shows each cell's reward for the bet: the cell amount times the ticket count.
	/// </summary>
	public void UpdateFreeRewardAmt(int betCount)
	{
		for (int i = 0; i < RoulletDefine.CELL_COUNT; i++)
		{
			long amount = GetAmount(i) * (m_isCoupon ? betCount : 1);
			m_labelAmount[i].text = UtilString.CommaFormat(amount.ToString());
		}
	}

	/// <summary>
	/// Pays the spin on the server (tickets: gacha type 3 with the count; cash: type 2). The server
	/// takes the balance and answers the new one; when it refuses, ServerProcess shows the alert
	/// and the wheel does not turn.
	/// </summary>
	public void OnSpin(int betCount)
	{
		if (m_isSpinning)
			return;
		m_isSpinning = true;

		RootData.instance.m_RootView.ShowLoading(true, true);
		Action paid = () =>
		{
			RootData.instance.m_RootView.ShowLoading(false);

			// The reward is credited as soon as the spin is paid, so closing the popup while the
			// wheel turns loses only the animation; the HUD shows it when the reward is collected.
			int cell = PickCell();
			long reward = GetAmount(cell) * (m_isCoupon ? betCount : 1);
			UserData.instance.SetMoney(reward);
			if (m_isCoupon)
			{
				GameLogManager.instance.log("ticket_gacha", 1);
				GameLogManager.instance.log("ticket_gacha_get_gold", reward);
			}
			else
			{
				GameLogManager.instance.log("cash_gacha", 1);
				GameLogManager.instance.log("cash_gacha_get_gold", reward);
			}

			StartCoroutine(Spin(cell, reward));
		};

		if (m_isCoupon)
			UserData.instance.TicketGacha(betCount, paid);
		else
			UserData.instance.CashGacha(paid);
	}

	/// <summary>
	/// Picks a cell with chance proportional to its rate.
	/// </summary>
	private int PickCell()
	{
		float total = 0f;
		for (int i = 0; i < RoulletDefine.CELL_COUNT; i++)
			total += GetRate(i);

		float value = UnityEngine.Random.Range(0f, total);
		for (int i = 0; i < RoulletDefine.CELL_COUNT; i++)
		{
			value -= GetRate(i);
			if (value < 0f)
				return i;
		}
		return RoulletDefine.CELL_COUNT - 1;
	}

	/// <summary>
	/// Turns BASE_ROTATE full turns plus the way to the winning cell over SPIN_TIME, slowing down to
	/// a stop; the pin kicks by PINANI_ANGLE at every cell it passes. Then the frame shows the
	/// reward and the Enter action is called back.
	/// </summary>
	private IEnumerator Spin(int cell, long reward)
	{
		float start = m_fAngle % 360f;
		float target = cell * RoulletDefine.CELL_ANGLE;
		float distance = RoulletDefine.BASE_ROTATE * 360f + ((target - start) % 360f + 360f) % 360f;

		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.ROULETTE_START, SoundLayer.Popup);
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.ROULETTE_ROLLING, SoundLayer.Popup);

		float elapsed = 0f;
		int lastCell = Mathf.FloorToInt(start / RoulletDefine.CELL_ANGLE);
		float pin = 0f;
		while (elapsed < RoulletDefine.SPIN_TIME)
		{
			yield return null;
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / RoulletDefine.SPIN_TIME);
			// Ease out (cubic): fast at first, stopping smoothly on the cell.
			float eased = 1f - (1f - t) * (1f - t) * (1f - t);
			m_fAngle = start + distance * eased;
			m_Wheel.localRotation = Quaternion.Euler(0f, 0f, m_fAngle);

			int curCell = Mathf.FloorToInt(m_fAngle / RoulletDefine.CELL_ANGLE);
			if (curCell != lastCell)
			{
				lastCell = curCell;
				pin = RoulletDefine.PINANI_ANGLE;
				BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.ROULETTE_PIN, SoundLayer.Popup);
			}
			else
			{
				pin = Mathf.Max(0f, pin - RoulletDefine.PINANI_ANGLE * Time.deltaTime * 10f);
			}
			m_Pin.localRotation = Quaternion.Euler(0f, 0f, pin);
		}
		m_fAngle = (start + distance) % 360f;
		m_Wheel.localRotation = Quaternion.Euler(0f, 0f, m_fAngle);
		m_Pin.localRotation = Quaternion.identity;
		BaseSingleton<MgrSound>.Instance.StopSound(CommonSound.ROULETTE_ROLLING, SoundLayer.Popup);

		transform.parent.GetComponent<FrameModalRoullet>().PlayRewardAnimation(reward);

		m_isSpinning = false;
		if (m_onSpinDone != null)
			m_onSpinDone();
	}

	private long GetAmount(int cell)
	{
		if (m_isCoupon)
			return MgrTable.GetList<CouponRoulletTableData>()[cell].amount;
		return MgrTable.GetList<CashRoulletTableData>()[cell].amount;
	}

	private float GetRate(int cell)
	{
		if (m_isCoupon)
			return MgrTable.GetList<CouponRoulletTableData>()[cell].rate;
		return MgrTable.GetList<CashRoulletTableData>()[cell].rate;
	}
}
