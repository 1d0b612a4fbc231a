/*
 * Shows the VIP level-up modal, filling every label from the player's current VIP level table
 * entry each time it is entered rather than at initialization. OnMore closes this modal and the
 * shop modal before asking the root view for the VIP popup, whereas OnClose only detaches this
 * frame.
 */
using UnityEngine;

//-----------------------------------------------------------------------
// VIPレベルアップパネルを表示する
//-----------------------------------------------------------------------
public class FrameModalVipLevelUp : FrameBase
{
    //====================================================================================================
    // 初期化
    //====================================================================================================
    #region init
    public FrameModalVipLevelUp() : base()
    {
    }
    /// <summary>
    /// Only sets identity and type; all content is written in OnEnter so it reflects the level at
    /// the moment of display.
    /// </summary>
    public override void OnInit(RootBase root)
    {
        base.OnInit(root);
        m_Name = FRAME_NAME.ModalVipLevelUp;
        m_Type = FRAME_TYPE.Modal;
    }
    #endregion

    //====================================================================================================
    // 処理
    //====================================================================================================
    #region on
    // フレームの表示
    public override void OnEnter()
    {
        base.OnEnter();
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
        // Reads the current level entry, so the player's level must already be updated when this
        // frame is entered; the bonus labels use the same x and % formats as the VIP table rows.
        VipLevelTableData table = UserData.instance.MyVipLevelTableData;
        transform.FindChild("label_level").GetComponent<UILabel>().text = "VIP " + table.level;
        // Stacks the four title strings on separate lines of a single label.
        transform.FindChild("label_info").GetComponent<UILabel>().text = StringTable.VIP_TITLE_TYPE_1 + "\n" + StringTable.VIP_TITLE_TYPE_2 + "\n" + StringTable.VIP_TITLE_TYPE_3 + "\n" + StringTable.VIP_TITLE_TYPE_4;
        transform.FindChild("label_purchaseBonus").GetComponent<UILabel>().text = "x" + table.type1;
        transform.FindChild("label_savingBonus").GetComponent<UILabel>().text = table.type2 + "%";
        transform.FindChild("label_freeCoinBonus").GetComponent<UILabel>().text = "x" + table.type3;
        transform.FindChild("label_levelUpBonus").GetComponent<UILabel>().text = "x" + table.type4;
        // The unlock label is toggled rather than just cleared, so levels with type5 of zero or
        // less show no unlock line at all.
        if (table.type5 > 0)
        {
            transform.FindChild("label_unlockGames").gameObject.SetActive(true);
            transform.FindChild("label_unlockGames").GetComponent<UILabel>().text = StringTable.VIP_UNLOCK_DESCRIPT;
        }
        else
        {
            transform.FindChild("label_unlockGames").gameObject.SetActive(false);
        }
    }

    // フレームの非表示
    public override void OnLeave()
    {
        base.OnLeave();
        gameObject.SetActive(false);
    }

    //　閉じるボタンを押して終了
    public void OnClose()
    {
        m_Root.DetachFrame(FRAME_NAME.ModalVipLevelUp);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
    }

    public void OnMore()
    {
        // Both modals are detached before the VIP popup view is entered; the shop detach is issued
        // unconditionally, and no click sound is played here.
        m_Root.DetachFrame(FRAME_NAME.ModalVipLevelUp);
        m_Root.DetachFrame(FRAME_NAME.ModalShop);
        RootData.instance.m_RootView.EnterView(ENTER_VIEW_TYPE.VIP_POPUP);
    }
    #endregion

}
