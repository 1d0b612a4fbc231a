/*
 * Shows a modal listing the horse entries of the current race. Awake creates a fixed pool of
 * hidden rows under the grid. Each OnEnter calls Refresh, which fills the title and the first
 * horseEntryCount rows from RootData.m_CurrentRaceData and hides the rest. OnLeave detaches the
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrameModalRaceDetail : FrameBase {
    public GameObject PrefabItem;
    
    UIGrid m_grid = null;
    
    /// <summary>
    /// Fixed size of the row pool. Entries past this count are never shown.
    /// </summary>
    const int ITEM_COUNT = 14;
    List<RaceDetailListItem> m_listItem = new List<RaceDetailListItem>();
    
    void Awake() {
        m_grid = transform.Find("scrollView/grid").GetComponent<UIGrid>();
        
        for(int i = 0; i < ITEM_COUNT; i++) {
            GameObject go = NGUITools.AddChild(m_grid.gameObject, PrefabItem);
            go.SetActive(false);
            RaceDetailListItem item = go.GetComponent<RaceDetailListItem>();
            m_listItem.Add(item);
        }
    }
    
    ////////////////////////////////////////////////////////////////////////////
    // Public
    public override void OnInit(RootBase root) {
        base.OnInit(root);
        
        m_Name = FRAME_NAME.ModalRaceDetail;
        m_Type = FRAME_TYPE.Modal;
    }
    
    public override void OnEnter() {
        base.OnEnter();
        gameObject.SetActive(true);
        
        Refresh();
    }

    public override void OnLeave() {
        base.OnLeave();
        m_Root.DetachFrame(FRAME_NAME.ModalRaceDetail);
    }
    
    public void Refresh() {
        // The title and the items read m_CurrentRaceData, so they are only set when it is non-null.
        if(RootData.instance.m_CurrentRaceData != null) {
            // idx is shown one-based. For example, idx 0 with distance 1200 reads "RACE 1 -
            // 1200m".
            transform.Find("label_title").GetComponent<UILabel>().text = "RACE " + (RootData.instance.m_CurrentRaceData.idx + 1) + " - " + RootData.instance.m_CurrentRaceData.distance + "m";
        
            for(int i = 0; i < ITEM_COUNT; i++) {
                if(i < RootData.instance.m_CurrentRaceData.horseEntryCount) {
                    // Row data is read only from raceInfo[0].
                    RaceInfoCommonData data = RootData.instance.m_CurrentRaceData.raceInfo[0].common[i];
                    m_listItem[i].SetData(data, i);
                    m_listItem[i].gameObject.SetActive(true);
                } else {
                    m_listItem[i].gameObject.SetActive(false);
                }
            }
        }
        
        // The grid is repositioned even when there is no race data, so it lays out whatever rows
        // are currently active.
        m_grid.repositionNow = true;
    }
    
    public void OnClickClose() {
        m_Root.DetachFrame(m_Name);
        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.COMMON_CLICK_1, SoundLayer.Popup);
    }
}
