/*
 * Drives the derby win presentation from child objects that Awake caches and ResetAnimation hides.
 * DelayRewardAnimation pops in the win word and starts the light, the coin particles and a
 * counting reward label with a sound. It then blinks the label, shrinks the word, applies the race
 * reward to UserData and sends a reward notification. Particle drawing order is tied to the parent
 * UIPanel so the coins render at that panel's order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DerbyAnimationManager : MonoBehaviour
{
	UISpriteAnimation animation_win_light;
	UISpriteAnimation animation_win_word;
	UISprite sprite_win_word;
	DynamicLabel label_win_reward;
	ParticleSystem m_WinMoney;
			
	void Awake()
	{
		animation_win_light = transform.FindChild ("sprite_animation_win_light").GetComponent<UISpriteAnimation>();
		animation_win_word = transform.FindChild ("sprite_animation_win_word").GetComponent<UISpriteAnimation>();
		sprite_win_word = transform.FindChild ("sprite_win_word").GetComponent<UISprite> ();
		label_win_reward = transform.FindChild ("label_win_reward").GetComponent<DynamicLabel> ();
		m_WinMoney = transform.FindChild("win_money").GetComponent<ParticleSystem>();
		// Needs a parent that carries a UIPanel, and copies that panel's sortingOrder onto the
		// particle renderer.
		m_WinMoney.GetComponent<ParticleSystemRenderer>().sortingOrder = (transform.parent.GetComponent<UIPanel>()).sortingOrder;
		
		
		ResetAnimation();
	}
	
	
    public void ResetAnimation()
    {
		// Skips all hiding while m_WinMoney is null, so the other references are only touched once
		// the particle system has been found.
		if(m_WinMoney == null){
			return;
		}
		
		animation_win_light.gameObject.SetActive(false);
		animation_win_word.gameObject.SetActive(false);
		sprite_win_word.gameObject.SetActive(false);
		label_win_reward.gameObject.SetActive(false);
		m_WinMoney.Stop();
    }
    
    public void RewardAnimation(long reward)
    {
    }
    
    /// <summary>
    /// Sequence runs about 3.5 s. The word pops in at 0 s, the light, label and particles start at
    /// 0.3 s, and the label blinks from 1.5 s. The word shrinks at 3.5 s, followed at once by
    /// reward application and notification.
    /// </summary>
    IEnumerator DelayRewardAnimation(long reward)
    {
		sprite_win_word.transform.localScale = new Vector3 (0, 0, 0);
		// TweenScale.Begin returns the tween on the sprite, so the method can be set to BounceIn
		// right after it starts.
		TweenScale ts = TweenScale.Begin (sprite_win_word.gameObject, 0.5f, new Vector3 (1, 1, 1));
		ts.method = UITweener.Method.BounceIn;
		sprite_win_word.gameObject.SetActive (true);

        yield return new WaitForSeconds(0.3f);

		animation_win_light.gameObject.SetActive(true);
		label_win_reward.gameObject.SetActive(true);
		// Reward counts up from 0 over 0.5 s, finishing before the blinking starts.
		label_win_reward.SetValue(0, reward, 0.5f);
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_2, SoundLayer.Game, SoundTag.Derby, false, 1);
		m_WinMoney.Play();

		yield return new WaitForSeconds(1.2f);

		// Label goes off and on three times at 0.2 s steps and ends visible.
		label_win_reward.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		label_win_reward.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		label_win_reward.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		label_win_reward.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		label_win_reward.gameObject.SetActive(false);
		yield return new WaitForSeconds(0.2f);
		label_win_reward.gameObject.SetActive(true);
		


		yield return new WaitForSeconds(0.8f);
		
		ts = TweenScale.Begin (sprite_win_word.gameObject, 0.1f, new Vector3 (0, 0, 0));
		ts.method = UITweener.Method.BounceOut;
		
		label_win_reward.gameObject.SetActive(false);
		
		animation_win_light.gameObject.SetActive(false);
		animation_win_word.gameObject.SetActive(false);
		BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GOLD_UPCOUNT, SoundLayer.None, SoundTag.None, false, 1);
        // Reward is applied only after the visuals finish, followed by the derby money
        // notification.
        UserData.instance.ApplyRaceReward();
		RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectReward, EffectGoldType.GET_DERBY_MONEY, null);

		m_WinMoney.Stop();
    }
}
