/*
 * Loads a tab-separated string table into memory and hands out its texts in one language. Setting
 * must run first: it records the chosen language, keeps the header row in m_columns and each row
 * by key in m_rows, and writes each row's text into the public static field of the same name
 * through reflection. GetTableString and switchedLanguage then read m_rows, and all three go
 * through GetText, which picks a column by language code and falls back to English.
 * GetVaildLanguageCode uses none of this state; it only maps a device or saved code onto one of
 * LANGUAGES.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;


/*	String Table
 *
 *  The game's texts, read from the tab-separated table Tables/StringTable the way MgrTable reads
 *  its tables. The first row names the columns: the key column ("var") and one column per
 *  language code of Language. Setting fills each public static member named in the key column
 *  with the text of the chosen language; an empty cell falls back to the English column. Rows
 *  whose key is not a member (daily mission texts, the language change message) are looked up by
 *  key.
 */

public static class StringTable
{
    /// <summary>
    /// Header cells in order; a cell's position is the column index of that language, or of the
    /// key, in every row.
    /// </summary>
    static string[] m_columns = new string[0];
    /// <summary>
    /// Each non-empty row split into cells and keyed by its key cell; refilled by each Setting.
    /// </summary>
    static Dictionary<string, string[]> m_rows = new Dictionary<string, string[]>();
    /// <summary>
    /// Language read by GetTableString; Setting replaces it even when the table cannot be read.
    /// </summary>
    static string m_language = GameDebug.LOCAL_LANGUAGE;

    // The languages a table column may be chosen for.
    static readonly string[] LANGUAGES = {
        Language.ENGLISH, Language.KOREAN, Language.JAPANESE, Language.CHINESE_SIMPLIFIED, Language.CHINESE_TRADITION,
        Language.GERMAN, Language.FRENCH, Language.SPANISH, Language.INDONESIA, Language.MALAYSIA };

    // Key of the row holding the "language changed, the app will quit" message.
    const string SWITCHED_LANGUAGE = "ALERT_SWITCHED_LANGUAGE";

    // ALERT
    public static string ALERT_ALREADY_DAILY_REWARD;
    public static string ALERT_BACK_LOBBY_DECIDE;
    public static string ALERT_BACK_LOBBY_ESC;
    public static string ALERT_CANT_BETTING_QUINELLA_LIMIT;
    public static string ALERT_CANT_BETTING_RACING_STATE;
    public static string ALERT_CANT_BETTING_TRIO_LIMIT;
    public static string ALERT_CANT_BETTING_WIN_LIMIT;
    public static string ALERT_CREATE_ACCUNT_ERROR;
    public static string ALERT_DAILY_REWARD;
    public static string ALERT_EXPIRE_USERKEY;
    public static string ALERT_FACEBOOK_LOGIN_FAILED;
    public static string ALERT_FACEBOOK_LOGIN_WARNING;
    public static string ALERT_FAILED_LOAD_USERKEY;
    public static string ALERT_GAME_QUIT;
    public static string ALERT_MAJOR_UPDATE;
    public static string ALERT_MINOR_UPDATE;
    public static string ALERT_NONE_ACCOUNT;
    public static string ALERT_NOTENOUGH_CASH;
    public static string ALERT_NOTENOUGH_CASH_DECIDE;
    public static string ALERT_NOTENOUGH_MONEY;
    public static string ALERT_NOTENOUGH_MONEY_DECIDE;
    public static string ALERT_NOTENOUGH_TICKET;
    public static string ALERT_NOT_READY_ROULLET;
    public static string ALERT_RETRY;
    public static string ALERT_SEND_INVITE_FAILED;
    public static string ALERT_SEND_INVITE_MESSAGE;
    public static string ALERT_SEND_TICKET_COMPLETE;
    public static string ALERT_SEND_TICKET_FAILED;
    public static string ALERT_SEND_TICKET_MESSAGE;
    public static string ALERT_SHOP_PURCHASE_FAIL;
    public static string ALERT_SHOP_PURCHASE_SUCCESS;
    public static string ALERT_SHOP_PURCHASE_VERIFY_EORR;
    public static string ALERT_SYNC_ERROR;
    public static string ALERT_TITLE_DAILY_MISSION;
    public static string ALERT_TITLE_ERROR;
    public static string ALERT_TITLE_MAIL;
    public static string ALERT_TITLE_NETWORK_ERROR;
    public static string ALERT_TITLE_NOTICE;
    public static string ALERT_TITLE_SHOP;

    // CLASS
    public static string CLASS_LOCK_GOLD;
    public static string CLASS_LOCK_PLATINUM;
    public static string CLASS_LOCK_SILVER;
    public static string CLASS_UP_DESCRIPT_0;
    public static string CLASS_UP_DESCRIPT_1;
    public static string CLASS_UP_DESCRIPT_2;

