/*
 * Builds and shows the VIP information modal. On initialization it writes the column header
 * captions and fills one row per VIP level table entry, hiding any surplus rows. On each entry it
 * marks the player's current level and shows progress toward that level's experience total. Rows
 * are paired with table entries purely by position, so item_i shows levels[i] and is treated as
 * VIP level i + 1 when highlighting. Closing detaches the frame through the root, and the coin
 * shop handler hands off to the root view's gold shop popup.
 */
using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------------------------
// VIP情報パネルを表示する
//-----------------------------------------------------------------------
public class FrameModalVip : FrameBase
{
    //====================================================================================================
    // 初期化
    //====================================================================================================
    #region init
    public FrameModalVip() : base()
    {
    }

    /// <summary>
    /// Fills every static caption and row here, so OnEnter only has to update the per-player
    /// highlight and progress.
    /// </summary>
    public override void OnInit(RootBase root)
    {
        base.OnInit(root);
        m_Name = FRAME_NAME.ModalVip;
        m_Type = FRAME_TYPE.Modal;

        transform.FindChild("top_item/label_requiredPoint").GetComponent<UILabel>().text = StringTable.VIP_INFO_REQUEST_POINT;
        transform.FindChild("top_item/label_purchaseBonus").GetComponent<UILabel>().text = StringTable.VIP_INFO_PRUCHASE_BONUS;
        transform.FindChild("top_item/label_savingBonus").GetComponent<UILabel>().text = StringTable.VIP_INFO_SAVING_BONUS;
        transform.FindChild("top_item/label_freeChargeBonus").GetComponent<UILabel>().text = StringTable.VIP_INFO_FREE_CHARAGE_CONUS;
        transform.FindChild("top_item/label_levelUpBonus").GetComponent<UILabel>().text = StringTable.VIP_INFO_LEVEL_UP_BONUS;
        transform.FindChild("top_item/label_unlock").GetComponent<UILabel>().text = StringTable.VIP_INFO_UNLOCK_GAME;
        transform.FindChild("top_item/label_winBetLimit").GetComponent<UILabel>().text = StringTable.VIP_INFO_WIN_BET_LIMIT;
        transform.FindChild("top_item/label_quinllaBetLimit").GetComponent<UILabel>().text = StringTable.VIP_INFO_QUINELLA_BET_LIMIT;
        transform.FindChild("top_item/label_trioBetLimit").GetComponent<UILabel>().text = StringTable.VIP_INFO_TRIO_BET_LIMIT;

        // The list order decides row order: entry 0 goes to item_0, entry 1 to item_1, and so on.
        List<VipLevelTableData> levels = MgrTable.GetList<VipLevelTableData>();


        // Loops over however many row objects exist under items, not over the table, so each index
        // must have a child named item_i; with 8 rows and 5 levels, item_5 to item_7 are hidden.
        for (int i = 0; i < transform.FindChild("items").childCount; i++)
        {
            bool flag = (i < levels.Count);
            Transform item = transform.FindChild("items/item_" + i);
            item.gameObject.SetActive(flag);
            if (flag)
            {
                item.FindChild("label_level").GetComponent<UILabel>().text = "VIP " + levels[i].level;
                item.FindChild("label_requiredPoint").GetComponent<UILabel>().text = levels[i].requireExp + "P";
                item.FindChild("label_purchaseBonus").GetComponent<UILabel>().text = "x" + levels[i].type1;
                item.FindChild("label_savingBonus").GetComponent<UILabel>().text = levels[i].type2 + "%";
                item.FindChild("label_freeChargeBonus").GetComponent<UILabel>().text = "x" + levels[i].type3;
                item.FindChild("label_levelUpBonus").GetComponent<UILabel>().text = "x" + levels[i].type4;
                // type5 is shown only as a yes/no mark: any positive value gives O, and zero or
                // negative gives X.
                if (levels[i].type5 > 0)
                {
                    item.FindChild("label_unlock").GetComponent<UILabel>().text = "O";
                }
                else
                {
                    item.FindChild("label_unlock").GetComponent<UILabel>().text = "X";
                }
                // Concatenating with an empty string turns the numeric limits into label text.
                item.FindChild("label_winBetLimit").GetComponent<UILabel>().text = "" + levels[i].winBetLimit;
                item.FindChild("label_quinllaBetLimit").GetComponent<UILabel>().text = "" + levels[i].quinellaBetLimit;
                item.FindChild("label_trioBetLimit").GetComponent<UILabel>().text = "" + levels[i].trioBetLimit;
            }
        }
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

        for (int i = 0; i < transform.FindChild("items").childCount; i++)
        {
            Transform item = transform.FindChild("items/item_" + i);
            // The row index is zero-based while the level is compared as index + 1, so a player at
            // VIP 3 highlights item_2; a level of 0, or one above the row count, highlights
            // nothing.
            if (i + 1 == UserData.instance.mVipLevel)
            {
                item.FindChild("sprite_select").gameObject.SetActive(true);
                item.FindChild("label_level").GetComponent<UILabel>().color = new Color(1.0f, 0.54f, 0.0f);
            }
            else
            {
                item.FindChild("sprite_select").gameObject.SetActive(false);
                item.FindChild("label_level").GetComponent<UILabel>().color = new Color(1.0f, 0.0f, 0.0f);
            }
        }

        transform.FindChild("slide_exp/label_point").GetComponent<UILabel>().text = UserData.instance.mVipExp + "P/" + UserData.instance.MyVipLevelTableData.sumExp + "P";
        transform.FindChild("label_level").GetComponent<UILabel>().text = "VIP " + UserData.instance.mVipLevel;
        // The fill fraction is current experience over the current level's sumExp, both cast to
        // float so the division keeps its fraction; 250 of 1000 gives 0.25.
        transform.FindChild("slide_exp").GetComponent<UISlider>().value = (float)UserData.instance.mVipExp / (float)UserData.instance.MyVipLevelTableData.sumExp;
    }

    // フレームの非表示
    public override void OnLeave()
    {
        base.OnLeave();
        // Deactivates the whole panel only after the base leave logic has run.
        gameObject.SetActive(false);
    }

    //　閉じるボタンを押して終了
    public void OnClose()
    {
        m_Root.DetachFrame(FRAME_NAME.ModalVip);

        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_3, SoundLayer.Popup);
    }

    /// <summary>
    /// Plays a click on no specific layer and asks the root view to enter the gold shop popup; this
    /// handler does not detach the VIP frame itself.
    /// </summary>
    public void coinShop()
    {
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_0, SoundLayer.None);
        RootData.instance.m_RootView.EnterView(ENTER_VIEW_TYPE.SHOP_GOLD_POPUP);
    }
    #endregion
}
