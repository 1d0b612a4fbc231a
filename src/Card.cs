/*
 * Drives one playing card built from "Front" and "Back" sprite children. Setters choose the front
 * sprite and the value m_Num. SetState switches between hidden, face-down, a timed opening
 * animation and face-up by turning each side edge-on (90° on Y) or flat. While m_IsCardFlipable is
 * set, Update watches how far the back has moved from the front and finishes the reveal by fading
 * the back out. Both the reveal and the Opening animation end by invoking the callback given to
 * SetDelegateMethod; ResetCardStatus clears that callback and stops the back's tweens.
 */
using UnityEngine;

public class Card : MonoBehaviour {
    /// <summary>
    /// Opening is transient: OnOpeningFinished moves the state on to Open when the animation ends.
    /// </summary>
    public enum CardState {
        Hide,
        Flip,
        Opening,
        Open,
    }
    /// <summary>
    /// Invoked when a reveal finishes, either after the drag-open fade in Update or at the end of
    /// the Opening animation.
    /// </summary>
    private CardOpenCallback callback;
    private GameObject m_objBack;
    private GameObject m_objFront;
    /// <summary>
    /// Scale restored by SetState(Flip); defaults to one.
    /// </summary>
    private Vector3 m_originScale = Vector3.one;
    public bool m_IsCardFlipable;        // true일때만 Card를 뒤집을수 있다
    /// <summary>
    /// Card value: the raw number from setNumber, 1 from setSimpleType, or a 0–9 score from SetNum.
    /// </summary>
    public int m_Num;

    /// <summary>
    /// Written by SetState and set to Open by OnOpeningFinished.
    /// </summary>
    private CardState m_CardState = CardState.Flip;

	// Use this for initialization
	void Start () {
        // Start runs after Awake, once before the first frame, so a callback registered before
        // then is cleared here.
        callback = null;
	}
    void Awake() {
        // Guarded because the setters below may already have filled these references.
        if (m_objFront == null) {
            m_objFront = transform.FindChild("Front").gameObject;
        }
        if (m_objBack == null) {
            m_objBack = transform.FindChild("Back").gameObject;
        }
    }
	
	// Update is called once per frame
	void Update () {
	    if (m_IsCardFlipable && m_objBack.GetComponent<BoxCollider>() != null) {
            // Distance in local units decides the phase. At 100 or more the reveal completes, and
            // CompleteCardOpen clears m_IsCardFlipable so this fires once. From 10 up to 100, a
            // mouse release tweens the back outward; otherwise the back's depth is raised to 41 so
            // it draws above lower-depth sprites. Under 10 nothing happens.
            float dis = Vector3.Distance(m_objFront.transform.localPosition, m_objBack.transform.localPosition);
             
            if (dis >= 100) {
                BaseSingleton<MgrSound>.Instance.PlaySound(CommonSound.BACCARAT_CARD_OPEN_SLOW, SoundLayer.Game, SoundTag.Baccarat);
                CompleteCardOpen();
            } else if (dis >= 10) {
                if (Input.GetMouseButtonUp(0)) {
                    // With the front at the local origin, (100, 100, 0) is about 141 units away,
                    // so a later frame passes the 100 threshold and completes the open.
                    MoveCardOpenPos();
                } else if (m_objBack.GetComponent<UISprite>().depth < 41) {
                    m_objBack.GetComponent<UISprite>().depth = 41;
                }
            }
        }
	}

    /// <summary>
    /// Takes the front sprite from CARD_SETTING.cards at index number and stores number unchanged
    /// as m_Num.
    /// </summary>
    public void setNumber(int number)
    {
        // Lookups are repeated here because Awake has not run on a card that is still inactive.
        if (m_objFront == null)
        {
            m_objFront = transform.FindChild("Front").gameObject;
        }
        if (m_objBack == null)
        {
            m_objBack = transform.FindChild("Back").gameObject;
        }
        m_Num = number;
        m_objFront.GetComponent<UISprite>().spriteName = CARD_SETTING.cards[number].spriteName;
    }

