/*
 * Draws a results road for baccarat on a grid of 36 columns of 5 rows. A result goes one row down
 * while the same side keeps winning, and a change of side or a full column starts the next column.
 * AddHistoryData takes a result and lets CheckHistoryVector move the column/row cursor, then puts
 * a pooled marker on that cell and recomputes the win percentages from all results so far.
 * ResetHistoryInfo returns markers to the pool and seeds a random history, and DownUpHistory
 * slides the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaccaratHistoryGraph : MonoBehaviour {

	/// <summary>
	/// Moved to the cell of each newly placed marker.
	/// </summary>
	public GameObject m_CurrentPhase;

	/// <summary>
	/// Cell positions indexed [column][row]: x = −498.5 + 36·column and y = 99.5 − 36·row, so
	/// column 2, row 1 is (−426.5, 63.5).
	/// </summary>
	private List<List<Vector3>> m_VectorList;
	private List<GameObject> m_ListHistoryObj;
	private List<GameObject> m_ListHistoryObjPool;
	private Transform m_ObjPoolRoot;

	/// <summary>
	/// Cursor column and row of the latest marker.
	/// </summary>
	private int m_ListIndex; 
	private int m_VectorIndex; 

	private const int m_MaxVectorListCount = 36;
	private const int m_MaxVectorCount = 5;
	private const float m_VectorXSpace = 36.0f;
	private const float m_VectorYSpace = 36.0f;

	private float m_VectorStartX; 
	private float m_VectorStartY;

	/// <summary>
	/// Every result, including those past a full grid; the percentages are computed from it.
	/// </summary>
	private List<string> m_ListHistoryPrefsString;

	/// <summary>
	/// The last non-tie result, or "start" until one has been seen.
	/// </summary>
	private string m_bBorP = "start";
	/// <summary>
	/// True until the first result after a reset, which stays on cell (0,0).
	/// </summary>
	private bool m_IsHistoryInit = true;
	private bool m_IsTied;

	public bool m_IsDown;

	void Awake () {
		m_VectorIndex = 0;
		m_ListIndex = 0;
		m_VectorStartX = -498.5f;
		m_VectorStartY = 99.5f;
		m_ListHistoryPrefsString = new List<string>();
		m_ListHistoryObj = new List<GameObject>();

		m_VectorList = new List<List<Vector3>>();
		for (int _ii = 0; _ii < m_MaxVectorListCount; ++_ii) {
			List<Vector3> _vecList = new List<Vector3>();
			m_VectorList.Add(_vecList);
			for (int _iii = 0; _iii < m_MaxVectorCount; _iii++) {
				_vecList.Add(new Vector3(m_VectorStartX + _ii * m_VectorXSpace, m_VectorStartY - _iii * m_VectorYSpace, 0));
			}
		}

		m_ListHistoryObjPool = new List<GameObject>();
		// The pool starts with the prebuilt children of "objPool", and ReleaseObj puts markers
		// back under it.
		m_ObjPoolRoot = transform.FindChild("objPool");
		for(int _i = 0; _i < m_ObjPoolRoot.childCount; ++_i)
		{
			GameObject _obj = m_ObjPoolRoot.GetChild(_i).gameObject;
			_obj.SetActive(false);
			m_ListHistoryObjPool.Add(_obj);
		}
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Markers go back to the pool before the list is cleared, and then 3 to 29 random results are
	/// added, since the int Random.Range excludes its maximum.
	/// </summary>
	public void ResetHistoryInfo () {
		for(int _i = 0; _i < m_ListHistoryObj.Count; ++_i) {
			ReleaseObj(m_ListHistoryObj[_i]);
		}
		m_ListHistoryObj.Clear();
		m_ListHistoryPrefsString.Clear();
		m_VectorIndex = 0;
		m_ListIndex = 0;
		m_bBorP = "start";
		m_IsTied = false;
		m_IsHistoryInit = true;

		int _count = UnityEngine.Random.Range(3, 30);
		for (int _i = 0; _i < _count; ++ _i) {
			AddHistoryData(string.Empty);
		}
	}

	/// <summary>
	/// Becomes true once the cursor has moved past the last column; from then on, results are
	/// counted but no longer drawn.
	/// </summary>
	public bool IsLogOver () {
		if(m_ListIndex < m_MaxVectorListCount) {
			return false;
		} else {
			return true;
		}
	}

	void UpdatePercentage () {
		int _playerWin = 0;
		int _bankerWin = 0;
		int _tieWin = 0;
		for (int _i = 0; _i < m_ListHistoryPrefsString.Count; ++ _i) {
			if (m_ListHistoryPrefsString[_i].Equals("P")) {
				_playerWin ++;
			} else if (m_ListHistoryPrefsString[_i].Equals("B")) {
				_bankerWin ++;
			}else if (m_ListHistoryPrefsString[_i].Equals("T")) {
				_tieWin ++;
			}
		}
		// Each side's share has one decimal; for 5 P, 4 B and 1 T, the labels read 50.0%, 40.0%
		// and 10.0%.
		float _playerp = _playerWin*100.0f/(_playerWin + _bankerWin + _tieWin);
		float _bankerp = _bankerWin*100.0f/(_playerWin + _bankerWin + _tieWin);
		float _tiep = _tieWin*100.0f/(_playerWin + _bankerWin + _tieWin);
		transform.FindChild("contents/Grid/Labels/player").GetComponent<UILabel>().text = _playerp.ToString("F1") + "%";
		transform.FindChild("contents/Grid/Labels/banker").GetComponent<UILabel>().text = _bankerp.ToString("F1") + "%";
		transform.FindChild("contents/Grid/Labels/tie").GetComponent<UILabel>().text = _tiep.ToString("F1") + "%";
	}

	/// <summary>
	/// Only the button for the opposite direction stays visible; down tweens the contents to y −100
	/// over 0.5 s, and up tweens them to y 157 over 0.4 s.
	/// </summary>
	public void DownUpHistory(bool bDown) {
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		m_IsDown = bDown;
		Transform _histroyGraph = this.transform.FindChild("contents");
		if( bDown ) {
			_histroyGraph.FindChild("Grid/button_down").gameObject.SetActive(!m_IsDown);
			_histroyGraph.FindChild("Grid/button_up").gameObject.SetActive(m_IsDown);
			TweenPosition.Begin(_histroyGraph.gameObject, 0.5f, new Vector3(0f, -100f, 0f)).method = UITweener.Method.BounceIn;
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_BOARD_DOWN, SoundLayer.Game, SoundTag.Baccarat);
		} else {
			_histroyGraph.FindChild("Grid/button_down").gameObject.SetActive(!m_IsDown);
			_histroyGraph.FindChild("Grid/button_up").gameObject.SetActive(m_IsDown);
			TweenPosition.Begin(_histroyGraph.gameObject, 0.4f, new Vector3(0f, 157f, 0f)).method = UITweener.Method.EaseOut;
			BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_BOARD_UP, SoundLayer.Game, SoundTag.Baccarat);
		}
	}

	public void AddHistoryData(string win) {
		// A null or empty value draws rn from 0–99: 0–46 gives P, 47–94 gives B and 95–99 gives T.
		if (string.IsNullOrEmpty(win)) {
			//random to p b t
			int rn = UnityEngine.Random.Range(0, 100);
			if( rn < 47) {
				win = "P";
			} else if( rn < 95 ) {
				win = "B";
			} else {
				win = "T";
			}
		}
		if (CheckHistoryVector(win)) {
			GameObject _obj = GetObjFromPool();
			_obj.transform.parent = transform.FindChild("contents/Grid").transform;
			_obj.transform.localScale = Vector3.one;
			// Activates the marker child named after the result, so win must match a child name.
			_obj.transform.FindChild(win).gameObject.SetActive(true);
			_obj.transform.localPosition = m_VectorList[m_ListIndex][m_VectorIndex];
			m_CurrentPhase.transform.localPosition = m_VectorList[m_ListIndex][m_VectorIndex];
			m_ListHistoryObj.Add(_obj);
		}
		// Recorded even when the grid is full, so the percentages still include it.
		m_ListHistoryPrefsString.Add(win);
		UpdatePercentage();
	}

	//Get a game entities from the Prefab pool
	GameObject GetObjFromPool(){
		GameObject _returnObj = null;
		if( m_ListHistoryObjPool.Count > 0 ) {
			_returnObj = m_ListHistoryObjPool[0];
			m_ListHistoryObjPool.RemoveAt(0);
		} else {
			_returnObj = GameObject.Instantiate( Resources.Load("Prefabs/RaceInfo/BaccaratHistoryObject"),Vector3.zero,Quaternion.identity) as GameObject;
		}
		_returnObj.SetActive(true);
		return _returnObj;
	}
	
	void ReleaseObj(GameObject go){
		// All children are hidden so that the next reuse shows only the one result it activates.
		go.SetActive(false);
		for (int _i = 0; _i < go.transform.childCount; ++ _i) {
			go.transform.GetChild(_i).gameObject.SetActive(false);
		}
		go.transform.parent = m_ObjPoolRoot;
		m_ListHistoryObjPool.Add(go);
	}

	//Vectors in order to obtain the current method where each ball position
	//For example, like a single dragon play out
	bool CheckHistoryVector(string later) {
		if (m_IsHistoryInit) {
			if ("T".Equals(later)) {
				m_IsTied = true;
			} else {
				m_bBorP = later;
				m_IsTied = false;
			}
			m_IsHistoryInit = false;
		} else {
			if(m_IsTied) {
				if("T".Equals(later)) {
					//do nouthing
				} else {
					if (m_bBorP.Equals("start")) {
						m_bBorP = later;
						m_VectorIndex++;
						m_IsTied = false;
					} else if (m_bBorP.Equals(later)) {
						// After row 4, a sixth result in a row for the same side starts the next
						// column at row 0.
						if (m_VectorIndex < (m_MaxVectorCount - 1)) {
							m_VectorIndex ++;
							m_bBorP = later;
							m_IsTied = false;
						} else if(m_VectorIndex >= (m_MaxVectorCount - 1)) {
							m_VectorIndex = 0;
							m_ListIndex ++;
							m_bBorP = later;
							m_IsTied = false;
						}
					} else {
						m_VectorIndex = 0;
						m_ListIndex ++;
						m_bBorP = later;
						m_IsTied = false;
					}
				}
			} else {
				if("T".Equals(later)) {
					m_IsTied = true;
				} else {
					if (m_bBorP.Equals("start")) {
						m_bBorP = later;
						m_VectorIndex++;
						m_IsTied = false;
					} else if (m_bBorP.Equals(later)) {
						if (m_VectorIndex < (m_MaxVectorCount - 1)) {
							m_VectorIndex ++;
							m_bBorP = later;
							m_IsTied = false;
						} else if(m_VectorIndex >= (m_MaxVectorCount - 1)) {
							m_VectorIndex = 0;
							m_ListIndex ++;
							m_bBorP = later;
							m_IsTied = false;
						}
					} else {
						m_VectorIndex = 0;
						m_ListIndex ++;
						m_bBorP = later;
						m_IsTied = false;
					}
				}
			}
		}

		// Returns false once the column index reaches 36, and the caller then skips drawing.
		if(m_ListIndex < m_MaxVectorListCount) {
			return true;
		} else {
			return false;
		}
	}
}
