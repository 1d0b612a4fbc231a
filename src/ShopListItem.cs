/*
 * Shows one shop product and runs its purchase. SetData computes the coin reward once, as saleCoin
 * plus its bonus share times the VIP level, and fills the labels and the store price. OnClickBuy
 * shows loading, sets m_isBillingProcess and starts SendPurchase. A paid purchase adds the coins,
 * syncs money and then shows a reward alert; a failure clears the flag and shows an alert.
 */
using UnityEngine;
using System;

public class ShopListItem : MonoBehaviour
{
	ShopTableData m_tableData;

	/// <summary>
	/// Coins credited on purchase, fixed at SetData time using the VIP level of that moment.
	/// </summary>
	int totalSaleCoin;

	public void SetData(ShopTableData data)
	{
		m_tableData = data;

        // For example, saleCoin 10000 and saleBonus 0.2 give 10000 + 2000 = 12000; VIP level 3
        // makes 36000, and level 0 makes 0. The bonus share is truncated to an int.
        int totalCoin = m_tableData.saleCoin + (int)(m_tableData.saleCoin * m_tableData.saleBonus);

        totalSaleCoin = totalCoin * UserData.instance.mVipLevel;

        transform.FindChild("sprite_hot").gameObject.SetActive(m_tableData.focusType == 1);
        transform.FindChild("sale").gameObject.SetActive(m_tableData.saleBonus > 0);
        transform.FindChild("label_coin_original").gameObject.SetActive(m_tableData.saleBonus <= 0);
        transform.FindChild("label_coin_original").GetComponent<UILabel>().text = UtilString.CommaFormat(m_tableData.saleCoin.ToString());
        transform.FindChild("sale/label_original").GetComponent<UILabel>().text = UtilString.CommaFormat(m_tableData.saleCoin.ToString());
        transform.FindChild("sale/label_sale").GetComponent<UILabel>().text = UtilString.CommaFormat(totalCoin.ToString());
        transform.FindChild("sale/label_sale_bonus").GetComponent<UILabel>().text = (m_tableData.saleBonus * 100).ToString("0") + "%BONUS";
        transform.FindChild("label_vip_bonus").GetComponent<UILabel>().text = "x " + UserData.instance.mVipLevel;
        transform.FindChild("label_coin_result").GetComponent<UILabel>().text = UtilString.CommaFormat(totalSaleCoin.ToString());
		transform.FindChild("label_vip_point").GetComponent<UILabel>().text = m_tableData.vipPoint + "P";
		// Mobile builds show the localized store price looked up by that platform's product id;
		// other platforms show the table price with a dollar sign.
		if (Application.platform == RuntimePlatform.Android)
		{
			transform.FindChild("pricePay/label").GetComponent<UILabel>().text =  RootData.instance.m_shopProductPrice[m_tableData.googlePlayProduct];
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			transform.FindChild("pricePay/label").GetComponent<UILabel>().text =  RootData.instance.m_shopProductPrice[m_tableData.iphoneProduct];
		}
		else
		{
			transform.FindChild("pricePay/label").GetComponent<UILabel>().text = "$" + m_tableData.price;
		}
	}

    public void OnClickBuy()
    {
        // The VIP level before buying, captured so the reward alert's confirm can tell whether
        // this purchase raised it.
        int vipLevel = UserData.instance.mVipLevel;
        
        Action confrimRewardAlert = () =>
        {
            if(UserData.instance.mVipLevel > vipLevel)
            {
                RootData.instance.m_RootView.EnterView(ENTER_VIEW_TYPE.VIP_LEVEL_UP);
            }

            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.InAppPurchaseSuccess);
        };

        // Runs after the money sync: clears the billing flag, ends loading, refreshes lobby, user
        // and menu info, and shows totalSaleCoin as a GOLD reward.
        Action successSyncMoney = () =>
        {
            RootData.instance.m_isBillingProcess = false;

            RootData.instance.m_RootView.ShowLoading(false);

            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.SetLobbyClassView);
            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateUserInfo);

            System.Collections.Generic.Dictionary<RewardType, int> reward = new System.Collections.Generic.Dictionary<RewardType, int>();
            reward.Add(RewardType.GOLD, totalSaleCoin);

            RootData.instance.m_RootView.ShowAlertReward(StringTable.ALERT_TITLE_SHOP, StringTable.ALERT_SHOP_PURCHASE_SUCCESS, reward, confrimRewardAlert, null);

            RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.UpdateMenuInfo);
        };

        Action resultOnBillingFail = () =>
        {
            RootData.instance.m_isBillingProcess = false;

            RootData.instance.m_RootView.ShowLoading(false);

            RootData.instance.m_RootView.ShowAlert(StringTable.ALERT_TITLE_SHOP, StringTable.ALERT_SHOP_PURCHASE_FAIL, AlertButtonType.OK, null);
        };

        // On payment success the coins are added locally first and then synced; the billing flag
        // stays set until the sync callback runs.
        Action resultOnPaymentSuccess = () =>
        {
            UserData.instance.SetMoney(totalSaleCoin);

            UserData.instance.SyncMoneyData(successSyncMoney);
        };

        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_2, SoundLayer.Popup, SoundTag.None);

        RootData.instance.m_RootView.ShowLoading(true);

        RootData.instance.m_isBillingProcess = true;

        UserData.instance.SendPurchase(m_tableData, resultOnPaymentSuccess, resultOnBillingFail);
    }
}
