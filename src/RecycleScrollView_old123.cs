/*
 * Keeps a fixed set of NGUI scroll-view rows and rebinds them to data indices, so only m_viewSize
 * row objects exist however long the data is. InitPool creates the pooled rows, Init binds data
 * from startIndex into slots, and ResetPosition places each slot one cell apart through
 * RePosition. m_inActiveList holds the row in each slot, with null for an empty slot, and
 * m_dataTracker maps each bound data index to its slot. VisibleItem moves hidden rows a window
 * ahead or back. RemoveData deletes one row's data, shifts the later rows up a slot and reuses the
 * freed row at the end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class RecycleScrollView_old123 : MonoBehaviour 
{
	public UIScrollView m_scrollView;
	public GameObject m_itemPrefab;
	public float m_cellHeight;
	private int m_startIndex;
	private int m_scrollCursor;
	/// <summary>
	/// Indexed by slot. RemoveData and SetPool add back a row or a null after each Remove, so the
	/// length stays m_viewSize.
	/// </summary>
	protected List<RecycleListItem> m_inActiveList = new List<RecycleListItem>();
	protected List<RecycleListItem> m_deActiveList = new List<RecycleListItem>();
	/// <summary>
	/// Maps a data index to a slot number.
	/// </summary>
	protected Hashtable m_dataTracker = new Hashtable();
	protected ArrayList m_dataList = new ArrayList();
	protected ArrayList m_originDataList = new ArrayList();
	/// <summary>
	/// InitPool recomputes this from the clip region plus m_extraBuffer.
	/// </summary>
	private int m_viewSize=5;
	/// <summary>
	/// Rows beyond those the clip region shows. VisibleItem starts scanning at half of it from the
	/// current row, using integer division (15 gives 7).
	/// </summary>
	public int m_extraBuffer = 15;
	/// <summary>
	/// The loop stops when the data index reaches m_viewSize: with m_viewSize 20 and startIndex 5,
	/// data 5 to 19 go into slots 0 to 14.
	/// </summary>
	public void Init(ArrayList dataList, int startIndex)
	{
		InitPool();
		m_startIndex =  startIndex;
		m_dataTracker.Clear();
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

		ResetPosition();
	}

	/// <summary>
	/// ArrayList.Remove drops only the first equal element. Later rows move up one slot and one
	/// data index together, so their tracker keys stay valid. Example: rows for data 10 to 14 sit
	/// in slots 0 to 4, and slot 1 is removed. Slots 1 to 3 now hold data 11 to 13, and key 14
	/// still names slot 4.
	/// </summary>
	public void RemoveData(RecycleListItem data)
	{
		m_originDataList.Remove(data.m_data);
		m_dataList.Remove(data.m_data);
		m_originDataList.Remove(data.m_data);

		// List.Remove shifts the later slots down by one; the loop renumbers from the freed
		// position.
		m_inActiveList.Remove(data);
		for (int i = data.m_itemNumber; i < m_inActiveList.Count; i++)
		{
			if (m_inActiveList[i] != null)
			{
				m_inActiveList[i].m_itemNumber = i;
				// m_dataList lost an element before these rows, so their data indices drop by one.
				m_inActiveList[i].m_dataIndex -= 1;
				m_inActiveList[i].name = "item_" + m_inActiveList[i].m_itemNumber + "_" + m_inActiveList[i].m_dataIndex;
				m_inActiveList[i].Refresh();

				// Sets the row straight to its new slot's place.
				RePosition(m_inActiveList[i], i);
			}
		}

		// The reused row takes the data index after the last row's one; when no data is left for it
		// (an empty last slot, or the last row shows the last data), it goes back to the pool.
		RecycleListItem lastItem = m_inActiveList[m_inActiveList.Count - 1];
		if (lastItem == null || lastItem.m_dataIndex + 1 >= m_dataList.Count)
		{
			SetPool(data);
			return;
		}
		// Count is now one less than m_viewSize, so this is the freed last slot.
		data.m_itemNumber = m_inActiveList.Count;
		// RePosition just below overrides the window shift made inside.
		PrepareItemWidthIndex(data, (int)lastItem.m_dataIndex + 1, data.m_dataIndex);

		RePosition(data, data.m_itemNumber);
		m_inActiveList.Add(data);
	}

	public virtual void InScrollItem(RecycleListItem item)
	{
	}
	
	public virtual void OutScrollItem(RecycleListItem item)
	{
	}

	/// <summary>
	/// Example: with buffer 15 and currentIndex 20, the forward pass starts at data 13 and goes
	/// down to 0, turning each hidden row i into i + m_viewSize.
	/// </summary>
	public void VisibleItem(int itemNumber)
	{
		// With no more data than rows, nothing needs recycling.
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

				// This is nested in the block above, so the backward pass runs only when
				// currentIndex + 1 is bound. Here hidden rows from currentIndex plus half the
				// buffer upward become i - m_viewSize.
				if (m_dataTracker.ContainsKey(currentIndex - 1))
				{
					otherItem = m_inActiveList[(int)m_dataTracker[currentIndex - 1]];
					if (otherItem != null && otherItem.VerifyVisibility())
					{			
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
	}
	
	/// <summary>
	/// Redraws bound rows through Refresh without rebinding.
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
		// Init binds at most m_viewSize rows, so this never runs out of pooled rows.
		RecycleListItem item = GetPool();

		item.m_itemNumber = itemIndex;
		item.m_dataIndex = dataIndex;
		PopulateItemWidthIndex(item, dataIndex);
		m_inActiveList[itemIndex] = item;

		m_dataTracker.Add(dataIndex, itemIndex);
		item.InScroll();
	}

	/// <summary>
	/// Shifts the row by m_viewSize cells toward newIndex and rebinds it. Example: with m_viewSize
	/// 20 and cell 60, data 3 becoming 23 moves the row 1200 units down.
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

		// When newIndex is already tracked (RemoveData), it is pointed at this row's slot; the old
		// key stays in the table, as it now names the row that moved up into the removed one's slot.
		if (m_dataTracker.ContainsKey(newIndex))
		{
			m_dataTracker[newIndex] = item.m_itemNumber;
		}
		else
		{
			m_dataTracker.Add(newIndex, (int)m_dataTracker[oldIndex]);
			m_dataTracker.Remove(oldIndex);
		}
	}

	private void PopulateItemWidthIndex(RecycleListItem item, int dataIndex)
	{
		item.name = "item_" + item.m_itemNumber + "_" + dataIndex;
		item.SetData(m_dataList[dataIndex], dataIndex);
	}

	/// <summary>
	/// Resets the scroll view first, then places every bound slot.
	/// </summary>
	public void ResetPosition()
	{
		m_scrollView.ResetPosition();
		m_scrollView.SetDragAmount(0, 0, false);
		for (int i = 0; i < m_inActiveList.Count; i++)
		{
			RecycleListItem item = m_inActiveList[i];
			if (item == null)
				continue;

			RePosition(item, i);
		}
	}

	/// <summary>
	/// Sets only the scrolling axis from the slot number. For example, index 3 with cell 60 gives y
	/// -180, or x 180 horizontally.
	/// </summary>
	public void RePosition(RecycleListItem item, int index)
	{
		if (m_scrollView.movement == UIScrollView.Movement.Vertical)
		{
			item.transform.localPosition = new Vector3(item.transform.localPosition.x, -m_cellHeight * index, item.transform.localPosition.z);
		}
		else
		{	
			item.transform.localPosition = new Vector3(m_cellHeight * index, item.transform.localPosition.y, item.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Destroys the pooled and bound rows, then sizes the pool from the clip height (w) or width
	/// (z). Example: height 300, cell 60 and buffer 15 give 5 + 15 = 20 rows.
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

		for (int i = 0; i < m_viewSize; i++)
		{
			GameObject itemClone = GameObject.Instantiate(m_itemPrefab) as GameObject;
			RecycleListItem item = itemClone.GetComponent<RecycleListItem>();
			item.m_panel = m_scrollView.panel;
			item.transform.parent = transform;
			item.transform.localPosition = new Vector3(0, 0, 0);
			item.transform.localScale = new Vector3(1, 1, 1);
			// The row is pooled directly because SetPool would also append a null, doubling the
			// placeholders.
			item.gameObject.SetActive(false);
			m_deActiveList.Add(item);
			m_inActiveList.Add(null);
		}
	}
	
	/// <summary>
	/// Takes the oldest pooled row and activates it, or returns null when the pool is empty.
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
	/// Hides the row, frees its slot and appends a null so m_inActiveList keeps its length. Remove
	/// does nothing when the row was already taken out, as in RemoveData.
	/// </summary>
	private void SetPool(RecycleListItem item)
	{
		item.gameObject.SetActive(false);
		m_inActiveList.Remove(item);
		m_inActiveList.Add(null);
		m_deActiveList.Add(item);
	}
}
