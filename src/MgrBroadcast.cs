/*
 * Plays a timed race commentary by stepping through a list of cues, each a sound path and a wait
 * in seconds. InitData must run first. It picks a cue script by race distance, normalizes the
 * script's paths and stretches its blank cues so the script ends near the leading record's SPT. It
 * also creates one AudioSource per distinct sound under this object. StartBroadcast then resets
 * the cursor, and each Update advances it once the current cue's wait has passed, putting the real
 * horse number into per-horse cues before playing them. LeaveRacing stops playback and drops the
 * cues but keeps the cached sources.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 경주 해설 컨트롤
/// </summary>
public class MgrBroadcast : MonoBehaviour 
{
	#region singleton 
	private static MgrBroadcast s_Instance = null;

	/// <summary>
	/// Returns the manager already in the scene, or creates a GameObject carrying one when none is
	/// found, so callers get an instance either way.
	/// </summary>
	public static MgrBroadcast instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(MgrBroadcast)) as MgrBroadcast;
			}

			if(s_Instance == null)
			{
				GameObject MgrBroadcast = new GameObject( "MgrBroadcast");
				s_Instance = MgrBroadcast.AddComponent(typeof( MgrBroadcast ) )as MgrBroadcast;
			}
			return s_Instance;
		}
	}
	#endregion

	/// <summary>
	/// A per-horse cue's trailing number is a 1-based position in this list.
	/// </summary>
	List<RacingHorse> m_listHorse;					// 경주 말 들
	/// <summary>
	/// Ordered cues; fileName is a resource path below Sound/new/ or the word "blank", and waitTime
	/// is in seconds.
	/// </summary>
	private List<BroadcastData> m_listBroadcastData = new List<BroadcastData>();	// 해설 정보 리스트
	/// <summary>
	/// Update advances cues only while this is true.
	/// </summary>
	private bool m_bStart;		// 해설 시작?
	/// <summary>
	/// Seconds accumulated toward the current cue's wait; any overshoot carries into the next cue.
	/// </summary>
	private float m_fTimer;		// 시간
	/// <summary>
	/// Index of the current cue in m_listBroadcastData.
	/// </summary>
	private int m_iCnt = 0;		// 카운트
	/// <summary>
	/// Sources keyed by resource path without the Sound/new/ prefix; entries are only ever added,
	/// so sounds loaded for one race stay cached for later ones.
	/// </summary>
	private Dictionary<string,AudioSource> m_dicSoundSource = new Dictionary<string, AudioSource>();
	private int m_iDistance = -1;

	#region Mono-------------------------------------------------------------------------------------------------
	void Start () 
	{
		// Keeps the manager and its child AudioSources alive across scene loads.
		DontDestroyOnLoad( this);

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bStart)
		{
			UpdateBroadcast();
		}
	}
	
	/// <summary>
	/// Plays the current cue at once and advances by one, ignoring waits; cues containing "번" get
	/// their trailing number replaced by a random 1 to 12 (the int upper bound of Random.Range is
	/// exclusive) instead of a horse lookup.
	/// </summary>
	public void TestStepSound()
	{
		if(m_listBroadcastData.Count == 0 || m_iCnt >= m_listBroadcastData.Count)
			return;
			
		if(m_listBroadcastData[m_iCnt].fileName.IndexOf("번") != -1)
		{
			int iIndex = m_listBroadcastData[m_iCnt].fileName.LastIndexOf("/")+1;
			string fileName = m_listBroadcastData[m_iCnt].fileName.Substring(iIndex);
			// Throws if the last path segment is not an integer, so every "번" cue has to end in a
			// number.
			int iHorseNumber = int.Parse(fileName);
			string rFileName = m_listBroadcastData[m_iCnt].fileName.Remove(iIndex ,m_listBroadcastData[m_iCnt].fileName.Length - iIndex);
			rFileName += Random.Range(1,13).ToString();
			BrocastSound(rFileName);
			Debug.Log("번 num: "+m_iCnt+" / "+rFileName);
		}else
		{		
			BrocastSound(m_listBroadcastData[m_iCnt].fileName);
			Debug.Log("num: "+m_iCnt+" / "+m_listBroadcastData[m_iCnt].fileName);
		}
		
		
		m_iCnt++;
	}
	#endregion

	#region Static-----------------------------------------------------------------------------------------------
	/// <summary>
	/// Preloads the shared clips of one distance folder: five per-horse groups numbered 1 to
	/// MAX_HORSE_NUMBER and three groups numbered 1 to MAX_HORSE_MASIN. The ContainsKey checks keep
	/// repeated calls from adding a key twice.
	/// </summary>
	private void LoadCommonSound(int iDistance)
	{
		string strDistance = iDistance.ToString() + "미터";

		// XX번마 겹치는게 있음..
		for(int i=0; i<GameDefine.MAX_HORSE_NUMBER; i++)
		{		
			string name = "중계/경주거리/"+ strDistance +"/공통사운드/x번_초반/" + (i+1);
			if (!m_dicSoundSource.ContainsKey(name))
			{
				GameObject newObject = new GameObject(name);
				newObject.transform.parent = this.transform;
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
				source.clip = clip;
				m_dicSoundSource.Add(name, source);

				if(clip == null)
				{
					Debug.Log("***************Error: " + name);
				}
				
			}

			name = "중계/경주거리/"+ strDistance +"/공통사운드/x번_후반/" + (i+1);
			if (!m_dicSoundSource.ContainsKey(name))
			{
				GameObject newObject = new GameObject(name);
				newObject.transform.parent = this.transform;
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
				source.clip = clip;
				m_dicSoundSource.Add(name, source);
				
				if(clip == null)
				{
					Debug.Log("***************Error: " + name);
				}
				
			}		
			
			name = "중계/경주거리/"+ strDistance +"/공통사운드/x번마_초반/" + (i+1);
			if (!m_dicSoundSource.ContainsKey(name))
			{
				GameObject newObject = new GameObject(name);
				newObject.transform.parent = this.transform;
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
				source.clip = clip;
				m_dicSoundSource.Add(name, source);
				
				if(clip == null)
				{
					Debug.Log("***************Error: " + name);
				}
			}
			name = "중계/경주거리/"+ strDistance +"/공통사운드/x번마_후반/" + (i+1);
			if (!m_dicSoundSource.ContainsKey(name))
			{
				GameObject newObject = new GameObject(name);
				newObject.transform.parent = this.transform;
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
				source.clip = clip;
				m_dicSoundSource.Add(name, source);
				
				if(clip == null)
				{
					Debug.Log("***************Error: " + name);
				}
			}
			name = "중계/경주거리/"+ strDistance +"/공통사운드/x번마_중반/" + (i+1);
			if (!m_dicSoundSource.ContainsKey(name))
			{
				GameObject newObject = new GameObject(name);
				newObject.transform.parent = this.transform;
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
				source.clip = clip;
				m_dicSoundSource.Add(name, source);
				
				if(clip == null)
				{
					Debug.Log("***************Error: " + name);
				}
			}
		}
		// 위치 차이가 없는 마신..
		for(int i=0; i<GameDefine.MAX_HORSE_MASIN; i++)
		{
			string name = "중계/경주거리/"+ strDistance +"/공통사운드/x마신_초반/" + (i+1);
			// Here a missing clip caches no source at all, so BrocastSound later reports it as a
			// missing source if a cue asks for it.
			if (!m_dicSoundSource.ContainsKey(name))
			{	
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				if(clip != null)
				{
					GameObject newObject = new GameObject(name);
					newObject.transform.parent = this.transform;			
					AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
					source.clip = clip;
					m_dicSoundSource.Add(name, source);
				}
			}
			name = "중계/경주거리/"+ strDistance +"/공통사운드/x마신_중반/" + (i+1);
			if (!m_dicSoundSource.ContainsKey(name))
			{
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				if(clip != null)
				{
					GameObject newObject = new GameObject(name);
					newObject.transform.parent = this.transform;			
					AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
					source.clip = clip;
					m_dicSoundSource.Add(name, source);
				}
			}
			name = "중계/경주거리/"+ strDistance +"/공통사운드/x마신_후반/" + (i+1);
			if (!m_dicSoundSource.ContainsKey(name))
			{
				AudioClip clip = Resources.Load("Sound/new/" + name) as AudioClip;
				if(clip != null)
				{
					GameObject newObject = new GameObject(name);
					newObject.transform.parent = this.transform;			
					AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
					source.clip = clip;
					m_dicSoundSource.Add(name, source);
				}
			}
		}
	}
	
	/// <summary>
	/// 해설 초기화..
	/// </summary>
	/// <param name="iDistance">거리</param>
	/// <param name="listHorse">말...</param>
	/// <param name="lisRecode">레이스 결과,..</param>
	public void InitData(int iDistance, List<RacingHorse> listHorse, List<SimulatorRecodedData> lisRecode)
	{
		// Clears run state before a script is chosen; StartBroadcast resets the timer and cursor
		// again.
		m_bStart = false;
		m_fTimer = 0.0f;
		m_iCnt = 0;
		m_listHorse = listHorse;
		m_iDistance = iDistance;

		TextAsset textAsset = null;
        if (m_iDistance == RacingDistance.DISTANCE1000)
        {
			textAsset = Resources.Load("Sound/new/1000_mac", typeof(TextAsset)) as TextAsset;
		}
        else if (m_iDistance == RacingDistance.DISTANCE1100)
		{
			// For 1100, 1300 and 1900 there is no script: the method returns here without loading
			// common sounds or touching the current cue list.
			return;	
		}
        else if (m_iDistance == RacingDistance.DISTANCE1200)
        {
			textAsset = Resources.Load("Sound/new/1200_mac", typeof(TextAsset)) as TextAsset; // 1200
		}
        else if (m_iDistance == RacingDistance.DISTANCE1300)
		{
			return;
		}
        else if (m_iDistance == RacingDistance.DISTANCE1400)
        {
			textAsset = Resources.Load("Sound/new/1400_mac", typeof(TextAsset)) as TextAsset; // 1400
		}
        else if (m_iDistance == RacingDistance.DISTANCE1700)
        {
			textAsset = Resources.Load("Sound/new/1700_mac", typeof(TextAsset)) as TextAsset;
		}
        else if (m_iDistance == RacingDistance.DISTANCE1800)
        {
			textAsset = Resources.Load("Sound/new/1800_mac", typeof(TextAsset)) as TextAsset; // 1800
		}
        else if (m_iDistance == RacingDistance.DISTANCE1900)
		{
			return;
		}
		else if (m_iDistance == RacingDistance.DISTANCE2000)
		{
			textAsset = Resources.Load("Sound/new/2000_mac", typeof(TextAsset)) as TextAsset;
		}
		else
        {
			// Unknown distances only log; textAsset stays null, so only the common sounds below
			// are loaded.
			Debug.LogError("***************Error***************** " + m_iDistance);
		}
		
		// Common sounds always come from the 1400 folder, whatever the race distance.
		LoadCommonSound(RacingDistance.DISTANCE1400);
		
		if(textAsset != null)
		{
			m_listBroadcastData.Clear();
			// GetType supplies List<BroadcastData> as the target type; the deserialized list
			// replaces the one just cleared.
			m_listBroadcastData = UtilXML.DeserializeObjectFromString(string.Empty, textAsset.text, m_listBroadcastData.GetType()) as List<BroadcastData>;
	
			int iBlankCnt = 0;
			float fSpt = 0.0f;
			float fAdjustTime = 0.0f;
			bool bCheckAdjust = false;
			foreach(BroadcastData broadcastData in m_listBroadcastData)
			{					
				// Tested before ".wav" is stripped; from the first cue whose name contains
				// "20.wav" past position 0, that cue and every later one add their wait to
				// fAdjustTime.
				if(broadcastData.fileName.LastIndexOf("20.wav") > 0)
					bCheckAdjust = true;
				
				if(broadcastData.fileName.Equals("blank"))
				{
					iBlankCnt++;
				}
				else
				{
					int iPos = broadcastData.fileName.LastIndexOf(".wav");
					if(iPos != -1)
						broadcastData.fileName = broadcastData.fileName.Remove(iPos,4);
					
					broadcastData.fileName = broadcastData.fileName.Replace("\\","/");
					
					if(broadcastData.fileName.IndexOf("x경주") > 0)
					{
						iPos = broadcastData.fileName.LastIndexOf("/") + 1;
						// Race-number cues are pointed at file "3" in the same folder, e.g.
						// ".../x경주/7" becomes ".../x경주/3".
						broadcastData.fileName = broadcastData.fileName.Remove(iPos,broadcastData.fileName.Length - iPos) + 3;
					}					
				}

				fSpt += broadcastData.waitTime;
				if(bCheckAdjust)
					fAdjustTime += broadcastData.waitTime;
			}
			
			Debug.Log("fAdjustTime: "+ fAdjustTime);			
			// Script length before the adjusted tail, plus one second: waits totalling 50 s with a
			// 10 s tail give 41.
			fSpt = (fSpt - fAdjustTime) + 1.0f;
			
			// After sorting, index 0 is whichever record cHorseDataCompare puts first; its SPT is
			// the target length.
			lisRecode.Sort(new cHorseDataCompare());
			
			float fAddTime = 0.1f;
			// The gap is split evenly over the blank cues: SPT 61, fSpt 41 and 4 blanks give each
			// blank 5 extra seconds. With no records each blank gains 0.1 s.
			if( lisRecode.Count > 0)
				fAddTime = ((float)lisRecode[0].SPT - fSpt ) / iBlankCnt;
			
			foreach(BroadcastData broadcastData in m_listBroadcastData)
			{
				if(broadcastData.fileName.Equals("blank"))
				{		
					broadcastData.waitTime += fAddTime;
					// A negative share, when the script runs longer than SPT, shortens blanks but
					// never below zero.
					if(broadcastData.waitTime < 0.0f)
						broadcastData.waitTime = 0.0f;
				}
				else
				{
					// One source per distinct path; a missing clip is logged as an error, but the
					// entry is still cached.
					if(!m_dicSoundSource.ContainsKey(broadcastData.fileName))
					{
						GameObject newObject = new GameObject(broadcastData.fileName);
						newObject.transform.parent = this.transform;
						AudioClip clip = Resources.Load("Sound/new/" + broadcastData.fileName) as AudioClip;
						AudioSource source = newObject.AddComponent(typeof(AudioSource)) as AudioSource;
						source.clip = clip;
						if(clip == null)
						{
							Debug.LogError("***************Error: Sound/new/" + broadcastData.fileName);	
						}
						m_dicSoundSource.Add(broadcastData.fileName, source);
					}
				}
			}
		}
	}
	     
	/// <summary>
	/// 해설 정보로 사운드 플레이..
	/// </summary>
	private void UpdateBroadcast()
	{
		// Does nothing before InitData has loaded cues or after the last cue.
		if(m_listBroadcastData.Count == 0 || m_iCnt >= m_listBroadcastData.Count)
			return;
			
		m_fTimer += Time.deltaTime;
		// At most one cue advances per frame; subtracting the wait instead of zeroing the timer
		// keeps the leftover, so later cues don't drift.
		if(m_fTimer >= m_listBroadcastData[m_iCnt].waitTime)
		{		
			m_fTimer -= m_listBroadcastData[m_iCnt].waitTime;
			
			// The cursor moves before anything plays, so cue 0 contributes only its wait and its
			// sound is not played here.
			m_iCnt++;
			
			// 어차피 brank로 멈추니까, 중계 끝낼때 있으면 걍 스탑
			if(m_iCnt >= m_listBroadcastData.Count)
				return;
			
			if(m_listBroadcastData[m_iCnt].fileName.IndexOf("번") != -1)
			{
				int iIndex = m_listBroadcastData[m_iCnt].fileName.LastIndexOf("/")+1;
				string fileName = m_listBroadcastData[m_iCnt].fileName.Substring(iIndex);
				int iHorseNumber = int.Parse(fileName);
				string rFileName = m_listBroadcastData[m_iCnt].fileName.Remove(iIndex ,m_listBroadcastData[m_iCnt].fileName.Length - iIndex);
				// The 1-based number in the path picks a horse, and that horse's m_iIndex + 1
				// becomes the new ending: ".../3" with m_listHorse[2].m_iIndex = 5 plays ".../6".
				// m_listHorse needs at least that many entries.
				rFileName += (m_listHorse[iHorseNumber - 1].m_iIndex + 1);
				
				BrocastSound(rFileName);
			}else
			{		
				BrocastSound(m_listBroadcastData[m_iCnt].fileName);
			}
		}
	}	
	
	/// <summary>
	/// 플레이
	/// </summary>
	/// <param name="name"></param>
	private void BrocastSound(string name)
	{
		// Blank cues have no source and pass silently; any other missing key is logged as an
		// error.
		if (m_dicSoundSource.ContainsKey(name))
		{
			m_dicSoundSource[name].Play();
		}else
		{
			if(!name.Equals("blank"))
			{
				Debug.LogError("소스 없어: " + name);
			}
		}
	}

	/// <summary>
	/// 시작
	/// </summary>
	public void StartBroadcast()
	{
		// Needs InitData first; calling it again replays the script from cue 0.
		m_bStart = true;	
		m_fTimer = 0.0f;
		m_iCnt = 0;
	}	

	/// <summary>
	/// 체크 종료
	/// </summary>
	public void LeaveRacing()
	{
		// Stops every cached source and empties the cue list; the sources themselves stay in
		// m_dicSoundSource.
		m_bStart = false;
		m_listBroadcastData.Clear();
		m_listHorse = null;
		
		foreach(KeyValuePair<string,AudioSource> pair in m_dicSoundSource)
		{
			pair.Value.Stop();
		}
		
	}
	
	#endregion
}
