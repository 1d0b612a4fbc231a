/*
 * Drives one slot-reel tile. Awake caches the symbol sprite and the match animation child, so it
 * must run before any other call. Callers set a symbol type, which shows the "blur_" sprite, then
 * place the tile at a sequence index times Height or tween it there. The non-linear tween stops
 * short of the target, settles onto it and switches to the plain sprite. ShowCorrect either plays
 * the match animation or dims the symbol.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Path;
using Holoville.HOTween.Core;

public class SlotTile : MonoBehaviour
{


    private UISprite sprite_symbol; // 타일의 심볼 이미지 ( 사과 ( 초코바, 사과, 7(대문자), star. chest, PPL ) 
    private UISpriteAnimation animation_correct;

    /// <summary>
    /// Kept so TweenMoveTo can switch to the plain sprite for the same type.
    /// </summary>
    private int m_tileType;
    /// <summary>
    /// Holds the last ShowCorrect flag, is cleared by SetTileType, and decides whether a dimming
    /// fade starts.
    /// </summary>
    private bool m_isCorrect;
    public int idx;

    public SlotMachine SlotMachine; // ref
    public SlotLine SlotLine; // ref

    public float Height;

    /// <summary>
    /// Only y is ever set, so the symbol's local x and z stay 0.
    /// </summary>
    Vector3 m_symbolPosition = new Vector3();

    void Awake()
    {
        sprite_symbol = transform.FindChild("sprite").GetComponent<UISprite>();
        animation_correct = transform.FindChild("animation_correct").GetComponent<UISpriteAnimation>();
        animation_correct.gameObject.SetActive(false);
    }

    public void SetTileType(int type)
    {
        m_tileType = type;
        m_isCorrect = false;
        // For example, class type 2 and type 3 give "blur_slot_symbol_2_3".
        sprite_symbol.spriteName = "blur_slot_symbol_" + RootData.instance.m_currentClassType + "_" + type;
        animation_correct.gameObject.SetActive(false);

        SetSymbolPosY(0f);
        sprite_symbol.alpha = 1f;
    }

    public void ShowCorrect(bool flag)
    {
        if (flag)
        {
            animation_correct.gameObject.SetActive(true);
            animation_correct.Reset();
            sprite_symbol.alpha = 1f;
        }

        // Fades to 0.4 alpha over 0.2 s only if the tile was not marked correct before and is not
        // now.
        if (!m_isCorrect && !flag)
        {
            TweenAlpha.Begin(sprite_symbol.gameObject, 0.2f, 0.4f);
        }

        m_isCorrect = flag;
    }

    public void SetTileSprite(int type)
    {
        sprite_symbol.spriteName = "slot_symbol_" + RootData.instance.m_currentClassType + "_" + type; // 사과 ( 초코바, 사과, 7(대문자), star. chest, PPL )
        sprite_symbol.alpha = 1f;
        animation_correct.gameObject.SetActive(false);
    }

    public void SetSymbolPosY(float posY)
    {
        m_symbolPosition.y = posY;
        sprite_symbol.transform.localPosition = m_symbolPosition;
    }

    public void MoveTo(int seq)
    {
        // For example, seq 3 with Height 100 gives local y 300.
        transform.localPosition = Vector3.up * (seq * Height);
    }

    public void TweenMoveTo(int seq, bool isLinear)
    {
        if (isLinear)
        {
            TweenMove(transform, transform.localPosition, Vector3.up * (seq * Height));
        }
        else
        {
            // With seq 5 and Height 100, the tile eases to y 460, then moves linearly to 500,
            // taking 0.16 s for each step.
            TweenMove2Back(transform, transform.localPosition, Vector3.up * ((seq - 0.4f) * Height), Vector3.up * (seq * Height));
            SetTileSprite(m_tileType); // 트윈작업 세팅이 끝났기 때문에 심볼을 타일 타입 값으로 바꿔준다.
        }
    }

    void TweenMove(Transform tr, Vector3 pos1, Vector3 pos2)
    {
        tr.localPosition = pos1;
        TweenParms parms = new TweenParms()
            .Prop("localPosition", pos2)
            .Ease(EaseType.Linear);
        // A single linear move lasting 0.06 s.
        HOTween.To(tr, 0.06f, parms);
    }

    void TweenMove2Back(Transform tr, Vector3 pos1, Vector3 pos2, Vector3 pos3)
    {
        tr.localPosition = pos1;
        SequenceParms sParams = new SequenceParms();

        Sequence seq = new Sequence(sParams);
        TweenParms parms = new TweenParms().Prop("localPosition", pos2).Ease(EaseType.EaseOutCirc);
        seq.Append(HOTween.To(tr, 0.16f, parms));

        parms = new TweenParms().Prop("localPosition", pos3).Ease(EaseType.Linear);
        seq.Append(HOTween.To(tr, 0.16f, parms));
        seq.Play();
    }
}
