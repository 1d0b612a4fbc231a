/*
 * Tracks horse betting results and best bets in a PlayLogData struct held by a single
 * PlayLogManager, persisted like the game log as BinaryFormatter bytes stored in Base64 under
 * UserData.LOCAL_PLAY_LOG. The struct derives hit rates from its win and bet counters and formats
 * them as percent strings, while the manager's log method adds to counters or raises maxima and
 * saves after each call.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

/// <summary>
/// Its fields change in place only because data is a field of the manager; with data as a property,
/// the += updates in log would not compile, and a local copy would not reach the stored value.
/// </summary>
[System.Serializable]
public struct PlayLogData {
    public string fb_id;
    public string fb_name;
    public long horse_win;
    public long horse_fail;
    public long horse_single_win;
    public long horse_double_win;
    public long horse_trio_win;
    public long horse_single;
    public long horse_double;
    public long horse_trio;
    public double horse_single_max_bet;
    public double horse_double_max_bet;
    public double horse_trio_max_bet;
    public double horse_max_bet;

    /// <summary>
    /// Sets string fields to string.Empty rather than the null of a default struct, and zeroes the
    /// counters and max bets it assigns.
    /// </summary>
    public void init() {
        fb_id = string.Empty;
        fb_name = string.Empty;
        horse_win = 0;
        horse_fail = 0;
        horse_single_win = 0;
        horse_double_win = 0;
        horse_single = 0;
        horse_double = 0;
        horse_trio = 0;
        horse_single_max_bet = 0;
        horse_double_max_bet = 0;
        horse_trio_max_bet = 0;
    }

    public string getHorseWinHitRateToString() {

        float hitRate = getHorseWinHitRate() * 100f;

        // Zero is handled apart because "##.##" prints nothing for 0; other values drop trailing
        // zeros and a leading zero, so a rate of 0.375 gives "37.5", 1.0 gives "100" and 0.005
        // gives ".5", with the current culture's separator.
        return (((hitRate) > 0.0f) ? hitRate.ToString("##.##") : "0");
    }

    public string getHoreseQuinellaRateToString() {

        float hitRate = getHorseQuinellaRate() * 100f;

        return (((hitRate) > 0.0f) ? hitRate.ToString("##.##") : "0");
    }

    public string getHorseTrioRateToString() {

        float hitRate = getHorseTrioRate() * 100f;

        return (((hitRate) > 0.0f) ? hitRate.ToString("##.##") : "0");
    }

    public float getHorseWinHitRate() {
        // Returns wins divided by bets, or 0 when either count is zero or negative, which also
        // keeps the divisor nonzero; 3 wins in 8 single bets gives 0.375.
        if (horse_single_win <= 0 || horse_single <= 0) {
            return 0.0f;
        }
        return ((float)horse_single_win / (float)horse_single);
    }

    public float getHorseQuinellaRate() {
        if (horse_double_win <= 0 || horse_double <= 0) {
            return 0.0f;
        }
        return ((float)horse_double_win / (float)horse_double);
    }

    public float getHorseTrioRate() {
        if (horse_trio_win <= 0 || horse_trio <= 0) {
            return 0.0f;
        }
        return ((float)horse_trio_win / (float)horse_trio);
    }
}

public class PlayLogManager : MonoBehaviour {

    /**
    * 스테틱 멤버 변수
    */
    public PlayLogData data;
    static PlayLogManager s_Instance = null;

    /**
     * PlayLogManager 인스턴스 얻어오기
     */
    public static PlayLogManager instance {
        get {
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(PlayLogManager)) as PlayLogManager;
            }

            if (s_Instance == null) {
                GameObject manager = new GameObject("PlayLogManager");
                s_Instance = manager.AddComponent(typeof(PlayLogManager)) as PlayLogManager;
            }

            return s_Instance;
        }
    }

    /**
     * 매니져 초기화
     */
    public void Init() {

        //로컬 데이터 불러오기
        loadLog();

        // 자동 리로드 설정
        DontDestroyOnLoad(this);
    }

    public void loadLog() {

        string saveData = PlayerPrefs.GetString(UserData.LOCAL_PLAY_LOG);
        if (!string.IsNullOrEmpty(saveData)) {

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(saveData));

            // Same round trip as saveLog in reverse; an empty or absent key leaves the current
            // struct unchanged.
            instance.data = (PlayLogData)((PlayLogData)binaryFormatter.Deserialize(memoryStream));

        }

    }

    public void saveLog() {

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        MemoryStream memoryStream = new MemoryStream();

        binaryFormatter.Serialize(memoryStream, instance.data);

        PlayerPrefs.SetString(UserData.LOCAL_PLAY_LOG, Convert.ToBase64String(memoryStream.GetBuffer()));

    }

    /// <summary>
    /// Counter keys add addValue as a full long; the four max_bet keys ignore addValue and keep the
    /// larger of the stored value and addDoubleValue. Unknown keys change nothing, and a save
    /// follows every call.
    /// </summary>
    public void log(string key, long addValue, double addDoubleValue = 0) {

        if (key.Equals("horse_win")) {

            instance.data.horse_win += addValue;

        } else if (key.Equals("horse_fail")) {

            instance.data.horse_fail += addValue;

        } else if (key.Equals("horse_single_win")) {

            instance.data.horse_single_win += addValue;

        } else if (key.Equals("horse_double_win")) {

            instance.data.horse_double_win += addValue;

        } else if (key.Equals("horse_trio_win")) {

            instance.data.horse_trio_win += addValue;

        } else if (key.Equals("horse_single")) {

            instance.data.horse_single += addValue;

        } else if (key.Equals("horse_double")) {

            instance.data.horse_double += addValue;

        } else if (key.Equals("horse_trio")) {

            instance.data.horse_trio += addValue;

        } else if (key.Equals("horse_single_max_bet")) {

            // Strict comparison: stored 200 stays 200 for 150 or 200, while 250 replaces it;
            // omitting addDoubleValue passes 0, which never raises a nonnegative maximum.
            if (instance.data.horse_single_max_bet < addDoubleValue) {

                instance.data.horse_single_max_bet = addDoubleValue;

            }

        } else if (key.Equals("horse_double_max_bet")) {

            if (instance.data.horse_double_max_bet < addDoubleValue) {

                instance.data.horse_double_max_bet = addDoubleValue;

            }

        } else if (key.Equals("horse_trio_max_bet")) {

            if (instance.data.horse_trio_max_bet < addDoubleValue) {

                instance.data.horse_trio_max_bet = addDoubleValue;

            }

        } else if (key.Equals("horse_max_bet")) {

            if (instance.data.horse_max_bet < addDoubleValue) {

                instance.data.horse_max_bet = addDoubleValue;

            }

        }

        saveLog();
    }

    public void deletePlayLog() {

        PlayerPrefs.DeleteKey(UserData.LOCAL_PLAY_LOG);
        // new PlayLogData() leaves strings null, unlike init(), and the record is not stored again
        // until the next log or saveLog.
        instance.data = new PlayLogData();

    }

}
