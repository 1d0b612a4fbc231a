/*
 * Base list item that tells its RecycleScrollView when it scrolls into or out of view. While the
 * parent's scroll view has momentum along its movement axis, Update rechecks whether the panel
 * shows the background sprite and, on a change, calls InScroll or OutScroll, which forward to the
 * parent.
 */
using UnityEngine;

public class RecycleListItem : MonoBehaviour
{
    public UIPanel m_panel;
    public UISprite m_background;
    public RecycleScrollView m_parent;
    public object m_data;
    public int m_itemNumber;
    public int m_dataIndex;
    /// <summary>
    /// Starts true, so an item first found hidden during scrolling fires OutScroll.
    /// </summary>
    public bool m_visible = true;

    void Update()
    {
        // Visibility is checked only while scrolling in either direction; items at rest keep their
        // last m_visible.
        if (m_parent != null && currentMomentum() > 0.0f)
        {
            bool heightVisible = VerifyVisibility();

            if (heightVisible != m_visible)
            {
                m_visible = heightVisible;
                if (!m_visible)
                {
                    OutScroll();
                }
                else
                {
                    InScroll();
                }
            }
        }
        else if (m_parent != null && currentMomentum() < 0.0f)
        {
            bool heightVisible = VerifyVisibility();

            if (heightVisible != m_visible)
            {
                m_visible = heightVisible;
                if (!m_visible)
                {
                    OutScroll();
                }
                else
                {
                    InScroll();
                }
            }
        }
    }

    public bool VerifyVisibility()
    {
        return m_panel.IsVisible(m_background);
    }

    public virtual void SetData(object data, int dataIndex)
    {
        m_data = data;
        m_dataIndex = dataIndex;
    }

    public virtual void Refresh()
    {

    }

    public virtual void InScroll()
    {
        m_parent.InScrollItem(this);
        m_parent.VisibleItem(m_itemNumber);
    }

    public virtual void OutScroll()
    {
        m_parent.OutScrollItem(this);
        m_parent.VisibleItem(m_itemNumber);
    }

    float currentMomentum()
    {
        // Horizontal lists use the x momentum; any other movement uses y.
        if(m_parent.m_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            return m_parent.m_scrollView.currentMomentum.x;
        }
        return m_parent.m_scrollView.currentMomentum.y;
    }
}
