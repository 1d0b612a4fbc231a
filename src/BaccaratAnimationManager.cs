/*
 * Plays the baccarat result banner on this object's child sprites and calls back when it has
 * finished. PlayWinAnimation starts the delayCorrectAnimation coroutine. That coroutine scales the
 * word sprite up, holds it, then plays the tween in reverse. A winning round also plays a sound,
 * sprays coins through EffectCoinManager, counts up the reward label and raises a reward
 * notification before hiding everything. Awake must run first, because both methods use the child
 * references it caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaccaratAnimationManager : MonoBehaviour
{
    private UISprite  	   winWord;
	private UISprite  	   rewardBack;
	private DynamicLabel   LabelMoney;
	/// <summary>
	/// Curve value reaches 1.2 at three quarters of the tween and ends at 1, so the word overshoots
	/// its target scale and settles back.
	/// </summary>
	private AnimationCurve m_widWordPlayForward = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.75f, 1.2f), new Keyframe(1, 1));

	void Awake () 
	{
		// FindChild returns null for a missing child, so the GetComponent chain fails here unless
		// all three named children exist.
		winWord = transform.FindChild("sprite_win_word").GetComponent<UISprite>();
		rewardBack = transform.FindChild("sprite_win_reward_back").GetComponent<UISprite>();
        LabelMoney = transform.FindChild("label_win_reward").GetComponent<DynamicLabel>();
		ResetWinAnimation ();
	}

	void Update()
	{
		// Pressing N plays a winning banner for 1000 coins with a fixed sprite name and no
		// callback.
		if (Input.GetKeyDown(KeyCode.N)) {
			PlayWinAnimation("[DV]3_baccarat-17_win(effect)-1player", true, 1000, null);
		}
	}
	
	/// <summary>
	/// Only hides the three objects; a sequence already started by PlayWinAnimation keeps running
	/// and will show or hide them again.
	/// </summary>
	public void ResetWinAnimation()
	{
		winWord.gameObject.SetActive(false);
		rewardBack.gameObject.SetActive(false);
		LabelMoney.gameObject.SetActive(false);
	}

    public void PlayWinAnimation(string winSide, bool baccaratWin, long wonCoin, System.Action complete)
    {
		StartCoroutine (delayCorrectAnimation (winSide, baccaratWin, wonCoin, complete));
    }
	
	/// <summary>
	/// Losing path takes about 1.5 s: 0.5 s scale-up, hold until 1 s, 0.3 s reverse, then hide at
	/// 1.5 s. Winning path takes about 3.5 s: count-up until 1 s, hold until 2.5 s, 0.5 s reverse,
	/// then clean up at 3 s.
	/// </summary>
	private IEnumerator delayCorrectAnimation(string winSide, bool win, long coin, System.Action complete)
	{
		if (win == false) {
			winWord.spriteName = winSide;
			// Scale is zeroed first so the tween grows the sprite from nothing. The word uses the
			// TweenScale component already on the sprite, so that component must be present.
			winWord.transform.localScale = Vector3.zero;
			winWord.MakePixelPerfect();
			winWord.gameObject.SetActive(true);

			TweenScale ts = winWord.gameObject.GetComponent<TweenScale>();
			ts.to.x = 1;
			ts.to.y = 1;
			ts.duration = 0.5f;
			ts.animationCurve = m_widWordPlayForward;
			ts.enabled = true;
			ts.PlayForward();

			LabelMoney.gameObject.SetActive(false);
			rewardBack.gameObject.SetActive(false);

			yield return new WaitForSeconds(1f);

			ts.duration = 0.3f;
			ts.PlayReverse();

			yield return new WaitForSeconds(0.5f);
			winWord.gameObject.SetActive(false);
			if (complete != null) {
				complete();
			}
		}
		else {
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_GAME_WIN_0, SoundLayer.Game, SoundTag.Baccarat, false, 1);
			
			winWord.transform.localScale = Vector3.zero;
			winWord.spriteName = winSide;
			winWord.MakePixelPerfect();
			winWord.gameObject.SetActive(true);
			
			TweenScale ts = winWord.gameObject.GetComponent<TweenScale>();
			ts.to.x = 1;
			ts.to.y = 1;
			ts.duration = 0.5f;
			ts.animationCurve = m_widWordPlayForward;
			ts.enabled = true;
			ts.PlayForward();

			// Ten batches of the default five coins give up to fifty coins at depth 3, spaced 0.1
			// s apart.
			EffectCoinManager.instance.Play(this.transform, 3, 10);

			LabelMoney.gameObject.SetActive(true);
			// Label counts from 0 to coin over 1 s.
			LabelMoney.SetValue(0, coin, 1f);
			rewardBack.gameObject.SetActive(true);
			
			yield return new WaitForSeconds(1f);

			// After the 1 s wait the count-up has had its full time, and the text is then set to
			// the final formatted amount.
			LabelMoney.label.text = "$" + UtilString.CommaFormat(coin.ToString());

			yield return new WaitForSeconds(1.5f);

			ts.duration = 0.5f;
			ts.PlayReverse();
			
			yield return new WaitForSeconds(0.5f);


			RootBase.GetRoot.Notify (NOTIFICATION_TYPE.EffectReward, EffectGoldType.GET_BACCARAT_MONEY);

			winWord.gameObject.SetActive(false);
			LabelMoney.gameObject.SetActive(false);
			rewardBack.gameObject.SetActive(false);
			
			// Stopped explicitly because it was started with the same id and layer at the top of
			// this branch.
			BaseSingleton<MgrSound>.Instance.StopSound(CommonSound.COMMON_GAME_WIN_0, SoundLayer.Game, SoundTag.None);
			
			if (complete != null) {
				complete();
			}
		}
	}
}
