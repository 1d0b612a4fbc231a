/*
 * Frames the baccarat game screen. On entry it tints the background by the player's class uid,
 * shows the table cover for odd uids, resets win animations and enables the table for seating. On
 * leave it puts each card on the table back into the same hidden layout, so the next entry starts
 * from that layout. The table, background sprite and cover are found once in OnInit and used by
 * OnEnter and OnLeave, so OnInit must run before either.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------
// バカラの描写大枠
//-----------------------------------------------------------------------
public class FrameSubBaccaract : FrameBase
{
    //====================================================================================================
    // 初期化
    //====================================================================================================
    #region init
    private BaccaractTable m_Table;
    /// <summary>
    /// Sprite recolored on every entry; found under background_color in OnInit.
    /// </summary>
    private UISprite m_BackgroundTexture;
    private GameObject m_TableCover;
    private Dictionary<int, Color> m_DicBackgroundColor;   //背景色判断用


    public FrameSubBaccaract() : base()
    {

        // Fixed map from class uid 0 to 4 to a background tint; the entry for 0 doubles as the
        // fallback for any uid outside that range.
        Dictionary<int, Color> tempDic = new Dictionary<int, Color>();
        tempDic.Add(0, new Color(65.0f / 255.0f, 80.0f / 255.0f, 55.0f / 255.0f));
        tempDic.Add(1, new Color(80.0f / 255.0f, 100.0f / 255.0f, 0.0f / 255.0f));
        tempDic.Add(2, new Color(10.0f / 255.0f, 90.0f / 255.0f, 110.0f / 255.0f));
        tempDic.Add(3, new Color(90.0f / 255.0f, 20.0f / 255.0f, 80.0f / 255.0f));
        tempDic.Add(4, new Color(85.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f));
        m_DicBackgroundColor = tempDic;
    }
    public override void OnInit(RootBase root)
    {
        base.OnInit(root);
        m_Name = FRAME_NAME.SubBaccarat;//ジャンル別に
        m_Type = FRAME_TYPE.Sub;
        // These child lookups must succeed before OnEnter and OnLeave use the cached fields.
        m_Table = transform.FindChild("Table").GetComponent<BaccaractTable>();
        m_BackgroundTexture = transform.FindChild("background_color").GetComponent<UISprite>();
        m_TableCover = transform.FindChild("background_tablecover").gameObject;
    }

    #endregion

    //====================================================================================================
    // 処理
    //====================================================================================================
    #region OnMethod
    // フレームの表示
    public override void OnEnter()
    {
        base.OnEnter();

        // ContainsKey guards the lookup: a uid of 7 has no entry and falls back to the color for
        // 0, while uid 3 gets its own color.
        if (m_DicBackgroundColor.ContainsKey(UserData.instance.MyClassTableData.uid))
        {
            m_BackgroundTexture.color = m_DicBackgroundColor[UserData.instance.MyClassTableData.uid];
        }
        else
        {
            m_BackgroundTexture.color = m_DicBackgroundColor[0];
        }
        // The cover depends only on parity: uid 3 or 7 shows it, and uid 0 or 4 hides it; a
        // negative odd uid gives remainder -1 in C#, so it also hides the cover.
        if (1.Equals(UserData.instance.MyClassTableData.uid % 2))
        {
            m_TableCover.SetActive(true);
        }
        else
        {
            m_TableCover.SetActive(false);
        }

        // Clears any win animation left from the previous visit before the table is reactivated.
        transform.FindChild("AnimationManager").GetComponent<BaccaratAnimationManager>().ResetWinAnimation();
        // Seating is re-enabled on every entry, then the table object is shown.
        m_Table.m_isSitAvaible = true;
        m_Table.gameObject.SetActive(true);
    }
    // フレームの非表示
    public override void OnLeave()
    {
        base.OnLeave();

        // Every card in the table's list is reset, regardless of its current state.
        for (int i = 0; i < m_Table.m_listCard.Count; ++i)
        {
            m_Table.m_listCard[i].SetState(Card.CardState.Hide);

            // The front is turned 90 degrees about Y and the back is set to no rotation; both
            // sprites get the same depth, the back is recentered and the card scale is restored to
            // one, giving every card one starting pose.
            m_Table.m_listCard[i].transform.FindChild("Front").localRotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
            m_Table.m_listCard[i].transform.FindChild("Back").localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));

            m_Table.m_listCard[i].transform.FindChild("Front").GetComponent<UISprite>().depth = 32;
            m_Table.m_listCard[i].transform.FindChild("Back").GetComponent<UISprite>().depth = 32;

            m_Table.m_listCard[i].transform.FindChild("Back").localPosition = Vector3.zero;
            m_Table.m_listCard[i].transform.localScale = Vector3.one;
        }
    }
    #endregion
    //====================================================================================================
    // サポート
    //====================================================================================================
    #region support

    private void Start()
    {

    }
    private void Update()
    {
    }

    #endregion

    //====================================================================================================
    // props
    //====================================================================================================
    #region props
    public bool isPlaying
    {
        // Reports the table's betted flag, so playing here means a bet has been placed on the
        // table.
        get { return m_Table.m_IsNBetted; }
    }
    #endregion


    #region override methods
    /// <summary>
    /// have to call this on subclass's method.
    /// </summary>
    public override void SlideInOut(bool In)
    {
        // The base slide runs first; only sliding in switches the sound volume tag to baccarat,
        // and sliding out leaves it unchanged.
        base.SlideInOut(In);
        if (In)
        {
            // voice
            BaseSingleton<MgrSound>.Instance.SetVolumeGameTag(SoundTag.Baccarat);
        }
    }
    #endregion override methods
}