    /// <summary>
    /// Shows a suit-only card for type 0–3, and any other type keeps the current sprite. m_Num is
    /// fixed at 1, and MakePixelPerfect resizes the sprite to its native size.
    /// </summary>
    public void setSimpleType(int type) {
        if (m_objFront == null) {
            m_objFront = transform.FindChild("Front").gameObject;
        }
        if (m_objBack == null) {
            m_objBack = transform.FindChild("Back").gameObject;
        }
        m_Num = 1;

        if (type == 0) {
            m_objFront.GetComponent<UISprite>().spriteName = "simple_card_clover";
        } else if (type == 1) {
            m_objFront.GetComponent<UISprite>().spriteName = "simple_card_diamond";
        } else if (type == 2) {
            m_objFront.GetComponent<UISprite>().spriteName = "simple_card_heart";
        } else if (type == 3) {
            m_objFront.GetComponent<UISprite>().spriteName = "simple_card_spade";
        }

        m_objFront.GetComponent<UISprite>().MakePixelPerfect();
    }
    /// <summary>
    /// Maps a card index 0–52 to a front sprite; an out-of-range index logs an error and assigns an
    /// empty sprite name.
    /// </summary>
    public void SetNum(int iNum) {
        if (m_objFront == null)
        {
            m_objFront = transform.FindChild("Front").gameObject;
        }
        if (m_objBack == null)
        {
            m_objBack = transform.FindChild("Back").gameObject;
        }
        
        string spriteName = string.Empty;
        if (iNum == 0)      { spriteName = "Fullsizecards_120"; }
        else if (iNum == 1) { spriteName = "Fullsizecards_03"; }
        else if (iNum == 2) { spriteName = "Fullsizecards_05"; }
        else if (iNum == 3) { spriteName = "Fullsizecards_07"; }
        else if (iNum == 4) { spriteName = "Fullsizecards_09"; }
        else if (iNum == 5) { spriteName = "Fullsizecards_11"; }
        else if (iNum == 6) { spriteName = "Fullsizecards_13"; }
        else if (iNum == 7) { spriteName = "Fullsizecards_15"; }
        else if (iNum == 8) { spriteName = "Fullsizecards_17"; }
        else if (iNum == 9) { spriteName = "Fullsizecards_19"; }
        else if (iNum == 10) { spriteName = "Fullsizecards_21"; }
        else if (iNum == 11) { spriteName = "Fullsizecards_23"; }
        else if (iNum == 12) { spriteName = "Fullsizecards_25"; }
        else if (iNum == 13) { spriteName = "Fullsizecards_27"; }
        else if (iNum == 14) { spriteName = "Fullsizecards_42"; }
        else if (iNum == 15) { spriteName = "Fullsizecards_43"; }
        else if (iNum == 16) { spriteName = "Fullsizecards_44"; }
        else if (iNum == 17) { spriteName = "Fullsizecards_45"; }
        else if (iNum == 18) { spriteName = "Fullsizecards_46"; }
        else if (iNum == 19) { spriteName = "Fullsizecards_47"; }
        else if (iNum == 20) { spriteName = "Fullsizecards_48"; }
        else if (iNum == 21) { spriteName = "Fullsizecards_49"; }
        else if (iNum == 22) { spriteName = "Fullsizecards_50"; }
        else if (iNum == 23) { spriteName = "Fullsizecards_51"; }
        else if (iNum == 24) { spriteName = "Fullsizecards_52"; }
        else if (iNum == 25) { spriteName = "Fullsizecards_53"; }
        else if (iNum == 26) { spriteName = "Fullsizecards_54"; }
        else if (iNum == 27) { spriteName = "Fullsizecards_68"; }
        else if (iNum == 28) { spriteName = "Fullsizecards_69"; }
        else if (iNum == 29) { spriteName = "Fullsizecards_70"; }
        else if (iNum == 30) { spriteName = "Fullsizecards_71"; }
        else if (iNum == 31) { spriteName = "Fullsizecards_72"; }
        else if (iNum == 32) { spriteName = "Fullsizecards_73"; }
        else if (iNum == 33) { spriteName = "Fullsizecards_74"; }
        else if (iNum == 34) { spriteName = "Fullsizecards_75"; }
        else if (iNum == 35) { spriteName = "Fullsizecards_76"; }
        else if (iNum == 36) { spriteName = "Fullsizecards_77"; }
        else if (iNum == 37) { spriteName = "Fullsizecards_78"; }
        else if (iNum == 38) { spriteName = "Fullsizecards_79"; }
        else if (iNum == 39) { spriteName = "Fullsizecards_80"; }
        else if (iNum == 40) { spriteName = "Fullsizecards_94"; }
        else if (iNum == 41) { spriteName = "Fullsizecards_95"; }
        else if (iNum == 42) { spriteName = "Fullsizecards_96"; }
        else if (iNum == 43) { spriteName = "Fullsizecards_97"; }
        else if (iNum == 44) { spriteName = "Fullsizecards_98"; }
        else if (iNum == 45) { spriteName = "Fullsizecards_99"; }
        else if (iNum == 46) { spriteName = "Fullsizecards_100"; }
        else if (iNum == 47) { spriteName = "Fullsizecards_101"; }
        else if (iNum == 48) { spriteName = "Fullsizecards_102"; }
        else if (iNum == 49) { spriteName = "Fullsizecards_103"; }
        else if (iNum == 50) { spriteName = "Fullsizecards_104"; }
        else if (iNum == 51) { spriteName = "Fullsizecards_105"; }
        else if (iNum == 52) { spriteName = "Fullsizecards_106"; }
        else { Debug.LogError("SetCard Num : " + iNum); }
        // Score is the rank within each block of 13, with 10, 11 and 12 counted as 0: 23 % 13 = 10
        // gives 0, 14 gives 1, 9 gives 9 and 13 gives 0. The % 10 leaves 0–9 unchanged.
        m_Num = iNum % 13;
        if(m_Num > 9){
            m_Num = 0;
        }
        else {
            m_Num = m_Num % 10;
        }
        m_objFront.GetComponent<UISprite>().spriteName = spriteName;
    }
    /// <summary>
    /// A null argument is ignored, so this cannot clear a callback; ResetCardStatus does that.
    /// </summary>
    public void SetDelegateMethod(CardOpenCallback cb) {
        if (cb != null) {
            callback = cb;
        }
    }
    /// <summary>
    /// Returns the back to rest. It stops position and alpha tweens, takes OnCompleteTweenAlpha off
    /// the fade's finish list, recenters the back and makes it opaque. It uses m_objBack without
    /// the lazy lookup, so Awake or a setter must have run first.
    /// </summary>
    public void ResetCardStatus()
    {
        callback = null;
        m_IsCardFlipable = false;

        if (m_objBack.GetComponent<TweenPosition>() != null) {
            m_objBack.GetComponent<TweenPosition>().enabled = false;
        }
        m_objBack.transform.localPosition = Vector3.zero;
        if (m_objBack.GetComponent<TweenAlpha>() != null) {
            m_objBack.GetComponent<TweenAlpha>().enabled = false;
            m_objBack.GetComponent<TweenAlpha>().RemoveOnFinished(new EventDelegate(OnCompleteTweenAlpha));
        }
        m_objBack.GetComponent<UISprite>().alpha = 1.0f;
    }

