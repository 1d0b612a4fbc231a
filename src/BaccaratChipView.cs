/*
 * Shows up to three stacks of chip sprites for one bet area, each stack holding up to ten chips,
 * and places the visible stacks with a layout chosen by how many are shown. Awake caches the stack
 * and chip objects, fills the layout tables and hides everything. SetBet then sets each stack's
 * chip count and moves the visible stacks into place, and Reset hides the stacks again.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaccaratChipView : MonoBehaviour {

	/// <summary>
	/// Number of stacks, looked up as children "items_0" to "items_2".
	/// </summary>
	private const int ITEMS_COUNT = 3;

	/// <summary>
	/// Chips per stack, looked up as "item_0" to "item_9" under each stack.
	/// </summary>
	private const int ITEM_COUNT = 10;

	/// <summary>
	/// Picks the layout table SetBet reads; only BANKER, PLAYER and TIE have entries in
	/// m_dicPosition.
	/// </summary>
	public BaccaratBetType BetType;

	/// <summary>
	/// For each bet type, a list indexed by (visible stack count − 1), whose array holds one local
	/// position per visible stack.
	/// </summary>
	private Dictionary<BaccaratBetType, List<Vector2[]>> m_dicPosition = new Dictionary<BaccaratBetType, List<Vector2[]>>();

	private List<GameObject> m_items = new List<GameObject>();

	private List<List<GameObject>> m_chips = new List<List<GameObject>>();

	void Awake () {

		Vector2[] p_0 = new Vector2[1]{new Vector2(0, 0)};
		Vector2[] p_1 = new Vector2[2]{new Vector2(40, -4), new Vector2(-46, -17)};
		Vector2[] p_2 = new Vector2[3]{new Vector2(45, 20), new Vector2(-41, 13), new Vector2(3, -26)};

		// PLAYER layouts swap the x values of the BANKER ones, and a single stack is centred for
		// every type.
		Vector2[] p_3 = new Vector2[1]{new Vector2(0, 0)};
		Vector2[] p_4 = new Vector2[2]{new Vector2(-46, -4), new Vector2(40, -17)};
		Vector2[] p_5 = new Vector2[3]{new Vector2(-41, 20), new Vector2(45, 13), new Vector2(3, -26)};

		Vector2[] p_6 = new Vector2[1]{new Vector2(0, 0)};
		Vector2[] p_7 = new Vector2[2]{new Vector2(-45, 2.5f), new Vector2(45, 2.5f)};
		Vector2[] p_8 = new Vector2[3]{new Vector2(-55, 5), new Vector2(55, 5), new Vector2(0, -22)};


		m_dicPosition[BaccaratBetType.BANKER] = new List<Vector2[]>();
		m_dicPosition[BaccaratBetType.BANKER].Add(p_0);
		m_dicPosition[BaccaratBetType.BANKER].Add(p_1);
		m_dicPosition[BaccaratBetType.BANKER].Add(p_2);

		m_dicPosition[BaccaratBetType.PLAYER] = new List<Vector2[]>();
		m_dicPosition[BaccaratBetType.PLAYER].Add(p_3);
		m_dicPosition[BaccaratBetType.PLAYER].Add(p_4);
		m_dicPosition[BaccaratBetType.PLAYER].Add(p_5);

		m_dicPosition[BaccaratBetType.TIE] = new List<Vector2[]>();
		m_dicPosition[BaccaratBetType.TIE].Add(p_6);
		m_dicPosition[BaccaratBetType.TIE].Add(p_7);
		m_dicPosition[BaccaratBetType.TIE].Add(p_8);

		for (int i = 0 ; i< ITEMS_COUNT; ++ i) {

			// FindChild returns null for a missing child, so .gameObject throws if the hierarchy
			// lacks these names.
			GameObject items = transform.FindChild("items_" + i).gameObject;
			m_items.Add(items);
			items.SetActive(false);
			List<GameObject> chips = new List<GameObject>();
			m_chips.Add(chips);
			for (int k = 0 ; k < ITEM_COUNT; ++k) {

				GameObject chip =  items.transform.FindChild("item_"+k).gameObject;
				chips.Add(chip);
				chip.SetActive(false);
			}
		}

	}

	//设置值的显示个数
	public void SetBet (int[] activeCounts) {

		// activeCounts needs at least three entries; for {3, 0, 12}, stack 0 shows chips 0–2,
		// stack 1 is hidden, and stack 2 shows all ten chips.
		for (int i = 0 ; i< ITEMS_COUNT; ++ i) {
			List<GameObject> chips = m_chips[i];
			int activeCount = activeCounts[i];
			m_items[i].SetActive(activeCount > 0);
			for( int k = 0; k < ITEM_COUNT; ++ k) {
				chips[k].SetActive(activeCount>k);
			}
		}
		// Visible stacks are gathered in index order, so hidden ones leave no gap; in the example,
		// two are visible, so layout 1 is used, with stack 0 at the first position and stack 2 at
		// the second.
		List<GameObject> activeItems = new List<GameObject>();
		for( int i = 0; i < ITEMS_COUNT; ++ i) {
			if (m_items[i].activeSelf)
				activeItems.Add(m_items[i]);
		}
		if (activeItems.Count > 0) {
			for( int i = 0 ; i < activeItems.Count; ++ i) {
				activeItems[i].transform.localPosition = m_dicPosition[BetType][activeItems.Count - 1][i];
			}
		}
		activeItems = null;
	}

	/// <summary>
	/// Only the stack parents are hidden; chip flags stay as they are until the next SetBet sets
	/// all of them.
	/// </summary>
	public void Reset() {
		for (int i = 0 ; i< ITEMS_COUNT; ++ i) {
			m_items[i].SetActive(false);

		}
	}
}
