/*
 * Shows the class-up popup for the class in UserData.instance.classIndex. OnEnter loads that
 * class's ClassTableData by uid and sets the medal and both horse sprites to names ending in the
 * class index. It fills three description labels with the class name, then applies a per-class
 * scale, position and flip to the medal and horses. OnClickCollect detaches the frame, and Escape
 * does nothing.
 */
using UnityEngine;

public class FrameModalClassUp : FrameBase
{
	UISprite sprite_medal = null;
	UISprite sprite_horse_0 = null;
	UISprite sprite_horse_1 = null;
	UILabel label_descript_0 = null;
	UILabel label_descript_1 = null;
	UILabel label_descript_2 = null;

	void Awake()
	{
		// Caches the six widgets once, so OnEnter only changes their content and layout.
		sprite_medal = transform.FindChild("contents/sprite_medal").GetComponent<UISprite>();
		sprite_horse_0 = transform.FindChild("contents/sprite_horse_0").GetComponent<UISprite>();
		sprite_horse_1 = transform.FindChild("contents/sprite_horse_1").GetComponent<UISprite>();
		label_descript_0 = transform.FindChild("contents/label_descript_0").GetComponent<UILabel>();
		label_descript_1 = transform.FindChild("contents/label_descript_1").GetComponent<UILabel>();
		label_descript_2 = transform.FindChild("contents/label_descript_2").GetComponent<UILabel>();
	}
	
	public override void OnInit( RootBase root )
	{
		base.OnInit( root );
		m_Name = FRAME_NAME.ModalClassUp;
		m_Type = FRAME_TYPE.Modal;
	}
	
	public override void OnEnter()
	{
		base.OnEnter();
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
		gameObject.SetActive (true);

		// Looks the class up by its index as a string. Its name fills all three descriptions.
		ClassTableData get = MgrTable.GetValue<ClassTableData>("uid", UserData.instance.classIndex.ToString());

		sprite_medal.spriteName = "[DV]5_lobby-02_[btn]class_up_trophy_" + UserData.instance.classIndex;
		sprite_horse_0.spriteName = "[DV]5_lobby-02_[btn]class_trophy_" + UserData.instance.classIndex;
		sprite_horse_1.spriteName = "[DV]5_lobby-02_[btn]class_trophy_" + UserData.instance.classIndex;
		// Resizes both horse sprites to their sprite's native size before the per-class transform
		// scale below multiplies it.
		sprite_horse_0.MakePixelPerfect ();
		sprite_horse_1.MakePixelPerfect ();

		label_descript_0.text = string.Format(StringTable.CLASS_UP_DESCRIPT_0, get.name);
		label_descript_1.text = string.Format(StringTable.CLASS_UP_DESCRIPT_1, get.name);
		label_descript_2.text = string.Format(StringTable.CLASS_UP_DESCRIPT_2, get.name);
		// BASIC keeps whatever scale, position and flip the widgets already have, whether from the
		// prefab or an earlier showing.
		if (UserData.instance.classIndex == (int)CLASS_TYPE.BASIC)
		{
		}
		else if (UserData.instance.classIndex == (int)CLASS_TYPE.BRONZE)
		{
			// The horses are mirrored around x = 0 at the same height, with one of the pair
			// flipped. Which one is flipped alternates between classes.
			sprite_medal.transform.localScale = new Vector3(1f,1f,1f);
			sprite_horse_0.transform.localScale = new Vector3(0.6f,0.6f,1f);
			sprite_horse_1.transform.localScale = new Vector3(0.6f,0.6f,1f);
			
			sprite_medal.transform.localPosition = new Vector3(0,87f,0);
			sprite_horse_0.transform.localPosition = new Vector3(-200,76.4f,0);
			sprite_horse_1.transform.localPosition = new Vector3(200,76.4f,0);
			
			sprite_horse_0.flip = UIBasicSprite.Flip.Nothing;
			sprite_horse_1.flip = UIBasicSprite.Flip.Horizontally;
		}
		else if (UserData.instance.classIndex == (int)CLASS_TYPE.SILVER)
		{
			sprite_medal.transform.localScale = new Vector3(1f,1f,1f);
			sprite_horse_0.transform.localScale = new Vector3(0.6f,0.6f,1f);
			sprite_horse_1.transform.localScale = new Vector3(0.6f,0.6f,1f);
			
			sprite_medal.transform.localPosition = new Vector3(0,87f,0);
			sprite_horse_0.transform.localPosition = new Vector3(-201,83.4f,0);
			sprite_horse_1.transform.localPosition = new Vector3(201,83.4f,0);
			
			// SILVER and PLATINUM flip horse_0, while BRONZE and GOLD flip horse_1.
			sprite_horse_0.flip = UIBasicSprite.Flip.Horizontally;
			sprite_horse_1.flip = UIBasicSprite.Flip.Nothing;
		}
		else if (UserData.instance.classIndex == (int)CLASS_TYPE.GOLD)
		{
			// Higher classes enlarge the medal, to 1.1 for GOLD and 1.2 for PLATINUM. They also
			// move it up, to y 96.5 and 107.8, and spread the horses wider.
			sprite_medal.transform.localScale = new Vector3(1.1f,1.1f,1f);
			sprite_horse_0.transform.localScale = new Vector3(0.6f,0.6f,1f);
			sprite_horse_1.transform.localScale = new Vector3(0.6f,0.6f,1f);
			
			sprite_medal.transform.localPosition = new Vector3(0,96.5f,0);
			sprite_horse_0.transform.localPosition = new Vector3(-245,110,0);
			sprite_horse_1.transform.localPosition = new Vector3(245,110,0);
			
			sprite_horse_0.flip = UIBasicSprite.Flip.Nothing;
			sprite_horse_1.flip = UIBasicSprite.Flip.Horizontally;
		}
		else if (UserData.instance.classIndex == (int)CLASS_TYPE.PLATINUM)
		{
			sprite_medal.transform.localScale = new Vector3(1.2f,1.2f,1f);
			sprite_horse_0.transform.localScale = new Vector3(0.6f,0.6f,1f);
			sprite_horse_1.transform.localScale = new Vector3(0.6f,0.6f,1f);
			
			sprite_medal.transform.localPosition = new Vector3(0,107.8f,0);
			sprite_horse_0.transform.localPosition = new Vector3(-232,105,0);
			sprite_horse_1.transform.localPosition = new Vector3(232,105,0);
			
			sprite_horse_0.flip = UIBasicSprite.Flip.Horizontally;
			sprite_horse_1.flip = UIBasicSprite.Flip.Nothing;
		}
	}
	
	public override void Escape()
	{

	}

	public void OnClickCollect()
	{
		MgrSound.Instance.PlaySound (CommonSound.COMMON_CLICK_2);
		m_Root.DetachFrame( m_Name );
	}

	/// <summary>
	/// Animation event handler: type 1 sets the contents scale to 1.001 on every axis, and other
	/// types are ignored.
	/// </summary>
	void onAnimationEvent(int type)
	{
		if(type == 1)
		{
			transform.FindChild("contents").localScale = new Vector3(1.001f, 1.001f, 1.001f);
		}
	}
}
