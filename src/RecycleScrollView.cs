/*
 * Shows a long data list in an NGUI scroll view using a fixed set of row objects that get rebound
 * to other data indices. InitPool destroys old rows and clones one prefab per slot into an
 * inactive pool. Init then binds data to the first slots, and ResetPosition lays them out one cell
 * apart. m_inActiveList holds the row in each slot, with null for an empty slot, and m_dataTracker
 * maps each bound data index to its slot. VisibleItem, given a slot number, moves hidden rows on
 * one side of that row a whole window of m_viewSize cells toward the other end and rebinds them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class RecycleScrollView : MonoBehaviour 
{
	public UIScrollView m_scrollView;
	public GameObject m_itemPrefab;
	public float m_cellHeight;
	private int m_startIndex;
	private int m_scrollCursor;
	/// <summary>
	/// Indexed by slot number. InitPool fills it with one null per row, so its length is m_viewSize
	/// and Init assigns by index rather than adding.
	/// </summary>
	protected List<RecycleListItem> m_inActiveList = new List<RecycleListItem>();
	/// <summary>
	/// Inactive rows in the pool: GetPool takes from the front and SetPool appends.
	/// </summary>
	protected List<RecycleListItem> m_deActiveList = new List<RecycleListItem>();
	/// <summary>
	/// Maps a bound data index to the slot number of the row showing it. PrepareItemWidthIndex
	/// moves an entry from the old data index to the new one.
	/// </summary>
	protected Hashtable m_dataTracker = new Hashtable();
	protected ArrayList m_dataList = new ArrayList();
	protected ArrayList m_originDataList = new ArrayList();
	/// <summary>
	/// InitPool overwrites this with the number of cells the clip region holds plus m_extraBuffer.
	/// </summary>
	private int m_viewSize=7;
	/// <summary>
	/// Extra rows beyond those that fit the clip region. VisibleItem also starts scanning at half
	/// of it from the current row, using integer division (21 gives 10).
	/// </summary>
	public int m_extraBuffer = 21;
	/// <summary>
	/// Binds data from startIndex into slots 0, 1 and so on. The loop stops when the data index,
	/// not the slot count, reaches m_viewSize: with m_viewSize 25 and startIndex 3, slots 0 to 21
	/// get data 3 to 24.
	/// </summary>
	public void Init(ArrayList dataList, int startIndex = 0)
	{
		InitPool();
		m_startIndex =  startIndex;
		m_dataTracker.Clear();
		// These are shallow copies, so later changes to the caller's list do not shift indices
		// here.
		m_dataList = new ArrayList(dataList);
		m_originDataList = new ArrayList(dataList);
		
		int effectIndex = 0;
		for (int i = startIndex; i < dataList.Count; i++)
		{
			if (i >= m_viewSize)
			{
				break;
			}			
			InitItemWidthIndex(i, effectIndex);
			effectIndex++;
		}

		// Places slots by number and scrolls back to the start.
		ResetPosition();
	}

	/// <summary>
	/// Empty here; a subclass can override these hooks.
	/// </summary>
	public virtual void InScrollItem(RecycleListItem item)
	{
	}
	
	public virtual void OutScrollItem(RecycleListItem item)
	{
	}

	/// <summary>
	/// If the row for the next data index is visible, hidden rows from currentIndex minus half the
	/// buffer down to 0 move forward by m_viewSize data indices. If the row for the previous index
	/// is visible, hidden rows from currentIndex plus half the buffer upward move back. Example:
	/// with buffer 21 and currentIndex 30, the first scan starts at 20.
	/// </summary>
	public void VisibleItem(int itemNumber)
	{
		// With no more data than rows, every data item already has a row, so nothing is recycled.
		if (m_dataList.Count > m_viewSize)
		{
			RecycleListItem item = m_inActiveList[itemNumber];
			RecycleListItem otherItem = null;
			if (item == null)
				return;

			int currentIndex = item.m_dataIndex;

			int id = 0;
			if (m_dataTracker.ContainsKey(currentIndex + 1))
			{
				otherItem = m_inActiveList[(int)m_dataTracker[currentIndex + 1]];
				if (otherItem != null && otherItem.VerifyVisibility())
				{			
					// The scan runs only if data index id is still bound. A hidden row i becomes i
					// + m_viewSize, and the check below keeps that inside the data list.
					id = currentIndex - m_extraBuffer / 2;
					if (m_dataTracker.ContainsKey(id))
					{
						for (int i = id; i >= 0; i--)
						{
							if (m_dataTracker.ContainsKey(i))
							{
								otherItem = m_inActiveList[(int)m_dataTracker[i]];
								if (otherItem != null && !otherItem.VerifyVisibility())
								{
									item = m_inActiveList[(int)m_dataTracker[i]];
									if (i + m_viewSize < m_dataList.Count && i > -1)
									{
										PrepareItemWidthIndex(item, i + m_viewSize, i);
									}
								}
							}
						}
					}
				}
			}

			if (m_dataTracker.ContainsKey(currentIndex - 1))
			{
				otherItem = m_inActiveList[(int)m_dataTracker[currentIndex - 1]];
				if (otherItem != null && otherItem.VerifyVisibility())
				{			
					// Mirror pass: here i - m_viewSize must stay at 0 or above.
					id = currentIndex + m_extraBuffer/2;
					if (m_dataTracker.ContainsKey(id))
					{
						for (int i = id; i < m_dataList.Count; i++)
						{
							if (m_dataTracker.ContainsKey(i))
							{
								otherItem = m_inActiveList[(int)m_dataTracker[i]];
								if (otherItem != null && !otherItem.VerifyVisibility())
								{
									item = m_inActiveList[(int)m_dataTracker[i]];
									if (i - m_viewSize > -1 && i < m_dataList.Count)
									{
										PrepareItemWidthIndex(item, i - m_viewSize, i);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Redraws every bound row through Refresh without rebinding data.
	/// </summary>
	public void ApplyData()
	{
		foreach(RecycleListItem temp in m_inActiveList)
		{
			if (temp != null)
			{
				temp.Refresh();
			}
		}
	}

	private void InitItemWidthIndex(int dataIndex, int itemIndex)
	{
		// Init binds at most m_viewSize rows, and InitPool created that many, so the pool is not
		// empty here.
		RecycleListItem item = GetPool();

		item.m_itemNumber = itemIndex;
		item.m_dataIndex = dataIndex;
		PopulateItemWidthIndex(item, dataIndex);
		m_inActiveList[itemIndex] = item;

		// Hashtable.Add throws on a key already present. Init clears the table first, so each data
		// index is added once.
		m_dataTracker.Add(dataIndex, itemIndex);
		item.InScroll();
	}

	/// <summary>
	/// Moves a row a whole window, m_viewSize cells, toward its new data index and rebinds it.
	/// Vertical slots grow downward, so a higher index moves the row down; horizontal slots grow
	/// rightward. Example: with m_viewSize 25 and cell 100, data 5 becoming 30 moves the row 2500
	/// units down.
	/// </summary>
	private void PrepareItemWidthIndex(RecycleListItem item, int newIndex, int oldIndex)
	{
		if (newIndex < oldIndex)
		{
			if (m_scrollView.movement == UIScrollView.Movement.Vertical)
			{
				item.transform.localPosition += new Vector3(0, m_viewSize*m_cellHeight, 0);
			}
			else
			{
				item.transform.localPosition -= new Vector3(m_viewSize*m_cellHeight, 0, 0);
			}
		}
		else
		{
			if (m_scrollView.movement == UIScrollView.Movement.Vertical)
			{
				item.transform.localPosition -= new Vector3(0, m_viewSize*m_cellHeight, 0);
			}
			else
			{
				item.transform.localPosition += new Vector3(m_viewSize*m_cellHeight, 0, 0);
			}
		}

		item.m_dataIndex = newIndex;
		PopulateItemWidthIndex(item, newIndex);

		// The slot number is read under oldIndex before that key is removed, and Add throws if
		// newIndex is already bound.
		m_dataTracker.Add(newIndex, (int)m_dataTracker[oldIndex]);
		m_dataTracker.Remove(oldIndex);
	}

	private void PopulateItemWidthIndex(RecycleListItem item, int dataIndex)
	{
		// The name records the slot and the data index, for example item_3_28.
		item.name = "item_" + item.m_itemNumber + "_" + dataIndex;
		item.SetData(m_dataList[dataIndex], dataIndex);
	}

	/// <summary>
	/// Position comes from the slot number: slot i goes to y = -m_cellHeight * i, or x =
	/// m_cellHeight * i horizontally. For example, slot 4 with cell 80 sits at y -320.
	/// </summary>
	public void ResetPosition()
	{
		for(int i = 0; i < m_inActiveList.Count; i++)
		{
			RecycleListItem item = m_inActiveList[i];
			if (item == null)
				continue;

			if (m_scrollView.movement == UIScrollView.Movement.Vertical)
			{
				item.transform.localPosition = new Vector3(item.transform.localPosition.x, -m_cellHeight * i, item.transform.localPosition.z);
			}
			else
			{	
				item.transform.localPosition = new Vector3(m_cellHeight * i, item.transform.localPosition.y, item.transform.localPosition.z);
			}
		}

		m_scrollView.SetDragAmount(0, 0, false);
		m_scrollView.ResetPosition();
	}

	/// <summary>
	/// Destroys the existing rows (Unity defers Destroy to the end of the frame), then sizes the
	/// pool from the clip region, where NGUI's z is width and w is height. Example: height 450,
	/// cell 100 and buffer 21 give (int)4.5 + 21 = 25 rows.
	/// </summary>
	private void InitPool()
	{
		foreach(RecycleListItem temp1 in m_inActiveList)
		{
			if (temp1 != null)
			{
				GameObject.Destroy(temp1.gameObject);
			}
		}
		
		foreach(RecycleListItem temp2 in m_deActiveList)
		{
			if (temp2 != null)
			{
				GameObject.Destroy(temp2.gameObject);
			}
		}
		
		// This runs before the new clones are parented, so only earlier children are destroyed.
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject.Destroy(transform.GetChild(i).gameObject);
		}

		m_inActiveList.Clear();
		m_deActiveList.Clear();

		if (m_scrollView.movement == UIScrollView.Movement.Vertical)
		{
			m_viewSize = (int)(m_scrollView.panel.baseClipRegion.w / m_cellHeight) + m_extraBuffer;
		}
		else
		{
			m_viewSize = (int)(m_scrollView.panel.baseClipRegion.z / m_cellHeight) + m_extraBuffer;
		}

		// Each clone starts hidden in the pool, with a null placeholder for its slot.
		for (int i = 0; i < m_viewSize; i++)
		{
			GameObject itemClone = GameObject.Instantiate(m_itemPrefab) as GameObject;
			RecycleListItem item = itemClone.GetComponent<RecycleListItem>();
			item.m_panel = m_scrollView.panel;
			item.m_parent = this;
			item.transform.parent = transform;
			item.transform.localPosition = new Vector3(0, 0, 0);
			item.transform.localScale = new Vector3(1, 1, 1);
			SetPool(item);
			m_inActiveList.Add(null);
		}
	}
	
	/// <summary>
	/// Takes the oldest pooled row and activates it; returns null when the pool is empty.
	/// </summary>
	private RecycleListItem GetPool()
	{
		if (m_deActiveList.Count > 0)
		{
			RecycleListItem item = m_deActiveList[0];
			m_deActiveList.RemoveAt(0);
			item.gameObject.SetActive(true);
			return item;
		}

		return null;
	}
	
	/// <summary>
	/// A null row is ignored; any other row is hidden and appended to the pool.
	/// </summary>
	private void SetPool(RecycleListItem item)
	{
		if (item != null)
		{
			item.gameObject.SetActive(false);
			m_deActiveList.Add(item);
		}
	}
}
