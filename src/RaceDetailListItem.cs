/*
 * Fills one horse's row in a race detail list from a RaceInfoCommonData record. Awake caches the
 * label and sprite children, including three slots for recent results. SetData writes text fields,
 * ability bars and icon names. The condition icon can be replaced by icon 0 when the current race
 * has a hint and this horse is ranked first.
 */
using UnityEngine;

public class RaceDetailListItem : MonoBehaviour
{
	UILabel labelSex;
	UILabel labelStyle;
	UILabel labelQuinellaRating;
	UILabel labelJockeyAbility;
	UILabel labelFrontAbility;
	UILabel labelCloserAbility;
	UILabel labelSf1;
	UILabel labelG3f;
	
	UISprite spriteNumber;
	UISprite spriteCondition;
	UISprite spriteJockeyAbility;
	UISprite spriteFrontAbility;
	UISprite spriteCloserAbility;
	UISprite[] listRecents;
	
	RaceInfoCommonData m_data;
	
	int m_index;
		
	void Awake()
	{
		labelSex = transform.FindChild("label_sex").GetComponent<UILabel>();
		labelStyle = transform.FindChild("label_style").GetComponent<UILabel>();
		labelQuinellaRating = transform.FindChild("label_quinellaRating").GetComponent<UILabel>();
		labelJockeyAbility = transform.FindChild("label_jockeyAbility").GetComponent<UILabel>();
		labelFrontAbility = transform.FindChild("label_frontAbility").GetComponent<UILabel>();
		labelCloserAbility = transform.FindChild("label_closerAbility").GetComponent<UILabel>();
		labelSf1 = transform.FindChild("label_sf1").GetComponent<UILabel>();
		labelG3f = transform.FindChild("label_g3f").GetComponent<UILabel>();
		
		spriteNumber = transform.FindChild("sprite_number").GetComponent<UISprite>();
		spriteCondition = transform.FindChild("sprite_condition").GetComponent<UISprite>();
		spriteJockeyAbility = transform.FindChild("sprite_jockeyAbility").GetComponent<UISprite>();
		spriteFrontAbility = transform.FindChild("sprite_frontAbility").GetComponent<UISprite>();
		spriteCloserAbility = transform.FindChild("sprite_closerAbility").GetComponent<UISprite>();
		
		listRecents = new UISprite[3];
		
		listRecents[0] = transform.FindChild("sprite_recent_0").GetComponent<UISprite>();
		listRecents[1] = transform.FindChild("sprite_recent_1").GetComponent<UISprite>();
		listRecents[2] = transform.FindChild("sprite_recent_2").GetComponent<UISprite>();
	}
	
	public void SetData(RaceInfoCommonData data, int index)
	{
		m_data = data;
		m_index = index;
		
		labelSex.text = data.sx;
		labelStyle.text = data.h_k;
		// Rating and jockey ability show "-" when zero or below; a positive rating gets "%", so 35
		// reads "35%".
		labelQuinellaRating.text = (data.rq > 0 ? data.rq + "%" : "-");
		labelJockeyAbility.text = (data.r_j > 0 ? data.r_j.ToString() : "-");
		labelFrontAbility.text = data.s_c.ToString();
		labelCloserAbility.text = data.s_g.ToString();
		
		// One decimal place is shown, so 12.34 reads "12.3".
		labelSf1.text = string.Format("{0:F1}", data.s1f);
		labelG3f.text = string.Format("{0:F1}", data.g3f);
		
		// The number sprite is 1-based, so index 0 picks the sprite ending "-1".
		spriteNumber.spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + (index+1);
		
		// With a hint, the horse in rank[0] always gets condition icon 0. Every other horse gets
		// the icon named by its c_d value.
		if(RootData.instance.m_CurrentRaceData.isHint && RootData.instance.m_CurrentRaceData.rank[0] == data.hno)
		{
			spriteCondition.spriteName = "[DV]1_derby(single)-list_1condition_icon_0";
		}
		else
		{
			spriteCondition.spriteName = "[DV]1_derby(single)-list_1condition_icon_" + data.c_d;
		}
		
		// Bars are filled as value / 100, so an ability of 75 fills 0.75.
		spriteJockeyAbility.fillAmount = data.r_j / 100f;
		spriteFrontAbility.fillAmount = data.s_c / 100f;
		spriteCloserAbility.fillAmount = data.s_g / 100f;
		
		// r3r may hold at most three entries, one for each recent sprite. With fewer entries, the
		// remaining sprites keep their previous names.
		for (int i = 0; i < data.r3r.Count; i++)
		{
			listRecents[i].spriteName = "rank_icon_" + data.r3r[i];
		}
	}
}
