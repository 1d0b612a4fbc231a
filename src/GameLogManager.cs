/*
 * Keeps one persistent set of gameplay counters in a LogData record owned by a single
 * GameLogManager component, stored in PlayerPrefs as Base64 text of its BinaryFormatter
 * serialization. The instance property finds or creates that component. Every other method reads
 * and writes instance.data rather than this.data, so calls through any copy of the component reach
 * the same record. Init loads the stored record and keeps the object across scene loads; log
 * changes one field by key and then saves the whole record; deleteGameLog removes the stored key
 * and starts a fresh record in memory.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

/// <summary>
/// Unity component holding the singleton game log; it defines no Unity callbacks, so nothing is
/// loaded until Init or loadLog is called.
/// </summary>
internal class GameLogManager : MonoBehaviour {

    /**
    * 스테틱 멤버 변수
    */
    public LogData data;
    /// <summary>
    /// Cached singleton, filled lazily by the instance getter; a destroyed Unity object compares
    /// equal to null, so the getter searches again after the component is destroyed.
    /// </summary>
    static GameLogManager s_Instance = null;

    /**
     * GameLogManager 인스턴스 얻어오기
     */
    public static GameLogManager instance {
        get {
            // The first lookup searches loaded scenes for an active component, and later calls
            // reuse the cached reference instead of scanning again.
            if (s_Instance == null) {
                s_Instance = FindObjectOfType(typeof(GameLogManager)) as GameLogManager;
            }

            // If no component exists, a new GameObject is created with one, so the getter never
            // returns null; that object is not kept across scene loads until Init runs on it.
            if (s_Instance == null) {
                GameObject manager = new GameObject("GameLogManager");
                s_Instance = manager.AddComponent(typeof(GameLogManager)) as GameLogManager;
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

    /// <summary>
    /// Writes the current record to PlayerPrefs under UserData.LOCAL_GAME_LOG, replacing any
    /// earlier value; Unity writes PlayerPrefs to disk on PlayerPrefs.Save or a normal quit, and
    /// neither is called here.
    /// </summary>
    public void saveLog() {

        BinaryFormatter binaryFormatter = new BinaryFormatter();
        MemoryStream memoryStream = new MemoryStream();

        // Always serializes the singleton's record, even when saveLog is called on another
        // component.
        binaryFormatter.Serialize(memoryStream, instance.data);

        // GetBuffer returns the stream's whole internal array, which can be longer than the bytes
        // written; Deserialize in loadLog stops at the end of the serialized record, so trailing
        // bytes are not read.
        PlayerPrefs.SetString(UserData.LOCAL_GAME_LOG, Convert.ToBase64String(memoryStream.GetBuffer()));

    }

    /// <summary>
    /// Replaces instance.data with the record stored by saveLog; when the key is absent, GetString
    /// returns an empty string and the in-memory record is kept.
    /// </summary>
    public void loadLog() {

        string saveData = PlayerPrefs.GetString(UserData.LOCAL_GAME_LOG);
        if (!string.IsNullOrEmpty(saveData)) {

            BinaryFormatter binaryFormatter = new BinaryFormatter();
            // Text that is not valid Base64 makes Convert.FromBase64String throw a FormatException
            // before anything is assigned.
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(saveData));

            // Assigned through instance, so a loadLog call on any component refreshes the
            // singleton's record.
            instance.data = (LogData)((LogData)binaryFormatter.Deserialize(memoryStream));

        }
        
    }

    /// <summary>
    /// Adds addValue, default 1, to the LogData field whose name equals key, then saves. Keys are
    /// matched by exact, case-sensitive comparison, first match wins, and an unknown key changes
    /// nothing but still saves; a null key throws on key.Equals. Example: log("slot_win") raises
    /// slot_win by 1, and log("slot_use_gold", 500) raises slot_use_gold by 500.
    /// </summary>
    public void log(string key, long addValue = 1) {

        if (key.Equals("into_bronze_class")) {

            // The (int) cast narrows the long; in the default unchecked context a value past the
            // int range keeps only its low 32 bits, so only int-range amounts are added as given.
            instance.data.into_bronze_class += (int)addValue;

        } else if (key.Equals("into_silver_class")) {

            instance.data.into_silver_class += (int)addValue;

        } else if (key.Equals("into_gold_class")) {

            instance.data.into_gold_class += (int)addValue;

        } else if (key.Equals("into_platinum_class")) {

            instance.data.into_platinum_class += (int)addValue;

        } else if (key.Equals("into_diamond_class")) {

            instance.data.into_diamond_class += (int)addValue;

        } else if (key.Equals("horse_play_count")) {

            instance.data.horse_play_count += (int)addValue;

        } else if (key.Equals("horse_use_gold")) {

            // Most gold totals, like this one, take the full long with no cast, so amounts beyond
            // the int range are added unchanged.
            instance.data.horse_use_gold += addValue;

        } else if (key.Equals("horse_get_gold")) {

            instance.data.horse_get_gold += addValue;

        } else if (key.Equals("horse_win")) {

            instance.data.horse_win += (int)addValue;

        } else if (key.Equals("horse_fail")) {

            instance.data.horse_fail += (int)addValue;

        } else if (key.Equals("horse_single")) {

            instance.data.horse_single += (int)addValue;

        } else if (key.Equals("horse_double")) {

            instance.data.horse_double += (int)addValue;

        } else if (key.Equals("horse_get_gold_single")) {

            instance.data.horse_get_gold_single += addValue;

        } else if (key.Equals("horse_get_gold_double")) {

            instance.data.horse_get_gold_double += addValue;
        } else if (key.Equals("horse_single_win")) {

            instance.data.horse_single_win += (int)addValue;

        } else if (key.Equals("horse_double_win")) {

            instance.data.horse_double_win += (int)addValue;

        } else if (key.Equals("slot_win")) {

            instance.data.slot_win += (int)addValue;

        } else if (key.Equals("slot_fail")) {

            instance.data.slot_fail += (int)addValue;

        } else if (key.Equals("slot_play_count")) {

            instance.data.slot_play_count += (int)addValue;

        } else if (key.Equals("slot_use_gold")) {

            instance.data.slot_use_gold += addValue;

        } else if (key.Equals("slot_get_gold")) {

            instance.data.slot_get_gold += addValue;

        } else if (key.Equals("slot_double")) {

            instance.data.slot_double += (int)addValue;

        } else if (key.Equals("slot_double_win")) {

            instance.data.slot_double_win += (int)addValue;

        } else if (key.Equals("slot_double_check_out")) {

            instance.data.slot_double_check_out += (int)addValue;

        } else if (key.Equals("slot_double_fail")) {

            instance.data.slot_double_fail += (int)addValue;

        } else if (key.Equals("baccarat_play_count")) {

            instance.data.baccarat_play_count += (int)addValue;

        } else if (key.Equals("baccarat_use_gold")) {

            instance.data.baccarat_use_gold += addValue;

        } else if (key.Equals("baccarat_get_gold")) {

            instance.data.baccarat_get_gold += addValue;

        } else if (key.Equals("baccarat_win")) {

            instance.data.baccarat_win += (int)addValue;

        } else if (key.Equals("baccarat_fail")) {

            instance.data.baccarat_fail += (int)addValue;

        } else if (key.Equals("bingo_play_count")) {

            instance.data.bingo_play_count += (int)addValue;

        } else if (key.Equals("bingo_use_gold")) {

            instance.data.bingo_use_gold += addValue;

        } else if (key.Equals("bingo_get_gold")) {

            instance.data.bingo_get_gold += addValue;

        } else if (key.Equals("bingo_win")) {

            instance.data.bingo_win += (int)addValue;

        } else if (key.Equals("bingo_fail")) {

            instance.data.bingo_fail += (int)addValue;

        } else if (key.Equals("bingo_one_card")) {

            instance.data.bingo_one_card += (int)addValue;

        } else if (key.Equals("bingo_two_card")) {

            instance.data.bingo_two_card += (int)addValue;

        } else if (key.Equals("bingo_three_card")) {

            instance.data.bingo_three_card += (int)addValue;

        } else if (key.Equals("bingo_add_ball")) {

            instance.data.bingo_add_ball += (int)addValue;

        } else if (key.Equals("bingo_add_ball_cancel")) {

            instance.data.bingo_add_ball_cancel += (int)addValue;

        } else if (key.Equals("ticket_gacha")) {

            instance.data.ticket_gacha += (int)addValue;

        } else if (key.Equals("ticket_gacha_get_gold")) {

            instance.data.ticket_gacha_get_gold += addValue;

        } else if (key.Equals("cash_gacha")) {

            instance.data.cash_gacha += (int)addValue;

        } else if (key.Equals("cash_gacha_get_gold")) {

            instance.data.cash_gacha_get_gold += addValue;

        } else if (key.Equals("view_ad_unity")) {

            instance.data.view_ad_unity += (int)addValue;

        } else if (key.Equals("view_ad_google")) {

            instance.data.view_ad_google += (int)addValue;

        } else if (key.Equals("view_ad_none")) {

            instance.data.view_ad_none += (int)addValue;

        } else if (key.Equals("view_ad_fyber")) {

            instance.data.view_ad_fyber += (int)addValue;

        } else if (key.Equals("day_mission_0")) {

            // Sixteen day_mission keys, 0 to 15, each map to the field of the same name; any other
            // index matches nothing.
            instance.data.day_mission_0 += (int)addValue;

        } else if (key.Equals("day_mission_1")) {

            instance.data.day_mission_1 += (int)addValue;

        } else if (key.Equals("day_mission_2")) {

            instance.data.day_mission_2 += (int)addValue;

        } else if (key.Equals("day_mission_3")) {

            instance.data.day_mission_3 += (int)addValue;

        } else if (key.Equals("day_mission_4")) {

            instance.data.day_mission_4 += (int)addValue;

        } else if (key.Equals("day_mission_5")) {

            instance.data.day_mission_5 += (int)addValue;

        } else if (key.Equals("day_mission_6")) {

            instance.data.day_mission_6 += (int)addValue;

        } else if (key.Equals("day_mission_7")) {

            instance.data.day_mission_7 += (int)addValue;

        } else if (key.Equals("day_mission_8")) {

            instance.data.day_mission_8 += (int)addValue;

        } else if (key.Equals("day_mission_9")) {

            instance.data.day_mission_9 += (int)addValue;

        } else if (key.Equals("day_mission_10")) {

            instance.data.day_mission_10 += (int)addValue;

        } else if (key.Equals("day_mission_11")) {

            instance.data.day_mission_11 += (int)addValue;

        } else if (key.Equals("day_mission_12")) {

            instance.data.day_mission_12 += (int)addValue;

        } else if (key.Equals("day_mission_13")) {

            instance.data.day_mission_13 += (int)addValue;

        } else if (key.Equals("day_mission_14")) {

            instance.data.day_mission_14 += (int)addValue;

        } else if (key.Equals("day_mission_15")) {

            instance.data.day_mission_15 += (int)addValue;

        } else if (key.Equals("horse_betting_play_slot")) {

            instance.data.horse_betting_play_slot += (int)addValue;

        } else if (key.Equals("horse_betting_play_baccarat")) {

            instance.data.horse_betting_play_baccarat += (int)addValue;

        } else if (key.Equals("horse_betting_play_bingo")) {

            instance.data.horse_betting_play_bingo += (int)addValue;

        } else if (key.Equals("horse_betting_play_other_games_count")) {

            // Keeps the largest value ever passed instead of adding: stored 3, log(key, 5) stores
            // 5, then log(key, 2) leaves 5; an equal value rewrites the same number.
            if (instance.data.horse_betting_play_other_games_count <= (int)addValue) {

                instance.data.horse_betting_play_other_games_count = (int)addValue;

            }

        } else if (key.Equals("toutorial_start")) {

            // Key and field share this spelling, so callers must pass it exactly as written.
            instance.data.toutorial_start += (int)addValue;

        } else if (key.Equals("into_bronze_own_class")) {

            instance.data.into_bronze_own_class += (int)addValue;

        } else if (key.Equals("into_silver_own_class")) {

            instance.data.into_silver_own_class += (int)addValue;

        } else if (key.Equals("into_gold_own_class")) {

            instance.data.into_gold_own_class += (int)addValue;

        } else if (key.Equals("into_platinum_own_class")) {

            instance.data.into_platinum_own_class += (int)addValue;

        } else if (key.Equals("into_diamond_own_class")) {

            instance.data.into_diamond_own_class += (int)addValue;

        } else if (key.Equals("horse_bet_index_0")) {

            // horse_bet_index keys cover indices 0 to 4 only.
            instance.data.horse_bet_index_0 += (int)addValue;

        } else if (key.Equals("horse_bet_index_1")) {

            instance.data.horse_bet_index_1 += (int)addValue;

        } else if (key.Equals("horse_bet_index_2")) {

            instance.data.horse_bet_index_2 += (int)addValue;

        } else if (key.Equals("horse_bet_index_3")) {

            instance.data.horse_bet_index_3 += (int)addValue;

        } else if (key.Equals("horse_bet_index_4")) {

            instance.data.horse_bet_index_4 += (int)addValue;

        } else if (key.Equals("video_poker_win")) {

            instance.data.video_poker_win += (int)addValue;

        } else if (key.Equals("video_poker_fail")) {

            instance.data.video_poker_fail += (int)addValue;

        } else if (key.Equals("video_poker_double_win")) {

            instance.data.video_poker_double_win += (int)addValue;

        } else if (key.Equals("video_poker_double_fail")) {

            instance.data.video_poker_double_fail += (int)addValue;

        } else if (key.Equals("video_poker_double_four_win")) {

            instance.data.video_poker_double_four_win += (int)addValue;

        } else if (key.Equals("video_poker_double_four_fail")) {

            instance.data.video_poker_double_four_fail += (int)addValue;

        } else if (key.Equals("horse_trio")) {

            instance.data.horse_trio += (int)addValue;

        } else if (key.Equals("horse_trio_win")) {

            instance.data.horse_trio_win += (int)addValue;

        } else if (key.Equals("video_poker_use_gold")) {

            // These two video poker gold keys go through the int cast like the counters, unlike
            // the other gold keys.
            instance.data.video_poker_use_gold += (int)addValue;

        } else if (key.Equals("video_poker_get_gold")) {

            instance.data.video_poker_get_gold += (int)addValue;

        } else if (key.Equals("package_click")) {

            instance.data.package_click += (int)addValue;

        } else if (key.Equals("package_open_uid_0")) {

            // package_open_uid keys cover 0 through 10 only.
            instance.data.package_open_uid_0 += (int)addValue;

        } else if (key.Equals("package_open_uid_1")) {

            instance.data.package_open_uid_1 += (int)addValue;

        } else if (key.Equals("package_open_uid_2")) {

            instance.data.package_open_uid_2 += (int)addValue;

        } else if (key.Equals("package_open_uid_3")) {

            instance.data.package_open_uid_3 += (int)addValue;

        } else if (key.Equals("package_open_uid_4")) {

            instance.data.package_open_uid_4 += (int)addValue;

        } else if (key.Equals("package_open_uid_5")) {

            instance.data.package_open_uid_5 += (int)addValue;

        } else if (key.Equals("package_open_uid_6")) {

            instance.data.package_open_uid_6 += (int)addValue;

        } else if (key.Equals("package_open_uid_7")) {

            instance.data.package_open_uid_7 += (int)addValue;

        } else if (key.Equals("package_open_uid_8")) {

            instance.data.package_open_uid_8 += (int)addValue;

        } else if (key.Equals("package_open_uid_9")) {

            instance.data.package_open_uid_9 += (int)addValue;

        } else if (key.Equals("package_open_uid_10")) {

            instance.data.package_open_uid_10 += (int)addValue;

        } else if (key.Equals("bet_horse_b_0")) {

            // bet_horse_ keys form five letter groups, b, s, g, p and d, each with indices 0 to 4,
            // twenty-five fields in all; no other combination matches.
            instance.data.bet_horse_b_0 += (int)addValue;

        } else if (key.Equals("bet_horse_b_1")) {

            instance.data.bet_horse_b_1 += (int)addValue;

        } else if (key.Equals("bet_horse_b_2")) {

            instance.data.bet_horse_b_2 += (int)addValue;

        } else if (key.Equals("bet_horse_b_3")) {

            instance.data.bet_horse_b_3 += (int)addValue;

        } else if (key.Equals("bet_horse_b_4")) {

            instance.data.bet_horse_b_4 += (int)addValue;

        } else if (key.Equals("bet_horse_s_0")) {

            instance.data.bet_horse_s_0 += (int)addValue;

        } else if (key.Equals("bet_horse_s_1")) {

            instance.data.bet_horse_s_1 += (int)addValue;

        } else if (key.Equals("bet_horse_s_2")) {

            instance.data.bet_horse_s_2 += (int)addValue;

        } else if (key.Equals("bet_horse_s_3")) {

            instance.data.bet_horse_s_3 += (int)addValue;

        } else if (key.Equals("bet_horse_s_4")) {

            instance.data.bet_horse_s_4 += (int)addValue;

        } else if (key.Equals("bet_horse_g_0")) {

            instance.data.bet_horse_g_0 += (int)addValue;

        } else if (key.Equals("bet_horse_g_1")) {

            instance.data.bet_horse_g_1 += (int)addValue;

        } else if (key.Equals("bet_horse_g_2")) {

            instance.data.bet_horse_g_2 += (int)addValue;

        } else if (key.Equals("bet_horse_g_3")) {

            instance.data.bet_horse_g_3 += (int)addValue;

        } else if (key.Equals("bet_horse_g_4")) {

            instance.data.bet_horse_g_4 += (int)addValue;

        } else if (key.Equals("bet_horse_p_0")) {

            instance.data.bet_horse_p_0 += (int)addValue;

        } else if (key.Equals("bet_horse_p_1")) {

            instance.data.bet_horse_p_1 += (int)addValue;

        } else if (key.Equals("bet_horse_p_2")) {

            instance.data.bet_horse_p_2 += (int)addValue;

        } else if (key.Equals("bet_horse_p_3")) {

            instance.data.bet_horse_p_3 += (int)addValue;

        } else if (key.Equals("bet_horse_p_4")) {

            instance.data.bet_horse_p_4 += (int)addValue;

        } else if (key.Equals("bet_horse_d_0")) {

            instance.data.bet_horse_d_0 += (int)addValue;

        } else if (key.Equals("bet_horse_d_1")) {

            instance.data.bet_horse_d_1 += (int)addValue;

        } else if (key.Equals("bet_horse_d_2")) {

            instance.data.bet_horse_d_2 += (int)addValue;

        } else if (key.Equals("bet_horse_d_3")) {

            instance.data.bet_horse_d_3 += (int)addValue;

        } else if (key.Equals("bet_horse_d_4")) {

            instance.data.bet_horse_d_4 += (int)addValue;

        } else if (key.Equals("slot_bet_index")) {

            // Overwrites rather than adds, so the field holds the last addValue passed:
            // log("slot_bet_index", 2) stores 2 whatever was there.
            instance.data.slot_bet_index = (int)addValue;

        } else if (key.Equals("video_poker_bet_index")) {

            instance.data.video_poker_bet_index = (int)addValue;

        }


        // Runs for every call, matched or not, so each log serializes and stores the whole record.
        saveLog();
    }

    /// <summary>
    /// Removes the stored record and starts an empty LogData in memory without saving, so the key
    /// stays absent until the next log or saveLog; a loadLog in between finds nothing and keeps
    /// this fresh record.
    /// </summary>
    public void deleteGameLog() {

        PlayerPrefs.DeleteKey(UserData.LOCAL_GAME_LOG);
        instance.data = new LogData();

    }

}
