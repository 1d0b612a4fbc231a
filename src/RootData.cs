/*
 * Keeps the client's shared runtime state in one Unity singleton, created on first use, and fills
 * it from server responses, bundled table assets and a local texture cache. Each Load method hands
 * a callback to ServerProcess. That callback parses the JsonData into fields or edits rows of
 * MgrTable lists in place, then calls the caller's complete action, so readers must wait for that
 * action. DataInit registers the tables once; the balance and level loaders later overwrite those
 * same rows, so they depend on LoadTableData having run first. Race, rank, jackpot and promotion
 * deadlines are all measured against ServerTime, which is a server start value plus elapsed
 * RealTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using LitJson;


public class RootData : MonoBehaviour 
{
	/// <summary>
	/// Backing field for instance. It is filled on first access, either with a RootData already
	/// present in the scene or with a newly created one.
	/// </summary>
	static RootData s_Instance = null;

	/// <summary>
	/// Searches the loaded scene for an existing component first and creates a new GameObject named
	/// RootData only when none is found, so a RootData placed in a scene is reused rather than
	/// duplicated. Both lookups run only while the cached reference compares equal to null, and in
	/// Unity that also covers a component that has been destroyed.
	/// </summary>
	public static RootData instance
	{
		get
		{
			if( s_Instance == null ) {
				s_Instance = GameObject.FindObjectOfType(typeof(RootData)) as RootData;
			}

			if( s_Instance == null ) {
				GameObject go = new GameObject("RootData");
				s_Instance = go.AddComponent(typeof(RootData)) as RootData;
			}

			return s_Instance;
		}
	}

	// 현재 Scene
	public SceneType m_currentScene = SceneType.ENTRY;

	// Scene Data
	public RootEntry m_RootEntry = null;
	/// <summary>
	/// ShowAlert uses this reference outside the ENTRY scene, and each IsPlaying check below calls
	/// GetFrame on it directly, so it must be assigned before any of those run.
	/// </summary>
	public RootView m_RootView = null;

	public BettingState m_BettingState = BettingState.Betting;
	public SimulationState m_SimulationState = SimulationState.WaitingForRace;
	public bool isLobbyRoom = true;

	// Race Data
	public List<RaceData> m_listTutorialRaceData = new List<RaceData>();
	/// <summary>
	/// Set to null at the start of LoadRaceDatas and replaced when the response arrives. Code that
	/// reads it between those two points sees null; the GetRaceData overloads test for that case.
	/// </summary>
	public List<RaceData> m_listRaceData = new List<RaceData>();
    public List<RankData> m_listRankData = new List<RankData>();
    public List<LastRankData> m_listLastRankData = new List<LastRankData>();
    /// <summary>
    /// LoadRankDatas builds a fresh object here on every response. When the response has no me
    /// entry, its fields stay at their defaults.
    /// </summary>
    public MyRankData m_myRankData = null;
	public List<FriendRankData> m_listFriendRankData = new List<FriendRankData>();
	/// <summary>
	/// Always non-null after a LoadFriendRankDatas response, even when the server sends no me
	/// entry, because an empty object is assigned in that case.
	/// </summary>
	public MyRankData m_myFriendRankData = null;
    public MyRankData m_myLastRankData = null;

	// Notice Data
	public List<NoticeData> m_listNoticeData = new List<NoticeData>();

    // Play Log Data
    public PlayLogData m_targetPlayerInfoData;
    
    /// <summary>
    /// LoadEvent replaces the whole object with one deserialized from the event response.
    /// </summary>
    public EventData m_eventData = new EventData();

	public bool m_isServerProcess = false;
	public bool m_isServerLoginProcess = false;
	public bool m_isFacebookLoginProcess = false;
	public bool m_isBillingProcess = false;
	public bool m_isAdProcess = false;
	public bool m_hasFacebookReward = false;
	public bool m_slotIsPlaying = false;
	public bool m_baccaratIsPlaying = false;
	public bool m_bingoIsPlaying = false;
	public bool m_videopokerIsPlaying = false;
    /// <summary>
    /// DataInit sets this after its first full run, and every later DataInit call then does
    /// nothing.
    /// </summary>
    public bool m_isDataInit = false;

	public Dictionary<string, string> m_shopProductPrice = new Dictionary<string, string>();

    // Deviced Info
    public string m_deviceToken = string.Empty;
    public string m_deviceId = string.Empty;

    // 프로모션 패키지
    public ProductPackageData m_productPackageData = null;
    public double m_productPackageRemainTime = 0;

    /// <summary>
    /// ExcuteRaceRate multiplies single and quinella dividends and the three result payouts by this
    /// value. LoadBalanceData sets it from the raceRate key.
    /// </summary>
    public float m_raceRate = 1.0f;
	// Ad : 광고 보기 제한 시간
	public int m_AdEnableSecond = 1200;

	public AsyncOperation m_AsyncOperation;


    // 경마 클래스 타입
    public int m_currentClassType = 0;

    // Tutorial Race Data
    public RaceData m_CurrentRaceData;
	public float m_fSimulStartTime;

	/// <summary>
	/// DontDestroyOnLoad keeps this object and all the state above alive across scene loads once
	/// Start has run.
	/// </summary>
	void Start()
	{
		DontDestroyOnLoad(this);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Menu))
		{
			List<ShopTableData> shopTableDatas = MgrTable.GetList<ShopTableData>();
			for (int i = 0; i < shopTableDatas.Count; i++)
			{
				JsonMapper.ToJson(shopTableDatas[i]);
			}
		}
	}

	/// <summary>
	/// Picks the alert host by scene. The entry scene shows the alert through m_RootEntry, and
	/// every other scene shows it through m_RootView; the buttons and both callbacks are passed on
	/// unchanged.
	/// </summary>
	public void ShowAlert(string title, string message, AlertButtonType buttonType, Action confirm = null, Action cancel = null)
	{
		if (m_currentScene == SceneType.ENTRY)
		{
			m_RootEntry.ShowAlert(title, message, buttonType, confirm, cancel);
		}
		else
		{
			m_RootView.ShowAlert(title, message, buttonType, confirm, cancel);
		}
	}

	/// <summary>
	/// Test builds append "_t" and the test number to the IP version, giving the form "ver.&lt;ip
	/// version&gt;_t&lt;test number&gt;". Other builds return only "ver.&lt;ip version&gt;".
	/// </summary>
	public string GetVersion()
	{
		if (GameDebug.BUILD == Build.TEST)
		{
			return "ver." + GameDebug.CLIENT_IP_VERSION + "_t" + GameDebug.CLIENT_VERSION_TEST_NUM;
		}
		else
		{
			return "ver." + GameDebug.CLIENT_IP_VERSION;
		}
	}

    /// <summary>
    /// Joins the stored locale and the selected language after a hash, so locale KR and language ko
    /// give "#KR_ko".
    /// </summary>
    public string GetLocaleInfo()
    {
        return "#" + UserData.instance.mLocale + "_" + UserData.instance.mSelectedLanguage;
    }

	public void GoMarket()
	{
		Application.OpenURL(GameDebug.GOOGLEPLAY_URL);
	}

    /// <summary>
    /// Takes the Unix epoch converted to local time and adds the synchronized ServerTime in
    /// seconds, so the yyyyMMdd day is the server instant as seen in the device's time zone.
    /// </summary>
    public string getToday()
    {
		
		DateTime dtDateTime = new DateTime(1970, 1, 1, 0,0,0,0).ToLocalTime() ;
		return dtDateTime.AddSeconds(RootData.instance.ServerTime).ToString("yyyyMMdd");

    }

	#region 광고
	/// <summary>
	/// Seconds of the ad view limit. The default is 1200, and LoadBalanceData replaces it from
	/// adTime.resetTime when that key is present.
	/// </summary>
	public int AD_INTERVAL
	{
		get
		{
			return m_AdEnableSecond;
		}
	}

    #endregion

    #region 경험치 관련
    
    /// <summary>
    /// Walks the level table from its last row to its first and returns the first row whose exp
    /// minus requireExp is at or below the given value. With rows (exp 100, requireExp 100) and
    /// (exp 300, requireExp 200), the thresholds are 0 and 100, so 150 returns the second row and
    /// 50 returns the first. A value below every threshold, or an empty table, returns null.
    /// </summary>
    public LevelTableData GetLevelTable(double exp)
    {
        List<LevelTableData> levelTableDatas = MgrTable.GetList<LevelTableData>();
        for (int i = levelTableDatas.Count - 1; i >= 0; i--)
        {
            // LoadLevelUpExpData can overwrite exp and requireExp at runtime, so the thresholds
            // used here follow the server's levelExp values once that response has arrived.
            if (exp >= levelTableDatas[i].exp - levelTableDatas[i].requireExp)
            {
                return levelTableDatas[i];
            }
        }
        return null;
    }
    #endregion

    #region 서버

    /// <summary>
    /// Asks the server for a list of version and url pairs. Every entry whose version equals
    /// CLIENT_IP_VERSION writes its url to SERVER_URL_LIVE, so the last match wins and no match
    /// leaves the URL unchanged. complete runs in either case.
    /// </summary>
    public void LoadIP(Action complete)
    {
        Action<JsonData> callback = (JsonData result) =>
        {
            for (int i = 0; i < result.Count; i++)
            {
                string tmpVersion = result[i]["version"].ToString();
                if (tmpVersion.Equals(GameDebug.CLIENT_IP_VERSION))
                {
                    string tmpURL = result[i]["url"].ToString();
                    ServerProcess.SERVER_URL_LIVE = tmpURL;
                }
            }
            complete();
        };

        ServerProcess.instance.LoadIP(callback);
    }


    /// <summary>
    /// AppVersion
    /// </summary>
    public void LoadAppVersion(Action<string, string> complete)
    {
        // Picks the ios version string on iPhone players and the android one on every other
        // platform, then passes it to complete together with the hashkey value. The explicit
        // string casts require both values to be JSON strings.
        Action<JsonData> callback = (JsonData json) =>
        {
            string appVersion = (Application.platform == RuntimePlatform.IPhonePlayer) ? (string)json["ios"] : (string)json["android"];
            string acashHashKey = (string)json["hashkey"];
			complete(appVersion, acashHashKey);
        };
        ServerProcess.instance.LoadAppVersion(callback);
    }
    
    /// <summary>
    /// Notice
    /// </summary>
    public void LoadNotice(Action complete)
    {
        // Replaces m_listNoticeData with the parsed notices array, then starts IEnumLoadNotice.
        // That coroutine calls complete only after every notice has gone through the texture step.
        Action<JsonData> callback = (JsonData result) =>
        {
            m_listNoticeData = JsonMapper.ToObject<List<NoticeData>>(result["notices"].ToJson());
            StartCoroutine(IEnumLoadNotice(complete));
        };
        ServerProcess.instance.LoadNotice(callback);
    }

    /// <summary>
    /// Visits the notices in list order and waits for each download before starting the next.
    /// Because of this, the callback's running counter lines up with the list index it writes to.
    /// An empty or null list calls complete at once.
    /// </summary>
    IEnumerator IEnumLoadNotice(Action complete)
    {
        if (m_listNoticeData == null || m_listNoticeData.Count <= 0)
        {
            complete();
            yield break;
        }

        int loadedCount = 0;

        // Stores the texture in the notice at position loadedCount and advances the counter. The
        // counter reaching the list length is what triggers complete, so the callback has to run
        // once for each notice.
        Action<Texture2D> loadedTexture = (Texture2D texture) =>
        {
            m_listNoticeData[loadedCount].texture = texture;
            loadedCount++;
            if (loadedCount >= m_listNoticeData.Count)
            {
                complete();
            }
        };

        foreach (NoticeData data in m_listNoticeData)
        {
            // A notice whose imageUrl already exists as a PlayerPrefs key is not downloaded. It
            // still passes through the callback with a null texture so that the count stays in
            // step.
            if (PlayerPrefs.HasKey(data.imageUrl))
            {
                loadedTexture(null);
                continue;
            }

            yield return StartCoroutine(ServerProcess.instance.sendLoadTexture(data.imageUrl, loadedTexture, string.Empty, false));
        }
    }
    #region 이벤트
    /// <summary>
    /// Deserializes the entire response into a new EventData and replaces the current one before
    /// calling complete.
    /// </summary>
    public void LoadEvent(Action complete)
    {
        Action<JsonData> callback = (JsonData result) =>
        {
            m_eventData = JsonMapper.ToObject<EventData>(result.ToJson());
            complete();
        };
        ServerProcess.instance.LoadEvent(callback);
    }
    #endregion
    #region 유저 랭크 목록
    public void LoadRankDatas(Action complete)
    {
        // Clearing the list first lets other code tell that a rank request is in flight, because
        // it stays null until the callback builds a new one.
        m_listRankData = null;

        Action<JsonData> callback = (JsonData data) =>
        {
            m_listRankData = new List<RankData>();

            for (int i = 0; i < data["rank"].Count; i++)
            {
                RankData rankData = new RankData();

                // When any field read or parse throws, the exception is swallowed, and the finally
                // block still adds the row with whatever fields were filled before the throw. The
                // list therefore keeps one entry for each row in the response.
                try
                {
                    rankData.nickName = (string)data["rank"][i]["fb_name"];
                    rankData.fb_id = (string)data["rank"][i]["fb_id"];
                    rankData.locale = (string)data["rank"][i]["locale"];
                    rankData.point = long.Parse(data["rank"][i]["rankScore"].ToString());
                    rankData.exp = double.Parse(data["rank"][i]["exp"].ToString());
                }
                catch
                {
                }
                finally
                {
                    m_listRankData.Add(rankData);
                }
            }

            // The server sends endTime as seconds remaining. Adding the current ServerTime makes
            // it an absolute deadline, so endTime 3600 at ServerTime 1000 stores 4600.
            UserData.instance.rankEndTime = (int)data["endTime"] + RootData.instance.ServerTime;

            // Replaced on every response. A failed field parse leaves the remaining fields at
            // their defaults and is otherwise ignored.
            m_myRankData = new MyRankData();

            if (data.Keys.Contains("me"))
            {
                try
                {
                    m_myRankData.fb_name = (string)data["me"]["fb_name"];
                    m_myRankData.fb_id = (string)data["me"]["fb_id"];
                    m_myRankData.rank = (int)data["me"]["rank"];
                    m_myRankData.locale = (string)data["me"]["locale"];
                    m_myRankData.point = long.Parse(data["me"]["rankScore"].ToString());
                    m_myRankData.exp = double.Parse(data["me"]["exp"].ToString());
                }
                catch
                {
                }
                finally
                {
                }
            }
            complete();
        };
        ServerProcess.instance.LoadRankDatas(callback);
    }

	public void LoadLastRankDatas(Action complete)
	{
		// Follows the same flow as LoadRankDatas for the previous period's ranking, without the
		// endTime step.
		m_listLastRankData = null;
		
		Action<JsonData> callback = (JsonData data) =>
		{
			m_listLastRankData = new List<LastRankData>();
			
			for (int i = 0; i < data["rank"].Count; i++)
			{
				LastRankData rankData = new LastRankData();
				
				try
				{
					rankData.nickName = (string)data["rank"][i]["fb_name"];
					rankData.fb_id = (string)data["rank"][i]["fb_id"];
					rankData.locale = (string)data["rank"][i]["locale"];
					rankData.point = long.Parse(data["rank"][i]["rankScore"].ToString());
					rankData.exp = double.Parse(data["rank"][i]["exp"].ToString());
				}
				catch
				{
				}
				finally
				{
					m_listLastRankData.Add(rankData);
				}
			}
			
			m_myLastRankData = new MyRankData();
			
			if (data.Keys.Contains("me"))
			{
				try
				{
					m_myLastRankData.fb_name = (string)data["me"]["fb_name"];
					m_myLastRankData.fb_id = (string)data["me"]["fb_id"];
					m_myLastRankData.rank = (int)data["me"]["rank"];
					m_myLastRankData.locale = (string)data["me"]["locale"];
					m_myLastRankData.point = long.Parse(data["me"]["rankScore"].ToString());
					m_myLastRankData.exp = double.Parse(data["me"]["exp"].ToString());
				}
				catch
				{
				}
				finally
				{
				}
			}
			
			complete();
		};
		ServerProcess.instance.LoadLastRankDatas(callback);
	}
	#endregion

	#region 친구랭크
	/// <summary>
	/// Unlike the other rank loaders, this one does not clear the lists before the request. Until
	/// the response arrives, the previous friend data stays readable.
	/// </summary>
	public void LoadFriendRankDatas(Action complete)
	{
		Action<JsonData> callback = (JsonData data) =>
		{
			//유저 목록
			
			if (data.Keys.Contains("rank") && data["rank"].Count > 0)
			{
				// Friend rows carry no locale. A missing or empty rank array produces an empty
				// list rather than null.
				m_listFriendRankData = new List<FriendRankData>();
				for (int i = 0; i < data["rank"].Count; i++)
				{
					FriendRankData rankData = new FriendRankData();
					try
					{
						rankData.fb_name = (string)data["rank"][i]["fb_name"];
						rankData.fb_id = (string)data["rank"][i]["fb_id"];
						rankData.point = long.Parse(data["rank"][i]["rankScore"].ToString());
						rankData.exp = double.Parse(data["rank"][i]["exp"].ToString());
					}
					catch
					{
					}
					finally
					{
						m_listFriendRankData.Add(rankData);
					}
				}
			}
			else
			{
				m_listFriendRankData = new List<FriendRankData>();
			}
			
			//나의랭크
			if (data.Keys.Contains("me") && data["me"].Count > 0)
			{
				// A me entry is read only when it exists and has at least one member; otherwise an
				// empty MyRankData is stored.
				m_myFriendRankData = new MyRankData();
				try
				{
					m_myFriendRankData.fb_name = (string)data["me"]["fb_name"];
					m_myFriendRankData.fb_id = (string)data["me"]["fb_id"];
					m_myFriendRankData.rank = (int)data["me"]["rank"];
					m_myFriendRankData.point = long.Parse(data["me"]["rankScore"].ToString());
					m_myFriendRankData.exp = double.Parse(data["me"]["exp"].ToString());
				}
				catch
				{
				}
				finally
				{
				}
			}
			else
			{
				m_myFriendRankData = new MyRankData();
			}
			
			complete();
		};

		ServerProcess.instance.LoadFriendRankData(callback);
	}
	#endregion

    #region 경마 정보
    public void LoadRaceDatas(Action complete)
    {
        m_listRaceData = null;
        Action<JsonData> callback = (JsonData data) =>
        {
            // The response itself is the race array. Trio dividends are derived before the rate is
            // applied, so SetTripleData works from the server's unscaled single dividends.
            m_listRaceData = JsonMapper.ToObject<List<RaceData>>(data.ToJson());
            SetTripleDataList(m_listRaceData);
            ExcuteRaceRate(m_listRaceData);
            complete();
        };
        ServerProcess.instance.LoadRaceDataList(callback);
    }

    /// <summary>
    /// Builds new single and quinella dictionaries with every value multiplied by m_raceRate, and
    /// scales the stored single, quinella and trio results the same way. Each call multiplies
    /// whatever values are present at that moment, so two calls at rate 1.1 leave 1.21 times the
    /// server value. LoadBalanceData calls this again when raceRate arrives.
    /// </summary>
    public void ExcuteRaceRate( List<RaceData> dataList)
    {
        foreach(RaceData data in dataList )
        {
            Dictionary<string, double> changeSingleDic = new Dictionary<string, double>();
            Dictionary<string, Dictionary<string, double>> changeDoubleDictionary = new Dictionary<string, Dictionary<string, double>>();

            foreach (KeyValuePair<string, double> item in data.dividend.single_)
            {
                changeSingleDic.Add(item.Key, item.Value * m_raceRate);
            }
            foreach (KeyValuePair<string, Dictionary<string, double>> item in data.dividend.double_)
            {
                changeDoubleDictionary.Add(item.Key, new Dictionary<string, double>());

                foreach (KeyValuePair<string, double> subItem in item.Value)
                {
                    changeDoubleDictionary[item.Key].Add(subItem.Key, subItem.Value * m_raceRate);
                }
            }

            // The rebuilt dictionaries replace the old ones. dividend.triple_ is not scaled here;
            // result.triple_ is, on the next line group.
            data.dividend.single_ = changeSingleDic;
            data.dividend.double_ = changeDoubleDictionary;

            data.result.single_ = data.result.single_ * m_raceRate;
            data.result.double_ = data.result.double_ * m_raceRate;
            data.result.triple_ = data.result.triple_ * m_raceRate;
        }
    }
    #region 삼쌍승식
    /// <summary>
    /// Derives every trio dividend from the single dividends. Each horse's win rate is its single
    /// dividend divided by the sum of all single dividends. For each combination i&lt;j&lt;k, the
    /// value is (sum of each single dividend times its rate) times (sum of the three single
    /// dividends) times a field-size factor.
    /// </summary>
    public void SetTripleData(RaceData data)
    {
        double sumSingle = 0;
        string resultString = string.Empty;

        foreach (KeyValuePair<string, double> item in data.dividend.single_)
        {
            sumSingle = sumSingle+ item.Value;
            resultString = resultString + " no : "+item.Key +" "+ item.Value + "\n";
        }

        string winRateString = string.Empty;
        Dictionary<string, double> dicWinRate = new Dictionary<string, double>();


		foreach (KeyValuePair<string, double> item in data.dividend.single_)
		{
			// With singles 1:2, 2:3, 3:5 the sum is 10, so the rates are 0.2, 0.3 and 0.5.
			double rate = item.Value / sumSingle;
			winRateString = winRateString +string.Empty+ rate + "\n";
            dicWinRate.Add(item.Key,rate);
		}

        string resultLog = string.Empty;
        // Any trio table built earlier is discarded and rebuilt in full on every call.
        data.dividend.triple_ = new Dictionary<string, Dictionary<string, Dictionary<string,double>>>();

        // Horse numbers are assumed to run from 1 to the number of single entries, used as string
        // keys. Outer levels are created for each i and j, even when no k follows, so the
        // triple_[i][j] dictionaries can be empty.
        for (int i = 1; i < data.dividend.single_.Count + 1; ++i )
        {
            data.dividend.triple_.Add(i.ToString(), new Dictionary<string, Dictionary<string, double>>());

            for (int j = i+1; j < data.dividend.single_.Count + 1; ++j)
            {
                data.dividend.triple_[i.ToString()].Add(j.ToString(), new Dictionary<string, double>());

                for (int k = j + 1; k < data.dividend.single_.Count + 1; ++k)
                {

                    // A combination is skipped when any of its three numbers is missing from the
                    // singles, which happens when horse numbers are not the consecutive keys 1 to
                    // N.
                    if(dicWinRate.ContainsKey(i.ToString()) == false||
                       dicWinRate.ContainsKey(j.ToString()) == false||
                       dicWinRate.ContainsKey(k.ToString()) == false||

                       data.dividend.single_.ContainsKey(i.ToString()) == false||
                       data.dividend.single_.ContainsKey(j.ToString()) == false||
                       data.dividend.single_.ContainsKey(k.ToString()) == false)
                       continue;


                    double sumThreeSpecificBet = data.dividend.single_[i.ToString()] + data.dividend.single_[j.ToString()] + data.dividend.single_[k.ToString()] ;
					double sumThreeSingleBet = data.dividend.single_[i.ToString()] * dicWinRate[i.ToString()] + data.dividend.single_[j.ToString()] * dicWinRate[j.ToString()] + data.dividend.single_[k.ToString()] * dicWinRate[k.ToString()] ;

                    double betting =0;
                    // The factor depends on horseEntryCount: 1.38 for 8 entries, 1.88 for 9 and
                    // 2.38 otherwise. In the example above, combination 1,2,3 gives 3.8 times 10,
                    // and with any other field size that is 3.8 × 10 × 2.38 = 90.44.
                    if(data.horseEntryCount == 8)
                        betting =  sumThreeSingleBet * sumThreeSpecificBet * 1.38;
                    else if(data.horseEntryCount == 9)
                        betting =  sumThreeSingleBet * sumThreeSpecificBet * 1.88;
                    else
                        betting =  sumThreeSingleBet * sumThreeSpecificBet * 2.38;

                    // These six checks match the combination against the top three finishers in
                    // any order. The matching trio's dividend becomes the result payout, and
                    // result.ranks must hold at least three entries.
                    if ((i == data.result.ranks[0] && j == data.result.ranks[1] && k == data.result.ranks[2]) ||
					    (i == data.result.ranks[0] && j == data.result.ranks[2] && k == data.result.ranks[1]) ||
                        (i == data.result.ranks[1] && j == data.result.ranks[0] && k == data.result.ranks[2]) ||
                        (i == data.result.ranks[1] && j == data.result.ranks[2] && k == data.result.ranks[0]) ||
                        (i == data.result.ranks[2] && j == data.result.ranks[0] && k == data.result.ranks[1]) ||
                        (i == data.result.ranks[2] && j == data.result.ranks[1] && k == data.result.ranks[0]))
                    {
                        data.result.triple_ = betting;
                    }

                    resultLog = resultLog + "[" + i + "][" + j + "][" + k + "]=" + betting + " sumThreeSpecific : " + sumThreeSingleBet + " sumThreeSingleBet: " + sumThreeSpecificBet +"\n";
                    data.dividend.triple_[i.ToString()][j.ToString()].Add(k.ToString(), betting);
                }
            }
        }
        if ( GameDebug.LOG )
            Debug.Log("log : " + resultLog);

    }

    /// <summary>
    /// Applies SetTripleData to each race in turn. Both LoadRaceDatas and LoadDummyData use it.
    /// </summary>
    public void SetTripleDataList( List<RaceData> datas )
    {
        foreach( RaceData data in datas )
        {
            SetTripleData( data);
        }
    }

    static int Compare(KeyValuePair<string, double> a, KeyValuePair<string, double> b)
    {
        return a.Value.CompareTo(b.Value);
    }
    #endregion



	/// <summary>
	/// Returns a random tutorial race from the table loaded by LoadTableData, after changing it in
	/// place. Its betting deadline becomes the current ServerTime plus the tutorial wait, its idx
	/// becomes 0 and it is marked as a tutorial. An empty list returns null.
	/// </summary>
	public RaceData GetTutorialRaceData()
	{
		if (m_listTutorialRaceData.Count > 0)
		{
			// The integer overload of Random.Range excludes the upper bound, so every index in the
			// list can be chosen.
			int rand = UnityEngine.Random.Range(0, m_listTutorialRaceData.Count);
			m_listTutorialRaceData[rand].endDate = (int)RootData.instance.ServerTime + GameDefine.TUTORIAL_BETTING_WAIT_SECOND;
			m_listTutorialRaceData[rand].idx = 0;
			m_listTutorialRaceData[rand].isTutorial = true;
			return m_listTutorialRaceData[rand];
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// 외부 방송
	/// </summary>
	/// <returns></returns>
	public RaceData GetNowRaceData()
	{
		// Returns the live race whose betting window contains the current ServerTime. The window
		// is closed and runs from endDate minus BETTING_WAIT_TIME up to endDate. When several
		// races match, the last one in list order wins.
		RaceData raceData = null;
        for (int i = 0; i < m_listRaceData.Count; i++)
        {
            var current = m_listRaceData[i];


			if (GameDebug.LOG && GameDebug.LOG)
				Debug.Log("GetNowRaceData,  endDate: " + current.endDate + " / ServerTime: " + RootData.instance.ServerTime);

			// With BETTING_WAIT_TIME 300 and endDate 2000, a race matches for ServerTime values
			// from 1700 through 2000. LoadBalanceData can change the window length through the
			// raceTime key.
			if(current.endDate - GameDefine.BETTING_WAIT_TIME <= RootData.instance.ServerTime && 
			   current.endDate >= RootData.instance.ServerTime )
			{
                raceData = current;

			}

        }
        return raceData;
	}

	/// <summary>
	/// 베팅시간, 인덱스
	/// </summary>
	/// <param name="endDate"></param>
	/// <returns></returns>
	public RaceData GetRaceData(double endDate)
	{
		// Looks for an exact endDate match in the live list first and then in the tutorial list,
		// skipping either list when it is null. It returns null when neither list matches.
		if( m_listRaceData != null )
		{
			foreach (RaceData data in m_listRaceData)
			{
				if (data.endDate == endDate)
				{
					return data;
				}
			}
		}
        if (m_listTutorialRaceData != null)
        {
            foreach (RaceData data in m_listTutorialRaceData)
            {
                if (data.endDate == endDate)
                {
                    return data;
                }
            }
        }

		return null;
	}


	/// <summary>
	/// Searches in the same order, by idx. A tutorial race handed out by GetTutorialRaceData has
	/// idx 0, so looking up 0 returns it only when no live race uses that index.
	/// </summary>
	public RaceData GetRaceData(int index)
	{
		if( m_listRaceData != null )
		{
			foreach (RaceData data in m_listRaceData)
			{
				if (data.idx == index)
				{
					return data;
				}
			}
		}
        if (m_listTutorialRaceData != null)
        {
            foreach (RaceData data in m_listTutorialRaceData)
            {
                if (data.idx == index)
                {
                    return data;
                }
            }
        }
        return null;

	}

    // 레이스 클래스 총 인원 정보
    public RaceInfoCommonData GetRaceInfoCommonDataByHorseNum(int hno)
    {
        // Reads from m_CurrentRaceData, which other code has to set first. A null value logs an
        // error and returns null instead of throwing.
        if( m_CurrentRaceData == null )
        {
            Debug.LogError("m_CurrentRaceData is null !! ");
            return null;
        }

        RaceData raceData = RootData.instance.m_CurrentRaceData;

        // Only the first horseEntryCount entries of the first raceInfo's common array are
        // searched. A horse number that is not among them returns null.
        for(int i=0; i<raceData.horseEntryCount;i++ )
        {
            if( raceData.raceInfo[0].common[i].hno == hno )
            {
                return raceData.raceInfo[0].common[i];
            }
        }

        return null;
    }

    // 레이스 시뮬레이션 정보
    public SimulatorRecodedData GetSimulatorRecodedDataByHorseNum(int hno)
    {
        if (m_CurrentRaceData == null)
        {
            Debug.LogError("m_CurrentRaceData is null !! ");
            return null;
        }

        RaceData raceData = RootData.instance.m_CurrentRaceData;

        for (int i = 0; i < raceData.horseEntryCount; i++)
        {
            if (raceData.recoded[i].hno == hno)
            {
                return raceData.recoded[i];
            }
        }

        return null;
    }

    // 레이스 시뮬레이션 정보
    public SimulatorRecodedData GetSimulatorRecodedDataByHorseNum(RaceData _raceData, int hno)
    {
        // Does the same lookup as the overload above, against a race passed in by the caller
        // rather than m_CurrentRaceData.
        if (_raceData == null)
        {
            Debug.LogError("_raceData is null !! ");
            return null;
        }
        for (int i = 0; i < _raceData.horseEntryCount; i++)
        {
            if (_raceData.recoded[i].hno == hno)
            {
                return _raceData.recoded[i];
            }
        }
        return null;
    }

	#endregion

	#endregion

	#region TIME

	/// <summary>
	/// Together these two values anchor ServerTime. The first is a RealTime reading and the second
	/// is the server time in seconds reported at that same moment.
	/// </summary>
	double m_ClientStartTime = 0.0;
	double m_ServerStartTime = 0.0;

	/// <summary>
	/// Server time moves forward with local RealTime from the last sync. With a server value of
	/// 1000 recorded at client time 5.0, a RealTime of 12.5 gives 1007.5. Until InitServerTimes
	/// runs, both anchors are 0 and the value is just RealTime.time.
	/// </summary>
	public double ServerTime
	{
		get
		{
			return m_ServerStartTime + (RealTime.time - m_ClientStartTime);
		}
	}

	bool bInitializedServerTime = false;
	bool bCheetServerTime = false;
	/// <summary>
	/// Records a server timestamp and the RealTime reading taken with it. Callers pass
	/// RealTime.time as clientTime, so the elapsed time in ServerTime is measured on the same
	/// clock.
	/// </summary>
	public void InitServerTimes(double serverTime, float clientTime)
	{
		// While bCheetServerTime is set, only the first initialization takes effect and later
		// syncs return early. This keeps any offset added by SetCheetServerTime from being
		// overwritten.
		if (bCheetServerTime)
		{
			if (bInitializedServerTime)
			{
				return;
			}
		}

		if(GameDebug.LOG)
		{
			DateTime tmpDateTime = ParseDateTime(serverTime);
			Debug.Log("#--RootData InitServerTimes---ServerDateTime: " + tmpDateTime + "---ServerTime: " + serverTime + "---ClientTime: " + clientTime + "--#");
			Debug.Log("#parse time: " + ParseTime(tmpDateTime));
			Debug.Log("#local time: " + tmpDateTime.ToLocalTime());
		}
		m_ServerStartTime = serverTime;
		m_ClientStartTime = clientTime;
		bInitializedServerTime = true;
	}

	/// <summary>
	/// 초단위
	/// </summary>
	/// <param name="addTime"></param>
	public void SetCheetServerTime( int addTime )
	{
		// Moves the server anchor by addTime seconds, so ServerTime and every deadline measured
		// against it shift by the same amount immediately.
		instance.m_ServerStartTime = instance.m_ServerStartTime + addTime;
	}

	/// <summary>
	/// The response payload is ignored here. The callback only signals completion to the caller.
	/// </summary>
	public void SyncServerTime(Action complete)
	{
		Action<JsonData> callback = (JsonData data) =>
		{
			complete();
		};

		ServerProcess.instance.SyncServerTime(callback);
	}

	/// <summary>
	/// Treats the value as seconds after the Unix epoch. The result has an unspecified
	/// DateTimeKind, which is why the log above also prints it converted with ToLocalTime.
	/// </summary>
	public static DateTime ParseDateTime(double time)
	{
		
		return new DateTime(1970, 1, 1, 0,0,0).AddSeconds(time);
	}

	//string 1970-01-01T00:00:37.260Z
	public static double ParseTime(DateTime dateTime)
	{
		// Dividing ticks by TicksPerSecond is done in long arithmetic, so fractional seconds are
		// dropped before the result becomes a double. A time 37.260 seconds after the epoch
		// returns 37.
		return (dateTime.Ticks - new DateTime(1970, 1, 1, 0,0,0).Ticks) / TimeSpan.TicksPerSecond;
	}

	/// <summary>
	/// Parses the string with DateTime.Parse under the current culture and then converts it with
	/// ParseTime.
	/// </summary>
	public static double ParseTimeByString(string date)
	{
		return ParseTime(DateTime.Parse(date));
	}
	#endregion

	/// <summary>
	/// Maps the reward type gold or ticket to its icon name and returns an empty string for any
	/// other value. rewardType must not be null, since Equals is called on it.
	/// </summary>
	public string GetRewardTextureName( string rewardType )
	{
		if (rewardType.Equals("gold"))
		{
			return "Icon_Gold";
		}
		else if (rewardType.Equals("ticket"))
		{
			return "Icon_Ticket";
		}
		else
		{
			return string.Empty;
		}

	}

	#region Header

	/// <summary>
	/// Memory cache of loaded textures keyed by the trimmed file name. GetCacheTexture and
	/// SetCacheTexture keep it in step with the PNG files under GetCacheFilePath.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, Texture> m_dicTextureCache = new Dictionary<string, Texture>();

	/// <summary>
	/// Checks memory first and then the file of the same name in the cache directory. A file found
	/// on disk is decoded, remembered in memory and returned; a key found in neither place returns
	/// null. A key stored in memory with a null value returns null without looking on disk.
	/// </summary>
	public Texture GetCacheTexture(string key)
	{
		if (m_dicTextureCache.ContainsKey(key))
		{
			return m_dicTextureCache[key];
		}
		var path = GetCacheFilePath() + key;
		if(File.Exists(path))
		{
			// The 0×0 size is only a placeholder, because LoadImage resizes the texture to the
			// decoded image.
			Texture2D texture = new Texture2D(0, 0,TextureFormat.ARGB32, false, true);
			texture.LoadImage(File.ReadAllBytes(path));
			
			m_dicTextureCache[key] = texture;

			return texture;
		}
		
		return null;
	}

	/// <summary>
	/// Keeps the text after the last slash and before its first dot, so "a/b/banner.v2.png" gives
	/// "banner". Two URLs whose file names share that leading part map to the same cache key.
	/// </summary>
	public string TrimUrlCacheKey(string url)
	{
		string[] splits = url.Split("/".ToCharArray());
		string fileName = splits[splits.Length - 1];
		return fileName.Split(".".ToCharArray())[0];

	}

	
	/// <summary>
	/// Always updates the memory entry. The PNG file is written only for a non-null texture, which
	/// means a null value clears the memory copy but leaves any existing file in place.
	/// </summary>
	public void SetCacheTexture(string key, Texture2D value)
	{
		m_dicTextureCache[key] = value;
		if(value != null)
			File.WriteAllBytes(GetCacheFilePath()+key, value.EncodeToPNG());
	}
	public void SaveFileStream(string fileName)
	{
		FileStream fss = new FileStream(GetCacheFilePath() + fileName, FileMode.Create, FileAccess.Write);
	}
	public bool hasFileStream(string fileName)
	{
		return File.Exists(GetCacheFilePath() + fileName);
	}

	public void deleteFileStream(string fileName)
	{
		File.Delete(GetCacheFilePath() + fileName);
	}

	/// <summary>
	/// iOS players and other platforms use persistentDataPath, while Android uses
	/// temporaryCachePath. The trailing slash lets callers append a key directly.
	/// </summary>
	public  string GetCacheFilePath()
	{
        if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return Application.persistentDataPath + "/";
		} else if( Application.platform == RuntimePlatform.Android)
		{
			return Application.temporaryCachePath + "/";
		}
		else
		{
			return Application.persistentDataPath + "/";
		}
	}


	/// <summary>
	/// Clears the memory cache and recursively deletes the whole directory returned by
	/// GetCacheFilePath. Outside Android that is persistentDataPath, so every file stored there is
	/// removed along with the cached textures.
	/// </summary>
	public void DeleteCache()
	{
		m_dicTextureCache.Clear();

		if (Directory.Exists(GetCacheFilePath()))
		{
			Directory.Delete(GetCacheFilePath(), true);
		}
	}

	#endregion


    /// <summary>
    /// Runs the startup sequence only once. Locale and language come first so the string table can
    /// load, then the logs, tables, local user data, statistics, sounds and cards. LoadTableData
    /// has to precede the local data and every server loader that edits MgrTable rows.
    /// </summary>
    public void DataInit()
    {
        if (m_isDataInit == false)
        {
            // 기본 데이터 불러오기
            NativeManager.Instance.SetLocale();
            NativeManager.Instance.SetLanguage();
            
            if(GameDebug.LOG )
                Debug.Log("locale/selectedLan/devicesLang: " + UserData.instance.mLocale + "/" + UserData.instance.mSelectedLanguage +"/" +UserData.instance.mLanguage);
            // Normalizes the device language against the locale. The string table is then set up
            // with the player's selected language, normalized the same way, rather than the device
            // language.
            UserData.instance.mLanguage = StringTable.GetVaildLanguageCode(UserData.instance.mLanguage, UserData.instance.mLocale);
         
            
            string language = StringTable.GetVaildLanguageCode(UserData.instance.mSelectedLanguage, UserData.instance.mLocale);

            StringTable.Setting("var", language, "Tables/StringTable");


            if (GameDebug.LOG)
                Debug.Log("DataInit : language : " + language + " UserData.instance.mLanguage : "+ UserData.instance.mLanguage);

            // GameLog 로딩
            GameLogManager.instance.Init();

            // PlayLog 로딩
            PlayLogManager.instance.Init();
            instance.LoadTableData();

            // 로컬 데이터 불러오기
            UserData.instance.LoadLocalData();
            UserData.instance.LoadDailyCountData();

			BaseSingleton<StatisticsData>.Instance.LoadClientData();

            instance.LoadSoundData();

            // 카드 정보 갱신
            CARD_SETTING.generateCards();

            m_isDataInit = true;
        }
    }

    /// <summary>
    /// Registers each bundled table with MgrTable under its asset path. After that,
    /// MgrTable.GetList returns the rows that the balance, level and reward loaders below change in
    /// place. The tutorial races are read from a separate JSON asset.
    /// </summary>
    public void LoadTableData()
    {
        MgrTable.AddAssetTable<AttendMonthTableData>("Tables/AttendMonthTableData");
        MgrTable.AddAssetTable<AttendWeekTableData>("Tables/AttendWeekTableData");
        MgrTable.AddAssetTable<LocaleTableData>("Tables/LocaleTableData");
        MgrTable.AddAssetTable<ClassTableData>("Tables/ClassTableData");
        MgrTable.AddAssetTable<LevelTableData>("Tables/LevelTableData");
        MgrTable.AddAssetTable<BettingRateTableData>("Tables/BettingRateTableData");
        MgrTable.AddAssetTable<SlotPayTableData>("Tables/SlotPayTableData");
        MgrTable.AddAssetTable<SlotSymbolTableData>("Tables/SlotSymbolTableData");
        MgrTable.AddAssetTable<SlotDoublePayTableData>("Tables/SlotDoublePayTableData");
        MgrTable.AddAssetTable<SlotDoubleCardTableData>("Tables/SlotDoubleCardTableData");
        MgrTable.AddAssetTable<SlotWinTypeTableData>("Tables/SlotWinTypeTableData");

        //고정데이터
        MgrTable.AddAssetTable<ShopTableData>("Tables/ShopTableData");
        MgrTable.AddAssetTable<ExpTableData>("Tables/ExpTableData");
        MgrTable.AddAssetTable<DailyTableData>("Tables/DailyTableData");
        MgrTable.AddAssetTable<CashRoulletTableData>("Tables/CashRoulletData");
        MgrTable.AddAssetTable<CouponRoulletTableData>("Tables/CouponRoulletData");
        MgrTable.AddAssetTable<BingoRewardRateTableData>("Tables/BingoRewardRateData");
        MgrTable.AddAssetTable<ClassRewardTableData>("Tables/ClassRewardData");
        MgrTable.AddAssetTable<TimeRewardTableData>("Tables/TimeRewardData");
        MgrTable.AddAssetTable<VideopokerPayTableData>("Tables/VideopokerPayTableData");

        MgrTable.AddAssetTable<VipLevelTableData>("Tables/VipLevelTableData");
        MgrTable.AddAssetTable<WeeklyRankRewardTableData>("Tables/WeeklyRankRewardTableData");
		//Tutorial Data 셋팅
		string json = MgrTable.ReadTextAsset("Tables/TutorialRaceData");
		// The data array of the tutorial asset becomes the pool that GetTutorialRaceData draws
		// from.
		TutorialRaceData dummyData = JsonMapper.ToObject<TutorialRaceData>(json);
		m_listTutorialRaceData = dummyData.data;
    }

	
	/// <summary>
	/// Fills race, user, rank and friend state from bundled JSON assets instead of server
	/// responses. Trio dividends are derived for the races, but the race rate is not applied.
	/// </summary>
	public void LoadDummyData()
	{
		#region 더미데이터(서버에서의 내려오는 초기데이터)
		string dummyDataString = MgrTable.ReadTextAsset("Tables/RaceDummyData");
		
		RaceDummyData dummyData = JsonMapper.ToObject<RaceDummyData>(dummyDataString);
		
		instance.m_listRaceData = dummyData.data;
		SetTripleDataList(instance.m_listRaceData);
		
		string userDummyDataString = MgrTable.ReadTextAsset("Tables/UserDummyData");
		JsonData userDummyData = JsonMapper.ToObject(userDummyDataString);
		
		UserDummyData userData = JsonMapper.ToObject<UserDummyData>(userDummyData["data"].ToJson());
		int serverTime = (int)userDummyData["serverTime"];
		
		UserData.instance.GuestId = userData.gt_id;
		UserData.instance.mCash = userData.cash;
		UserData.instance.mMoney = userData.point;
		UserData.instance.mExp = userData.exp;


		// The server clock is anchored to the serverTime field of the race dummy asset, together
		// with the current RealTime.
		instance.InitServerTimes(dummyData.serverTime, RealTime.time);
		string rankDummyDataString = MgrTable.ReadTextAsset("Tables/RankDummyData");
		
		string[] rankDummyDatas = rankDummyDataString.Split("\n".ToCharArray());
		
		JsonData rankDummyData = JsonMapper.ToObject(rankDummyDatas[0]);
		m_listRankData = JsonMapper.ToObject<List<RankData>>(rankDummyData["data"]["rank"].ToJson());
		m_myRankData = JsonMapper.ToObject<MyRankData>(rankDummyData["data"]["me"].ToJson());
		
		JsonData friendRankDummyData = JsonMapper.ToObject(rankDummyDatas[1]);
		m_listFriendRankData = JsonMapper.ToObject<List<FriendRankData>>(friendRankDummyData["data"]["rank"].ToJson());
		m_myFriendRankData = JsonMapper.ToObject<MyRankData>(friendRankDummyData["data"]["me"].ToJson());
		
		
		JsonData facebookFriendDummyData = JsonMapper.ToObject(rankDummyDatas[2]);
		UserData.instance.m_listInviteDatas = JsonMapper.ToObject<List<FacebookUserData>>(facebookFriendDummyData["invitable_friends"]["data"].ToJson());
		#endregion
	}

    #region 사운드

    /// <summary>
    /// Registers each shared clip with MgrSound along with its playback volume, which is the second
    /// argument. DataInit calls this once during startup.
    /// </summary>
    public void LoadSoundData()
    {
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BGM, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_BET_CHANGE, 0.3f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_DOUBLE_CARD_FLIP, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_DOUBLE_LOSE, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_DOUBLE_START, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_DOUBLE_WIN, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_LINE_CHANGE, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_LINE_CORRECT, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_REEL_PLAY, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_REEL_START, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.SLOT_REEL_STOP, 0.4f);

        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_BET_SELECT, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_BET_TABLE, 0.7f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_BOARD_DOWN, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_BOARD_UP, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_WATCH_BUTTON, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_CARD_DROP, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_CARD_OPEN_FAST, 1.3f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_CARD_OPEN_SLOW, 0.6f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_CARD_SHUFFLE, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_STOPWATCH, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_VOICE_BANKER_WIN, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_VOICE_BETTING_START, 0.8f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_VOICE_GAME_START, 0.8f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_VOICE_PLAYER_WIN, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_VOICE_TIE, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_VOICE_TIME_OVER, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BACCARAT_CANCEL_BET, 1f);

        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_SUCCESS, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_DROP_BALL, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_FAIL, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_OTHER_COUNT, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_STAMP_SEAL, 0.7f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_READY, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_GO, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_TICKET_SELECT_1, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_TICKET_SELECT_2, 1f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.BINGO_TICKET_SELECT_3, 1f);

        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_START, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_BETTING_CHECK, 0.8f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_BETTING_COMPLETE, 0.6f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_BETTING_SHOW, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_CHANGE_HORSE_1, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_CHANGE_HORSE_2, 0.3f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_CHANGE_HORSE_3, 0.6f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_CHANGE_HORSE_4, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_FOOTSTEP_1, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_FOOTSTEP_2, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_FOOTSTEP_3, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_FOOTSTEP_4, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_0, 0.3f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_1, 0.3f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_2, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_3, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_RACE_RESUT, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.DERBY_REFRESH, 1.0f);

        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_CLASS_UP, 0.4f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_CLICK_0, 0.9f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_CLICK_1, 0.8f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_CLICK_2, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_CLICK_3, 0.7f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_POPUP_SHOW, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_GET_REWARD, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_GOLD_UPCOUNT, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_LEVEL_UP, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_MENU_SHOW, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_GAME_WIN_0, 0.7f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_GAME_WIN_1, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_GAME_WIN_2, 0.5f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.COMMON_GAME_WIN_3, 0.5f);

        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.ROULETTE_PIN, 1.0f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.ROULETTE_ROLLING, 0.7f);
        BaseSingleton<MgrSound>.Instance.createClip(CommonSound.ROULETTE_START, 1.0f);
    }

    #endregion 사운드

    #region 레벨업 경험치, 게임설정
    /// <summary>
    /// For every level table row whose level number appears as a key in levelExp, element 1 of that
    /// entry becomes exp and element 0 becomes requireExp. Rows with no entry keep their asset
    /// values, and the new thresholds take effect in GetLevelTable at once.
    /// </summary>
    public void LoadLevelUpExpData(Action complete)
    {
        Action<JsonData> callback = (JsonData data) =>
        {
            //레벨 데이터 설정
            List<LevelTableData> levelTableDatas = MgrTable.GetList<LevelTableData>();
            foreach (LevelTableData tableData in levelTableDatas)
            {
                if (data["levelExp"].Keys.Contains(tableData.level.ToString()))
                {
                    tableData.exp = (int)data["levelExp"][tableData.level.ToString()][1];
                    tableData.requireExp = (int)data["levelExp"][tableData.level.ToString()][0];
                }
            }
            complete();
        };
        ServerProcess.instance.LoadLevelUpExpData(callback);
    }

    /// <summary>
    /// Applies each optional section of the balance response to its table or setting only when its
    /// key is present. raceRate rescales the race list currently held, and vipLevelExp is handled
    /// before vipLevelReward, so the reward section's exp value is the one that remains.
    /// </summary>
    public void LoadBalanceData(Action complete)
    {
        Action<JsonData> callback = (JsonData data) =>
        {
            // Gacha
            if (data.Keys.Contains("gacha"))
                loadedGachaData(data["gacha"]);


			if (data.Keys.Contains("shopGold"))
				loadedShopGold(data["shopGold"]);

            // Daily Button
            if (data.Keys.Contains("dayQuest"))
                loadedDailyMissionData(data["dayQuest"]);

            // ClassRoom Button
            if (data.Keys.Contains("classRoom"))
                loadedClassRoomData(data["classRoom"]);

            // LevelReward
            if (data.Keys.Contains("levelReward"))
                loadedLevelRewardData(data["levelReward"]);

            // 광고 제한시간.
            if (data.Keys.Contains("adTime"))
                m_AdEnableSecond = (int)data["adTime"]["resetTime"];

            // 경주 제한시간.
            if (data.Keys.Contains("raceTime"))
                GameDefine.BETTING_WAIT_TIME = (int)data["raceTime"];

            // Bingo
            if (data.Keys.Contains("bingoRate"))
                BingoRewardRateData(data["bingoRate"]);

            // ClassReward
            if (data.Keys.Contains("classReward"))
                ClassRewradData(data["classReward"]);

            // TimeRewardLoad
            if (data.Keys.Contains("timeReward"))
                LoadRewardTimeData(data["timeReward"]);

			// AllInReward
			if (data.Keys.Contains("allInReward"))
			{
				if (data["allInReward"].Keys.Contains("allInReward"))
				{
					int reward = (int)data["allInReward"]["allInReward"];
					GameDefine.REFILL_MONEY_AMOUNT = reward;
				}

				if (data["allInReward"].Keys.Contains("allInRewardCount"))
				{
					int rewardCount = (int)data["allInReward"]["allInRewardCount"];
					GameDefine.REFILL_MONEY_COUNT = rewardCount;
				}
			}

            // VipLevelExpReward
            if (data.Keys.Contains("vipLevelExp"))
                loadedVipLevelExpData(data["vipLevelExp"]);

            // VipLevelRewardData
            if (data.Keys.Contains("vipLevelReward"))
                loadedVipLevelRewardData(data["vipLevelReward"]);

            // WeeklyRankRewardData
            if (data.Keys.Contains("weeklyRankreward"))
                loadedWeeklyRankRewardData(data["weeklyRankreward"]);

			//realTimeLog
			if (data.Keys.Contains("realTimeLog"))
			{
				int realTime = (int)data["realTimeLog"];
				GameDefine.REAL_TIME_LOG = realTime;
			}

			// Bet Limit Setting
			if (data.Keys.Contains("betLimit"))
			{
                int dan = (int)data["betLimit"]["dan"];
                int bok = (int)data["betLimit"]["bok"];
                int ssang = (int)data["betLimit"]["sam"];
			}
            if (data.Keys.Contains("raceRate"))
            {
                // Parsing the value through its string form accepts both integer and floating JSON
                // numbers. The new rate is then applied to whatever m_listRaceData holds at that
                // moment.
                m_raceRate = float.Parse(data["raceRate"].ToString());
                RootData.instance.ExcuteRaceRate(RootData.instance.m_listRaceData);
            }

            // facebook
            GameDefine.FACEBOOK_INVITE_DAILY_MAX_COUNT = (int)data["facebookInviteLimit"];
            // These two values, and the facebookInviteLimit read just above, are read without a
            // key check, so the balance response has to include them.
            GameDebug.CONTACT_EMAIL = (string)data["helpEmail"];

            complete();
        };

        ServerProcess.instance.LoadBalanceData(callback);
    }

    /// <summary>
    /// The cash and ticket roulettes are each updated only when their type, amount and rate arrays
    /// all hold exactly CELL_COUNT entries. Cell i of each array then goes to table row i. A size
    /// mismatch in the cash section returns before the ticket section is looked at.
    /// </summary>
    private void loadedGachaData(JsonData data)
    {
        List<CashRoulletTableData> cashRoulletTableDatas = MgrTable.GetList<CashRoulletTableData>();
        if (data.Keys.Contains("cash"))
        {
            JsonData cash = data["cash"];
            if (cash["type"].Count != RoulletDefine.CELL_COUNT ||
                cash["amount"].Count != RoulletDefine.CELL_COUNT ||
                cash["rate"].Count != RoulletDefine.CELL_COUNT)
            {
                Debug.LogError("[CashRoullet] type:  " + cash["type"].Count + " / amout: " + cash["amount"].Count + " / " + cash["rate"].Count);
                return;
            }
            for (int i = 0; i < RoulletDefine.CELL_COUNT; i++)
            {
                cashRoulletTableDatas[i].type = (int)cash["type"][i];
                cashRoulletTableDatas[i].amount = long.Parse(cash["amount"][i].ToString());
                // The rate arrives as a JSON double, so it is unboxed as double before narrowing
                // to float.
                cashRoulletTableDatas[i].rate = (float)(double)cash["rate"][i];
            }
        }
        else
        {
            Debug.LogError("cash key !!");
        }
        List<CouponRoulletTableData> couponRoulletTableDatas = MgrTable.GetList<CouponRoulletTableData>();
        if (data.Keys.Contains("ticket"))
        {
            JsonData ticket = data["ticket"];
            if (ticket["type"].Count != RoulletDefine.CELL_COUNT ||
                ticket["amount"].Count != RoulletDefine.CELL_COUNT ||
                ticket["rate"].Count != RoulletDefine.CELL_COUNT)
            {
                Debug.LogError("[TicketRoullet] type:  " + ticket["type"].Count + " / amout: " + ticket["amount"].Count + " / " + ticket["rate"].Count);
                return;
            }
            for (int i = 0; i < RoulletDefine.CELL_COUNT; i++)
            {
                couponRoulletTableDatas[i].type = (int)ticket["type"][i];
                couponRoulletTableDatas[i].amount = long.Parse(ticket["amount"][i].ToString());
                couponRoulletTableDatas[i].rate = (float)(double)ticket["rate"][i];
            }
        }
        else
        {
            Debug.LogError("ticket key !!");
        }
    }

    /// <summary>
    /// Entries are matched to VIP rows by position. Element 1 of entry i becomes the requireExp of
    /// row i, so the table needs at least as many rows as the array has entries.
    /// </summary>
    private void loadedVipLevelExpData(JsonData data)
    {
        List<VipLevelTableData> vipLevelTableDatas = MgrTable.GetList<VipLevelTableData>();
        int length = data.Count;
        for (int i = 0; i < length; i++)
        {
            JsonData vipLevel = data[i];
            VipLevelTableData vipLevelTableData = vipLevelTableDatas[i];
            vipLevelTableData.requireExp = (int)vipLevel[1];
        }
    }

    /// <summary>
    /// For each server entry, every reward row whose uid equals the entry's uid, parsed from a
    /// string, has its count replaced with the entry's reward value.
    /// </summary>
    private void loadedWeeklyRankRewardData(JsonData data)
    {
        List<WeeklyRankRewardTableData> rankRewardTableDatas = MgrTable.GetList<WeeklyRankRewardTableData>();
        int weeklyLength = data.Count;
        for (int i = 0; i < weeklyLength; i++)
        {
            JsonData rankData = data[i];
            int dataLength = rankRewardTableDatas.Count;
            for (int j = 0; j < dataLength; j++)
            {
                var rankLevelTableData = rankRewardTableDatas[j];
                if (rankLevelTableData.uid == int.Parse(((string)rankData["uid"])))
                {
                    rankLevelTableData.count = int.Parse((string)rankData["reward"]);
                }
            }
        }
    }

    /// <summary>
    /// Matches each server entry to the VIP rows with the same level. Those rows get the five type
    /// values, exp and sumExp, with the floats parsed in the invariant culture so a dot is always
    /// the decimal separator. The three bet limits change only when their keys are present.
    /// </summary>
    private void loadedVipLevelRewardData(JsonData data)
    {
        List<VipLevelTableData> vipLevelTableDatas = MgrTable.GetList<VipLevelTableData>();
        int vipDataLength = data.Count;
        for (int i = 0; i < vipDataLength; i++)
        {
            JsonData vipData = data[i];
            int dataLength = vipLevelTableDatas.Count;
            for (int j = 0; j < dataLength; j++)
            {
                var vipLevelData = vipLevelTableDatas[j];
                if (vipLevelData.level == int.Parse(((string)vipData["level"])))
                {
                    vipLevelData.type1 = float.Parse((string)vipData["type1"], System.Globalization.CultureInfo.InvariantCulture);
                    vipLevelData.type2 = float.Parse((string)vipData["type2"], System.Globalization.CultureInfo.InvariantCulture);
                    vipLevelData.type3 = float.Parse((string)vipData["type3"], System.Globalization.CultureInfo.InvariantCulture);
                    vipLevelData.type4 = float.Parse((string)vipData["type4"], System.Globalization.CultureInfo.InvariantCulture);
                    vipLevelData.type5 = int.Parse((string)vipData["type5"]);
                    vipLevelData.requireExp = int.Parse((string)vipData["exp"]);
                    vipLevelData.sumExp = int.Parse((string)vipData["sumExp"]);

                    if (vipData.Keys.Contains("winBetLimit"))
                        vipLevelData.winBetLimit = int.Parse((string)vipData["winBetLimit"]);
                    if (vipData.Keys.Contains("quinellaBetLimit"))
                        vipLevelData.quinellaBetLimit = int.Parse((string)vipData["quinellaBetLimit"]);
					if (vipData.Keys.Contains("trioBetLimit"))
						vipLevelData.trioBetLimit = int.Parse((string)vipData["trioBetLimit"]);
                }
            }
        }
    }

	/// <summary>
	/// Changes shop rows in place from server entries whose fields are all strings. Prices and
	/// bonuses are parsed in the invariant culture.
	/// </summary>
	private void loadedShopGold(JsonData data)
	{
		List<ShopTableData> shopTableDatas = MgrTable.GetList<ShopTableData>();
		int shopDataLength = data.Count;
		for (int i = 0; i < shopDataLength; i++)
		{
			JsonData vipData = data[i];
			int dataLength = data.Count;
			for (int j = 0; j < dataLength; j++)
			{
				// The uid is used directly as an index into the table list, and the row is updated
				// only when its own uid matches. Shop rows therefore need to sit at the index
				// equal to their uid.
				var shopTableData = shopTableDatas[int.Parse((string)vipData["uid"])];
                if (shopTableData.uid == int.Parse((string)vipData["uid"]))
				{
					shopTableData.active = int.Parse((string)vipData["active"]);
					shopTableData.focusType = int.Parse((string)vipData["focusType"]);
                    shopTableData.saleBonus = float.Parse((string)vipData["saleBonus"], System.Globalization.CultureInfo.InvariantCulture);
					shopTableData.saleCoin = int.Parse((string)vipData["saleCoin"]);

					shopTableData.vipPoint = int.Parse((string)vipData["vipPoint"]);
					shopTableData.price = float.Parse((string)vipData["price"], System.Globalization.CultureInfo.InvariantCulture);
					shopTableData.googlePlayProduct = ((string)vipData["googlePlayProduct"]);
					shopTableData.iphoneProduct = ((string)vipData["iphoneProduct"]);
				}
			}
		}
	}

    /// <summary>
    /// Each entry's uid is used directly as the index of the daily row it changes, so the daily
    /// table has to be ordered by uid starting at 0.
    /// </summary>
    private void loadedDailyMissionData(JsonData data)
    {
        List<DailyTableData> dailyTableDatas = MgrTable.GetList<DailyTableData>();
        for (int i = 0; i < data.Count; i++)
        {
            JsonData daily = data[i];
            DailyTableData dailyTableData = dailyTableDatas[(int)daily["uid"]];
            dailyTableData.count = (int)daily["count"];
            dailyTableData.rewardType = (int)daily["rewardType"];
            dailyTableData.rewardCount = (int)daily["rewardCount"];
            dailyTableData.active = (int)daily["active"];
        }
    }

    /// <summary>
    /// Looks up each class row by its lowercased name. The room section sets the row's limit, and
    /// the bet section replaces the bet arrays of each game present; the fourcard key feeds
    /// videopokerBet.
    /// </summary>
    private void loadedClassRoomData(JsonData data)
    {
        List<ClassTableData> classTableDatas = MgrTable.GetList<ClassTableData>();
        foreach (ClassTableData classTableData in classTableDatas)
        {
            if (data.Keys.Contains("room"))
            {
                if (data["room"].Keys.Contains(classTableData.name.ToLower()))
                    classTableData.limit = (int)data["room"][classTableData.name.ToLower()];
            }
            if (data.Keys.Contains("bet"))
            {
                if (data["bet"].Keys.Contains(classTableData.name.ToLower()))
                {
                    JsonData bet = data["bet"][classTableData.name.ToLower()];
                    if (bet.Keys.Contains("horse"))
                        updateBetData(bet["horse"], ref classTableData.derbyBet);
                    if (bet.Keys.Contains("slot"))
                        updateBetData(bet["slot"], ref classTableData.slotBet);
                    if (bet.Keys.Contains("baccarat"))
                        updateBetData(bet["baccarat"], ref classTableData.baccaratBet);
                    if (bet.Keys.Contains("bingo"))
                        updateBetData(bet["bingo"], ref classTableData.bingoBet);
					if (bet.Keys.Contains("fourcard"))
						updateBetData(bet["fourcard"], ref classTableData.videopokerBet);
                }
            }
        }
    }

    /// <summary>
    /// Any level whose number appears as a key in the response gets that value as its level-up
    /// reward. All other levels keep their asset values.
    /// </summary>
    private void loadedLevelRewardData(JsonData data)
    {
        List<LevelTableData> levelTableDatas = MgrTable.GetList<LevelTableData>();
        foreach (LevelTableData levelTableData in levelTableDatas)
        {
            string key = levelTableData.level.ToString();
            if (data.Keys.Contains(key))
            {
                levelTableData.levelUpReward = (int)data[key];
            }
        }
    }

    /// <summary>
    /// Writes the server values over the start of the array and replaces the array only when the
    /// server sends more values than it holds. An array of [10, 20, 30] with input [5, 6] becomes
    /// [5, 6, 30]. It is passed by ref so that a replacement array reaches the table row.
    /// </summary>
    private void updateBetData(JsonData array, ref int[] bet)
    {
        if (array.Count > bet.Length)
            bet = new int[array.Count];
            
        for (int i = 0; i < array.Count; i++)
        {
            bet[i] = (int)array[i];
        }
    }
    /// <summary>
    /// Value i goes to row i with uid i. The value is converted through its string form, so both
    /// integer and floating JSON numbers are accepted.
    /// </summary>
    private void BingoRewardRateData(JsonData data)
    {
        List<BingoRewardRateTableData> rateTableData = MgrTable.GetList<BingoRewardRateTableData>();
        for (int i = 0; i < data.Count; i++)
        {
            float rate = (float)System.Convert.ToDouble(data[i].ToString());
            BingoRewardRateTableData bingoRateTableData = rateTableData[i];
            bingoRateTableData.uid = i;
            bingoRateTableData.rate = rate;
        }
    }

    /// <summary>
    /// Value i becomes the count of class reward row i, and that row's uid is reset to i.
    /// </summary>
    private void ClassRewradData(JsonData data)
    {
        List<ClassRewardTableData> classRewardData = MgrTable.GetList<ClassRewardTableData>();
        for (int i = 0; i < data.Count; i++)
        {
            var classData = classRewardData[i];
            classData.uid = i;
            classData.count = (int)data[i];
        }
    }

    

    /// <summary>
    /// The jackpot window boundaries in server seconds and the amount reached at its end, all set
    /// by LoadJackpotResetTime.
    /// </summary>
    private int m_jackpotStartTime;
    private int m_jackpotEndTime;
    private int m_jackpotBaseGold;

    /// <summary>
    /// The jackpot grows linearly with elapsed server time. With start 1000, end 2000 and base
    /// 50000, ServerTime 1500 gives 25000. The value is not clamped, so it is negative before the
    /// start and exceeds the base after the end. It needs distinct start and end times loaded
    /// first.
    /// </summary>
    public long GetCurrentJackpotGold()
    {
        return (long)((ServerTime - m_jackpotStartTime) / (m_jackpotEndTime - m_jackpotStartTime) * m_jackpotBaseGold);
    }

    /// <summary>
    /// Stores the window start, end and base gold from the jackpotResetTime object. complete is
    /// optional and runs only when given.
    /// </summary>
    public void LoadJackpotResetTime(Action complete = null)
    {
        Action<JsonData> callback = (JsonData data) =>
        {
            m_jackpotStartTime = (int)data["jackpotResetTime"]["startTime"];
            m_jackpotEndTime = (int)data["jackpotResetTime"]["endTime"];
            m_jackpotBaseGold = (int)data["jackpotResetTime"]["baseGold"];

            if (complete != null)
                complete();
        };
        ServerProcess.instance.LoadJackpotResetTime(callback);
    }

    #endregion 레벨업 경험치

    // 게임 하우스 플레이시 베팅 정보 영역으로 넘어가는 문제 해결을 위해.
    public bool IsPlayingDerby()
    {
        // The five IsPlaying checks follow one pattern. Each fetches its game frame from
        // m_RootView and reports that frame's isPlaying flag only while the frame exists and is
        // active; otherwise it returns false.
        FrameSubDerby frameSubDerby = (FrameSubDerby)m_RootView.GetFrame(FRAME_NAME.SubDerby);
        if (frameSubDerby != null && frameSubDerby.IsActive())
        {
            return frameSubDerby.isPlaying;
        }
        return false;
    }

    public bool IsPlayingSlot()
    {
        FrameSubSlot frameSubSlot = (FrameSubSlot)m_RootView.GetFrame(FRAME_NAME.SubSlot);
        if (frameSubSlot != null && frameSubSlot.IsActive())
        {
            return frameSubSlot.isPlaying;
        }
        return false;
    }

    public bool IsPlayingBaccarat()
    {
        FrameSubBaccaract frameSubBaccarat = (FrameSubBaccaract)m_RootView.GetFrame(FRAME_NAME.SubBaccarat);
        if (frameSubBaccarat != null && frameSubBaccarat.IsActive())
        {
            return frameSubBaccarat.isPlaying;
        }
        return false;
    }

    public bool IsPlayingBingo()
    {
        FrameSubBingo frameSubBingo = (FrameSubBingo)m_RootView.GetFrame(FRAME_NAME.SubBingo);
        if (frameSubBingo != null && frameSubBingo.IsActive())
        {
            return frameSubBingo.isPlaying;
        }
        return false;
    }

    public bool IsPlayHorseRacing()
    {
        FrameSubRacing frame = (FrameSubRacing)m_RootView.GetFrame(FRAME_NAME.SubRacing);
        if (frame == null)
        {
            return false;
        }
        if (frame != null && frame.IsActive())
        {
            return frame.isPlaying;
        }
        return false;
    }

    /// <summary>
    /// Row 0 takes the normal recharge time and reward array, and row 1 takes the mega ones from
    /// the server's magaRewardDollor key. Every row has its uid reset to its index, while rows
    /// beyond the first two keep their other values.
    /// </summary>
    public void LoadRewardTimeData(JsonData data)
    {
        List<TimeRewardTableData> rewardTableData = MgrTable.GetList<TimeRewardTableData>();
        for (int i = 0; i < rewardTableData.Count; i++)
        {
            TimeRewardTableData reward = rewardTableData[i];
            reward.uid = i;
            switch (i)
            {
                case 0:
                    reward.rechargeTime = (int)data["normalRewardTime"];
                    updateRewardData(data["normalRewardDollor"], ref reward.reward);
                    break;
                case 1:
                    reward.rechargeTime = (int)data["megaRewardTime"];
                    updateRewardData(data["magaRewardDollor"], ref reward.reward);
                    break;
            }
        }
    }

    /// <summary>
    /// Overwrites and grows the array in the same way as updateBetData, so any entries beyond the
    /// server's count keep their previous values.
    /// </summary>
    private void updateRewardData(JsonData array, ref int[] reward)
    {
        if (array.Count > reward.Length)
            reward = new int[array.Count];

        for (int i = 0; i < array.Count; i++)
        {
            reward[i] = (int)array[i];
        }
    }

    #region 프로모션 패키지
    /// <summary>
    /// Builds a new package from the product object's string fields only when that key is present.
    /// Without it, m_productPackageData keeps whatever it held before, and complete runs in both
    /// cases.
    /// </summary>
    public void LoadProductPackageData(Action complete)
    {
        Action<JsonData> callback = (JsonData data) =>
        {
            if (data.Keys.Contains("product"))
            {
                m_productPackageData = new ProductPackageData();
                m_productPackageData.uid = (string)data["product"]["uid"];
                m_productPackageData.saleTicket = (string)data["product"]["saleTicket"];
                m_productPackageData.saleCoin = (string)data["product"]["saleCoin"];
                m_productPackageData.vipPoint = (string)data["product"]["vipPoint"];
                m_productPackageData.originPrice = (string)data["product"]["originPrice"];
                m_productPackageData.price = (string)data["product"]["price"];
                m_productPackageData.googlePlayProduct = (string)data["product"]["googlePlayProduct"];
                m_productPackageData.iphoneProduct = (string)data["product"]["iphoneProduct"];
                m_productPackageData.webglProduct = (string)data["product"]["webglProduct"];
                m_productPackageData.imageUrl = (string)data["product"]["imageUrl"];
                m_productPackageData.saleRate = (string)data["product"]["saleRate"];
                m_productPackageData.saleTime = (string)data["product"]["saleTime"];
                m_productPackageData.saleType = (string)data["product"]["saleType"];
                m_productPackageData.viewRate = (string)data["product"]["viewRate"];

                // remainTime is seconds left in the sale. Adding the current ServerTime turns it
                // into an absolute end in the same clock that ServerTime reports.
                m_productPackageData.saleEndTime = instance.ServerTime+(int)data["remainTime"];
            }
           
            complete();
        };
        ServerProcess.instance.LoadProductPackageData(callback);
    }
    #endregion
}