    /// <summary>
    /// Scale applied the next time SetState(Flip) is requested.
    /// </summary>
    public void SetOriginScale(Vector3 scale) {
        m_originScale = scale;
    }
    // state에 따라 카드에 대한 상태 설정
    // ------------------------
    public void SetState(CardState _cardState)
    {
        if (m_objFront == null) {
            m_objFront = transform.FindChild("Front").gameObject;
        }
        if (m_objBack == null) {
            m_objBack = transform.FindChild("Back").gameObject;
        }

        m_CardState = _cardState;

        if (_cardState == CardState.Hide)
        {
            gameObject.SetActive(false);
        }

        // 뒤집는 동작을 지원하는 상태
        // m_objFront는 반대편으로 돌려지고, m_objBack은 원래대로 된다.
        else if (_cardState == CardState.Flip)
        {
            gameObject.SetActive(true);
            m_objFront.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            m_objBack.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            // Also recenters the back and restores the card's scale, undoing a previous drag.
            m_objBack.transform.localPosition = Vector3.zero;
            transform.localScale = m_originScale;
        }

        // 카드 앞면을 조금 키우고, 원래모습으로 복구해준다. objFront의 degree가 90도에서 0도로 변하며 카드앞면이 순간적으로 깜박이는 효과
        else if (_cardState == CardState.Opening)
        {
            gameObject.SetActive(true);
            m_objFront.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            m_objBack.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));

