/*
 * Shop popup that lists purchasable items. Awake creates one list item from the prefab under the
 * scroll grid for each table row marked active. Every OnEnter repositions the grid and writes the
 * current active rows into those items again in order. Leaving the frame resets the menu, starts
 * the class-up effect and makes sure the scroll view is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FrameModalShop : FrameBase
{
    /// <summary>
    /// Prefab for each list row; it must carry a ShopListItem component, and Awake uses it before
    /// OnInit runs.
    /// </summary>
    public GameObject PrefabItem;
    List<ShopListItem> m_listCashItem = new List<ShopListItem>();
    List<ShopListItem> m_listGoldItem = new List<ShopListItem>();

    void Awake()
    {
        // Only rows with active == 1 get an item; m_listCashItem keeps them in table order for
        // SetData.
        List<ShopTableData> list = MgrTable.GetList<ShopTableData>();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].active == 1)
            {
                GameObject item = (GameObject)Instantiate(PrefabItem);
                item.transform.parent = this.transform.FindChild("scrollView/grid");
                item.transform.localScale = new Vector3(1, 1, 1);
                ShopListItem shopitem = item.GetComponent<ShopListItem>();
                shopitem.SetData(list[i]);
                m_listCashItem.Add(shopitem);
            }
        }
    }

    public override void OnInit(RootBase root)
    {
        base.OnInit(root);
        m_Name = FRAME_NAME.ModalShop;
        m_Type = FRAME_TYPE.Modal;
    }

    /// <summary>
    /// Activates the object and asks the grid to lay out its children again before the data is
    /// refreshed.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        gameObject.SetActive(true);

        this.transform.FindChild("scrollView/grid").GetComponent<UIGrid>().repositionNow = true;

        
        SetData();

        MoveCategory(1);
    }

    /// <summary>
    /// Pairs the k-th active row with the k-th item created in Awake. If more rows are active now,
    /// the extra rows are skipped by the break; if fewer, the remaining items keep their old data.
    /// </summary>
    public void SetData()
    {
        List<ShopTableData> list = MgrTable.GetList<ShopTableData>();
        int itemIndex = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if(list[i].active == 1)
            {
                if (itemIndex >= m_listCashItem.Count)
                    break;
                m_listCashItem[itemIndex].SetData(list[i]);
                itemIndex++;
            }
        }
    }
    public override void OnLeave()
    {
        base.OnLeave();

        // Tells the root view to show no menu and to run its class-up effect.
        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.ShowMenu, MenuType.None);
        RootData.instance.m_RootView.Notify(NOTIFICATION_TYPE.EffectClassUp, null, null);
        this.transform.FindChild("scrollView").gameObject.SetActive(true);
    }

    public void OnClickClose()
    {
        m_Root.DetachFrame(m_Name);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
    }

    public void OnClickCash()
    {
        MoveCategory(1);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_0, SoundLayer.None);
    }

    public void OnClickGold()
    {
        MoveCategory(2);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_0, SoundLayer.None);
    }

    public void MoveCategory(int type)
    {
    }

    private static Color NORMAL_BUTTON_COLOR = new Color(0.19f, 0.39f, 0.58f);
    private static Color DISABLE_BUTTON_COLOR = new Color(0.15f, 0.15f, 0.15f);
}
