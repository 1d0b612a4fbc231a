/*
 * Loads friend profile pictures for a recycled invite list one at a time. InScrollItem shows a
 * texture cached in RootData under the user's name, or else queues the user; LoadTexture starts a
 * request only when none is in flight, and OnLoadTexture caches the result, applies it to a
 * still-visible item and starts the next. Queued users whose item has scrolled away are skipped
 * without a request.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteScrollView : RecycleScrollView
{
    FacebookUserData m_currentLoadData = null;
    List<FacebookUserData> m_listTextureLoadQueue = new List<FacebookUserData>();

    public void Init()
    {
        // Only clears the queue; a request already in flight still completes through
        // OnLoadTexture.
        m_listTextureLoadQueue.Clear();
    }

    /// <summary>
    /// Load Texture.
    /// </summary>
    private void OnLoadTexture(Texture2D texture)
    {
        // Cached even when its item is no longer visible, so a later InScrollItem finds it.
        RootData.instance.SetCacheTexture(m_currentLoadData.name, texture);

        InviteListItem resultObject = GetItemInActive(m_currentLoadData.name);
        if (resultObject != null)
        {
            resultObject.SetTexture(texture);
        }

        // Finish load, and load next texture in queue.
        m_currentLoadData = null;
        LoadTexture(false);
    }

    private void LoadTexture(bool isActive)
    {
        // A non-null m_currentLoadData means a request is in flight, which keeps requests to one
        // at a time.
        if (m_listTextureLoadQueue.Count > 0 && m_currentLoadData == null)
        {
            m_currentLoadData = m_listTextureLoadQueue[0];
            m_listTextureLoadQueue.RemoveAt(0);

            // Do not load if it's ot active.
            if (IsInActive(m_currentLoadData.name))
            {
                ServerProcess.instance.LoadTexture(m_currentLoadData.GetProfile(), OnLoadTexture);
            }
            else
            {
                // Skip load, and load next.
                m_currentLoadData = null;
                LoadTexture(false);
            }
        }
    }

    /// <summary>
    /// Callback of ScrollView.
    /// </summary>
    /// <param name="item">Item.</param>
    public override void InScrollItem(RecycleListItem item)
    {
        base.InScrollItem(item);

        FacebookUserData data = (FacebookUserData)item.m_data;
        Texture texture = RootData.instance.GetCacheTexture(data.name);

        if (texture == null)
        {
            m_listTextureLoadQueue.Add(data);
            this.LoadTexture(true);
        }
        else
        {
            item.SendMessage("SetTexture", texture);
        }
    }

    public override void OutScrollItem(RecycleListItem item)
    {
        base.OutScrollItem(item);
    }

    /// <summary>
    /// True when a visible item in m_inActiveList shows this name.
    /// </summary>
    private bool IsInActive(string key)
    {
        foreach (RecycleListItem item in m_inActiveList)
        {
            InviteListItem cObject = (InviteListItem)item;
            if (item != null && cObject.m_userData.name.Equals(key) && cObject.VerifyVisibility())
            {
                return true;
            }
        }
        return false;
    }

    private InviteListItem GetItemInActive(string key)
    {
        foreach (RecycleListItem item in m_inActiveList)
        {
            InviteListItem cObject = (InviteListItem)item;
            if (cObject != null && cObject.m_userData.name.Equals(key) && cObject.VerifyVisibility())
            {
                return cObject;
            }
        }

        return null;
    }
}
