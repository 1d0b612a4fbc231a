/*
 * Loads rank-list profile pictures one request at a time, keyed by fb_id. The queue and the
 * in-flight entry are static, so every LastRankScrollView instance shares one download chain.
 * InScrollItem uses a cached texture when present; only items whose data is FriendRankData are
 * queued, while RankData items get the cached texture or Texture2D.whiteTexture. OnLoadTexture
 * caches each result, applies it to an item that is still visible and moves to the next queue
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class LastRankScrollView : RecycleScrollView
{
    private static RankData m_currentLoadData = null;
    private static List<RankData> m_listTextureLoadQueue = new List<RankData>();

    /// <summary>
    /// Load Texture.
    /// </summary>
    private void OnLoadTexture(Texture2D texture)
    {
        // The cache key is fb_id, the same key InScrollItem checks before queueing.
        RootData.instance.SetCacheTexture(m_currentLoadData.fb_id, texture);

        RankListItem resultObject = GetItemInActive(m_currentLoadData.fb_id);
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
        // Runs only when nothing is in flight; a skipped entry recurses straight to the next, once
        // per off-screen entry.
        if (m_listTextureLoadQueue.Count > 0 && m_currentLoadData == null)
        {
            m_currentLoadData = m_listTextureLoadQueue[0];
            m_listTextureLoadQueue.RemoveAt(0);

            // Do not load if it's ot active.
            if (IsInActive(m_currentLoadData.fb_id))
            {
                // The request URL is built from fb_id alone rather than from profile_url.
                ServerProcess.instance.LoadTexture("https://graph.facebook.com/"+m_currentLoadData.fb_id+"/picture", OnLoadTexture);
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

        if (item.m_data is FriendRankData)
        {
            RankData data = (RankData)item.m_data;
            Texture texture = RootData.instance.GetCacheTexture(data.fb_id);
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

        // Never queues a request; an uncached picture shows as plain white until the texture is
        // cached.
        if (item.m_data is RankData)
        {
            RankData data = (RankData)item.m_data;
            Texture texture = RootData.instance.GetCacheTexture(data.fb_id);
            if (texture == null)
            {
                item.SendMessage("SetTexture", Texture2D.whiteTexture);
            }
            else
            {
                item.SendMessage("SetTexture", texture);
            }
        }
    }

    public override void OutScrollItem(RecycleListItem item)
    {
        base.OutScrollItem(item);
    }

    private bool IsInActive(string key)
    {
        foreach (RecycleListItem item in m_inActiveList)
        {
            RankListItem cObject = (RankListItem)item;
            if (item != null && cObject.m_rankData.fb_id.Equals(key) && cObject.VerifyVisibility())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first visible item whose rank data has this fb_id, or null.
    /// </summary>
    private RankListItem GetItemInActive(string key)
    {
        foreach (RecycleListItem item in m_inActiveList)
        {
            RankListItem cObject = (RankListItem)item;
            if (cObject != null && cObject.m_rankData.fb_id.Equals(key) && cObject.VerifyVisibility())
            {
                return cObject;
            }
        }

        return null;
    }
}
