/*
 * Lays out one card in a carousel of five class cards, where every card's target position and
 * scale depend on which card is selected. Awake caches child widgets, and SetData loads the class
 * row and lock state. SetData also calls SelectedOn, which tweens the card into its slot. Both
 * take the item index as a column into the static tables, so the index must be 0 to 4.
 */
using UnityEngine;

public class ClassListItem : MonoBehaviour
{
	/// <summary>
	/// Target X per card: the row is the selected index and the column is this card's index. For
	/// example, with card 2 selected, card 0 moves to -750 and card 2 to 0.
	/// </summary>
	public static float[,] POSITION = new float[,]
	{
		{ -680f, -250f, 100f, 450f, 800f },
		{ -750f, -345f, 100f, 450f, 750f },
		{ -750f, -450f, 0f, 450f, 750f },
		{ -750f, -450f, -110f, 340f, 750f },
		{ -750f, -450f, -110f, 240f, 650f }
	};
	
	/// <summary>
	/// Target Y in the same layout as POSITION; it starts as all zeros, and nothing in this class
	/// writes it.
	/// </summary>
	public static float[,] POSITION_Y = new float[5,5];
	
	/// <summary>
	/// Target scale in the same layout; only the diagonal, where the card is the selected one, is
	/// above 0.8. For example, SCALE[2,2] is 1.2.
	/// </summary>
	public static float[,] SCALE = new float[,]
	{
		{ 1.1f, 0.8f, 0.8f, 0.8f, 0.8f },
		{ 0.8f, 1.1f, 0.8f, 0.8f, 0.8f },
		{ 0.8f, 0.8f, 1.2f, 0.8f, 0.8f },
		{ 0.8f, 0.8f, 0.8f, 1.1f, 0.8f },
		{ 0.8f, 0.8f, 0.8f, 0.8f, 1.1f }
	};
		
	private ParticleSystem particleSystem;
	private UISpriteAnimation m_animation_light;
	private UISprite m_sprite_background;
	private UISprite m_sprite_cover;
	private UISprite m_sprite_money;
	private UISprite m_sprite_selected_effect;
	private UISprite m_sprite_lock;
	private UILabel m_label_limit;
	
	private ClassTableData m_classTabledata;
	private int m_index;
	
	private float m_nextLightPlayTime;
	
	private bool m_isSelected;
		
	private float m_playAngle;
	
	void Awake()
	{
		m_animation_light = transform.FindChild("contents/animation_light").GetComponent<UISpriteAnimation>();
		m_sprite_background = transform.FindChild("contents/background").GetComponent<UISprite>();
		m_sprite_cover = transform.FindChild("contents/sprite_cover").GetComponent<UISprite>();
		m_sprite_money = transform.FindChild("contents/sprite_money").GetComponent<UISprite>();

		m_sprite_selected_effect = transform.FindChild("contents/sprite_selected").GetComponent<UISprite>();
		m_sprite_lock = transform.FindChild("contents/sprite_lock").GetComponent<UISprite>();

		m_label_limit = transform.FindChild("contents/label_limit").GetComponent<UILabel>();
		
		// The light animation starts hidden; nothing in this class turns it back on.
		m_animation_light.gameObject.SetActive(false);
	}
	
	public void SetData(int index)
	{
		m_index = index;
		
		// The row is fetched only on the first SetData call and reused after that.
		if (m_classTabledata == null)
			m_classTabledata = MgrTable.GetValue<ClassTableData>("uid", index.ToString());
		
		m_isSelected = RootData.instance.m_currentClassType == index;
		
		// The limit label is drawn only for a positive limit; the text is still set when the limit
		// is zero.
		m_label_limit.enabled = m_classTabledata.limit > 0;
		m_label_limit.text = UtilString.MoneySimpleFormat(m_classTabledata.limit);
		
		// This snaps the card toward its slot for the current selection.
		SelectedOn(RootData.instance.m_currentClassType, -1);
		
		if (m_isSelected)
		{
			m_sprite_background.color = new Color(1, 1, 1, 1);
			m_sprite_lock.gameObject.SetActive(false);
		}
		
		// Classes up to the user's reached index count as unlocked: the lock and limit are hidden
		// and the derby sprite is shown. Higher classes show the lock and their entry limit.
		if (UserData.instance.classIndex >= index)
		{
			m_sprite_background.color = new Color(0.7f, 0.7f, 0.7f, 1);
			m_sprite_lock.gameObject.SetActive(false);
			m_label_limit.gameObject.SetActive(false);
			transform.FindChild("contents/sprite_derby").gameObject.SetActive(true);
		}
		else
		{
			m_sprite_background.color = new Color(0.7f, 0.7f, 0.7f, 1);
			m_sprite_lock.gameObject.SetActive(true);
			m_label_limit.gameObject.SetActive(true);
						
			transform.FindChild("contents/sprite_derby").gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// This is true when the user's money meets the class limit. A limit of 0 passes for any
	/// non-negative balance.
	/// </summary>
	public bool CanEnterMoney()
	{
		return (UserData.instance.mMoney >= m_classTabledata.limit);
	}
	
	/// <summary>
	/// Every tween runs for 0.2 s with EaseOut. Position and colour tween the card root, and scale
	/// tweens the "contents" child. Only the selected card gets white tint, the selection sprite
	/// and both particle objects; the others go grey and lose them.
	/// </summary>
	public void SelectedOn(int selectedIndex, int prevIndex)
	{
		TweenPosition pairTween = TweenPosition.Begin(gameObject, 0.2f, new Vector3(POSITION[selectedIndex,m_index],POSITION_Y[selectedIndex,m_index],0));
        pairTween.method = UITweener.Method.EaseOut;
		
		float scale = SCALE[selectedIndex,m_index];
		
		if (selectedIndex == m_index)
		{
			TweenScale scaleTween = TweenScale.Begin(transform.FindChild("contents").gameObject, 0.2f, new Vector3(scale,scale,scale));
			scaleTween.method = UITweener.Method.EaseOut;
			
			TweenColor colorTween = TweenColor.Begin(gameObject, 0.2f, Color.white);

			m_sprite_selected_effect.gameObject.SetActive(true);
			transform.FindChild("contents/particle_0").gameObject.SetActive(true);
			transform.FindChild("contents/particle_1").gameObject.SetActive(true);
		}
		else
		{
			TweenScale scaleTween = TweenScale.Begin(transform.FindChild("contents").gameObject, 0.2f, new Vector3(scale,scale,scale));
			scaleTween.method = UITweener.Method.EaseOut;
			
			TweenColor colorTween = TweenColor.Begin(gameObject, 0.2f, Color.grey);

			m_sprite_selected_effect.gameObject.SetActive(false);
			transform.FindChild("contents/particle_0").gameObject.SetActive(false);
			transform.FindChild("contents/particle_1").gameObject.SetActive(false);
		}
	}
	
	public void ActivateLabelLimit()
	{
		m_label_limit.gameObject.SetActive(true);
	}

	public void DeactivateLabelLimit()
	{
		m_label_limit.gameObject.SetActive(false);
	}
}
