/*
 * Chase camera for one horse, driven by the race state of the RacingMain given to InitData. In
 * Ready it snaps to the horse's camera anchor. In Run and Goal it eases from its last pose toward
 * the anchor and toward a look point offset to the left and up.
 */
using UnityEngine;

public class RacingCamera : MonoBehaviour
{
	#region Private variable

	private RacingHorse m_TargetHorse;

	private Vector3 m_OldTargetPos;
	private Vector3 m_OldCameraPos;

	private RacingMain m_RacingMain;

	#endregion

	private void Start()
	{
		
	}
    
	private void Update()
	{
		if( m_RacingMain != null)
		{
			if( m_RacingMain.m_RacingState == RacingState.Ready)
			{
				if (m_TargetHorse != null)
				{
					transform.position = m_TargetHorse.m_CameraPos.position;
					transform.LookAt( m_TargetHorse.m_Target.transform.position+(m_TargetHorse.transform.up * 1.5f));

					m_OldTargetPos = m_TargetHorse.m_Target.transform.position;
					m_OldCameraPos = transform.position;
				}
			}

			else if( m_RacingMain.m_RacingState == RacingState.Run  ||
			         m_RacingMain.m_RacingState == RacingState.Goal)
			{
				if (m_TargetHorse != null)
				{
					// Slerp with t = deltaTime*2 covers about 3.3% of the remaining gap per frame
					// at 60 fps, so a change of target horse glides instead of jumping.
					Vector3 changedPos = Vector3.Slerp( m_OldCameraPos, m_TargetHorse.m_CameraPos.position, Time.deltaTime * 2.0f);
					transform.position = changedPos;
					m_OldCameraPos = changedPos;
										
					changedPos = Vector3.Slerp( m_OldTargetPos, m_TargetHorse.m_Target.transform.position- m_TargetHorse.transform.right*2 +m_TargetHorse.transform.up*1.5f, Time.deltaTime * 2.0f);
					transform.LookAt( changedPos);

					m_OldTargetPos = changedPos;
				}
			}
			
			
			else if( m_RacingMain.m_RacingState == RacingState.Goal)
			{
				
			}
		}
	}

	public void InitData( RacingHorse _targetHorse, RacingMain rMain)
	{
		m_TargetHorse = _targetHorse;
		m_RacingMain = rMain;
	}

	public void SetTargetHorse( RacingHorse _targetHorse)
	{
		m_TargetHorse = _targetHorse;
	}
}
