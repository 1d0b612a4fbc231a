/*
 * Keeps running derby betting and winning totals in PlayerPrefs as one JSON record, and can merge
 * them into totals read from other keys. LoadClientData must run first to fill the in-memory
 * record. derby_betting and derby_win then add to it and rewrite the whole record on every call.
 * SyncStatisticsData adds the local totals to the stored ones, deletes the local key and adopts
 * the merged record.
 */
using LitJson;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Gold totals are kept as decimal strings, parsed as long on each update, while counts are plain
/// ints.
/// </summary>
public class DerbyStatsData
{
	public string bet_single_gold = "0";
	public int bet_single_count = 0;
	public string bet_double_gold = "0";
	public int bet_double_count = 0;
	
	public string win_single_gold = "0";
	public int win_single_count = 0;
	public string win_double_gold = "0";
	public int win_double_count = 0;
}

public class StatisticsData : BaseSingleton<StatisticsData> {

    private DerbyStatsData m_derby_data;
	private List<int> m_missionLevel;     
	private List<int> m_dailyMissionLevel;

    #region SAVE DATA
	/// <summary>
	/// Single PlayerPrefs key holding the serialized DerbyStatsData.
	/// </summary>
	private string PREFS_STATS_DERBY = "prefs_stats_derby";
	#endregion

    void Update()
    {
        // With the debug flag set, pressing Delete wipes this key and then every other PlayerPrefs
        // entry.
        if (GameDebug.CHEET_KEY && Input.GetKeyDown(KeyCode.Delete))
        {
            PlayerPrefs.DeleteKey(PREFS_STATS_DERBY);

            PlayerPrefs.DeleteAll();
        }
    }
	
	void Start () {
		// Keeps the singleton alive across scene loads, so its in-memory totals persist.
		DontDestroyOnLoad (this);
	}

    /// <summary>
    /// PlayerPrefs 에 저장된 Local Data 를 로드함.
    /// </summary>
    public void LoadClientData()
    {
        //////////////////////////////
        // DERBY
        //////////////////////////////
        string strDerbyWinInfo = PlayerPrefs.GetString(PREFS_STATS_DERBY, string.Empty);
        // Until this runs, m_derby_data is null and every derby method would throw.
        m_derby_data = JsonMapper.ToObject<DerbyStatsData>(strDerbyWinInfo);
        // A missing or empty record falls back to a fresh object with all totals at zero.
        if ( m_derby_data == null ) {
            m_derby_data = new DerbyStatsData();
        }
    }
	
	/// local 저장된 데이터 전체 clear
	public void ClearData () {
        PlayerPrefs.DeleteKey(PREFS_STATS_DERBY);
	}
	
	//********************************************************************************
	// DERBY
	//********************************************************************************
	public void derby_betting(DerbyBettingType bettingType, long gold)// 더비 베팅 시 호출 bet_single_gold, bet_single_count
	{
		// Any other betting type changes nothing but still rewrites the saved record.
		if( bettingType == DerbyBettingType.Single)
		{
			// Example: "150" plus a gold value of 50 becomes "200", and the count goes up by one.
			m_derby_data.bet_single_gold = (long.Parse(m_derby_data.bet_single_gold) + gold).ToString();
			m_derby_data.bet_single_count++;
		}
		else if( bettingType == DerbyBettingType.Double)
		{
			m_derby_data.bet_double_gold = (long.Parse(m_derby_data.bet_double_gold) + gold).ToString();
			m_derby_data.bet_double_count++;
		}
		// Saving on each call keeps the stored record in step with memory.
		PlayerPrefs.SetString(PREFS_STATS_DERBY, JsonMapper.ToJson(m_derby_data));
	}
	
	public void derby_win(DerbyBettingType bettingType, long gold )// 더비 승리하여 보상 받을  호출 win_single_gold, win_single_count
	{
		if( bettingType == DerbyBettingType.Single)
		{
			m_derby_data.win_single_gold = (long.Parse(m_derby_data.win_single_gold) + gold).ToString();
			m_derby_data.win_single_count++;
		}
		else if(bettingType == DerbyBettingType.Double)
		{
			m_derby_data.win_double_gold = (long.Parse(m_derby_data.win_double_gold) + gold).ToString(); 
			m_derby_data.win_double_count++;
		}
		
		// Same save rule as derby_betting.
		PlayerPrefs.SetString(PREFS_STATS_DERBY, JsonMapper.ToJson(m_derby_data));
	}

	public void SendMissionReward(System.Action complete)
	{
	}

    public void SyncStatisticsData(System.Action complete)
    {
        // Stored totals come from "test_"-prefixed prefs keys; both the gold fields and the counts
        // are summed with local ones.
        DerbyStatsData serverDerbyStatsData = JsonMapper.ToObject<DerbyStatsData>(GetDummyPrefsData(PREFS_STATS_DERBY));
        // A missing stored record counts as all zeros, so the merge yields the local totals
        // unchanged.
        if ( serverDerbyStatsData == null ) {
            serverDerbyStatsData = new DerbyStatsData();
        }

        serverDerbyStatsData.bet_single_gold = (long.Parse(serverDerbyStatsData.bet_single_gold) + long.Parse(m_derby_data.bet_single_gold)).ToString();
        serverDerbyStatsData.bet_double_gold = (long.Parse(serverDerbyStatsData.bet_double_gold) + long.Parse(m_derby_data.bet_double_gold)).ToString();
        serverDerbyStatsData.win_single_gold = (long.Parse(serverDerbyStatsData.win_single_gold) + long.Parse(m_derby_data.win_single_gold)).ToString();
        serverDerbyStatsData.win_double_gold = (long.Parse(serverDerbyStatsData.win_double_gold) + long.Parse(m_derby_data.win_double_gold)).ToString();
        // Example: a stored count of 3 plus a local count of 2 gives 5.
        serverDerbyStatsData.bet_single_count += m_derby_data.bet_single_count;
        serverDerbyStatsData.bet_double_count += m_derby_data.bet_double_count;
        serverDerbyStatsData.win_single_count += m_derby_data.win_single_count;
        serverDerbyStatsData.win_double_count += m_derby_data.win_double_count;

        List<int> missionLevel = JsonMapper.ToObject<List<int>>(GetDummyPrefsData("prefs_stats_mission_level"));
        List<int> dailyMissionLevel = JsonMapper.ToObject<List<int>>(GetDummyPrefsData("prefs_stats_dailymission_level"));

        // ClearData removes the saved local record, so the merged totals stay in memory only until
        // the next derby_betting or derby_win saves them.
        System.Action a = () => {
            // 로컬 데이터 초기화
            ClearData();

            m_derby_data = serverDerbyStatsData;
            complete();
        };
        // The callback runs synchronously before this method returns.
        a();
    }


    // *********************************************
    // 테스트용 객체
    // *********************************************

    private string GetDummyPrefsData(string prefsName)
    {
        // Returns an empty string when the prefixed key is absent.
        return PlayerPrefs.GetString("test_" + prefsName, string.Empty);
 
    }

    private void SetDummyPrefsData(string prefsName, object value)
    {
        // Writes under the same "test_" prefix that GetDummyPrefsData reads.
        PlayerPrefs.SetString("test_" + prefsName, JsonMapper.ToJson(value));
    }
}
