/*
 * Piggy-bank purchase modal. It shows the store price and the saved coin amount. On confirm it
 * sends a purchase request whose success action adds the coins, starts a money sync, resets the
 * pig and closes the frame. The sync success then shows a reward alert. The amount is captured in
 * totalSaleCoin on entry, so the grant and the alert use the value from open time. The billing
 * flag and the loading view are set before the request; they are cleared in the sync success
 * callback or in the purchase failure callback.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

public class FrameModalPIG : FrameBase
{
	#region UnityDelegate
	private void Awake()
    {
		label_price = transform.FindChild("contents/ui/button_confirm/label_pig_price").GetComponent<UILabel>();
		label_money = transform.FindChild("contents/ui/label_pig_money").GetComponent<DynamicLabel>();
    }
	#endregion

	#region implemented abstract members of FrameBase

	public override void OnInit(RootBase root)
	{
		base.OnInit(root);
		m_Name = FRAME_NAME.ModalPIG;
		m_Type = FRAME_TYPE.Modal;
	}

	public override void OnEnter()
	{
		base.OnEnter();
		gameObject.SetActive(true);

		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_3, SoundLayer.Popup);

		// The int cast drops any fraction, while the label below formats the uncast value.
		totalSaleCoin = (int)UserData.instance.getPigMoney();
		label_price.text = RootData.instance.m_shopProductPrice["product_pig"];
		label_money.label.text = "$" +UtilString.CommaFormat (UserData.instance.getPigMoney().ToString());
	}

	public override void OnLeave()
	{
		base.OnLeave();
		m_Root.Notify(NOTIFICATION_TYPE.ADUIState);
	}

	private void onAnimationEvent(int type)
	{
		if(type == 1) { // 각 action 이 끝난후 튕기는 setting
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
		}
	}
	#endregion

	#region public define
	public void OnClickClose()
	{
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
		m_Root.DetachFrame(m_Name);
	}

	public void OnClickBreakPIG()
	{	
		int curVipLevel = UserData.instance.mVipLevel;
			
		// curVipLevel is taken before the purchase for comparison afterwards, when the reward
		// alert is confirmed.
		Action vipLevelUP = () =>			
		{
			// vip level check
			if(UserData.instance.mVipLevel > curVipLevel)
			{
				RootData.instance.m_RootView.EnterView(ENTER_VIEW_TYPE.VIP_LEVEL_UP);
			}		
		};
						
		Action successSyncMoney = () =>
		{
			RootData.instance.m_isBillingProcess = false;
			RootData.instance.m_RootView.ShowLoading(false);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.SetLobbyClassView);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo);
			
			Dictionary<RewardType, int> rewardDic = new Dictionary<RewardType,int>();
			// The alert shows the same totalSaleCoin that SetMoney already added.
			rewardDic.Add(RewardType.GOLD, totalSaleCoin);
			
			RootData.instance.m_RootView.ShowAlertReward(StringTable.ALERT_TITLE_SHOP, StringTable.ALERT_SHOP_PURCHASE_SUCCESS, rewardDic, vipLevelUP);
			RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo);				
		};
		
		Action failureSyncMoney = () =>
		{
			RootData.instance.m_isBillingProcess = false;
			RootData.instance.m_RootView.ShowLoading(false);
			RootData.instance.m_RootView.ShowAlert(StringTable.ALERT_TITLE_SHOP, StringTable.ALERT_SHOP_PURCHASE_FAIL, AlertButtonType.OK);
		};

		Action action = () =>
		{
			// store sale coin
			UserData.instance.SetMoney(totalSaleCoin);
			// Only a success callback is passed, so the loading view and the billing flag are
			// cleared on this path only once the sync succeeds.
			UserData.instance.SyncMoneyData(successSyncMoney, false);
			
			RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.InAppPurchaseSuccess);
			
			// reset pig data
			UserData.instance.buyPigMoney();
			// The frame closes at once, before the sync finishes; the reward alert comes later
			// from successSyncMoney.
			m_Root.DetachFrame(m_Name);
		};
		
		MgrSound.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup);		
		RootData.instance.m_RootView.ShowLoading(true);
		// Set just before the request, so any code reading the flag sees billing in progress until
		// a callback clears it.
		RootData.instance.m_isBillingProcess = true;
		
		
		UserData.instance.SendPurchasePig(action, failureSyncMoney);
	}

	#endregion

	#region variable
    
	private int totalSaleCoin;
	
	UILabel label_price;
	DynamicLabel label_money;
	#endregion
} // class : FrameModalPIG
