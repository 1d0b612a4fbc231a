/*
 * Runs the three-reel slot. Awake builds the reels and tiles, SetData stores the callbacks and
 * sizes the per-reel symbol lists, ShowInit loads the class's slot data, and DoSpin picks an
 * outcome, fills the reels and animates them to a stop. Outcomes come from a queue of precomputed
 * 3x3 grids that CreateSlotData keeps topped up, and Gernerate writes the front grid into the
 * visible rows and scores five pay lines against the bet line count. Much of the state is static
 * and read by SlotLine and SlotAnimationManager, so SetData and ShowInit must run before DoSpin.
 * ASSURANCE turns DoSpin into a logged batch simulation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Path;

public class SlotMachine : MonoBehaviour
{
    public static Vector3 CELL_SIZE = new Vector3(235, 143, 1); // 셀사이즈 X, Y, Z
    public static Vector3 CELL_SCALE = new Vector3(1, 1, 1);

    public static int TOTAL_LINE = 3;
    public static int TOTAL_CELL = 7;
    public static int TOTAL_SYMBOLS = 6;

    public static int SLOT_DEFAULT_COUNT = 15;
    public static int SLOT_ADD_COUNT = 10;
    
    public static int BET_MAX_LINE = 5;

    public static int SLOT_DATA_COUNT = 10; // SLOT 데이터 생성 장수 

    public static bool ASSURANCE = false; // 릴 생성 시뮬레이션

	/// <summary>
	/// Shared with SlotLine and SlotAnimationManager, and reallocated by Awake on every machine
	/// instance.
	/// </summary>
	public static SlotTile[,] m_tiles = new SlotTile[TOTAL_LINE, TOTAL_CELL];
	public static Transform[] m_lines = new Transform[TOTAL_LINE];
	public static SlotLine[] m_lineList = new SlotLine[TOTAL_LINE];

	/// <summary>
	/// One list per reel; entry j is the symbol that the tile with idx j shows when the reel stops.
	/// </summary>
	public static List<List<int>> m_symbolIndex;
	
    public static int m_bet_index = 0;
    public static long m_bet_money = 0;
    /// <summary>
    /// Lines are numbered from 0, and line k pays only when m_bet_line is greater than k.
    /// </summary>
    public static int m_bet_line = BET_MAX_LINE;

    public GameObject SlotTilePrefab;

    // Pay Result Data
    BaseSlotData m_slotData;
    System.Action<SlotState, object> m_stateCallback;
    System.Action<SlotResultData> m_resultCallback;


    /// <summary>
    /// Null from SpinInit until Gernerate runs, then passed to the result callback when the last
    /// reel stops.
    /// </summary>
    public SlotResultData m_slotResultData; // 슬롯 결과값 : 정답에 대한 타겟 위치 


    /// <summary>
    /// Reel i gets 15 + 10*i entries (15, 25 and 35), which is also the number of rolls that reel
    /// makes, so later reels spin longer. Every entry starts at -1 until a spin fills it.
    /// </summary>
    public void SetData(Action<SlotState, object> stateCallback, Action<SlotResultData> resultCallback)
    {
        m_stateCallback = stateCallback;
        m_resultCallback = resultCallback;

        m_symbolIndex = new List<List<int>>();
        for( int i=0; i<TOTAL_LINE; i++)
        {
            m_symbolIndex.Add(new List<int>());
            int cnt = SLOT_DEFAULT_COUNT + i * SLOT_ADD_COUNT;
            for (int j = 0; j < cnt; j++)
            {
                m_symbolIndex[i].Add(-1);
            }
        }
    }

    void Awake()
    {
        m_StartIndexY = (TOTAL_CELL - 1) / 2 - (TOTAL_LINE - 1) / 2; // 슬롯 시작 위치 = 7/2 - 3/2 = 2

        // These are fresh arrays, replacing whatever static arrays existed before.
        m_lines = new Transform[TOTAL_LINE];
        m_lineList = new SlotLine[TOTAL_LINE];
        m_tiles = new SlotTile[TOTAL_LINE, TOTAL_CELL];

        for ( int i=0; i < TOTAL_LINE; i++)
        {
            GameObject line = new GameObject();
            line.transform.parent = this.transform;
            SlotLine ceilline = line.AddComponent<SlotLine>();
            ceilline.idx = i;
            m_lines[i] = line.transform; // m_lines 저장 
            // Reels sit at x = -235, 0 and 235. y = -143*7/2 + 71.5 = -429, so the seven tiles
            // placed from 0 to 858 are centred on the machine.
            line.transform.localPosition = new Vector3(-CELL_SIZE.x + i * CELL_SIZE.x, CELL_SIZE.y * TOTAL_CELL / -2f + CELL_SIZE.y / 2f, 0);
            line.transform.localScale = Vector3.one;
            line.name = "Line" + (i + 1).ToString("000"); // (0~2)+1 -> 1~3
            ceilline.tiles = new SlotTile[TOTAL_CELL];

            for (int j = 0; j < TOTAL_CELL; j++)  // 세로줄 7칸
            {
                // Prefab을 이용해서 GameObject 생성
                GameObject tileObj = GameObject.Instantiate(SlotTilePrefab) as GameObject;
                tileObj.name = "Tile" + (j + 1).ToString("000");

                SlotTile tile = tileObj.GetComponent<SlotTile>(); // Instantiate로 생성된 gameObject에도 Prefab에서 적용한 컴포넌트는 자동으로 붙기 때문에 , 얻어온 컴포넌트에서 각 tile에 필요한 속성을 채워준다.

                m_tiles[i,j] = tile; // 배열에 <slot>들을 넣는다
                tile.Height = CELL_SIZE.y;
                tile.SlotMachine = this;
                int rand = UnityEngine.Random.Range(0, TOTAL_SYMBOLS) % TOTAL_SYMBOLS;
                tile.SetTileSprite(rand); // 타일(슬롯) 그림 설정
                tile.SlotLine = ceilline;
                ceilline.tiles[j] = tile;
				// Array position j gets idx 6-j, the same mapping that RollCells keeps.
				tile.idx = TOTAL_CELL - 1 - j;

                tileObj.transform.parent = line.transform;
                tileObj.transform.localPosition = new Vector3(0, j * CELL_SIZE.y, 0);
                tileObj.transform.localScale = CELL_SCALE;
                tileObj.transform.localRotation = Quaternion.identity;

            }
            m_lineList[i] = ceilline;
        }        
    }
    
    public void ShowInit()
    {
        // 슬롯 Tile(slot)초기화 
        for ( int i = 0; i < m_lineList.Length; i++)
        {
            for( int j = 0; j < m_lineList[i].tiles.Length; j++)
            {
                int rand = UnityEngine.Random.Range(0, TOTAL_SYMBOLS) % TOTAL_SYMBOLS;
                m_lineList[i].tiles[j].SetTileSprite(rand);
            }
        }

        // RootData's current class number picks both the subclass and the table category.
        m_slotData = BaseSlotData.Create( TOTAL_LINE, RootData.instance.m_currentClassType ); // 슬롯 정보 가져오기
        // Clearing the outcome queue makes the next spin refill it from the new class's strips.
        m_slotTileDataList.Clear(); // 생성된 슬롯 정보 초기화 
        
        List<List<int>> dataList = m_slotData.getReelTableDataList();

        string probTable = string.Empty;
        // This sizes the array from the longest reel table, so every reel's entries fit.
        int maxCount = 0;
        for (int i = 0; i < TOTAL_LINE; i++)
        {
            maxCount = Mathf.Max(maxCount, dataList[i].Count);
        }
        string[] lineString = new string[maxCount]; // reelTable의 개수로 배열 생성 

        // reelTable안의 심볼 개수 만큼 ProbTable 제작 ( 코드로 ProbTable 해석 )
        for (int i = 0; i < TOTAL_LINE; i++)
        {
            // A null row string acts as empty text under concatenation, and row j gathers entry j
            // of each reel long enough to have one.
            for (int j = 0; j < dataList[i].Count; j++)
            {
                lineString[j] += dataList[i][j] + "\t";
            }
        }

        for (int i = 0; i < lineString.Length; i++)
        {
            probTable += lineString[i] + "\n";
        }
    }

    // m_symbolIndex 초기화 
    void SpinInit()
    {
        // Tops up the outcome queue before the reels are reset, which also refreshes m_isSign.
        CreateSlotData();
        for (int i = 0; i < m_symbolIndex.Count; i++)
        {
            // During the spin each reel reads its list from the last entry down.
            m_lineList[i].readLineIndex = m_symbolIndex[i].Count - 1;
            for (int j = 0; j < m_symbolIndex[i].Count; j++)
            {
                m_symbolIndex[i][j] = -1;
            }
        }
        m_slotResultData = null;
    }

    public static SlotTile GetTileToIndex(int lineIndex, int slotIndex)
    {
        return SlotMachine.m_lineList[lineIndex].GetTile(slotIndex);
    }

    /// <summary>
    /// Line types by row offset from m_StartIndexY: 0 is offset 1 on all reels, 1 is offset 0, 2 is
    /// offset 2, 3 is the diagonal 0-1-2 and 4 is the diagonal 2-1-0. This is the same order
    /// Gernerate and CreateSlotData use.
    /// </summary>
    SlotPayTableData checkPayToType(int type)
    {
        switch (type)
        {
            case 0:
                return m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 1], m_symbolIndex[1][m_StartIndexY + 1], m_symbolIndex[2][m_StartIndexY + 1]);
            case 1:
                return m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 0], m_symbolIndex[1][m_StartIndexY + 0], m_symbolIndex[2][m_StartIndexY + 0]);
            case 2:
                return m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 2], m_symbolIndex[1][m_StartIndexY + 2], m_symbolIndex[2][m_StartIndexY + 2]);
            case 3:
                return m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 0], m_symbolIndex[1][m_StartIndexY + 1], m_symbolIndex[2][m_StartIndexY + 2]);
            case 4:
                return m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 2], m_symbolIndex[1][m_StartIndexY + 1], m_symbolIndex[2][m_StartIndexY + 0]);
            default:
                return null;
        }
    }

    public static int m_StartIndexY;
    
    public List<SlotTileData> m_slotTileDataList = new List<SlotTileData>(); // 생성된 reelData를 저장하는 리스트 
    private int assurance_reel_total_count = 140608; // 시뮬레이션 릴 카운트

    /// <summary>
    /// The bound is inclusive, so the queue is filled until it holds SLOT_DATA_COUNT + 1 grids: an
    /// empty queue gets 11, and after a spin takes one, a single grid is added.
    /// </summary>
    void CreateSlotData()
    {
        for (int i = m_slotTileDataList.Count; i <= SLOT_DATA_COUNT; i++)
        {
            SlotTileData data = new SlotTileData();
            
            int[,] reels = new int[TOTAL_LINE, TOTAL_LINE];
            for (int x = 0; x < TOTAL_LINE; x++)
            {
                for (int y = 0; y < TOTAL_LINE; y++)
                {
                    // Stored as reels[reel, row], each value a uniform pick from that reel's
                    // weighted strip.
                    reels[x, y] = m_slotData.getReelTableDataList()[x][(int)UtilRandom.Next(0, m_slotData.getReelTableDataList()[x].Count)];
                }
            }
            // Scores the same five lines as checkPayToType, in the same order, on rows 0 to 2 of
            // the grid.
            SlotPayTableData pay1 = m_slotData.CheckPay(reels[0, 1], reels[1, 1], reels[2, 1]);
            SlotPayTableData pay2 = m_slotData.CheckPay(reels[0, 0], reels[1, 0], reels[2, 0]);
            SlotPayTableData pay3 = m_slotData.CheckPay(reels[0, 2], reels[1, 2], reels[2, 2]);
            SlotPayTableData pay4 = m_slotData.CheckPay(reels[0, 0], reels[1, 1], reels[2, 2]);
            SlotPayTableData pay5 = m_slotData.CheckPay(reels[0, 2], reels[1, 1], reels[2, 0]);

            // flag marks a grid where any of the five lines hits a row with sign 1, whatever the
            // bet line count.
            data.flag = (pay1 != null && pay1.sign == 1) || (pay2 != null && pay2.sign == 1) || (pay3 != null && pay3.sign ==1) || (pay4 != null && pay4.sign == 1) || (pay5 != null && pay5.sign == 1);
            data.symbols = reels;

            // Random.Range with ints excludes its upper bound, so a new grid always goes before an
            // existing one, or at 0 when the queue is empty.
            m_slotTileDataList.Insert(UnityEngine.Random.Range(0, m_slotTileDataList.Count), data);
        }

        bool sign = false;

        for (int i = 0; i < m_slotTileDataList.Count; i++)
        {
            if (m_slotTileDataList[i].flag)
            {
                sign = true;
            }
        }
        // True while any queued grid is flagged, including grids not yet drawn;
        // SlotAnimationManager reads it for the sign.
        m_isSign = sign;
    }

    void Gernerate()
    {
        // 기본 릴 값 입력 
        for (int i = 0; i < m_symbolIndex.Count; i++)
        {
            // Every entry, including those scrolled past during the spin, first gets a random
            // weighted symbol, and only the three visible rows are then overwritten.
            for (int j = 0; j < m_symbolIndex[i].Count; j++)
            {
                m_symbolIndex[i][j] = m_slotData.getReelTableDataList()[i][(int)UtilRandom.Next(0, m_slotData.getReelTableDataList()[i].Count)];
            }
        }

        // 릴 생성에서 
        SlotTileData data = m_slotTileDataList[0];
        // The front grid is used up, so the refill in SpinInit must run first or an empty queue
        // throws here.
        m_slotTileDataList.RemoveAt(0);

        // m_symbolIndex[슬롯줄][심볼 개수]
        // m_StartIndexY = 2 (기본 설정, 슬롯 개수/2 - 라인 개수/2 , 7/2 - 3/2 = 2)
        m_symbolIndex[0][m_StartIndexY + 0] = data.symbols[0, 0];
        m_symbolIndex[0][m_StartIndexY + 1] = data.symbols[0, 1];
        m_symbolIndex[0][m_StartIndexY + 2] = data.symbols[0, 2];
        m_symbolIndex[1][m_StartIndexY + 0] = data.symbols[1, 0];
        m_symbolIndex[1][m_StartIndexY + 1] = data.symbols[1, 1];
        m_symbolIndex[1][m_StartIndexY + 2] = data.symbols[1, 2];
        m_symbolIndex[2][m_StartIndexY + 0] = data.symbols[2, 0];
        m_symbolIndex[2][m_StartIndexY + 1] = data.symbols[2, 1];
        m_symbolIndex[2][m_StartIndexY + 2] = data.symbols[2, 2];
        
        // 정답리스트와 슬롯릴 리스트를 비교(각 예상되는 slot 경로 값)
        SlotPayTableData data1 = m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 1], m_symbolIndex[1][m_StartIndexY + 1], m_symbolIndex[2][m_StartIndexY + 1]);
        SlotPayTableData data2 = m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 0], m_symbolIndex[1][m_StartIndexY + 0], m_symbolIndex[2][m_StartIndexY + 0]);
        SlotPayTableData data3 = m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 2], m_symbolIndex[1][m_StartIndexY + 2], m_symbolIndex[2][m_StartIndexY + 2]);
        SlotPayTableData data4 = m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 0], m_symbolIndex[1][m_StartIndexY + 1], m_symbolIndex[2][m_StartIndexY + 2]);
        SlotPayTableData data5 = m_slotData.CheckPay(m_symbolIndex[0][m_StartIndexY + 2], m_symbolIndex[1][m_StartIndexY + 1], m_symbolIndex[2][m_StartIndexY + 0]);
		
        m_slotResultData = new SlotResultData();
        if (data1 != null && data1.pay > 0 && SlotMachine.m_bet_line > 0)
        {
            List<int> tileList = new List<int>();
            tileList.Add(m_StartIndexY + 1);
            tileList.Add(m_StartIndexY + 1);
            tileList.Add(m_StartIndexY + 1);
            
            m_slotResultData.reward += m_bet_money * data1.pay;
            if (m_slotResultData.maxBet < data1.pay)
            {
                m_slotResultData.maxBet = data1.pay;
            }
            // Keys 0 to 4 are line numbers matching the markers in SlotAnimationManager, and each
            // value holds one row idx per reel.
            m_slotResultData.correctTileList.Add(0, tileList);
            m_slotResultData.payTableDataList.Add(data1);

            if (ASSURANCE)
            {
                // Hit counts are indexed by the pay row's index field, so those values must be
                // below the pay table's row count.
                resultCombination[data1.index]++;
                resultReturnPay += data1.pay;
            }
        }        
        
        if (data2 != null && data2.pay > 0 && SlotMachine.m_bet_line > 1)
        {
            List<int> tileList = new List<int>();
            tileList.Add(m_StartIndexY + 0);
            tileList.Add(m_StartIndexY + 0);
            tileList.Add(m_StartIndexY + 0);
            
            m_slotResultData.reward += m_bet_money * data2.pay;
            if (m_slotResultData.maxBet < data2.pay)
            {
                m_slotResultData.maxBet = data2.pay;
            }
            m_slotResultData.correctTileList.Add(1, tileList);
            m_slotResultData.payTableDataList.Add(data2);

            if (ASSURANCE)
            {
                resultCombination[data2.index]++;
                resultReturnPay += data2.pay;
            }
        }
        
        if (data3 != null && data3.pay > 0 && SlotMachine.m_bet_line > 2)
        {
            List<int> tileList = new List<int>();
            tileList.Add(m_StartIndexY + 2);
            tileList.Add(m_StartIndexY + 2);
            tileList.Add(m_StartIndexY + 2);
            
            m_slotResultData.reward += m_bet_money * data3.pay;
            if (m_slotResultData.maxBet < data3.pay)
            {
                m_slotResultData.maxBet = data3.pay;
            }
            m_slotResultData.correctTileList.Add(2, tileList);

            m_slotResultData.payTableDataList.Add(data3);

            if (ASSURANCE)
            {
                m_slotResultData.payTableDataList.Add(data3);
                resultCombination[data3.index]++;
                resultReturnPay += data3.pay;
            }
        }
        
        if (data4 != null && data4.pay > 0 && SlotMachine.m_bet_line > 3)
        {
            List<int> tileList = new List<int>();
            tileList.Add(m_StartIndexY + 0);
            tileList.Add(m_StartIndexY + 1);
            tileList.Add(m_StartIndexY + 2);
            
            m_slotResultData.reward += m_bet_money * data4.pay;
            if (m_slotResultData.maxBet < data4.pay)
            {
                m_slotResultData.maxBet = data4.pay;
            }
            m_slotResultData.correctTileList.Add(3, tileList);

            m_slotResultData.payTableDataList.Add(data4);
            
            if (ASSURANCE)
            {
                resultCombination[data4.index]++;
                resultReturnPay += data4.pay;
            }
        }
        
        if (data5 != null && data5.pay > 0 && SlotMachine.m_bet_line > 4)
        {
            List<int> tileList = new List<int>();
            tileList.Add(m_StartIndexY + 2);
            tileList.Add(m_StartIndexY + 1);
            tileList.Add(m_StartIndexY + 0);
            
            m_slotResultData.reward += m_bet_money * data5.pay;
            if (m_slotResultData.maxBet < data5.pay)
            {
                m_slotResultData.maxBet = data5.pay;
            }
            m_slotResultData.correctTileList.Add(4, tileList);

            m_slotResultData.payTableDataList.Add(data5);
            
            if (ASSURANCE)
            {
                resultCombination[data5.index]++;
                resultReturnPay += data5.pay;
            }
        }
    }


    // 슬롯머신 DoSpin 
    public void DoSpin()
    {
        // Simulation mode skips all animation and reports null to the result callback.
        if (ASSURANCE) // 릴 시뮬레이션 
        {
            resultReturnPay = 0;
            // The counters are sized to the pay table before the run, one per row.
            resultCombination = new float[m_slotData.getPayTableDataList().Count];
            DoReelAssurance();
            m_resultCallback(null);
            return;
        }

        SpinInit();
        Gernerate(); // m_symbolIndex를 채워준다. 

        MgrSound.Instance.PlaySound(CommonSound.SLOT_REEL_START, SoundLayer.Game, SoundTag.Slot, false, 1);
        MgrSound.Instance.PlaySound(CommonSound.SLOT_REEL_PLAY, SoundLayer.Game, SoundTag.Slot, false, 1);
        for (int i=0; i<TOTAL_LINE; i++)
        {
            // line is declared inside the loop, so each reel's closures keep their own Transform.
            // Reel i runs 15 + 10*i steps at 0.06 s intervals, so the reels stop after about 0.84,
            // 1.44 and 2.04 s.
            Transform line = m_lines[i]; // 릴 줄 Transform
            // 코루틴 시작 
            StartCoroutine(repeatAction(0.06f, ( SLOT_DEFAULT_COUNT + i * SLOT_ADD_COUNT), // 기본 15 더하기  SLOT_ADD_COUNT = 10씩 증가 ( 반복전달 )
                                        () =>
                                        {
                                            line.SendMessage("RollCells", true, SendMessageOptions.DontRequireReceiver);
                                            // 'SendMessageOptions.DontRequireReceiver'-호출된 메서드가 없어도 오류가 발생하지 않는다
                                        },
                                        () => { },
                                        () =>
                                        {
                                            SlotLine slotLine = line.GetComponent<SlotLine>();
                                            MgrSound.Instance.PlaySound(CommonSound.SLOT_REEL_STOP, SoundLayer.Game, SoundTag.Slot, false, 1);
                                            // Only the reel with idx 2, the longest one, reports
                                            // the result, and it does so just before its final
                                            // roll.
                                            if (slotLine.idx == 2)
                                            {
                                                m_resultCallback(m_slotResultData); // null => result data로 전달 
                                            }
                                            line.SendMessage("RollCells", false, SendMessageOptions.DontRequireReceiver);
                                        }));
        }

        // The looping reel sound stops on its own timer at 2.5 s, after the last reel stops at
        // about 2.04 s.
        StartCoroutine(delayAction(2.5f, () =>
        {
            MgrSound.Instance.StopSound(CommonSound.SLOT_REEL_PLAY, SoundLayer.Game, SoundTag.None);
        }));
    }

    private IEnumerator delayAction(float dTime, System.Action callback)
    {
        yield return new WaitForSeconds(dTime);
        callback();
    }

    // count 만큼 dTime 간격으로 자기 자신을 다시 실행한다.
    // count가 남아 있는 동안 callback1(RollCells(true))이 실행되고, 마지막에는 callback3(릴 정지)이 실행된다.
    private IEnumerator repeatAction(float dTime, int count, System.Action callback1, System.Action callback2, System.Action callback3)
    {
        // With count 3, the first call rolls and waits; the second rolls, runs callback2 and
        // waits; the third runs callback3 and ends. callback3 therefore takes the last of the
        // count steps, and each step starts a new coroutine instead of looping.
        if (count > 1)
        {
            callback1();  // RollCells(true) 실행됨 
        }
        else
        {
            callback3(); // 서서히 멈추면서 RollCells(false) 실행됨 
        }
        count -= 1;
        if (count > 0)
        {
            if( count == 1 )
            {
                callback2();
            }
            yield return new WaitForSeconds(dTime);
            StartCoroutine(repeatAction(dTime, count, callback1, callback2, callback3));

        }
    }

    // 최종 생성된 릴로그를 확인하는 디버그함수
    void DebugLogSlot()
    {
        // Logs the last result, the symbol table and the reel strips, with one reel per column.
        string debugLog = " <SLOT RESULT> ";
        if(m_slotResultData != null)
            for(int i = 0; i < m_slotResultData.payTableDataList.Count; i++)
            {
                SlotPayTableData data = m_slotResultData.payTableDataList[i];
                debugLog += "[index:" + data.index + ",pay:" + data.pay + "], ";
            }
        debugLog += "\n" + "----- SymbolTable -----" + "\n";
        for( int i=0; i<m_slotData.getSymbolTableDataList().Count; i++)
        {
            SlotSymbolTableData data = m_slotData.getSymbolTableDataList()[i];
            debugLog += data.index + " " + data.symbol + " " + data.reel0 + ", " + data.reel1 + ", " + data.reel2 + "\n";
        }
        debugLog += "----- ProbTable -----" + "\n";

        List<string> lines = new List<string>();
        
        // reelTable 크기 출력 
        for (int i = 0; i < m_slotData.getReelTableDataList().Count; i++)
        {
            for (int j = 0; j < m_slotData.getReelTableDataList()[i].Count; j++)
            {
                // Rows are created from reel 0 only, so later reels must not be longer than reel
                // 0.
                if( i == 0 )
                {
                    lines.Add(m_slotData.getReelTableDataList()[i][j] + string.Empty);
                    // debugLog "----- ProbTable -----" 의 첫번째 다음줄부터 출력 
                }
                else
                {
                    lines[j] += ("\t" + m_slotData.getReelTableDataList()[i][j]);
                }
            }
        }
        for (int i = 0; i < lines.Count; i++)
        {
            debugLog += lines[i] + "\n";
        }
        Debug.Log(debugLog);
    }


    #region ASSURANCE
    double resultReturnPay;
    float[] resultCombination;

    /// <summary>
    /// Each pass runs the full SpinInit and Gernerate path without animation, so the queue,
    /// m_isSign and the hit counters all advance.
    /// </summary>
    void DoReelAssurance()
    {
        int length = assurance_reel_total_count;
        for (int i=0; i<length; i++)
        {
            SpinInit();
            Gernerate();
        }

        string info = string.Empty;
        info += "\tCOMBNATION\tRATE";

        info += "\n총합\t\t[{0}]";

        float totalCombinationRate = 0;
        for (int i = 0; i < resultCombination.Length; i++)
        {
            float cnt = resultCombination[i];
            // Gives hits per spin per line: 2812 hits over 140608 spins is 0.02, and dividing by 5
            // lines gives 0.004.
            float rate = resultCombination[i] / assurance_reel_total_count / SlotMachine.BET_MAX_LINE;
            totalCombinationRate += rate;

            info += "\n" + m_slotData.getPayTableDataList()[i].index + "\t" + cnt + "\t" + rate.ToString("##.######") + "(%)"; // 조합 rate계산 식 : 정답조합의 수  / 릴 총 반복 카운트 / 베팅라인의 수
        }

        info += "\n\tPAY\tRATE";

        // The return ratio is the money returned over the money staked on all five lines for every
        // spin.
        double totalPay = SlotMachine.m_bet_money * SlotMachine.BET_MAX_LINE * assurance_reel_total_count;
        double totalReturnPay = resultReturnPay * SlotMachine.m_bet_money; // pay * m_bet_money
        double payRate = totalReturnPay / totalPay;

        info += "\n\t" + totalReturnPay + "-/-" + totalPay + "\t" + payRate.ToString("##.##") + "(%)";

        // The {0} placeholder on the total line is filled last, once the total combination rate is
        // known.
        info = string.Format(info, totalCombinationRate.ToString("##.######") + "(%)");

        Debug.Log(info);
    }
    #endregion ASSURANCE

    /// <summary>
    /// Set by CreateSlotData and read by SlotAnimationManager to show the sign sprite.
    /// </summary>
    public static bool m_isSign = false;
}
