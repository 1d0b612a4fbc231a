/*
 * Draws a race minimap. InitMinimap picks the track animation for the race distance,
 * UpdateFirstHorse sets the leading horse and starts that animation, and Update keeps the minimap
 * clip and the leader's cap marker in step with that horse while the race state is Run.
 */
using UnityEngine;

public class Minimap : MonoBehaviour 
{
    RacingHorse m_FirstRacingHorse;
    Animation m_MinimapTrackAni;
    Transform m_MinimapMove;
    Transform m_FirstCap;

    void Awake()
    {
        m_FirstCap = transform.FindChild("FirstCap");
    }

    void Start()
    {
    }

    void Update()
    {
        if (m_FirstRacingHorse != null && RacingMain.Instance.m_RacingState == RacingState.Run)
        {
            // Copying the leader's clip time each frame keeps the minimap marker at the same point
            // of its track as the horse. The cap is then placed 22 units above the Move node.
            m_MinimapTrackAni["Take 001"].time = m_FirstRacingHorse.m_trackAni["Take 001"].time;
            m_FirstCap.transform.position = m_MinimapMove.position + new Vector3(0f, 22f, 0f);
        }
    }

    public void InitMinimap(int iDistance)
    {
        Transform t_AniRoot = transform.FindChild("AniRoot");

        for (int i = 0; i < t_AniRoot.childCount; ++i)
        {
            t_AniRoot.GetChild(i).gameObject.SetActive(false);
        }

        // The child name comes from the distance, so distance 1200 needs a child named
        // Minimap1200. InitMinimap must run before UpdateFirstHorse, which uses this animation
        // without a null check.
        m_MinimapTrackAni = t_AniRoot.FindChild("Minimap" + iDistance.ToString()).GetComponent<Animation>();
        m_MinimapTrackAni.gameObject.SetActive(true);
        m_MinimapMove = m_MinimapTrackAni.transform.FindChild("Move");

        m_FirstCap.gameObject.SetActive(false);
    }

    public void UpdateFirstHorse(RacingHorse FirstRacingHorse)
    {
        m_FirstRacingHorse = FirstRacingHorse;

        if (!m_MinimapTrackAni.isPlaying)
            m_MinimapTrackAni.Play();

        if (!m_FirstCap.gameObject.activeSelf)
            m_FirstCap.gameObject.SetActive(true);

        // The cap texture list in RacingMain is indexed by the horse's m_iIndex.
        m_FirstCap.FindChild("CapImg").GetComponent<Renderer>().material.mainTexture = RacingMain.Instance.m_listCapTexture[m_FirstRacingHorse.m_iIndex];
    }
}
