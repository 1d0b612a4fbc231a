/*
 * Sets up a scene with a 3D racing view and a 3D show view. Awake loads table and dummy data and
 * finds both views under Root3D. Start opens the lobby and show frames with racing ended. At
 * runtime, the U key or TestChangeMode switches frames.
 */
using UnityEngine;

public class RootGame : RootBase
{
    private RacingMain m_RacingMain = null;
    private ShowMain m_ShowMain = null;

    private void Awake()
    {
        RootData.instance.LoadTableData();
        RootData.instance.LoadDummyData();

        //3D Rendering
        Transform root3D = GameObject.Find("Root3D").transform;
        m_RacingMain = root3D.FindChild("RacingMain").GetComponent<RacingMain>();
        m_ShowMain = root3D.FindChild("ShowMain").GetComponent<ShowMain>();
    }

    private void Start()
    {
        SetLoading(gameObject.transform.FindChild("Loading").gameObject);

        AttachFrame(FRAME_NAME.MainLobbyRoom);
        m_RacingMain.End();
        AttachFrame(FRAME_NAME.SubShow);
        m_ShowMain.Show();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            // GetFrame returns null before the frame has ever been attached, so the first press
            // attaches it and later presses toggle it.
            if (GetFrame(FRAME_NAME.SubBaccarat) == null || GetFrame(FRAME_NAME.SubBaccarat).IsActive() == false)
            {
                AttachFrame(FRAME_NAME.SubBaccarat);
            }
            else
            {
                DetachFrame(FRAME_NAME.SubBaccarat);
            }
        }
    }

    public void TestChangeMode()
    {
        // Keeps exactly one of the show and racing frames attached, ending the 3D view of the one
        // that is detached.
        if (GetFrame(FRAME_NAME.SubShow).IsActive())
        {
            DetachFrame(FRAME_NAME.SubShow);
            m_ShowMain.End();
            AttachFrame(FRAME_NAME.SubRacing);
            m_RacingMain.Show();
        }
        else
        {
            DetachFrame(FRAME_NAME.SubRacing);
            m_RacingMain.End();
            AttachFrame(FRAME_NAME.SubShow);
            m_ShowMain.Show();
        }
     }
}