    // ENTRY
    public static string ENTRY_EVENT_CHECK;
    public static string ENTRY_FACEBOOK_DATA;
    public static string ENTRY_FACEBOOK_INIT;
    public static string ENTRY_NOTICE_DATA;
    public static string ENTRY_SERVER_DATA;
    public static string ENTRY_STATE_SCENE_LOADING;
    public static string ENTRY_STATE_START;
    public static string ENTRY_USER_DATA;
    public static string ENTRY_VERSION_CHECK;

    // FACEBOOK
    public static string FACEBOOK_SHARE_BONUS_DES;
    public static string FACEBOOK_SHARE_HORSE_DES;
    public static string FACEBOOK_SHARE_ROULLET_DES;
    public static string FACEBOOK_SHARE_TITLE;

    // LOBBY
    public static string LOBBY_ROOM_ENTER_DESCRIPT;

    // LOCAL
    public static string LOCAL_NOTIFICATION_MESSAGE;

    // TUTORIAL
    public static string TUTORIAL_STEP_1_1;
    public static string TUTORIAL_STEP_1_2;
    public static string TUTORIAL_STEP_1_3;
    public static string TUTORIAL_STEP_1_4;
    public static string TUTORIAL_STEP_2_1;
    public static string TUTORIAL_STEP_2_2;
    public static string TUTORIAL_STEP_2_3;
    public static string TUTORIAL_STEP_2_4;
    public static string TUTORIAL_STEP_3_1;
    public static string TUTORIAL_STEP_4_1;
    public static string TUTORIAL_STEP_4_2;
    public static string TUTORIAL_STEP_4_3;
    public static string TUTORIAL_STEP_5_1;
    public static string TUTORIAL_STEP_5_2;
    public static string TUTORIAL_STEP_5_3;
    public static string TUTORIAL_STEP_5_4;
    public static string TUTORIAL_STEP_5_5;
    public static string TUTORIAL_STEP_5_6;
    public static string TUTORIAL_STEP_5_7;
    public static string TUTORIAL_STEP_6_1;
    public static string TUTORIAL_STEP_6_2;
    public static string TUTORIAL_STEP_6_3;
    public static string TUTORIAL_STEP_6_4;
    public static string TUTORIAL_STEP_6_5;
    public static string TUTORIAL_STEP_6_6;
    public static string TUTORIAL_STEP_6_7;
    public static string TUTORIAL_STEP_6_8;
    public static string TUTORIAL_STEP_6_9;
    public static string TUTORIAL_STEP_6_10;
    public static string TUTORIAL_STEP_7_1;
    public static string TUTORIAL_STEP_7_2;
    public static string TUTORIAL_STEP_7_3;
    public static string TUTORIAL_STEP_7_4;
    public static string TUTORIAL_STEP_7_5;
    public static string TUTORIAL_STEP_7_6;
    public static string TUTORIAL_STEP_7_7;
    public static string TUTORIAL_STEP_7_8;
    public static string TUTORIAL_STEP_7_9;
    public static string TUTORIAL_STEP_7_10;
    public static string TUTORIAL_STEP_8_1;
    public static string TUTORIAL_STEP_8_2;
    public static string TUTORIAL_STEP_9_1;
    public static string TUTORIAL_STEP_9_3;
    public static string TUTORIAL_STEP_9_4;
    public static string TUTORIAL_STEP_9_8;
    public static string TUTORIAL_STEP_9_10;
    public static string TUTORIAL_STEP_9_11;
    public static string TUTORIAL_STEP_9_12;
    public static string TUTORIAL_STEP_9_13;
    public static string TUTORIAL_STEP_10_1;
    public static string TUTORIAL_STEP_10_2;
    public static string TUTORIAL_STEP_10_3;

    // VIP
    public static string VIP_INFO_FREE_CHARAGE_CONUS;
    public static string VIP_INFO_LEVEL_UP_BONUS;
    public static string VIP_INFO_PRUCHASE_BONUS;
    public static string VIP_INFO_QUINELLA_BET_LIMIT;
    public static string VIP_INFO_REQUEST_POINT;
    public static string VIP_INFO_SAVING_BONUS;
    public static string VIP_INFO_TRIO_BET_LIMIT;
    public static string VIP_INFO_UNLOCK_GAME;
    public static string VIP_INFO_WIN_BET_LIMIT;
    public static string VIP_TITLE_TYPE_1;
    public static string VIP_TITLE_TYPE_2;
    public static string VIP_TITLE_TYPE_3;
    public static string VIP_TITLE_TYPE_4;
    public static string VIP_UNLOCK_DESCRIPT;

