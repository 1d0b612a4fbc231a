/*
 * Runs one 5x5 bingo ticket. InitNumber fills each column with distinct random numbers from that
 * column's own fifteen-number band, frees the center cell and may pre-stamp up to three bonus
 * cells. Drawn balls arrive through CheckMark, which stamps the matching cell. On the first
 * completed row, column, diagonal or four-corner set, it records the ball index, asks m_FrameBingo
 * for the payout and shows the win panel. Player taps reach ClickEvent through per-cell handlers
 * that Awake binds by name. InitNumber resets the shared grids and leaves clicks disabled until
 * ClickEnable(true) is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BingoTicket : MonoBehaviour {
    /// <summary>
    /// Single stamp animation shared by every cell; SetMark moves it over whichever cell is being
    /// stamped, so overlapping stamps reuse the same object.
    /// </summary>
    private UISpriteAnimation m_StampAni;
    public FrameSubBingo m_FrameBingo;

    /// <summary>
    /// Child names of the 25 cell objects under "ticket", indexed [row, col]; the letter picks the
    /// column and the digit the row, and every cell path in this class is built from this table.
    /// </summary>
    private string[,] mArrayCellDefine = {
        {"B_0","I_0","N_0","G_0","O_0"},
        {"B_1","I_1","N_1","G_1","O_1"},
        {"B_2","I_2","N_2","G_2","O_2"},
        {"B_3","I_3","N_3","G_3","O_3"},
        {"B_4","I_4","N_4","G_4","O_4"}
    };
    /// <summary>
    /// Number shown in each cell, filled by InitNumber; the -1 values last only until the first
    /// InitNumber call. The center cell also receives a number, but its label is blanked.
    /// </summary>
    private int[,] mArrayNumber = new int[5, 5] {
        {-1,-1,-1,-1,-1},
        {-1,-1,-1,-1,-1},
        {-1,-1,-1,-1,-1},
        {-1,-1,-1,-1,-1},
        {-1,-1,-1,-1,-1}
    };
    /// <summary>
    /// True for cells that count toward a bingo: the free center, bonus cells, cells matched by
    /// CheckMark and accepted player clicks.
    /// </summary>
    private bool[, ] mArrayMark = new bool[5,5];
    /// <summary>
    /// Numbers already placed on this ticket, so GetRandomNumber never repeats one; cleared at the
    /// start of InitNumber.
    /// </summary>
    private List<int> m_listNumber = new List<int>();

    /// <summary>
    /// Gates player taps in ClickEvent; starts true, but InitNumber sets it false, so callers turn
    /// it back on with ClickEnable.
    /// </summary>
    private bool m_bClickEnable = true;
    /// <summary>
    /// Ball index at which the first bingo happened, or -1 for none; IsBingo tests this sentinel.
    /// </summary>
    private int m_iBingoSuccess = -1;
    /// <summary>
    /// Payout for the recorded bingo as returned by m_FrameBingo; 0 until a bingo.
    /// </summary>
    public int m_iRewardMoney = 0;

	// Use this for initialization
	void Awake() {
        m_StampAni = transform.FindChild("ticket/StampAni").GetComponent<UISpriteAnimation>();

        UIButton btn = null;
        for (int row = 0; row < 5; row++) {
            for (int col = 0; col < 5; col++) {
                // The center button is looked up before the skip, so a "ticket/N_2" child must
                // exist even though it gets no handler.
                btn = transform.FindChild("ticket/" + mArrayCellDefine[row,col]).GetComponent<UIButton>();
                if (row == 2 && col == 2) {
                    continue;
                }
                // Handlers are bound by method name, e.g. row 1, col 3 yields "OnEvent13";
                // renaming any OnEventXY method breaks that cell's click.
                btn.onClick.Add(new EventDelegate(this, "OnEvent" + row + col));
            }
        }

    }
    void Start() {

    }
	
	// Update is called once per frame
	void Update () {
	}

    public void InitNumber() {
        m_listNumber.Clear();

        for (int row = 0; row < 5; row++) {
            for (int col = 0; col < 5; col++) {
                    // Each column draws from its own band, and the center cell still consumes a
                    // draw from column 2 even though its number is hidden.
                    mArrayNumber[row, col] = GetRandomNumber(col);
                    mArrayMark[row, col] = false;

                    Transform tmpTR = transform.FindChild("ticket/" + mArrayCellDefine[row, col]);
                    tmpTR.FindChild("Number").GetComponent<UILabel>().text = mArrayNumber[row,col].ToString();
                    tmpTR.FindChild("Stamp").gameObject.SetActive(false);

                    // The free center is blanked and pre-marked, so any line through it needs only
                    // four matches.
                    if (row == 2 && col == 2) {
                        tmpTR.FindChild("Number").GetComponent<UILabel>().text = string.Empty;
                        mArrayMark[row, col] = true;
                    }
            }
        }
        transform.FindChild("ticket/Bingo").gameObject.SetActive(false);
        transform.FindChild("ticket/shadow").gameObject.SetActive(false);

        transform.FindChild("BtnBingo").GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, false);
        // After a reset, taps are ignored until ClickEnable(true) is called.
        m_bClickEnable = false;
        m_StampAni.gameObject.SetActive(false);

        // Three independent 20% rolls, each stamping a random cell as a bonus. Integer
        // Random.Range excludes its upper bound, so coordinates are 0–4; they may repeat or land
        // on the center, giving 0 to 3 extra marks.
        if (Random.Range(0, 100) < 20) {
            SetBonusMark(Random.Range(0, 5), Random.Range(0,5), "[inplay]07_02-card_stamp(2_blackwood)");
        }
        if (Random.Range(0, 100) < 20) {
            SetBonusMark(Random.Range(0, 5), Random.Range(0, 5), "[inplay]07_02-card_stamp(2_blackwood)");
        }
        if (Random.Range(0, 100) < 20) {
            SetBonusMark(Random.Range(0, 5), Random.Range(0, 5), "[inplay]07_02-card_stamp(2_blackwood)");
        }

        // Cleared so IsBingo reports false for the new ticket.
        m_iBingoSuccess = -1;
        m_iRewardMoney = 0;
    }

    public bool IsBingo() {
        return (m_iBingoSuccess != -1) ? true : false;
    }
    public void ClickEnable(bool bEnable) {
        m_bClickEnable = bEnable;
    }

    /// <summary>
    /// Called for each drawn ball with its number and index. A number that is not on the ticket or
    /// is already marked returns early, so bingo is evaluated only right after a new match. Marks
    /// added by clicks or bonuses therefore count only once a later ball matches.
    /// </summary>
    public void CheckMark(int iNum, int iIndex) {
        bool bCheck = false;
        for (int row = 0; row < 5; row++) {
            for (int col = 0; col < 5; col++) {
                // The mark is set at once, while the stamp graphic appears 0.3 s later in SetMark.
                // break leaves only the inner loop, but InitNumber keeps numbers distinct, so at
                // most one cell can match.
                if (mArrayNumber[row, col] == iNum && !mArrayMark[row, col]) {
                    StartCoroutine(SetMark(row, col, "[inplay]07_02-card_stamp(2_blackwood)"));
                    mArrayMark[row, col] = true;
                    bCheck = true;
                    break;
                }
            }
        }

        if (!bCheck) {
            return;
        }

        // Tests five rows, five columns, both diagonals and the four corners; the chain stops at
        // the first full pattern.
        bool bBingo = false;
        if (mArrayMark[0, 0] && mArrayMark[0, 1] && mArrayMark[0, 2] && mArrayMark[0, 3] && mArrayMark[0, 4]) {
            bBingo = true;
        } else if (mArrayMark[1, 0] && mArrayMark[1, 1] && mArrayMark[1, 2] && mArrayMark[1, 3] && mArrayMark[1, 4]) {
            bBingo = true;
        } else if (mArrayMark[2, 0] && mArrayMark[2, 1] && mArrayMark[2, 2] && mArrayMark[2, 3] && mArrayMark[2, 4]) {
            bBingo = true;
        } else if (mArrayMark[3, 0] && mArrayMark[3, 1] && mArrayMark[3, 2] && mArrayMark[3, 3] && mArrayMark[3, 4]) {
            bBingo = true;
        } else if (mArrayMark[4, 0] && mArrayMark[4, 1] && mArrayMark[4, 2] && mArrayMark[4, 3] && mArrayMark[4, 4]) {
            bBingo = true;
        } else if (mArrayMark[0, 0] && mArrayMark[1, 0] && mArrayMark[2, 0] && mArrayMark[3, 0] && mArrayMark[4, 0]) {
            bBingo = true;
        } else if (mArrayMark[0, 1] && mArrayMark[1, 1] && mArrayMark[2, 1] && mArrayMark[3, 1] && mArrayMark[4, 1]) {
            bBingo = true;
        } else if (mArrayMark[0, 2] && mArrayMark[1, 2] && mArrayMark[2, 2] && mArrayMark[3, 2] && mArrayMark[4, 2]) {
            bBingo = true;
        } else if (mArrayMark[0, 3] && mArrayMark[1, 3] && mArrayMark[2, 3] && mArrayMark[3, 3] && mArrayMark[4, 3]) {
            bBingo = true;
        } else if (mArrayMark[0, 4] && mArrayMark[1, 4] && mArrayMark[2, 4] && mArrayMark[3, 4] && mArrayMark[4, 4]) {
            bBingo = true;
        } else if (mArrayMark[0, 0] && mArrayMark[1, 1] && mArrayMark[2, 2] && mArrayMark[3, 3] && mArrayMark[4, 4]) {
            bBingo = true;
        } else if (mArrayMark[0, 4] && mArrayMark[1, 3] && mArrayMark[2, 2] && mArrayMark[3, 1] && mArrayMark[4, 0]) {
            bBingo = true;
        } else if (mArrayMark[0, 0] && mArrayMark[0, 4] && mArrayMark[4, 0] && mArrayMark[4, 4]) {
            bBingo = true;
        }

        // This block runs only for the first completed line, so the index and reward are kept
        // and the count update happens once.
        if (bBingo && !IsBingo()) {
            m_iBingoSuccess = iIndex;
            // Payout depends on how many balls it took: iIndex goes to m_FrameBingo and is also
            // shown as "<n> Ball".
            m_iRewardMoney = m_FrameBingo.GetWinPaidByBallCount(iIndex);
            m_FrameBingo.UpdateMyBingoTicketCount();
            BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_SUCCESS, SoundLayer.Game, SoundTag.Bingo);

            transform.FindChild("ticket/Bingo/sprite").GetComponent<UISprite>().spriteName = m_FrameBingo.GetSuccessSpriteName();
            transform.FindChild("ticket/Bingo/label").GetComponent<UILabel>().text = m_iRewardMoney.ToString();
            transform.FindChild("ticket/Bingo/label_BallCount").GetComponent<UILabel>().text = m_iBingoSuccess.ToString() + " Ball";
            transform.FindChild("ticket/Bingo").gameObject.SetActive(true);
            transform.FindChild("ticket/shadow").gameObject.SetActive(true);

            // Once this ticket has won, its bingo button is shown disabled; ClickEvent also
            // ignores taps after a win.
            transform.FindChild("BtnBingo").GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, false);

            UserData.instance.AddDailyMissionCount(12, 1);
        }
    }
    /// <summary>
    /// Takes (col, row) while the arrays are indexed [row, col]. It shows the stamp immediately
    /// without the animation and marks the cell.
    /// </summary>
    public void SetBonusMark(int col, int row, string spriteName) {
        GameObject stampMark = transform.FindChild("ticket/" + mArrayCellDefine[row, col] + "/Stamp").gameObject;
        stampMark.SetActive(true);
        stampMark.GetComponent<UISprite>().spriteName = spriteName;

        mArrayMark[row, col] = true;
    }
    /// <summary>
    /// Stamp effect: moves the shared animation to the cell's position offset by (1, -20, 1), waits
    /// 0.3 s before showing the stamp and another 0.2 s before hiding the animation. It changes no
    /// mark, so callers set mArrayMark themselves.
    /// </summary>
    private IEnumerator SetMark(int row, int col, string spriteName) {
        GameObject stampMark = transform.FindChild("ticket/" + mArrayCellDefine[row, col] + "/Stamp").gameObject;
        m_StampAni.transform.localPosition = stampMark.transform.parent.localPosition + new Vector3(1f, -20f, 1f);

        m_StampAni.gameObject.SetActive(true);
        m_StampAni.Reset();

        BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BINGO_STAMP_SEAL, SoundLayer.Game, SoundTag.Bingo);
        yield return new WaitForSeconds(0.3f);

        stampMark.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        m_StampAni.gameObject.SetActive(false);

        stampMark.GetComponent<UISprite>().spriteName = spriteName;
    }

    /// <summary>
    /// Returns an unused number from the column's band: col 0 gives 1–15, 1 gives 16–30, 2 gives
    /// 31–45, 3 gives 46–60, 4 gives 61–75. It retries until the value is not in m_listNumber; each
    /// band has 15 values for five cells, so a free one always exists. Any other col logs an error
    /// and returns -1.
    /// </summary>
    private int GetRandomNumber(int col) {
        if (col == 0) {
            while (true) {
                int tmpNumber = Random.Range(1, 16);
                if (!m_listNumber.Contains(tmpNumber)) {
                    m_listNumber.Add(tmpNumber);
                    return tmpNumber;
                }
            }
        } else if (col == 1) {
            while (true) {
                int tmpNumber = Random.Range(16, 31);
                if (!m_listNumber.Contains(tmpNumber)) {
                    m_listNumber.Add(tmpNumber);
                    return tmpNumber;
                }
            }
        } else if (col == 2) {
            while (true) {
                int tmpNumber = Random.Range(31, 46);
                if (!m_listNumber.Contains(tmpNumber)) {
                    m_listNumber.Add(tmpNumber);
                    return tmpNumber;
                }
            }
        } else if (col == 3) {
            while (true) {
                int tmpNumber = Random.Range(46, 61);
                if (!m_listNumber.Contains(tmpNumber)) {
                    m_listNumber.Add(tmpNumber);
                    return tmpNumber;
                }
            }
        } else if (col == 4) {
            while (true) {
                // The +1 makes 75 itself reachable, since the upper bound is exclusive.
                int tmpNumber = Random.Range(61, 75+1);
                if (!m_listNumber.Contains(tmpNumber)) {
                    m_listNumber.Add(tmpNumber);
                    return tmpNumber;
                }
            }
        } else {
            Debug.LogError("GetRandomNumber() col: " + col);
            return -1;
        }
    }

    /// <summary>
    /// Handles a tap on an unmarked cell. A number that m_FrameBingo accepts is stamped and marked.
    /// Otherwise the stamp only toggles on and off without marking, so the cell stays clickable and
    /// never counts toward a bingo.
    /// </summary>
    private void ClickEvent(int row, int col) {
        if (!m_bClickEnable) {
            return;
        }
        if (IsBingo()) {
            return;
        }

        GameObject stampMark = transform.FindChild("ticket/" + mArrayCellDefine[row, col] + "/Stamp").gameObject;

        if (m_FrameBingo.IsOKNum(mArrayNumber[row, col])) {
            StartCoroutine(SetMark(row, col, "[inplay]07_02-card_stamp(2_blackwood)"));
            mArrayMark[row, col] = true;
        } else {
            if (stampMark.activeSelf) {
                stampMark.SetActive(false);
            } else {
                StartCoroutine(SetMark(row, col, "[inplay]07_02-card_stamp(2_blackwood)"));
            }
        }
    }

    #region Event
    /// <summary>
    /// Each handler ignores an already marked cell and forwards its row and column. OnEvent22 is
    /// never bound, because Awake skips the center.
    /// </summary>
    private void OnEvent00() {
        if (mArrayMark[0, 0]) {
            return;
        }
        ClickEvent(0,0);
    }
    private void OnEvent01() {
        if (mArrayMark[0, 1]) {
            return;
        }
        ClickEvent(0, 1);
    }
    private void OnEvent02() {
        if (mArrayMark[0, 2]) {
            return;
        }
        ClickEvent(0, 2);
    }
    private void OnEvent03() {
        if (mArrayMark[0, 3]) {
            return;
        }
        ClickEvent(0, 3);
    }
    private void OnEvent04() {
        if (mArrayMark[0, 4]) {
            return;
        }
        ClickEvent(0, 4);
    }
    private void OnEvent10() {
        if (mArrayMark[1, 0]) {
            return;
        }
        ClickEvent(1, 0);
    }
    private void OnEvent11() {
        if (mArrayMark[1, 1]) {
            return;
        }
        ClickEvent(1, 1);
    }
    private void OnEvent12() {
        if (mArrayMark[1, 2]) {
            return;
        }
        ClickEvent(1, 2);
    }
    private void OnEvent13() {
        if (mArrayMark[1, 3]) {
            return;
        }
        ClickEvent(1, 3);
    }
    private void OnEvent14() {
        if (mArrayMark[1, 4]) {
            return;
        }
        ClickEvent(1, 4);
    }
    private void OnEvent20() {
        if (mArrayMark[2, 0]) {
            return;
        }
        ClickEvent(2, 0);
    }
    private void OnEvent21() {
        if (mArrayMark[2, 1]) {
            return;
        }
        ClickEvent(2, 1);
    }
    private void OnEvent22() {
        if (mArrayMark[2, 2]) {
            return;
        }
        ClickEvent(2, 2);
    }
    private void OnEvent23() {
        if (mArrayMark[2, 3]) {
            return;
        }
        ClickEvent(2, 3);
    }
    private void OnEvent24() {
        if (mArrayMark[2, 4]) {
            return;
        }
        ClickEvent(2, 4);
    }
    private void OnEvent30() {
        if (mArrayMark[3, 0]) {
            return;
        }
        ClickEvent(3, 0);
    }
    private void OnEvent31() {
        if (mArrayMark[3, 1]) {
            return;
        }
        ClickEvent(3, 1);
    }
    private void OnEvent32() {
        if (mArrayMark[3, 2]) {
            return;
        }
        ClickEvent(3, 2);
    }
    private void OnEvent33() {
        if (mArrayMark[3, 3]) {
            return;
        }
        ClickEvent(3, 3);
    }
    private void OnEvent34() {
        if (mArrayMark[3, 4]) {
            return;
        }
        ClickEvent(3, 4);
    }
    private void OnEvent40() {
        if (mArrayMark[4, 0]) {
            return;
        }
        ClickEvent(4, 0);
    }
    private void OnEvent41() {
        if (mArrayMark[4, 1]) {
            return;
        }
        ClickEvent(4, 1);
    }
    private void OnEvent42() {
        if (mArrayMark[4, 2]) {
            return;
        }
        ClickEvent(4, 2);
    }
    private void OnEvent43() {
        if (mArrayMark[4, 3]) {
            return;
        }
        ClickEvent(4, 3);
    }
    private void OnEvent44() {
        if (mArrayMark[4, 4]) {
            return;
        }
        ClickEvent(4, 4);
    }
    #endregion

}