            // Timeline: the front grows to 1.1 over 0.1 s, then OnTweenScaleFinished shrinks it
            // back over 0.2 s. Meanwhile the back turns edge-on over 0.2 s and the front turns
            // face-up from 0.2 s to 0.3 s, after which OnOpeningFinished fires.
            TweenScale ts = TweenScale.Begin(m_objFront, 0.1f, new Vector3(1.1f, 1.1f, 1.0f));
            ts.method = UITweener.Method.EaseIn;
            ts.enabled = true;
            ts.ResetToBeginning();
            ts.SetOnFinished(new EventDelegate(OnTweenScaleFinished));
            TweenRotation tr = TweenRotation.Begin(m_objFront, 0.1f, Quaternion.Euler(0, 0, 0));
            ControlTweenRT(tr);
        }

        // m_objFront가 홀로 제자리로 돌아오면 Open상태이다.
        else if (_cardState == CardState.Open)
        {
            gameObject.SetActive(true);
            m_objFront.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            m_objBack.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        }
    }

    /// <summary>
    /// Slides the back to (100, 100, 0) over 0.2 s, so Update then sees the larger distance.
    /// </summary>
    private void MoveCardOpenPos() {
        TweenPosition tp = TweenPosition.Begin(m_objBack.gameObject, 0.2f, new Vector3(100, 100, 0));
    }
    /// <summary>
    /// Clearing m_IsCardFlipable first stops Update from triggering again during the 0.3 s fade.
    /// </summary>
    private void CompleteCardOpen() {
        m_IsCardFlipable = false;

        transform.FindChild("arrow").gameObject.SetActive(false);

        TweenAlpha ta = TweenAlpha.Begin(m_objBack.gameObject, 0.3f, 0.0f);
        ta.SetOnFinished(OnCompleteTweenAlpha);
        
    }
    /// <summary>
    /// After the back has faded, it is turned edge-on, recentered and made opaque again, leaving
    /// the card face-up and reusable; the callback runs after that.
    /// </summary>
    private void OnCompleteTweenAlpha() {
        m_objFront.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        m_objBack.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        m_objBack.transform.localPosition = Vector3.zero;
        m_objBack.GetComponent<UISprite>().alpha = 1.0f;

        if (callback != null) {
            callback();
        }
    }
    /// <summary>
    /// Delays the front's rotation by 0.2 s so it begins after the back's, registers
    /// OnOpeningFinished on it, and starts turning the back edge-on over 0.2 s.
    /// </summary>
    private void ControlTweenRT(TweenRotation tr) {
        tr.delay = 0.2f;
        tr.SetOnFinished(new EventDelegate(OnOpeningFinished));
        tr = TweenRotation.Begin(m_objBack.gameObject, 0.2f, Quaternion.Euler(0, 90, 0));
    }

    public void OnTweenScaleFinished()
    {
        TweenScale ts = TweenScale.Begin(m_objFront, 0.2f, new Vector3(1.0f, 1.0f, 1.0f));
        ts.enabled = true;
        ts.ResetToBeginning();
    }


    /// <summary>
    /// End of Opening: records Open, makes sure the back is edge-on and invokes the callback.
    /// </summary>
    public void OnOpeningFinished()
    {
        m_CardState = CardState.Open;
        m_objBack.transform.localRotation = Quaternion.Euler(0, 90, 0);
        if (callback != null) {
            callback();
        }
    }
    
    /// <summary>
    /// Reads the digits of the GameObject's name as a number, e.g. "Card12" gives 12; a name with
    /// no digits makes int.Parse throw a FormatException.
    /// </summary>
    private int GetCardNumber() {
        int num = int.Parse(System.Text.RegularExpressions.Regex.Replace(name, @"\D", ""));
        return num;
    }
    /// <summary>
    /// Uses the cached children without looking them up, so Awake or a setter must have run first.
    /// </summary>
    public void SetCardDepth(int back, int front) {
        m_objFront.GetComponent<UISprite>().depth = front;
        m_objBack.GetComponent<UISprite>().depth = back;
    }
}
