/*
 * Simulates one horse and rider on a spline-driven race track and replays the race. InitHorse
 * turns a recorded object's section times into cumulative section boundaries, sets the starting
 * lane and applies textures. RunHorse moves the horse into the Run state. In that state Update
 * turns elapsed time into distance covered and then into a time on the spline clip, so the "Box01"
 * target moves along the track. The horse eases toward that target, offset sideways by an amount
 * that DoAI steers against the other horses. SaveReplayInfo must run before ReplayStart, and
 * UpdateWhipAni runs after every state branch.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class RacingHorse : MonoBehaviour {

    
	public List<Color> m_listColor = new List<Color>();
	/// <summary>
	/// Names of children under m_Cap to show as betting markers; SetBettingIcon lays them out five
	/// to a row.
	/// </summary>
	public List<string> m_listBetting = new List<string>();


    /// <summary>
    /// Length of the "Take 001" spline clip, read in InitHorse; Run scales it by the fraction of
    /// race distance covered.
    /// </summary>
    private float m_splineTime;
    public Animation m_trackAni;

	/// <summary>
	/// Point on the spline that the horse follows; InitHorse sets it to the spline's "Box01" child.
	/// </summary>
	public Transform m_Target;
	public Transform m_CameraPos;
	public RacingHorseState m_RacingHorseState;
	/// <summary>
	/// Zero-based horse number (recordData.hno - 1); it picks the starting lane, the number
	/// textures and the cap texture.
	/// </summary>
	public int m_iIndex;
	/// <summary>
	/// Distance covered so far, rebuilt every Run frame from the section list; other horses read it
	/// in their DoAI.
	/// </summary>
	public float m_fMoveDistance;
    public SimulatorRecodedData m_SimulRecordData;

	/// <summary>
	/// Target position captured when the replay spline time reads 0; Vector3.zero doubles as
	/// "already crossed" in ReplayGoal.
	/// </summary>
	Vector3 m_GoalPos = Vector3.zero;
	/// <summary>
	/// Sideways offset subtracted along transform.right from the target position; DoAI keeps it
	/// within -5.5 to 5.5.
	/// </summary>
	float m_fSidePos;
	/// <summary>
	/// Rate of change of m_fSidePos, kept within -0.3 to 0.3.
	/// </summary>
	float m_fSideSpeed;
	Vector3 m_OldPos = Vector3.zero;

	List<RacingHorse> m_listOthers = new List<RacingHorse>();

	/// <summary>
	/// Time.time at which RandomReadyAni picks the next idle clip; 0 means no idle clip is pending.
	/// </summary>
	float m_fReadyAniTime = 0.0f;

	/// <summary>
	/// One entry per race section, holding the cumulative end time, the distance and the speed; the
	/// last entry comes from G1T.
	/// </summary>
	List<RacingSectionSpeed> m_listSectionSpeed = new List<RacingSectionSpeed>();

	/// <summary>
	/// Spline time to start or resume the replay from; ReplayPause overwrites it so resuming
	/// continues where the pause happened.
	/// </summary>
	float m_fReplyStartSplineTime;
	float m_fReplyResumeHorseTime;
	float m_fReplyResumeUpperTime;
	Vector3 m_ReplayPos;

	/// <summary>
	/// While true, the replay movement branches and UpdateWhipAni do nothing.
	/// </summary>
	bool m_bReplyPause = false;
	public bool m_bReplayJustGoal = false;

	public GameObject m_Cap;
	Transform m_HeadCap;
	ParticleEmitter m_DustParticle;

	/// <summary>
	/// Makes copies of WhipRun and NormalRun that are limited to the Rider_Bip01 hierarchy on layer
	/// 3, so the rider's upper body can switch clips while the base NormalRun keeps the horse
	/// galloping. Later methods set the speed of "UpperWhip" and "UpperRun", so these clips have to
	/// exist first.
	/// </summary>
	void Awake() {
		m_HeadCap = transform.FindChild("HeadCap");
		m_DustParticle = transform.FindChild("DustStorm").GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;

		GetComponent<Animation>().AddClip(GetComponent<Animation>()["WhipRun"].clip, "UpperWhip");
		GetComponent<Animation>()["UpperWhip"].AddMixingTransform(GetComponent<Animation>().transform.Find("Rider_Bip01"));
		GetComponent<Animation>()["UpperWhip"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["UpperWhip"].layer =3;

		GetComponent<Animation>().AddClip(GetComponent<Animation>()["NormalRun"].clip, "UpperRun");
		GetComponent<Animation>()["UpperRun"].AddMixingTransform(GetComponent<Animation>().transform.Find("Rider_Bip01"));
		GetComponent<Animation>()["UpperRun"].wrapMode = WrapMode.Loop;
		GetComponent<Animation>()["UpperRun"].layer =3;
	}

	// Use this for initialization
	void Start () {
		// Dust stays off until RunHorse.
		m_DustParticle.enabled = false;
	}

	// Update is called once per frame
	void Update () {
		// The facing is flipped for distances at or above DISTANCE1700; InitHorse mirrors the
		// start lanes the same way.
		if (m_RacingHorseState == RacingHorseState.Waiting) {
			if (RootData.instance.m_CurrentRaceData.distance < RacingDistance.DISTANCE1700)
				transform.localRotation = Quaternion.LookRotation(m_Target.transform.up, new Vector3(0, 1, 0));
			else
				transform.localRotation = Quaternion.LookRotation(-m_Target.transform.up, new Vector3(0, 1, 0));

			// InitHorse calls RandomReadyAni, so a ready clip is always scheduled while waiting.
			if (m_fReadyAniTime != 0) {
				if (Time.time > m_fReadyAniTime) 
					RandomReadyAni();
			}

			if (m_iIndex == 0) {
				if (Input.GetKeyDown(KeyCode.A)) {
                }
			}
        }
		else if (m_RacingHorseState == RacingHorseState.Run) {
			if (RootData.instance.m_CurrentRaceData.distance < RacingDistance.DISTANCE1700)
				transform.localRotation = Quaternion.LookRotation(m_Target.transform.up, new Vector3(0, 1, 0));
			else
				transform.localRotation = Quaternion.LookRotation(-m_Target.transform.up, new Vector3(0, 1, 0));

			int iIndex = -1;
			// Scaled elapsed race time, compared against the cumulative section end times.
			float fET = (Time.time - RootData.instance.m_fSimulStartTime) * GameDefine.NORMAL_TRACK_SPEED * GameDefine.TUTORIAL_SIMULATION_SPEED_FACTOR;
			// Finds the first section whose end time is still ahead. For example, with end times
			// 10, 22 and 35, an fET of 15 gives index 1 and an fET of 40 leaves -1.
			for (int i = 0; i < m_listSectionSpeed.Count; i++) {
				if (fET < m_listSectionSpeed[i].m_fSectionTime) {
					iIndex = i;
					break;
				}
			}

			// Time is past the last section, so the horse has finished: it coasts at its last
			// measured speed and the spline is parked at its end time.
			if (iIndex == -1) {
				m_OldPos = transform.position;
				transform.position = transform.position + transform.forward * m_fLastSpeed * Time.deltaTime;
                GetComponent<AudioSource>().Stop();
                m_RacingHorseState = RacingHorseState.Goal;
				m_trackAni["Take 001"].time = m_splineTime;
			}
			else {
				m_OldPos = transform.position;
				// Slerp with t = 2*deltaTime closes part of the gap to the offset target each
				// frame, so lateral changes look smooth.
				Vector3 vPos = Vector3.Slerp(m_OldPos, m_Target.transform.position - transform.right * m_fSidePos, Time.deltaTime * 2.0f);
				transform.position = vPos;

				// The spline is stopped and replayed so that its time can be set from the computed
				// distance instead of running freely.
				m_trackAni.Stop();				

				float fSectionTime;
				if (iIndex == 0)
					fSectionTime = fET;
				else
					fSectionTime = fET - m_listSectionSpeed[iIndex - 1].m_fSectionTime;
				
				// Distance is the sum of the finished sections plus the time in the current
				// section times its speed. For example, sections of 200 and 200 plus 3 s at speed
				// 15 gives 445.
				m_fMoveDistance = 0;
				for (int i = 0; i < iIndex; i++)
					m_fMoveDistance += m_listSectionSpeed[i].m_fDistance;
				m_fMoveDistance += fSectionTime * m_listSectionSpeed[iIndex].m_fSpeed;
				
				m_trackAni.Play("Take 001");

				// Maps the distance fraction onto clip time. For example, a 60 s clip, a 1200 race
				// and 300 covered gives 15 s.
				float fPosTime = m_splineTime * (m_fMoveDistance / RootData.instance.m_CurrentRaceData.distance);
				m_trackAni["Take 001"].time = fPosTime;

				
				// Receives the frame time; DoAI scales the side-speed ramps by this value.
				DoAI(Time.deltaTime);
				
				// Speed is measured from the actual displacement this frame; Goal and ReplayGoal
				// reuse it to coast.
				m_fLastSpeed = Vector3.Distance(m_OldPos, transform.position) / Time.deltaTime;
			}
		}
		else if (m_RacingHorseState == RacingHorseState.Goal) {
			m_OldPos = transform.position;
			transform.position = transform.position + transform.forward * m_fLastSpeed * Time.deltaTime;
		}
		else if (m_RacingHorseState == RacingHorseState.Replay) {
			if (m_bReplyPause == false) {
				// When the replay spline time reads 0, the target position is taken as the goal
				// and the horse switches to coasting.
				if (m_trackAni["Take 001"].time == 0) {
					m_GoalPos = m_Target.transform.position;
					transform.position = transform.position + transform.forward * m_fLastSpeed * Time.deltaTime;
					m_RacingHorseState = RacingHorseState.ReplayGoal;
				}
				else {
					m_OldPos = transform.position;
					Vector3 vPos = Vector3.Slerp(m_OldPos, m_Target.transform.position - transform.right * m_fSidePos, Time.deltaTime * 2.0f);
					transform.position = vPos;

					m_fLastSpeed = Vector3.Distance(m_OldPos, transform.position) / Time.deltaTime;
				}
			}
		}
		else if (m_RacingHorseState == RacingHorseState.ReplayGoal) {
			if (m_bReplyPause == false) {
				transform.position = transform.position + transform.forward * m_fLastSpeed * Time.deltaTime;

				if (m_GoalPos != Vector3.zero) {
					// The goal counts as crossed when x falls below the goal's x; the flag is set
					// once per replay.
					if (transform.position.x < m_GoalPos.x) {
						m_GoalPos = Vector3.zero;
						m_bReplayJustGoal = true;
					}
				}
			}
		}
		
		
		// Runs in every state; the end-of-whip check inside it does not depend on state.
		UpdateWhipAni();
	}

	/// <summary>
	/// Copies every horse except this one. DoAI's early-race branch reads the first entry, so at
	/// least one other horse must be supplied before Run.
	/// </summary>
	public void SetOthers(List<RacingHorse> listOthers)
    {
        m_listOthers.Clear();
        foreach (RacingHorse horse in listOthers) {
	        if (horse != this) {
                m_listOthers.Add(horse);
            }
        }
	}

	/// <summary>
	/// Hides all cap children and then shows the ones named in m_listBetting. The first five go in
	/// a row at y -35 starting from fXStart; the rest go 28 lower starting from fYStart, which
	/// serves as the second row's x. For example, 3 markers give x = -22, 0, 22, and 7 markers put
	/// the last two at -11 and 11.
	/// </summary>
	public void SetBettingIcon() {
		ShowHeadCap(m_listBetting.Count > 0);

		for (int i = 0; i < m_Cap.transform.childCount; i++) 
			m_Cap.transform.GetChild(i).gameObject.SetActive(false);

		float fInterval = 22.0f;
		float fXStart, fYStart;
		fXStart = fYStart = 0;
		if (m_listBetting.Count == 1) {
			fXStart = 0.0f;
		}
		else if (m_listBetting.Count == 2) {
			fXStart = -0.5f * fInterval;
		}
		else if (m_listBetting.Count == 3) {
			fXStart = -1 * fInterval;
		}
		else if (m_listBetting.Count == 4) {
			fXStart = -1.5f * fInterval;
		}
		else if (m_listBetting.Count == 5) {
			fXStart = -2f * fInterval;
		}
		else if (m_listBetting.Count == 6) {
			fXStart = -2f * fInterval;
			fYStart = 0.0f;
		}
		else if (m_listBetting.Count == 7) {
			fXStart = -2f * fInterval;
			fYStart = -0.5f * fInterval;
		}
		else if (m_listBetting.Count == 8) {
			fXStart = -2f * fInterval;
			fYStart = -1f * fInterval;
		}
		else if (m_listBetting.Count == 9) {
			fXStart = -2f * fInterval;
			fYStart = -1.5f * fInterval;
		}
		else if (m_listBetting.Count == 10) {
			fXStart = -2f * fInterval;
			fYStart = -2f * fInterval;
		}
		else if (m_listBetting.Count > 10) {
			// With more than 10 markers both starts stay 0, and entries past the tenth still go on
			// the second row.
			Debug.LogError("betting count: " + m_listBetting.Count);
		}

		for (int i = 0; i < m_listBetting.Count; i++) {
			// Each betting name must match a child of m_Cap.
			Transform markTrans = m_Cap.transform.FindChild(m_listBetting[i]);
			markTrans.gameObject.SetActive(true);
			if (i < 5) 
				markTrans.localPosition = new Vector3(fXStart + i * fInterval, -35, 0);
			else
				markTrans.localPosition = new Vector3(fYStart + (i - 5) * fInterval, -35 - 28, 0);
		}
		
		
	}

	
	public void RunHorse() {
		bool bMusicHorse = false;
		// Audio is added for horses whose number (index+1) appears in the result ranks, and for
		// every even index.
		foreach (int rank in RootData.instance.m_CurrentRaceData.result.ranks) {
			if (rank == m_iIndex + 1)
				bMusicHorse = true;
		}
		
		if(bMusicHorse || m_iIndex % 2 == 0)
			BaseSingleton<MgrSound>.Instance.AddPlayInLayer(GetComponent<AudioSource>(), SoundLayer.Simulation);

		m_RacingHorseState = RacingHorseState.Run;
        m_trackAni.Play("Take 001");

		transform.GetComponent<Animation>().Play("NormalRun");
		// A random start phase keeps the horses' gaits out of step.
		transform.GetComponent<Animation>()["NormalRun"].time = Random.Range(0, transform.GetComponent<Animation>()["NormalRun"].length);
		transform.GetComponent<Animation>()["NormalRun"].speed = GameDefine.NORMAL_HORSE_SPEED * GameDefine.TUTORIAL_SIMULATION_SPEED_FACTOR;
		// Only the upper-body clip name is recorded here; UpdateWhipAni cross-fades to it later.
		m_curUpperAni = "UpperRun";
		
		m_DustParticle.enabled = true;
	}

	/// <summary>
	/// Captures the spline time and the position that ReplayStart rewinds to.
	/// </summary>
	public void SaveReplayInfo() {
        m_fReplyStartSplineTime = m_trackAni["Take 001"].time;

		Debug.Log("SaveReplayInfo(): " + m_iIndex + " / m_fReplyStartSplineTime: " + m_fReplyStartSplineTime);

		m_ReplayPos = transform.position;
	}

	/// <summary>
	/// Rewinds the spline to the saved time at replay speed, restarts the gait at a random phase
	/// and picks the upper clip with IsDoWhip. Both upper clips get replay speed so that later
	/// cross-fades keep that speed.
	/// </summary>
	public void ReplayStart() {
		m_RacingHorseState = RacingHorseState.Replay;

        m_trackAni.Play(PlayMode.StopAll);
        m_trackAni["Take 001"].time = m_fReplyStartSplineTime;
        m_trackAni["Take 001"].speed = GameDefine.REPLAY_TRACK_SPEED;
		
		transform.GetComponent<Animation>().Play("NormalRun");
		transform.GetComponent<Animation>()["NormalRun"].time = Random.Range(0, transform.GetComponent<Animation>()["NormalRun"].length);
		transform.GetComponent<Animation>()["NormalRun"].speed = GameDefine.REPLAY_HORSE_SPEED;

		if (IsDoWhip() == true) {
			m_curUpperAni = "UpperWhip";
		}
		else
			m_curUpperAni = "UpperRun";
		
		transform.GetComponent<Animation>().Play(m_curUpperAni);
        transform.GetComponent<Animation>()[m_curUpperAni].time = Random.Range(0.0f, transform.GetComponent<Animation>()[m_curUpperAni].length);
        transform.GetComponent<Animation>()["UpperWhip"].speed = GameDefine.REPLAY_HORSE_SPEED;
        transform.GetComponent<Animation>()["UpperRun"].speed = GameDefine.REPLAY_HORSE_SPEED;

		m_bReplyPause = false;
		
		m_DustParticle.enabled = false;

		// Resetting m_OldPos as well keeps the first replay speed measurement from spanning the
		// jump back.
		m_OldPos = m_ReplayPos;
		transform.position = m_ReplayPos;
	}

	/// <summary>
	/// Saves the spline and base-gait times so that ReplayResume can restore them, then stops all
	/// animation.
	/// </summary>
	public void ReplayPause() {
		m_fReplyStartSplineTime = m_trackAni["Take 001"].time;
        m_trackAni.Stop();

		m_fReplyResumeHorseTime = transform.GetComponent<Animation>()["NormalRun"].time;
		transform.GetComponent<Animation>().Stop();

        m_fReplyResumeUpperTime =  transform.GetComponent<Animation>()[m_curUpperAni].time;
        transform.GetComponent<Animation>().Stop(m_curUpperAni);

		m_bReplyPause = true;
	}

	/// <summary>
	/// Restarts the spline, the gait and the current upper clip at the times ReplayPause stored.
	/// </summary>
	public void ReplayResume() {
        m_trackAni.Play();
        m_trackAni["Take 001"].time = m_fReplyStartSplineTime;
        
		transform.GetComponent<Animation>().Play("NormalRun");
        transform.GetComponent<Animation>()["NormalRun"].time = m_fReplyResumeHorseTime;
        
        transform.GetComponent<Animation>().Play(m_curUpperAni);
        transform.GetComponent<Animation>()[m_curUpperAni].time = m_fReplyResumeUpperTime;
        
        m_bReplyPause = false;
	}

	public void Result() {
		// Update has no branch for Result, so the horse stays where it is.
		m_RacingHorseState = RacingHorseState.Result;
	}


	/// <summary>
	/// Random.Range with ints excludes the maximum. A roll of 0 (1 in 3) plays "Ready1" again after
	/// 3 to 5 s; otherwise "Ready4" plays again after 1 to 2 s.
	/// </summary>
	public void RandomReadyAni() {
		int iRnd = Random.Range(0, 3);
		if (iRnd == 0) {
			transform.GetComponent<Animation>().CrossFade("Ready" + 1);
			m_fReadyAniTime = Time.time + 1.0f * Random.Range(3, 6);
		}
		else {
			transform.GetComponent<Animation>().CrossFade("Ready" + 4);
			m_fReadyAniTime = Time.time + 1.0f * Random.Range(1, 3);
		}
	}


	/// <summary>
	/// Steers the sideways offset. Within AI_CHANGE_DISTANCE of the finish the default is to hold,
	/// and the offset is pushed lower when a horse is up to 30 ahead or up to 5 behind within 1
	/// sideways. Before that the offset drifts higher by default, holds when a horse is within 3
	/// along and 0.8 sideways, and goes lower within 0.6.
	/// </summary>
	void DoAI(float fET) {
		int iSidePos = 0;
		if (m_fMoveDistance >= RootData.instance.m_CurrentRaceData.distance - GameDefine.AI_CHANGE_DISTANCE) {
			iSidePos = 0;
			
			for (int i = 0; i < m_listOthers.Count; i++) {
				// Only neighbours whose offset is not lower than this horse's trigger the move;
				// that horse lies on the higher side.
				if ((m_listOthers[i].m_fMoveDistance - m_fMoveDistance < 30 && m_listOthers[i].m_fMoveDistance > m_fMoveDistance) || (m_fMoveDistance - m_listOthers[i].m_fMoveDistance < 5 && m_listOthers[i].m_fMoveDistance < m_fMoveDistance)) {
					if (m_fSidePos >= m_listOthers[i].m_fSidePos - 1 && m_fSidePos <= m_listOthers[i].m_fSidePos + 1) {
						if (m_fSidePos <= m_listOthers[i].m_fSidePos)
							iSidePos = -1;
					}
				}
			}
			
			for (int i = 0; i < m_listOthers.Count; i++) {
				if (m_fMoveDistance >= m_listOthers[i].m_fMoveDistance - 1.8f && m_fMoveDistance <= m_listOthers[i].m_fMoveDistance + 1.8f && m_fSidePos >= m_listOthers[i].m_fSidePos - 0.8f && m_fSidePos <= m_listOthers[i].m_fSidePos + 0.8f) {
					if (m_fSidePos <= m_listOthers[i].m_fSidePos)
						iSidePos = -1;
				}
			}
			
			// The side speed ramps by fET per call toward ±0.3. For example, at fET 0.02 it takes
			// 15 frames to reach the limit.
			if (iSidePos == 1) {
				m_fSideSpeed += fET;
				if (m_fSideSpeed > 0.3f)
					m_fSideSpeed = 0.3f;
			}
			else if (iSidePos == -1) {
				m_fSideSpeed -= fET;
				if (m_fSideSpeed < -0.3f)
					m_fSideSpeed = -0.3f;
			}
			else {
				// With no push, the speed decays toward zero and is clamped so it does not
				// overshoot past zero.
				if (m_fSideSpeed != 0) {
					if (m_fSideSpeed < 0) {
						m_fSideSpeed += fET;
						if (m_fSideSpeed > 0)
							m_fSideSpeed = 0;
					}
					else if (m_fSideSpeed > 0) {
						m_fSideSpeed -= fET;
						if (m_fSideSpeed < 0)
							m_fSideSpeed = 0;
					}
				}
			}
			
			// Integrates the side speed into the offset and clamps it to the track width of ±5.5.
			if (m_fSideSpeed != 0) {
				m_fSidePos += fET * m_fSideSpeed;
				
				if (m_fSidePos < -5.5f)
					m_fSidePos = -5.5f;
				if (m_fSidePos > 5.5f)
					m_fSidePos = 5.5f;
			}
		}
		else {
			iSidePos = 1;
			
			for (int i = 0; i < m_listOthers.Count; i++) {
				if (m_fMoveDistance >= m_listOthers[i].m_fMoveDistance - 3 && m_fMoveDistance <= m_listOthers[i].m_fMoveDistance + 3) {
					if (m_fSidePos >= m_listOthers[i].m_fSidePos - 0.8f && m_fSidePos <= m_listOthers[i].m_fSidePos + 0.8f) {
						if (m_fSidePos <= m_listOthers[i].m_fSidePos)
							iSidePos = 0;
					}
				}
			}
			
			for (int i = 0; i < m_listOthers.Count; i++) {
				if (m_fMoveDistance >= m_listOthers[i].m_fMoveDistance - 3 && m_fMoveDistance <= m_listOthers[i].m_fMoveDistance + 3 && m_fSidePos >= m_listOthers[i].m_fSidePos - 0.6f && m_fSidePos <= m_listOthers[i].m_fSidePos + 0.6f) {
					if (m_fSidePos <= m_listOthers[i].m_fSidePos)
						iSidePos = -1;
				}
			}
			
			if (iSidePos == 1) {
				m_fSideSpeed += fET;
				if (m_fSideSpeed > 0.3f)
					m_fSideSpeed = 0.3f;
			}
			else if (iSidePos == -1) {
				m_fSideSpeed -= fET;
				if (m_fSideSpeed < -0.3f)
					m_fSideSpeed = -0.3f;
			}
			else {
				if (m_fSideSpeed != 0) {
					if (m_fSideSpeed < 0) {
						m_fSideSpeed += fET;
						if (m_fSideSpeed > 0)
							m_fSideSpeed = 0;
					}
					else if (m_fSideSpeed > 0) {
						m_fSideSpeed -= fET;
						if (m_fSideSpeed < 0)
							m_fSideSpeed = 0;
					}
				}
			}
			
			if (m_fSideSpeed != 0) {
				m_fSidePos += fET * m_fSideSpeed;
				
				if (m_fSidePos < -5.5f)
					m_fSidePos = -5.5f;
				if (m_fSidePos > 5.5f)
					m_fSidePos = 5.5f;
			}
			
			float fAbs = Mathf.Abs(m_fMoveDistance - m_listOthers[0].m_fMoveDistance);
			float fAbs2 = Mathf.Abs(m_fSidePos - m_listOthers[0].m_fSidePos);
		}
	}

	/// <summary>
	/// Resets this horse for a new race and must run after Awake, which sets m_HeadCap and the dust
	/// emitter. The spline object supplies the track animation and the target.
	/// </summary>
	public void InitHorse(SimulatorRecodedData recordData, GameObject goSpline, int iUniform, int iHorseColor, GameObject goCap) {
        m_SimulRecordData = recordData;

		m_RacingHorseState = RacingHorseState.Waiting;
		gameObject.SetActive(true);
		RandomReadyAni();
		m_listSectionSpeed.Clear();
		m_listBetting.Clear();
		m_fWhipCalcTime = 0;
		m_fWhipTime = 0;
		m_bWhipFirst = true;

		m_iIndex = recordData.hno - 1;
		m_trackAni = goSpline.GetComponent(typeof(Animation)) as Animation;
		m_splineTime = m_trackAni.GetClip("Take 001").length;
		m_trackAni.Stop();

		m_Target = goSpline.transform.FindChild("Box01");

		// Start position is HORSE_INIT_SIDE_POS minus index times HORSE_INIT_SIDE_INTERVAL along
		// the target's right axis, mirrored for long distances.
		if (RootData.instance.m_CurrentRaceData.distance < RacingDistance.DISTANCE1700)
			transform.position = m_Target.position + m_Target.right * GameDefine.HORSE_INIT_SIDE_POS - m_Target.right * GameDefine.HORSE_INIT_SIDE_INTERVAL * m_iIndex;
		else
			transform.position = m_Target.position - m_Target.right * GameDefine.HORSE_INIT_SIDE_POS + m_Target.right * GameDefine.HORSE_INIT_SIDE_INTERVAL * m_iIndex;

		m_CameraPos = m_Target.FindChild("Box02");

		// The side offset matches the start lane, so the Slerp in Run does not pull the horse
		// across the track.
		m_fSidePos = GameDefine.HORSE_INIT_SIDE_POS - GameDefine.HORSE_INIT_SIDE_INTERVAL * m_iIndex;
		
		// Reads the fields S1T to S9T by reflection and stops at the first one that is not
		// positive. The end times add up, so S1T 12 and S2T 11 give 12 and 23.
		for (int i = 1; i < 10; i++) {
            System.Reflection.FieldInfo fi = recordData.GetType().GetField("S" + i.ToString() + "T");
            float fSectionTime = float.Parse(fi.GetValue(recordData).ToString());
			if (fSectionTime <= 0)
				break;

			float fTime = fSectionTime;
			RacingSectionSpeed speed = new RacingSectionSpeed();
			int iCount = m_listSectionSpeed.Count;
			if (iCount > 0) {
				fTime += m_listSectionSpeed[iCount - 1].m_fSectionTime;
			}
			
			speed.m_fSectionTime = fTime;
			// When distance/100 is odd (for example 1300 gives 13), section 4 gets a distance of
			// 100; otherwise m_fDistance keeps the value a new RacingSectionSpeed starts with.
			if (i == 4 && RootData.instance.m_CurrentRaceData.distance / 100 % 2 != 0) 
				speed.m_fDistance = 100;
			// Speed uses the section's own duration, not the cumulative time.
			speed.m_fSpeed = speed.m_fDistance / fSectionTime;
			m_listSectionSpeed.Add(speed);
		}
       
		RacingSectionSpeed speed2 = new RacingSectionSpeed();
        // Reading the last entry requires at least one section, so S1T must be positive.
        speed2.m_fSectionTime = (float)(recordData.G1T) + m_listSectionSpeed[m_listSectionSpeed.Count - 1].m_fSectionTime;
        speed2.m_fSpeed = speed2.m_fDistance / (float)(recordData.G1T);

		m_listSectionSpeed.Add(speed2);

		// Zero-padded horse number; index 4 gives "05".
		string strName = string.Format("{0:D2}", m_iIndex + 1) ;
		Texture imgChun = Resources.Load("Game/Fbx/HorseMan/Texture/number_mark" + strName) as Texture;
		transform.FindChild("horse_chun").GetComponent<Renderer>().material.SetTexture("_MainTex", imgChun);
		transform.FindChild("rider_cap").GetComponent<Renderer>().material.SetTexture("_MainTex", imgChun);

		strName = string.Format("{0:D3}", iUniform) ;
		Texture imgRider = Resources.Load("Game/Fbx/HorseMan/Texture/rider" + strName) as Texture;
		transform.FindChild("rider_polygon").GetComponent<Renderer>().material.SetTexture("_MainTex", imgRider);
		strName = string.Format("{0:D2}", iHorseColor) ;
		Texture imgHorse = Resources.Load("Game/Fbx/HorseMan/Texture/horse" + strName) as Texture;
		transform.FindChild("horse_body").GetComponent<Renderer>().material.SetTexture("_MainTex", imgHorse);

		
		m_Cap = goCap;
		UISprite capImg = m_Cap.GetComponent(typeof(UISprite)) as UISprite;
		capImg.spriteName = "[DV]monitor-sign_05-horse_no(rank)-" + (m_iIndex + 1);

        m_HeadCap.FindChild("CapImg").GetComponent<Renderer>().material.mainTexture = RacingMain.Instance.m_listCapTexture[m_iIndex];

        // Resets the speeds that ReplayStart raised.
        transform.GetComponent<Animation>()["NormalRun"].speed = 1.0f;
        transform.GetComponent<Animation>()["UpperWhip"].speed = 1.0f;
        transform.GetComponent<Animation>()["UpperRun"].speed = 1.0f;

		m_fMoveDistance = 0;
		m_bReplayJustGoal = false;
	}
	public void ShowHeadCap(bool flag) {
		m_HeadCap.gameObject.SetActive(flag);
	}


    /// <summary>
    /// Destroys the spline object, so a later InitHorse has to supply a new one.
    /// </summary>
    public void RemoveHorse() {
        Destroy(m_trackAni.gameObject);
		m_DustParticle.enabled = false;
	}


	float m_fLastSpeed = 0;
	/// <summary>
	/// Set from outside; IsDoWhip compares it with the entry count.
	/// </summary>
	public int m_iCurRank = 0;
	/// <summary>
	/// Time of the next whip decision; 0 means none is pending.
	/// </summary>
	float m_fWhipCalcTime = 0;
	/// <summary>
	/// Time the current whip ends; 0 means no whip is playing.
	/// </summary>
	float m_fWhipTime = 0;
	/// <summary>
	/// Lets the first whip be scheduled only once per race; InitHorse resets it.
	/// </summary>
	bool m_bWhipFirst = true;

	string m_curUpperAni;


	void UpdateWhipAni() {
		if (m_bReplyPause)
			return;

		if (m_RacingHorseState == RacingHorseState.Run) {
			// Once the horse is within 400 of the finish, the first decision is scheduled 2 to 4 s
			// ahead (the int Range excludes 5).
			if (m_bWhipFirst == true && m_fMoveDistance > RootData.instance.m_CurrentRaceData.distance - 400) {
				m_bWhipFirst = false;
				m_fWhipCalcTime = Time.time + UnityEngine.Random.Range(2, 5);				
			}
		}

		
		if (m_RacingHorseState == RacingHorseState.Run || m_RacingHorseState == RacingHorseState.Replay) {
			if (Time.time > m_fWhipCalcTime && m_fWhipCalcTime != 0) {
				// When a decision is due, the horse whips for 1.5 to 3.5 s if IsDoWhip agrees;
				// otherwise the check is retried 2 to 4 s later.
				if (IsDoWhip() == true) {
					m_fWhipCalcTime = 0;
					m_fWhipTime = Time.time + UnityEngine.Random.Range(1.5f, 3.5f);
				transform.GetComponent<Animation>().CrossFade("UpperWhip");
					m_curUpperAni = "UpperWhip";
				}
				else {
					m_fWhipCalcTime = Time.time + UnityEngine.Random.Range(2, 5);
				}
			}
		}

		

		// Ending the whip switches back to the run clip and schedules the next decision.
		if (Time.time > m_fWhipTime && m_fWhipTime != 0) {
			m_fWhipTime = 0;
			m_fWhipCalcTime = Time.time + UnityEngine.Random.Range(2, 5);
			transform.GetComponent<Animation>().CrossFade("UpperRun");
			m_curUpperAni = "UpperRun";
		}
	}

	bool IsDoWhip() {
        // Ranks below 70% of the entry count whip 70% of the time, others 30%. For example, with
        // 10 entries, ranks 0 to 6 get the higher chance.
        if (m_iCurRank < (int)(RootData.instance.m_CurrentRaceData.horseEntryCount * 0.7f))
        {
			if (UnityEngine.Random.Range (0, 10) < 7)
				return true;
			else
				return false;
		}
		else {
			if (UnityEngine.Random.Range (0, 10) < 3)
				return true;
			else
				return false;
		}
	}
}
