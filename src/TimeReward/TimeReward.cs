/*
 * Shows countdowns for a coin bonus and a mega bonus, and lets the player claim the coin bonus
 * once its countdown ends. Awake finds the child widgets, reads two recharge times from the reward
 * table, and stores the server clock as the countdown base. Update recomputes the seconds left
 * every frame and shows them as a clock or as a push prompt. A successful coin claim resets the
 * base to the server time in the reply, which restarts that countdown.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeReward
{
	public class TimeReward : MonoBehaviour
	{
		private UILabel label_coin_bonus_time;
		private UILabel label_mega_bonus_time;
		
		private UIButton button_coin_bonus;
		private UIButton button_mega_bonus;
		
		private UISprite sprite_coin_bonus;
		private UISprite sprite_mega_bonus;
		
		private int coinRewardTableTime;
		private int megaRewardTableTime;
		
		private double serverDefaultTime;
		void Awake()
		{
			label_coin_bonus_time 		= transform.FindChild ("coin_bonus_button/time_Label").GetComponent<UILabel>();
			label_mega_bonus_time 		= transform.FindChild ("mega_bonus_button/time_Label").GetComponent<UILabel>();
			
			button_coin_bonus 			= transform.FindChild ("coin_bonus_button").GetComponent<UIButton>();
			button_mega_bonus 			= transform.FindChild ("mega_bonus_button").GetComponent<UIButton>();
			
			sprite_coin_bonus 			= transform.FindChild ("coin_bonus_button/coin_bonus").GetComponent<UISprite>();
			sprite_mega_bonus 			= transform.FindChild ("mega_bonus_button/mega_bonus").GetComponent<UISprite>();
			
			// Row order carries meaning: row 0 gives the coin recharge time and row 1 the mega
			// one. Further rows are ignored, and a missing row leaves its field at 0.
			List<TimeRewardTableData> rewardDatas = MgrTable.GetList<TimeRewardTableData>();
			for(int i = 0; i < rewardDatas.Count; i++)
			{
				TimeRewardTableData reward = rewardDatas[i];
				switch(i)
				{
				case 0:
					coinRewardTableTime = reward.rechargeTime;
					break;
				case 1:
					megaRewardTableTime = reward.rechargeTime;
					break;
				}
			}
			serverDefaultTime = RootData.instance.ServerTime;
		}

		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{

			double coinRemainTime = getRemainCoinTime();
			
			
			if(coinRemainTime <= 0)
			{
				label_coin_bonus_time.text = "P u s h";
			}
			else
			{
				// The parts stay fractional until the int casts truncate them: for 3725 seconds, H
				// is 1.03, M is 125 / 60 = 2.08 and S is 5, shown as 1, 2 and 5.
				double labelTimeH = coinRemainTime / 3600d;
				double labelTimeM = (coinRemainTime % 3600d) / 60d;
				double labelTimeS = (coinRemainTime % 3600d) % 60d;
				
				// Under an hour the hour field is dropped, so 125 seconds shows only minutes 2 and
				// seconds 5.
				if(labelTimeH < 1)
				{
					label_coin_bonus_time.text = UtilString.ZeroNumberFormat((int)labelTimeM) + ":" + UtilString.ZeroNumberFormat((int)labelTimeS);
				}
				else
				{
					label_coin_bonus_time.text = UtilString.ZeroNumberFormat((int)labelTimeH) + ":" + UtilString.ZeroNumberFormat((int)labelTimeM) + ":" + UtilString.ZeroNumberFormat((int)labelTimeS);
				}
			}
			
			double megaRemainTime = getRemainMegaTime();
			
			// Any remainder below one second shows the prompt, including fractions above zero.
			if(megaRemainTime < 1)
			{
				label_mega_bonus_time.text = "Push";
			}
			else
			{
				double labelTimeH = megaRemainTime / 3600d;
				double labelTimeM = (megaRemainTime % 3600d) / 60d;
				double labelTimeS = (megaRemainTime % 3600d) % 60d;
				
				if(labelTimeH < 1)
				{
					label_mega_bonus_time.text = UtilString.ZeroNumberFormat((int)labelTimeM) + ":" + UtilString.ZeroNumberFormat((int)labelTimeS);
				}
				else
				{
					label_mega_bonus_time.text = UtilString.ZeroNumberFormat((int)labelTimeH) + ":" + UtilString.ZeroNumberFormat((int)labelTimeM) + ":" + UtilString.ZeroNumberFormat((int)labelTimeS);
				}
			}
		}
		
		public void setDefaultServerTime(double time)
		{
			serverDefaultTime = time;
		}
		
		public void OnClickCoinBonus()
		{
			Debug.Log ("OnClickCoinBonus");
			
			double coinRemainTime = getRemainCoinTime();
			
			
			if(coinRemainTime > 0) return;
			
			List<TimeRewardTableData> rewardDatas = MgrTable.GetList<TimeRewardTableData>();
			TimeRewardTableData rewardTableData = rewardDatas[0];
			// Runs when the claim reply arrives. It shows row 0's reward for the user's class
			// index, hides the loading overlay opened below, and rebases the countdown on the
			// returned server time.
			System.Action<double> callback = 
				(double serverTime) =>
			{
				RootData.instance.m_RootView.showTimeReward(rewardTableData.reward[UserData.instance.classIndex]);
				RootData.instance.m_RootView.ShowLoading (false, false);
				
				setDefaultServerTime(serverTime);
			};
			
			RootData.instance.m_RootView.ShowLoading (true, false);
			
			UserData.instance.SendReciveCoinReward(callback);
		}

		public void OnClickMegaBonus()
		{
			Debug.Log ("OnClickCoinBonus");
			
			double megaRemainTime = getRemainMegaTime();
			
			if(megaRemainTime > 0) return;

		}

		private double getRemainCoinTime()
		{
			// With a base of 1000, a reward time of 600 and a server time of 1300, 300 seconds
			// remain; the result turns negative once server time passes 1600.
			return serverDefaultTime+UserData.instance.coinRewardTime - RootData.instance.ServerTime;
		}

		private double getRemainMegaTime()
		{
			return serverDefaultTime+UserData.instance.megaRewardTime - RootData.instance.ServerTime;
		}

	}

}