    /// <summary>
    /// keyColumn must be one of the header cells, since its index is used to read each row's key;
    /// language is matched against the header cells as given, with no call to GetVaildLanguageCode.
    /// </summary>
    public static void Setting(string keyColumn, string language, string resourcePath)
    {
        m_language = language;
        // Only the lookup rows are dropped here; the public fields keep their texts until a row of
        // the new table overwrites them, so a member missing from the new table keeps its old
        // text.
        m_rows.Clear();

        String data = MgrTable.ReadTextAsset(resourcePath);
        // With no table, m_rows stays empty, so GetTableString returns keys and switchedLanguage
        // returns an empty string, while the fields and m_columns stay as they were.
        if (data == null)
        {
            Debug.LogError("StringTable: no table at " + resourcePath);
            return;
        }

        // Windows line ends become plain newlines first, so no carriage return is left at the end
        // of a row's last cell.
        string[] rows = data.Replace("\r\n", "\n").Split("\n"[0]);
        m_columns = rows[0].Split("\t"[0]);
        int keyIndex = Array.IndexOf(m_columns, keyColumn);

        for (int i = 1; i < rows.Length; i++)
        {
            // Skips blank lines, such as the empty string after a final newline.
            if (rows[i] == string.Empty)
                continue;

            string[] row = rows[i].Split("\t"[0]);
            // With a duplicate key the later row wins, both here and in the field it sets.
            m_rows[row[keyIndex]] = row;

            // Only public static members match, so a private name such as SWITCHED_LANGUAGE, or
            // any key that is not a field, sets nothing and is reachable only by lookup.
            FieldInfo field = typeof(StringTable).GetField(row[keyIndex], BindingFlags.Public | BindingFlags.Static);
            if (field != null)
                field.SetValue(null, GetText(row, language));
        }
    }

    /// <summary>
    /// Gives the supported code for a device or saved language: "zh" goes to simplified or
    /// traditional Chinese by the locale's country, an unknown code to the default language.
    /// </summary>
    public static string GetVaildLanguageCode(string language, string locale)
    {
        // Null or empty input gives the default at once, before any case change.
        if (string.IsNullOrEmpty(language))
            return GameDebug.LOCAL_LANGUAGE;

        // Lowercased first, so "KO" and "ko" give the same result, and the code returned is the
        // lowercased one.
        string code = language.ToLower();
        if (code == Language.CHINESE)
        {
            // Example: ("zh", "hk") uppercases to HK and gives traditional Chinese; a null locale
            // or any other country, such as "CN", gives simplified.
            string country = (locale == null) ? string.Empty : locale.ToUpper();
            if (country == "TW" || country == "HK" || country == "MO")
                return Language.CHINESE_TRADITION;
            return Language.CHINESE_SIMPLIFIED;
        }

        // Any other code passes only when, after lowercasing, it equals an entry of LANGUAGES
        // exactly.
        if (Array.IndexOf(LANGUAGES, code) >= 0)
            return code;

        return GameDebug.LOCAL_LANGUAGE;
    }

    /// <summary>
    /// The language change message in the newly chosen language.
    /// </summary>
    public static string switchedLanguage(string newLanguageCode)
    {
        string[] row;
        // Reads the new code's column rather than m_language, so this message appears in the
        // language just chosen while the rest of the table still uses the old one; empty when the
        // row was not loaded.
        if (m_rows.TryGetValue(SWITCHED_LANGUAGE, out row))
            return GetText(row, newLanguageCode);
        return string.Empty;
    }

    /// <summary>
    /// The text of the row with that key in the current language; an unknown key gives the key.
    /// </summary>
    public static string GetTableString(string key)
    {
        string[] row;
        // Null is checked first because a Dictionary lookup throws on a null key; a null key comes
        // back as null.
        if (key != null && m_rows.TryGetValue(key, out row))
            return GetText(row, m_language);
        // A missing row, or any call before a successful Setting, returns the key itself.
        return key;
    }

    /// <summary>
    /// Example: columns [var, English code, Korean code], row [ALERT_RETRY, "Retry", ""] and Korean
    /// asked: the Korean cell is empty, so "Retry" comes back.
    /// </summary>
    static string GetText(string[] row, string language)
    {
        int index = Array.IndexOf(m_columns, language);
        // A language not in the header, or a row too short to reach its column, falls back just as
        // an empty cell does.
        if (index >= 0 && index < row.Length && row[index] != string.Empty)
            return row[index];

        index = Array.IndexOf(m_columns, Language.ENGLISH);
        // The English cell is returned even when empty; a row with no English column gives an
        // empty string.
        if (index >= 0 && index < row.Length)
            return row[index];
        return string.Empty;
    }
}
