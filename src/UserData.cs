/*
 * Keeps one component that survives scene loads and holds the player's wallet, progress and social
 * state. Much of that state is mirrored into EncryptedPlayerPrefs or plain PlayerPrefs, and each
 * server or Facebook request is wrapped in a callback that updates the state before running the
 * caller's completion. Gains made during play go both into the live fields and into sync deltas.
 * SyncMoneyData first folds pending race rewards into those deltas, then sends them, reduces them
 * by the amount sent, and chains the game-log and play-info uploads. Many local writes happen only
 * while the current scene is LOBBY or GAME. Purchases pick a native store call by platform,
 * forward the receipt to the server, and Facebook login runs as a chain of Graph API callbacks
 * that share stored delegates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

using HutongGames.PlayMaker.Actions;

using Facebook.Unity;

/// <summary>
/// Callers reach it through the static instance property, so every caller shares the same fields.
/// </summary>
public class UserData : MonoBehaviour {
	
	/// <summary>
	/// Filled lazily by the instance getter and stays null until the first access.
	/// </summary>
	private static UserData s_Instance = null;  //앱 실행중에 어디서건 불러서 쓸수있게 싱글턴으로 구현

	//슬롯 데일리 미션 uid (DailyTableData.uid)
	public static class DAILY_MISSION { public const int Slot_MinigameCount = 4, Slot_Win = 5, Slot_DoubleWin = 6; }
	
	//###################################################################################################
	public static string LOCAL_GUEST_ID = "gt_id";  //Local 기기의 유저 아이디는 gt_id
	public static string LOCAL_FB_ID = "fb_id";  //Local Facebook 유저 아이디는 fb_id
	public static string LOCAL_FRIENDS_UID = "fri_uid";
	public static string LOCAL_INVITE_TIME = "invite_t";
	public static string LOCAL_TICKET_COUNT = "ticket_c";
	public static string LOCAL_IS_CHANGED_CLASS = "is_chan_c";
	public static string LOCAL_CLASS_INDEX = "c_idx";  //클래스 인덱스의 Key는 c_idx
	public static string LOCAL_RACE_REWARD_MONEY = "race_re_m";
	public static string LOCAL_SYNC_MONEY = "sync_m";   //싱크 하기전 머니의 Key는 sync_m
	public static string LOCAL_SYNC_ADD_MONEY = "sync_add_m";  //싱크 하기전 추가 머니의 Key는 sync_add_m
	public static string LOCAL_SYNC_ADD_EXP = "sync_add_ex";   //싱크 하기전 추가 경험치의 Key는 sync_add_ex
	public static string LOCAL_BETTING_DATAS = "bet_dat";  //베팅 데이터의 Key는  bet_dat
	public static string LOCAL_GAME_LOG = "game_log";
	public static string LOCAL_PLAY_LOG = "play_log";
	public static string LOCAL_DAILY_DATAS = "daily_dat";
	public static string LOCAL_NEW_MAIL_COUNT = "new_mail_c";  //새 우편함 숫자의 Key new_mail_c
	public static string LOCAL_AD_WATCHING_TIME = "ad_w_t";
	public static string LOCAL_EVALUATE_INDEX = "eval_idx";
	public static string LOCAL_TUTORIAL_RACE = "tuto_race";
	public static string LOCAL_HINT_RACE = "hint_race"; //경마정보 열람권 Key hint_race
	public static string LOCAL_SLOT_BET_INDEX = "slot_bet_idx";
	/// <summary>
	/// Pig money is stored as a decimal string, and getPigMoney parses this stored value on every
	/// call instead of reading mPigMoney.
	/// </summary>
	public static string LOCAL_PIG_MONEY = "pig_money";
	public static string LOCAL_LANGUAGE = "lang";
	public static string LOCAL_DAILY_INVITE_COUNT = "day_invi_c";
	public static string LOCAL_RANK_SCORE = "rank_score";
	public static string LOCAL_RANK_ENDTIME = "rank_endtime";
	
	/// <summary>
	/// Set only from the response to LoadUserKey.
	/// </summary>
	public string mUserKey = string.Empty;  //기기구분 값
	public string mNickname = "guest";
	public string mLocale = "cn";
	/// <summary>
	/// Fallback returned by mSelectedLanguage when no language has been saved.
	/// </summary>
	public string mLanguage = GameDebug.LOCAL_LANGUAGE;  //설정한 언어 설정
	
	public int mCash = 0;  //캐쉬
	public long mMoney = 0;    //골드
	public double mExp = 0;   //경험치
	public int mVipExp = 0;    
	/// <summary>
	/// Stays -1 until a login, join, purchase, gacha or reward response overwrites it with the
	/// server's count.
	/// </summary>
	public int m_ticket = -1;  //티켓
	/// <summary>
	/// Key for the VIP table lookup in MyVipLevelTableData, which also supplies the pig-money rate
	/// used by addPigMoney.
	/// </summary>
	public int mVipLevel = 1;    
	public int refillCount;  //리필 횟수
	public int raceHintCount;  //힌트 개수
	/// <summary>
	/// Keyed by the race end time as a string; rewards for the same end time are summed, and each
	/// amount is truncated to int when added. Saved as JSON under LOCAL_RACE_REWARD_MONEY.
	/// </summary>
	public Dictionary<string, int> m_raceRewardMoney = new Dictionary<string, int>();//경마 정산 결과 받지 못한 현금 보상들을 저장하는곳
	/// <summary>
	/// The outer key is the bet's endDate as a string. The inner key is the horse number
	/// combination, such as "3", "3_7" or "3_7_1", so a race holds one bet per combination and a
	/// repeat bet replaces the earlier one.
	/// </summary>
	public Dictionary<string, Dictionary<string, BettingData>> m_dicBettingData = new Dictionary<string, Dictionary<string, BettingData>>();//유저가 베팅한 모든 베팅 정보들 저장
	public List<MailData> m_listMailData = new List<MailData>();  //받은 편지함 리스트에 우편들을 저장하는 곳
	public List<FacebookUserData> m_listFriendDatas = new List<FacebookUserData>();   //Facebook에서 받은 친한 친구 리스트
	public List<FacebookUserData> m_listInviteDatas = new List<FacebookUserData>(); //Facebook에서 받은 초대할 친구 리스트
	/// <summary>
	/// SendAddFriends reports only Facebook ids not yet in this list and appends them after the
	/// server accepts them.
	/// </summary>
	List<string> m_listFriendUid = new List<string>();  //서버에 보냈는지 체크하기 위해 이미보낸 친구리스트를 저장하는 리스트
	/// <summary>
	/// Maps a Facebook id to the server time when the invite was recorded. Any entry makes
	/// CanInvite false, and SendLogin clears the map when the server resets daily quests.
	/// </summary>
	Dictionary<string, double> m_dicInviteTime = new Dictionary<string, double>(); 
	/// <summary>
	/// GetDailyData creates entries on demand, so looking up a uid also adds it here.
	/// </summary>
	Dictionary<int, DailyData> m_dailyData = new Dictionary<int, DailyData>();  //데일리 수령횟수와  수령 여부 정보를 담고 있다
	public int attendWeekIndex;  //주간 출첵 index
	public int attendWeekTime;	//주간 현재 출첵
	public int attendMonthIndex;  //월간 출첵 index
	public int attendMonthTime;  //월간 현재 출첵
	public bool hasNewAttendWeek = false;  //주간 출첵할수 있는지?
	public bool hasNewAttendMonth = false;  //월간 출첵할수 있는지?
	public int megaRewardTime;   //추가 이벤트 보상 받기까지 남은 시간
	public int coinRewardTime; 	//일반 이벤트 보상 받기까지 남은 시간
	public bool isPurcasePackage = false;  //인앱결제로 구매를 했는지?
	double m_adWatchingTime = 0;  //광고 보기 버튼 클릭시마다 그리고 광고 시청이 끝나고서 해당 시간을 기록한다
	static Action<JsonData> kb;
	
	/// <summary>
	/// Grows through addScore and returns to zero once the server time passes rankEndTime.
	/// </summary>
	long mRankScore = 0;
	double m_rankEndtime = 0;
	
	public long mPigMoney = 0;  //잔액으로 저장되는 pigmoney
	
	/// <summary>
	/// Cache that MyClassTableData refreshes whenever RootData's current class type differs from
	/// the cached uid.
	/// </summary>
	ClassTableData m_myClassTableData = null; //ClassTable 임시저장소
	LevelTableData m_myLevelTableData = null;  //LevelTable 임시저장소
	ExpTableData m_myExpTableData = null;//ExpTable 임시저장소
	VipLevelTableData m_myVipLevelData = null;  //VipLevelTable 임시저장소
	public string m_facebookId = null;//Facebook Id를 저장해 놓은곳
	#region #################################################################################################
	/// <summary>
	/// m_syncMoney is the money total to report. m_syncAddMoney and m_syncAddExp are the gains
	/// since the last confirmed sync; their property setters save them, so a restart keeps unsent
	/// gains.
	/// </summary>
	long m_syncMoney = 0;  //임시 머니저장소
	long m_syncAddMoney = 0;
	float m_syncAddExp = 0;
	/// <summary>
	/// Rank score at the last successful sync. A current score above it is enough on its own to
	/// make SyncMoneyData send.
	/// </summary>
	long prevSyncRankScore = 0;
	/// <summary>
	/// The Facebook callbacks get no caller arguments, so the login chain stores the caller's
	/// completion and error actions here for them to use.
	/// </summary>
	Action m_delLoginFacebook;
	Action m_delLoadFacebook;
	Action m_delErrorFacebook;
	bool m_isFacebookInitialized = false;
	#endregion
	/// <summary>
	/// Reuses a UserData already in the scene when one exists and creates a new GameObject only
	/// when none is found, so a scene-placed component is not duplicated.
	/// </summary>
	public static UserData instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(UserData)) as UserData;
			}
			if(s_Instance == null)
			{
				var obj = new GameObject("UserData");
				s_Instance = obj.AddComponent(typeof(UserData)) as UserData;
			}
			
			return s_Instance;
		}
	}
	
	void Start()
	{
		// Keeps the object alive across scene loads; before Start has run, a scene change would
		// still destroy it.
		DontDestroyOnLoad(this);
	}
	void Update () {
		
		// Debug shortcut: with GameDebug.CHEET_KEY on, Delete wipes local data and the tutorial
		// file.
		if (GameDebug.CHEET_KEY && Input.GetKeyDown (KeyCode.Delete)){
			RemoveAllLocalData ();  //Delete 키 누르면 로컬 데이터 모두 삭제
			RootData.instance.deleteFileStream("tutorial"); //튜토리얼도 초기화
		}
	}
	
	/// <summary>
	/// Deletes the individual encrypted keys, clears in-memory race, bet, daily and sync state
	/// through the two helpers, then wipes every plain PlayerPrefs key, including the iap purchase
	/// counter and the language, and saves. Live fields such as mMoney, mCash and m_listFriendUid
	/// keep their values.
	/// </summary>
	public void RemoveAllLocalData()
	{
		//Local에 저장된 유저 정보와 Encrypt하는 과정을 거친다. 
		//Encryption 이라는 것은 우리가 흔히 말하는 Decoding 과 Encoding 이라는 작업을 의미하며 조작 불가능하게 만드는 일종의 해킹방지 암호화 방법이라고 보면된다.
		
		EncryptedPlayerPrefs.DeleteKey (LOCAL_GUEST_ID);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_FB_ID);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_FRIENDS_UID);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_INVITE_TIME);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_GAME_LOG);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_PLAY_LOG);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_NEW_MAIL_COUNT);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_IS_CHANGED_CLASS);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_AD_WATCHING_TIME);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_RANK_SCORE);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_RANK_ENDTIME);
		PlayerPrefs.DeleteKey (LOCAL_HINT_RACE);
		PlayerPrefs.DeleteKey (LOCAL_EVALUATE_INDEX);
		PlayerPrefs.DeleteKey (LOCAL_SLOT_BET_INDEX);
		PlayerPrefs.DeleteKey (LOCAL_LANGUAGE);
		RemoveEncryptLocalData ();  //데이터 모두 Remove
		RemoveEncryptSyncData ();  //데이터 모두 Remove
		PlayerPrefs.DeleteAll ();   //PlayerPrefs 완전히 Clear
		PlayerPrefs.Save ();        //데이터 덮어씌우기
	}
	
	public void RemoveEncryptLocalData()
	{
		// Clears race rewards, bets and daily counts both in memory and in storage;
		// SendLinkFacebook calls this when the link is not the account's first.
		m_raceRewardMoney.Clear ();
		m_dicBettingData.Clear ();
		m_dailyData.Clear ();
		EncryptedPlayerPrefs.DeleteKey (LOCAL_RACE_REWARD_MONEY);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_BETTING_DATAS);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_DAILY_DATAS);
	}
	
	//Server에 정보를 보내지 못하는 경우 Sync 변수에 저장하고, SyncMoneyData()에서 정보를 한번에 몰아서 보낸다(경험치 가산량, PigMoney)
	public void RemoveEncryptSyncData()
	{
		// The fields are zeroed as well as the keys deleted, because SyncMoneyData reads the
		// fields. LOCAL_CLASS_INDEX is removed here too, so classIndex reads 0 until SetMoney or
		// SetUserData raises it again.
		m_syncMoney = 0;
		m_syncAddMoney = 0;
		m_syncAddExp = 0;
		EncryptedPlayerPrefs.DeleteKey (LOCAL_SYNC_MONEY);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_SYNC_ADD_MONEY);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_SYNC_ADD_EXP);
		EncryptedPlayerPrefs.DeleteKey (LOCAL_CLASS_INDEX);
	}
	
	
	
	//로컬 언어 설정을 돌려준다
	public string mSelectedLanguage
	{
		get{
			// Plain PlayerPrefs lookup, falling back to mLanguage when nothing is saved.
			return PlayerPrefs.GetString(LOCAL_LANGUAGE, mLanguage);
		}
	}
	
	
	
	/// <summary>
	/// Has no backing field: every get and set goes to encrypted storage, and reads return 0 when
	/// nothing is stored.
	/// </summary>
	public int classIndex
	{
		get{
			return EncryptedPlayerPrefs.GetInt(LOCAL_CLASS_INDEX, 0);
		}
		set{
			EncryptedPlayerPrefs.SetInt(LOCAL_CLASS_INDEX, value);
		}
	}
	
	//해당 레벨로 올라가는 순간만 RootEntry에서 Level Up 연출을 위해서 계속
	//체크 하는 것이 아니라  정보를 받는 akdxj에서 연출을 처리해준다
	public bool isChangedClass
	{
		get{
			// Stored via bool.ToString as "True" or "False"; bool.Parse ignores case, so both
			// parse, and the default is "false".
			return bool.Parse(EncryptedPlayerPrefs.GetString(LOCAL_IS_CHANGED_CLASS, "false"));
		}
		set{
			EncryptedPlayerPrefs.SetString(LOCAL_IS_CHANGED_CLASS, value.ToString());
		}
	}
	
	
	//LOCAL_NEW_MAIL_COUNT 이것을 Key값으로 값을 저장해 새 우편의 갯수수를 확인할수 있다
	public int newMailCount
	{
		// LoadAllMailData writes -1 when an unread mail exists, LoadNewMailData writes 0, and
		// SyncNewMailCount writes only positive counts.
		get
		{
			return EncryptedPlayerPrefs.GetInt(LOCAL_NEW_MAIL_COUNT, 0);
		}
		set
		{
			EncryptedPlayerPrefs.SetInt(LOCAL_NEW_MAIL_COUNT, value);
		}
	}
	
	/// <summary>
	/// Stored as "month/day/count" using the server date. For example, setting 2 on March 14 stores
	/// "3/14/2"; the getter returns 2 that same day and 0 on any other day or when nothing is
	/// stored. The year is not kept.
	/// </summary>
	public int dailyInviteCount
	{
		set{
			DateTime serverTime = RootData.ParseDateTime(RootData.instance.ServerTime);
			PlayerPrefs.SetString (LOCAL_DAILY_INVITE_COUNT, serverTime.Month + "/" + serverTime.Day + "/" + value);
		}
		get{
			if (PlayerPrefs.HasKey (LOCAL_DAILY_INVITE_COUNT)) {
				DateTime serverTime = RootData.ParseDateTime(RootData.instance.ServerTime);
				string s = PlayerPrefs.GetString (LOCAL_DAILY_INVITE_COUNT);
				string[] words = s.Split ("/".ToCharArray ());
				if (serverTime.Month == int.Parse (words [0]) &&
					serverTime.Day == int.Parse (words [1])) {
					//서버 기준으로 시간을 파싱하는 방식인데 현재 저장되어 있는 날짜와 일치하는지 체크
					return int.Parse (words [2]);
				}
			}
			return 0;
		}
	}
	
	//광고보 보상을 받기 위에 흘러간 시간을 체크하는 것이 있다. int 가 아닌 double 로 저장하는 이유가 in이 int32 범위를 넘어서기 때문이다.
	public double adWatchingTime
	{
		// The setter also saves the value as a string; LoadLocalData restores the field from it.
		get{
			return m_adWatchingTime;
		}
		set{
			m_adWatchingTime = value;
			EncryptedPlayerPrefs.SetString(LOCAL_AD_WATCHING_TIME, value.ToString());
		}
	}
	
	/// <summary>
	/// The running total is saved after every addition, so it survives a restart before the next
	/// sync.
	/// </summary>
	public void addScore(long score)
	{
		mRankScore += score;
		EncryptedPlayerPrefs.SetString (LOCAL_RANK_SCORE, mRankScore + "");
	}
	
	/// <summary>
	/// Also zeroes prevSyncRankScore, so after a reset any new score counts as higher than the last
	/// synced one.
	/// </summary>
	public void resetScore()
	{
		mRankScore = 0;
		prevSyncRankScore = 0;
		EncryptedPlayerPrefs.DeleteKey (LOCAL_RANK_SCORE);
	}
	
	/// <summary>
	/// Checks expiry on read. While rankEndTime is 0, which it is when nothing was saved, any
	/// positive server time resets the score.
	/// </summary>
	public long getRankScore()
	{
		if (RootData.instance.ServerTime > rankEndTime) {
			resetScore();
		}
		return mRankScore;
	}
	
	/// <summary>
	/// The setter saves the end time as a string alongside the field.
	/// </summary>
	public double rankEndTime
	{
		get{
			return m_rankEndtime;
		}
		set{
			m_rankEndtime = value;
			EncryptedPlayerPrefs.SetString (LOCAL_RANK_ENDTIME, m_rankEndtime + "");
		}
	}
	
	//잔액으로 저장이 되어 PigMoney에 골드를 추가한다. 골드에서 부스팅 퍼센트를 곱
	public void addPigMoney(long useGold)
	{
		// Charge = VIP row's type2 times the gold spent, truncated to long; for example, 0.05 ×
		// 1000 gives 50. The charge is added to the stored value from getPigMoney, not to the
		// field, and the result is written back to both.
		long chargeMoney = (long) (instance.MyVipLevelTableData.type2 * useGold);
		instance.mPigMoney = instance.getPigMoney () + chargeMoney;
		EncryptedPlayerPrefs.SetString (LOCAL_PIG_MONEY, instance.mPigMoney + "");
	}
	
	/// <summary>
	/// Zeroes pig money in memory and deletes the stored value, so getPigMoney then returns 0.
	/// </summary>
	public void buyPigMoney()
	{
		instance.mPigMoney = 0;
		EncryptedPlayerPrefs.DeleteKey (LOCAL_PIG_MONEY);
	}
	
	public long getPigMoney()
	{
		// Parses storage on every call, with "0" when the key is missing.
		return long.Parse(EncryptedPlayerPrefs.GetString(LOCAL_PIG_MONEY, "0"));
	}
	
	
	//Table 검색해서 가져오는 명령어 ex) ClassTable에서 MyClassTableData.uid를 검색하여 가지고 온다
	public ClassTableData MyClassTableData
	{
		get
		{
			//현재 저장된 Class 값과 자신의 Class Data가 다르면 해당 값을 검색해서 가지고 온다
			if(m_myClassTableData == null || m_myClassTableData.uid != RootData.instance.m_currentClassType)
				m_myClassTableData = MgrTable.GetValue<ClassTableData>("uid", RootData.instance.m_currentClassType.ToString());
			return m_myClassTableData;
		}
	}
	
	public LevelTableData MyLevelTableData
	{
		get
		{
			// Looks up the row for the current mExp whenever nothing is cached or mExp has reached
			// the cached row's exp threshold. It returns that lookup directly without storing it
			// in m_myLevelTableData.
			if(m_myLevelTableData == null || mExp >= m_myLevelTableData.exp)
				return RootData.instance.GetLevelTable(mExp);
			
			return m_myLevelTableData;
		}
	}
	
	public ExpTableData MyExpTableData
	{
		get
		{
			// Depends on MyClassTableData, so a class change refreshes this cache on the next read
			// as well.
			if(m_myExpTableData == null || m_myExpTableData.classIndex != MyClassTableData.uid)
				m_myExpTableData = MgrTable.GetValue<ExpTableData>("classIndex", MyClassTableData.uid.ToString());
			return m_myExpTableData;
		}
	}
	
	public VipLevelTableData MyVipLevelTableData
	{
		get
		{
			// Does a fresh table lookup on every call with no caching; addPigMoney reads it each
			// time pig money is added.
			VipLevelTableData myVipLevelTableData = MgrTable.GetValue<VipLevelTableData>("level", mVipLevel.ToString());
			return myVipLevelTableData;
		}
	}
	
	//Wallet ID로 유저 구분
	public string GuestId
	{
		get{
			// Empty string when no guest id has been saved.
			return EncryptedPlayerPrefs.GetString(LOCAL_GUEST_ID, string.Empty);
		}
		set{
			EncryptedPlayerPrefs.SetString(LOCAL_GUEST_ID, value);
		}
	}
	
	public string FacebookId
	{
		get{
			// While logged in to Facebook, returns the current access token's user id; otherwise
			// returns the id last saved by the setter.
			return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : EncryptedPlayerPrefs.GetString(LOCAL_FB_ID, string.Empty);
		}
		set{
			EncryptedPlayerPrefs.SetString(LOCAL_FB_ID, value);
		}
	}
	
	//### RACE MONEY ###
	
	//경마의 종료시간이 저장되어 있는 것을 파악해 보상을 신청
	public void ApplyRaceReward()
	{
		// Pays out only rewards whose race end time has passed. For example, with rewards at end
		// times 100 and 200 and server time 150, only the amount at 100 goes through SetMoney and
		// is removed; the one at 200 stays pending.
		long money = GetRaceRewardMoney (RootData.instance.ServerTime);
		SetMoney (money);
		RemoveRaceReward (RootData.instance.ServerTime);
	}
	
	//경마 결과 아직 받지 못한 현금 보상에 적용
	public void AddRaceReward(double endTime, long reward)
	{
		// Rewards sharing an end time are summed under one key, with the reward truncated to int
		// before it is added.
		if (m_raceRewardMoney.ContainsKey(endTime.ToString()))
			m_raceRewardMoney [endTime.ToString ()] += (int)reward;
		else
			m_raceRewardMoney.Add (endTime.ToString (), (int)reward);

		// The in-memory map is always updated, but it is saved only in LOBBY or GAME, so a reward
		// added in another scene is saved by the next save made in one of those scenes.
		if (RootData.instance.m_currentScene == SceneType.LOBBY || 
		                RootData.instance.m_currentScene == SceneType.GAME)
		{
			string jsonMoneys = LitJson.JsonMapper.ToJson (m_raceRewardMoney);
			EncryptedPlayerPrefs.SetString (LOCAL_RACE_REWARD_MONEY, jsonMoneys);
		}
	}
	
	//지금 받은 제품보다 오래된것은 없앤다
	public void RemoveRaceReward(double endTime = 0)
	{
		// An end time of 0 or less clears every pending reward.
		if (endTime <= 0) {
			m_raceRewardMoney.Clear ();
			if (RootData.instance.m_currentScene == SceneType.LOBBY || 
			    RootData.instance.m_currentScene == SceneType.GAME)
				EncryptedPlayerPrefs.DeleteKey (LOCAL_RACE_REWARD_MONEY);
		} else {
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws InvalidOperationException.
			List<string> listKeyRemove = new List<string> ();
			foreach (KeyValuePair<string, int> pair in m_raceRewardMoney) {
				// The test is inclusive: a reward whose end time equals endTime is removed,
				// matching what GetRaceRewardMoney counts.
				if (endTime >= double.Parse ( pair.Key)) {
					listKeyRemove.Add (pair.Key);
				}
			}
			
			foreach (string key in listKeyRemove) {
				m_raceRewardMoney.Remove (key);
			}
			
			if (RootData.instance.m_currentScene == SceneType.LOBBY || 
			    RootData.instance.m_currentScene == SceneType.GAME) {
				string jsonMoneys = LitJson.JsonMapper.ToJson (m_raceRewardMoney);
				EncryptedPlayerPrefs.SetString (LOCAL_RACE_REWARD_MONEY, jsonMoneys);
			}
		}
	}
	
	//지금 받은 제품의 보상 금액을 돌려준다
	public long GetRaceRewardMoney(double endTime = 0)
	{
		// An end time of 0 or less sums every pending reward; otherwise only rewards with end time
		// at or before endTime are summed.
		long money = 0;
		if (endTime <= 0) {
			foreach (KeyValuePair<string, int> pair in m_raceRewardMoney) {
				money += pair.Value;
			}
		} else {
			foreach (KeyValuePair<string, int> pair in m_raceRewardMoney) {
				if ( endTime >= double.Parse(pair.Key))
				{
					money += pair.Value;
				}
			}
		}
		return money;
	}
	
	//### Sync Money ###
	
	//내 머니의 잔액
	public long SyncMoney
	{
		// The setter saves the value right away so a restart still knows the last total to report.
		get{
			return m_syncMoney;
		}
		set{
			m_syncMoney = value;
			EncryptedPlayerPrefs.SetString(LOCAL_SYNC_MONEY, m_syncMoney.ToString());
		}
	}
	
	public long SyncAddMoney
	{
		get{
			return m_syncAddMoney;
		}
		set{
			m_syncAddMoney = value;
			EncryptedPlayerPrefs.SetString(LOCAL_SYNC_ADD_MONEY, m_syncAddMoney.ToString());
		}
	}
	
	public float SyncAddExp
	{
		get{
			return m_syncAddExp;
		}
		set{
			m_syncAddExp = value;
			EncryptedPlayerPrefs.SetString(LOCAL_SYNC_ADD_EXP, value.ToString());
		}
	}
	
	
	
	//Cash 와 Money 설정
	public void SetMoney(long addMoney)
	{
		// mMoney always changes. The sync bookkeeping and class promotion happen only in LOBBY or
		// GAME.
		mMoney += addMoney;
		if (RootData.instance.m_currentScene == SceneType.LOBBY || 
		    RootData.instance.m_currentScene == SceneType.GAME) {
			SyncAddMoney += addMoney;
			SyncMoney = mMoney;
			List<ClassTableData> lists = MgrTable.GetList<ClassTableData> ();
			// Scans table entries from the last one down to the one just above the stored
			// classIndex, and the first entry whose limit mMoney reaches sets classIndex to its
			// uid. For example, with five entries, classIndex 1 and money reaching the limit of
			// entry 3 but not entry 4, classIndex becomes lists[3].uid. Only one promotion and one
			// notification happen per call.
			for (int i = lists.Count - 1; i > classIndex; i--) {
				if (mMoney >= lists [i].limit) {
					classIndex = lists [i].uid;
					isChangedClass = true;
					RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.EffectClassUp);
					break;
				}
			}
		}
	}
	
	//경험치 Set한 것
	public void SetExp(float addExp)
	{
		// Outside LOBBY and GAME the experience is dropped entirely, not just left unsynced.
		if (RootData.instance.m_currentScene == SceneType.LOBBY || 
		    RootData.instance.m_currentScene == SceneType.GAME) {
			mExp += addExp;
			SyncAddExp += addExp;
		}
	}
	
	public void LoadLocalData()
	{
		// Money starts from the last total recorded for sync, so gains made before a failed sync
		// come back on restart. Pig money and daily counts are read elsewhere (getPigMoney,
		// LoadDailyCountData).
		mMoney = long.Parse(EncryptedPlayerPrefs.GetString(LOCAL_SYNC_MONEY, "0"));
		//싱크가 안됐다면 싱크 변수에 다시 값을 저장
		m_syncMoney = long.Parse(EncryptedPlayerPrefs.GetString(LOCAL_SYNC_MONEY, "0"));
		m_syncAddMoney = long.Parse(EncryptedPlayerPrefs.GetString(LOCAL_SYNC_ADD_MONEY, "0"));
		m_syncAddExp = float.Parse(EncryptedPlayerPrefs.GetString(LOCAL_SYNC_ADD_EXP, "0"));

		m_adWatchingTime = double.Parse(EncryptedPlayerPrefs.GetString(LOCAL_AD_WATCHING_TIME, "0"));

		m_rankEndtime = double.Parse(EncryptedPlayerPrefs.GetString(LOCAL_RANK_ENDTIME, "0"));
		mRankScore = long.Parse(EncryptedPlayerPrefs.GetString(LOCAL_RANK_SCORE, "0"));
	
		
		//경마 결과 아직 받지 못한 금액들 값을 Local에서 빼낸다
		string jsonMoneys = EncryptedPlayerPrefs.GetString(LOCAL_RACE_REWARD_MONEY, string.Empty);
		// Missing or empty JSON gives an empty collection rather than null; the friend,
		// invite-time and betting loads below follow the same pattern.
		if (string.IsNullOrEmpty (jsonMoneys)) {
			m_raceRewardMoney = new Dictionary<string, int>();
		} else {
			m_raceRewardMoney = LitJson.JsonMapper.ToObject<Dictionary<string, int>> (jsonMoneys);
		}

		//친구 불러오기
		string jsonFriends = EncryptedPlayerPrefs.GetString(LOCAL_FRIENDS_UID, string.Empty);
		if (string.IsNullOrEmpty (jsonFriends)) {
			m_listFriendUid = new List<string>();
		} else {
			m_listFriendUid = LitJson.JsonMapper.ToObject<List<string>> (jsonFriends);
		}


		string jsonInviteTime = EncryptedPlayerPrefs.GetString(LOCAL_INVITE_TIME, string.Empty);
		if (string.IsNullOrEmpty (jsonInviteTime)) {
			m_dicInviteTime = new Dictionary<string, double>();
		} else {
			m_dicInviteTime = LitJson.JsonMapper.ToObject<Dictionary<string, double>> (jsonInviteTime);
		}
		

		//경마 베팅 정보 불러오는곳
		string jsonBetDatas = EncryptedPlayerPrefs.GetString(LOCAL_BETTING_DATAS, string.Empty);
		if (string.IsNullOrEmpty (jsonBetDatas)) {
			m_dicBettingData = new Dictionary<string,Dictionary<string, BettingData>>();
		} else {
			m_dicBettingData = LitJson.JsonMapper.ToObject<Dictionary<string,Dictionary<string, BettingData>>> (jsonBetDatas);
		}
	}
	
	public void SetInviteTime(string key, double value)
	{
		// The first recorded time for a key wins and later calls do not overwrite it, but storage
		// is rewritten on every call.
		if (!m_dicInviteTime.ContainsKey (key)) {
			m_dicInviteTime.Add (key, value);
		}
		string jsonInviteTime = LitJson.JsonMapper.ToJson (m_dicInviteTime);
		EncryptedPlayerPrefs.SetString(LOCAL_INVITE_TIME, jsonInviteTime);
	}
	
	public bool CanInvite(string key)
	{
		// True only when no invite time has been recorded for the key since the last daily reset.
		return !m_dicInviteTime.ContainsKey (key);
	}
	
	public double GetInviteTime(string key)
	{
		// Returns the server time elapsed since the recorded invite, or 0 when none is recorded.
		if (m_dicInviteTime.ContainsKey (key)) {
			return RootData.instance.ServerTime - m_dicInviteTime [key];
		}
		return 0;
	}
	
	
	
	//### BETTING ###
	
	//지나간 베팅 목록은 지운다
	public void RemoveBettingData(double checkTime = 0)
	{
		// A checkTime of 0 or less clears all bets; otherwise bets whose end time is strictly
		// before checkTime are dropped, so a race ending exactly at checkTime is kept.
		if (checkTime <= 0) {
			m_dicBettingData.Clear();
		} else {
			List<string> listRemoveKey = new List<string>();
			foreach (KeyValuePair<string, Dictionary<string, BettingData>> pairBetting in m_dicBettingData) {
				double time = double.Parse (pairBetting.Key);
				if (time < checkTime){
					listRemoveKey.Add(pairBetting.Key);
				}
			}
			
			foreach (string key in listRemoveKey) {
				m_dicBettingData[key] = null;
				m_dicBettingData.Remove(key);
			}
		}
		// Unlike AddBettingData, this saves to storage whatever the current scene.
		string jsonBetting = LitJson.JsonMapper.ToJson (m_dicBettingData);
		EncryptedPlayerPrefs.SetString (LOCAL_BETTING_DATAS, jsonBetting);
	}
	
	//베팅 데이터 추가
	public void AddBettingData(BettingData bettingData)
	{
		// Example: a type 2 bet with number[0] = {3, 7, 1} is stored under the key "3_7"; type 1
		// uses "3", and any other type uses "3_7_1".
		string endTime = bettingData.endDate + "";
		
		string key = string.Empty;
		if (!m_dicBettingData.ContainsKey (endTime))
			m_dicBettingData [endTime] = new Dictionary<string, BettingData>();
		if (bettingData.type == 1) {
			key = bettingData.number [0] [0] + "";
		} else if (bettingData.type == 2) {
			key = bettingData.number [0] [0] + "_" + bettingData.number [0] [1];
		} else {
			key = bettingData.number [0] [0] + "_" + bettingData.number [0] [1] + "_" + bettingData.number [0] [2];
		}
		m_dicBettingData [endTime] [key] = bettingData;
		if (RootData.instance.m_currentScene == SceneType.LOBBY || 
		    RootData.instance.m_currentScene == SceneType.GAME) {
			EncryptedPlayerPrefs.SetString (LOCAL_BETTING_DATAS, JsonMapper.ToJson(m_dicBettingData));
		}
	}
	
	//경주가 종료될시 베팅 데이터가 없으면 베팅데이터가 없다고 판단
	public bool isHaveBettingData(double endDate)
	{
		// The endDate must format to the same string used when the bet was added, because lookups
		// compare strings.
		string endTime = endDate + "";
		if (m_dicBettingData.ContainsKey (endTime)) {
			if (m_dicBettingData[endTime] != null){
				return true;
			}
		}
		return false;
	}
	
	// 경주가 종료되고 각각의 말이 몇등을 했는지에 대한 정보를 전달해줄때 1등을 한 말에 대한 정보를 돌려준다
	public BettingData GetBettingData(double endDate, int number)
	{
		// Builds the single-number key that AddBettingData uses for type 1 bets.
		string endTime = endDate + "";
		string key = number + "";
		if (m_dicBettingData.ContainsKey (endTime)) {
			if (m_dicBettingData[endTime] != null){
				if (m_dicBettingData[endTime].ContainsKey(key)){
					return m_dicBettingData[endTime][key];
				}
			}
		}
		return null;
	}
	//key 값을 처리해주기 위해서 이 기능을 만들어 놓았다
	public BettingData GetBettingData(double endDate, int number1, int number2)
	{
		// Matches the type 2 key form; order matters, so (3, 7) and (7, 3) are different bets.
		string endTime = endDate + "";
		string key = number1 + "_" + number2;
		if (m_dicBettingData.ContainsKey (endTime)) {
			if (m_dicBettingData[endTime] != null){
				if (m_dicBettingData[endTime].ContainsKey(key)){
					return m_dicBettingData[endTime][key];
				}
			}
		}
		return null;
	}
	
	//key 값을 처리해주기 위해서 이 기능을 만들어 놓았다
	public BettingData GetBettingData(double endDate, int number1, int number2, int number3)
	{
		// Matches the three-number key form used for bets of any type other than 1 or 2.
		string endTime = endDate + "";
		string key = number1 + "_" + number2 + "_" + number3;
		if (m_dicBettingData.ContainsKey (endTime)) {
			if (m_dicBettingData[endTime] != null){
				if (m_dicBettingData[endTime].ContainsKey(key)){
					return m_dicBettingData[endTime][key];
				}
			}
		}
		return null;
	}
	
	//data.Count = 3 ( length == 1 ) (length == 2) (length == 3)
	//각 종류 베팅별 몇개 씩을 베팅했는지 체크하는 곳
	public List<int> GetBettingCount(double endDate)
	{
		// Counts the race's bets by how many "_"-separated parts each key has. For example, keys
		// "3", "5" and "3_7" give the list [2, 1, 0] for single, double and trio. When the race is
		// unknown the result is [0, 0, 0].
		int countSingle = 0;
		int countDouble = 0;
		int countTrio = 0;
		string endTime = endDate + "";
		if (m_dicBettingData.ContainsKey (endTime)) {
			foreach (string key in m_dicBettingData[endTime].Keys) {
				string[] keys = key.Split ("_".ToCharArray());
				if (keys.Length == 1){
					countSingle ++;
				} else if (keys.Length == 2){
					countDouble ++;
				} else if (keys.Length == 3){
					countTrio ++;
				}
			}
		}
		List<int> rewards = new List<int> ();
		rewards.Add (countSingle);
		rewards.Add (countDouble);
		rewards.Add (countTrio);
		return rewards;
	}
	
	
	
	//### DAILY ###
	//서버에 내가 어떤 데일리 보상이 어떤것을 클릭해서 보상을 수령했는지 저장하는 데이터가 있는지?
	public void LoadDailyStateData(Action complete)
	{
		// Marks every uid the server reports as completed, creating entries for uids not seen
		// before, then calls complete.
		Action<JsonData> successXML = (data) =>
		{
			for (int i = 0; i < data["uids"].Count; i++) {
				int uid = (int)data["uids"][i];
				DailyData dailyData = GetDailyData(uid);
				dailyData.completed = true;
			}
			complete();
		};
		
		ServerProcess.instance.LoadDailyStateData(successXML);
	}
	
	//데일리 보상에 대한 정보를 서버에 보내고 어떤 보상이 있는지 확인하여 해당 보상들의 정보를 받고 그 보상을 수령했다고 업데이트 해준다
	public void SendDailyReward(int uid, Action complete)
	{
		// On success it adds the gold, overwrites cash and tickets with the server values, marks
		// the uid completed and syncs money. The caller's complete waits until the whole sync
		// chain has finished.
		Action successSyncMoney = () =>
		{
			complete ();
		};
		Action<JsonData> success = (data) =>
		{
			int addGold = (int)data["addGold"];
			SetMoney(addGold);
			mCash = (int)data["cash"];
			m_ticket = (int)data["ticket"];
			GetDailyData(uid).completed = true;
			SyncMoneyData(successSyncMoney);
			RootBase.GetRoot.Notify (NOTIFICATION_TYPE.RoulletMenuAni);
		};
		
		ServerProcess.instance.SendDailyReward(uid, success);
	}
	
	//데일리 관리 횟수는 UserData.m_dailyData[uid]에 저장되어 있는데(num = UserData.m_dailyData[uid].count;) <- DailyDescriptionTableData.uid) 데일리 보상
	public void LoadDailyCountData()
	{
		// Restores per-uid mission counts from the JSON object written by SaveDailyCountData. A
		// parse error is logged as a warning, and any entries already read stay applied.
		string jsonCount = EncryptedPlayerPrefs.GetString(LOCAL_DAILY_DATAS, string.Empty);
		if (!string.IsNullOrEmpty (jsonCount)) {
			try {
				JsonData data = JsonMapper.ToObject(jsonCount);
				foreach (string key in data.Keys) {
					DailyData dailyData = GetDailyData(int.Parse(key));
					//count 는 서버에 있는 TABLE
					dailyData.count = (int) data[key];
				}
			} catch (Exception) {
				Debug.LogWarning (LOCAL_DAILY_DATAS + "JsonMapper Error");
			}
		}
	}
	
	//각 데일리 보상에 대한 조건 횟수
	public void AddDailyMissionCount(int uid, int addCount = 1)
	{
		// Ignored outside LOBBY and GAME; otherwise the count is raised and saved at once.
		if (RootData.instance.m_currentScene == SceneType.LOBBY || 
					RootData.instance.m_currentScene == SceneType.GAME) {
			GetDailyData (uid).count += addCount;
			SaveDailyCountData ();
		}
	}
	
	//데일리에 대한 횟수 저장
	public void SaveDailyCountData()
	{
		if (RootData.instance.m_currentScene == SceneType.LOBBY || 
					RootData.instance.m_currentScene == SceneType.GAME) {
			// Only counts above zero are written, as a JSON object keyed by the uid string.
			JsonData data = new JsonData ();
			foreach (KeyValuePair<int, DailyData> pair in m_dailyData) {
				if (pair.Value.count > 0) {
					data [pair.Key.ToString ()] = pair.Value.count;
				}
			}
			EncryptedPlayerPrefs.SetString (LOCAL_DAILY_DATAS, JsonMapper.ToJson (data));
		}
	}
	
	public DailyData GetDailyData(int uid)
	{
		// Never returns null: an unknown uid gets a new entry with count 0, not completed, which
		// is added to the map.
		if (!m_dailyData.ContainsKey (uid)) {
			DailyData daily = new DailyData (uid, 0, false);
			m_dailyData.Add (uid, daily);
			return daily;
		}
		return m_dailyData [uid];
	}
	
	//Table에 등록되어 있는 데일리 보상(UID) 목록 5개를 불러옴
	public int GetDailyListCount()
	{
		// Counts the entries in m_dailyData, including any created lazily by GetDailyData lookups.
		return m_dailyData.Count;
	}
	
	//일일미션 보상탭에서 활성화 되어 있는 리스트만 불러옴
	public int GetDailyRewardStateListCount()
	{
		// Counts table rows that are active (active == 1), not yet completed, and whose stored
		// count has reached the row's count. Every row checked also gets an entry in m_dailyData.
		int num = 0;
		List<DailyTableData> lists =  MgrTable.GetList<DailyTableData> ();
		foreach (DailyTableData mdata in lists) {
			DailyData data = GetDailyData(mdata.uid);
			if (!data.completed && data.count >= mdata.count && mdata.active == 1){
				num ++;
			}
		}
		return num;
	}
	
	
	
	
	//### SocialGame ###
	
	//티켓 보내는 곳
	public void SendTicket(string targetFacebookId, Action complete)
	{
		// The server response is ignored; complete runs once the request succeeds.
		Action<JsonData> success = (data) =>
		{
			complete();
		};
		ServerProcess.instance.SendTicket(targetFacebookId, success);
	}

	//티켓 카운트 받기
	public void SendInvite(string targetFacebookId, Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// Takes the ticket count from the server's response rather than changing the local
			// count.
			m_ticket = (int)data["ticket"];
			complete();
		};
		ServerProcess.instance.SendInvite(targetFacebookId, success);
	}
	
	//### LEVEL UP ###
	
	//레벨 올라서 마다 보상
	public void SendLevelUp(int level, Action<int> complete)
	{
		// Passes the server's rewardGold to complete without changing mMoney here.
		Action<JsonData> success = (data) => {
			int rewardGold = (int) data["rewardGold"];
			complete(rewardGold);
		};
		
		ServerProcess.instance.SendLevelUp(level, success);
	}
	
	#region #### PURCHASE ####
	
	//구글 아이폰 웹지엘에 대한 각각의 상품 키값을 넘겨주어 구매를 하는 곳
	public void SendPurchasePackage (ProductPackageData productPackageData, Action complete, Action fail)
	{
		// The package uid string must be numeric, since int.Parse throws otherwise.
		int uid = int.Parse(productPackageData.uid);
		
		// Runs after the money sync; hint count is reset to 0 before the caller's completion.
		Action successSyncMoney = () => {
			raceHintCount = 0;
			complete();
		};
		
		Action<JsonData> success = (data) => {
			// Gold is optional in the response and goes through SetMoney, so it joins the sync
			// deltas, but only in LOBBY or GAME.
			if (data.Keys.Contains("addPoint"))
			{
				long gold = long.Parse((data["addPoint"]).ToString());
				SetMoney(gold);
			}
			m_ticket = (int)data["ticket"];
			mVipLevel = (int)data["vipLevel"];
			// VIP experience is kept at 1 or above.
			mVipExp = Mathf.Max (1, (int)data ["vipExp"]);
			SyncMoneyData(successSyncMoney);
			RootBase.GetRoot.Notify (NOTIFICATION_TYPE.RoulletMenuAni);
		};
		
		Action<string> successGoogleplayPurchase = (data) => {
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchasePackage successGoogleplayPurchase: " + data);
			}
			// The native Android result is split on a fixed delimiter, and elements 1 and 2 are
			// sent to the server, so the result must contain at least three parts.
			string[] split = data.Split(new string[] {"!@#$^^!@#$"}, System.StringSplitOptions.None);
			ServerProcess.instance.SendPurchasePackageGooglePlay(uid, split[1], split[2], success);
			// Plain PlayerPrefs counter of store purchases; RemoveAllLocalData wipes it along with
			// all other PlayerPrefs.
			int iapCount = PlayerPrefs.GetInt("iap");
			iapCount ++;
			PlayerPrefs.SetInt ("iap", iapCount);
		};
		
		Action<string> successIphonePurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchasePackage successIphonePurchase: " + data);
			}
			ServerProcess.instance.SendPurchasePackageIPhone(uid, data, success);
		};
		
		Action<string> successWebGLPurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchase successWebGLPurchase: " + data);
			}
			// The purchase token is read only for logging; the full result string is what goes to
			// the server.
			JsonData jsonData = JsonMapper.ToObject (data);
			string purchase_token = jsonData ["purchase_token"].ToString ();

			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## purchase_token : " + purchase_token);
			}
			ServerProcess.instance.SendPurchasePackageWebgl(uid, data, success);
		};
		
		// With billing ignored, or in the editor or Windows player, the store is skipped and the
		// editor endpoint is called. On platforms not listed here nothing is sent and neither
		// complete nor fail runs.
		if (GameDebug.IGNORE_BILLING)
		{
			ServerProcess.instance.SendPurchasePackageEditor(uid, success);
		}
		else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || 
		        Application.platform == RuntimePlatform.WindowsPlayer)
		{
			ServerProcess.instance.SendPurchasePackageEditor(uid, success);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			PurchaseAndroidInApp (productPackageData.googlePlayProduct, successGoogleplayPurchase, fail);
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			PurchaseIPhoneInApp (productPackageData.iphoneProduct, successIphonePurchase, fail);
		}
		else if(Application.platform == RuntimePlatform.WebGLPlayer)
		{
			PurchaseWebGLInApp (productPackageData.webglProduct, successWebGLPurchase, fail);
		}
	}
	
	//잔액 구매했을때
	public void SendPurchasePig (Action complete, Action fail)
	{
		// Only VIP level and experience are taken from the response; pig money itself is not reset
		// here.
		Action<JsonData> success = (data) =>
		{
			mVipLevel = (int)data["vipLevel"];
			mVipExp = Mathf.Max (1, (int)data ["vipExp"]);
			complete();
		};
		
		Action<string> successGoogleplayPurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchase successGoogleplayPurchase: " + data);
			}
			// Same delimiter split as the package flow; elements 1 and 2 go to the server.
			string[] split = data.Split(new string[] {"!@#$^^!@#$"}, System.StringSplitOptions.None);
			
			ServerProcess.instance.SendPurchasePIGGooglePlay(split[1], split[2], success);
			
			int iapCount = PlayerPrefs.GetInt("iap");
			iapCount ++;
			PlayerPrefs.SetInt ("iap", iapCount);
		};
		
		
		Action<string> successIphonePurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchase successIphonePurchase: " + data);
			}
			ServerProcess.instance.SendPurchasePIGIPhone(data, success);
		};
		
		Action<string> successWebGLPurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchase successWebGLPurchase: " + data);
			}
			JsonData jsonData = JsonMapper.ToObject (data);
			string purchase_token = jsonData ["purchase_token"].ToString ();
			
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## purchase_token : " + purchase_token);
			}
			ServerProcess.instance.SendPurchasePIGWebgl(data, success);
		};
		// Uses the fixed product id "product_pig" on every store platform.
		Action successBuy = () => {
			if (GameDebug.IGNORE_BILLING)
			{
				ServerProcess.instance.SendPurchasePIGIEditor(success);
			}
			else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || 
			        Application.platform == RuntimePlatform.WindowsPlayer)
			{
				ServerProcess.instance.SendPurchasePIGIEditor(success);
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				PurchaseAndroidInApp ("product_pig", successGoogleplayPurchase, fail);
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				PurchaseIPhoneInApp ("product_pig", successIphonePurchase, fail);
			}
			else if(Application.platform == RuntimePlatform.WebGLPlayer)
			{
				PurchaseWebGLInApp ("product_pig", successWebGLPurchase, fail);
			}
		};

		// Unsent gains, including the current pig money, are synced before the purchase starts, so
		// the server sees up-to-date totals.
		SyncMoneyData (successBuy);
	}
	
	//캐쉬 상품 구매하는곳
	public void SendPurchase(ShopTableData shopTableData, Action complete, Action fail)
	{
		if (GameDebug.BILLING_LOG) {
			Debug.Log("########## SendPurchase");
		}
		// Cash bought this way is not applied from the response; only VIP level and experience
		// change here.
		Action<JsonData> success = (data) =>
		{
			mVipLevel = (int)data["vipLevel"];
			mVipExp = Mathf.Max (1, (int)data ["vipExp"]);
			complete();
		};
		
		Action<string> successGoogleplayPurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchase successGoogleplayPurchase: " + data);
			}
			// Same delimiter split as the other Android purchase flows.
			string[] split = data.Split(new string[] {"!@#$^^!@#$"}, System.StringSplitOptions.None);

			ServerProcess.instance.SendPurchaseCashGooglePlay(shopTableData.uid, split[1], split[2], success);
			
			int iapCount = PlayerPrefs.GetInt("iap");
			iapCount ++;
			PlayerPrefs.SetInt ("iap", iapCount);
		};
		
		
		Action<string> successIphonePurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchase successIphonePurchase: " + data);
			}
			ServerProcess.instance.SendPurchaseCashIPhone(shopTableData.uid, data, success);
		};
		
		Action<string> successWebGLPurchase = (data) =>
		{
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## SendPurchase successWebGLPurchase: " + data);
			}
			JsonData jsonData = JsonMapper.ToObject (data);
			string purchase_token = jsonData ["purchase_token"].ToString ();
			
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## purchase_token : " + purchase_token);
			}
			ServerProcess.instance.SendPurchaseCashWebgl(shopTableData.uid, data, success);
		};
		Action successBuy = () => {
			if (GameDebug.IGNORE_BILLING)
			{
				ServerProcess.instance.SendPurchaseCashIEditor(shopTableData.uid, success);
			}
			else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || 
			        Application.platform == RuntimePlatform.WindowsPlayer)
			{
				ServerProcess.instance.SendPurchaseCashIEditor(shopTableData.uid, success);
			}
			else if(Application.platform == RuntimePlatform.Android)
			{
				PurchaseAndroidInApp (shopTableData.googlePlayProduct, successGoogleplayPurchase, fail);
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				PurchaseIPhoneInApp (shopTableData.iphoneProduct, successIphonePurchase, fail);
			}
			else if(Application.platform == RuntimePlatform.WebGLPlayer)
			{
				PurchaseWebGLInApp (shopTableData.webglProduct, successWebGLPurchase, fail);
			}
		};
		// As with the pig purchase, the money sync runs first and the store purchase starts only
		// from its callback.
		SyncMoneyData(successBuy);
	}
	
	//안드로이드 구글에서 발급해주는 로필다에 저장해준다
	public void PurchaseAndroidInApp(string sku, Action<string> complete, Action fail)
	{
		// Wraps the caller's parameterless fail in the string error callback the native purchase
		// expects, logging the error first.
		Action<string> errorPurchase = (error) => {
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## PurchaseAndroidInApp errorPurchase: " + error);
			}
			fail();
		};
		
		if (GameDebug.BILLING_LOG) {
			Debug.Log ("########## PurchaseAndroidInApp Start: " + sku);
		}
		NativeManager.Instance.Purchase (sku, complete, errorPurchase);
	}
	//아이폰 구매 log
	public void PurchaseIPhoneInApp(string sku, Action<string> complete, Action fail)
	{
		// Same wrapping as the Android variant; both go through NativeManager.Instance.Purchase
		// with the given product id.
		Action<string> errorPurchase = (error) => {
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## PurchaseIPhoneInApp errorPurchase: " + error);
			}
			fail();
		};


		if (GameDebug.BILLING_LOG) {
			Debug.Log ("########## PurchaseAndroidInAPP Start: " + sku);
		}
		NativeManager.Instance.Purchase (sku, complete, errorPurchase);
	}
	//webleafl log
	public void PurchaseWebGLInApp(string sku, Action<string> complete, Action fail)
	{
		// Same pattern for WebGL; the native layer decides how the purchase is shown.
		Action<string> errorPurchase = (error) => {
			if (GameDebug.BILLING_LOG) {
				Debug.Log("########## PurchaseWebGLInApp errorPurchase: " + error);
			}
			fail();
		};
		
		if (GameDebug.BILLING_LOG) {
			Debug.Log ("########## PurchaseWebGLInApp Start:!!! " + sku);
		}
		NativeManager.Instance.Purchase (sku, complete, errorPurchase);
	}
	
	//구매를 했을때 정보를 서버에 보내 업데이트
	public void SyncMoneyData(Action complete, bool essential = false)
	{
		// Pending race rewards are applied first so their money lands in SyncAddMoney before the
		// snapshot. Reading the rank score may reset it when the rank period has ended.
		ApplyRaceReward ();
		long pigMoney = instance.getPigMoney ();
		long rankScore = instance.getRankScore ();
		
		// Sends when forced, when money changed in either direction, when experience was gained,
		// or when the rank score rose since the last sync. Otherwise it just completes.
		if (essential || SyncAddMoney != 0 || SyncAddExp > 0 || rankScore > prevSyncRankScore)
		{
			// The values are captured before the request so the success handler subtracts exactly
			// what was sent.
			long sendSyncMony = SyncMoney;
			long sendSyncAddMoney = SyncAddMoney;
			float sendSyncAddExp = SyncAddExp;
			
			// Subtracting the sent amount keeps gains made while the request was in flight. For
			// example, if 500 was sent and 200 more was earned meanwhile, SyncAddMoney ends at
			// 200. The caller's complete runs only at the end of the game-log and play-info chain.
			Action<JsonData> success = (data) =>
			{
				SyncGameLog (complete);
				SyncAddMoney += (sendSyncAddMoney * -1);
				SyncAddExp += (sendSyncAddExp * -1);
				prevSyncRankScore = rankScore;
			};
			ServerProcess.instance.SyncMoneyData(sendSyncAddMoney, sendSyncMony, sendSyncAddExp, pigMoney, rankScore, classIndex, success);
		} else if (complete != null){
			complete();
		}
	}
	
	//새 메일의 갯수를 파악한다
	public void SyncNewMailCount(Action complete = null)
	{
		// Only a positive count overwrites newMailCount, so a server count of 0 leaves the stored
		// value as it is.
		Action<JsonData> success = (data) =>
		{
			int num = (int)data["new"];
			if (num > 0)
				newMailCount = num;
			
			RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.UpdateMenuInfo);
			if (complete != null)
				complete ();
		};
		// Outside LOBBY and GAME no request is sent, so complete never runs.
		if (RootData.instance.m_currentScene == SceneType.LOBBY || 
		    RootData.instance.m_currentScene == SceneType.GAME)
			ServerProcess.instance.SyncNewMailCount (success);
	}
	
	//게임 결과에 대한 정보를 서버에 싱크
	public void SyncGameLog(Action complete)
	{
		// The local game log is deleted only after the server accepts it, and then the play-info
		// step runs; 0 marks a normal log here and 1 the tutorial log below.
		Action<JsonData> success = (data) =>
		{
			GameLogManager.instance.deleteGameLog ();
			SyncPlayInfo(complete);
		};
		ServerProcess.instance.SendGameLog(GameLogManager.instance.data, success, 0);
	}
	
	public void SyncPlayInfo(Action complete)
	{
		// For each field the server returns, the local play log keeps the larger of its own value
		// and the server's. For example, local horse_win 4 and server 6 leaves 6, while local 8
		// and server 6 keeps 8.
		Action<JsonData> success = (data) =>
		{
			PlayLogManager.instance.deletePlayLog ();
			if (data.Count > 0){
				if (data.Keys.Contains("horse_win") && PlayLogManager.instance.data.horse_win < long.Parse((data["horse_win"]).ToString())){
					PlayLogManager.instance.data.horse_win = long.Parse((data["horse_win"]).ToString());
				}
				if (data.Keys.Contains("horse_fail") && PlayLogManager.instance.data.horse_fail < long.Parse((data["horse_fail"]).ToString())){
					PlayLogManager.instance.data.horse_fail = long.Parse((data["horse_fail"]).ToString());
				}
				
				if (data.Keys.Contains("horse_single_win") && PlayLogManager.instance.data.horse_single_win < long.Parse((data["horse_single_win"]).ToString())){
					PlayLogManager.instance.data.horse_single_win = long.Parse((data["horse_single_win"]).ToString());
				}
				if (data.Keys.Contains("horse_single") && PlayLogManager.instance.data.horse_single < long.Parse((data["horse_single"]).ToString())){
					PlayLogManager.instance.data.horse_single = long.Parse((data["horse_single"]).ToString());
				}
				if (data.Keys.Contains("horse_double") && PlayLogManager.instance.data.horse_double < long.Parse((data["horse_double"]).ToString())){
					PlayLogManager.instance.data.horse_double = long.Parse((data["horse_double"]).ToString());
				}
				if (data.Keys.Contains("horse_trio") && PlayLogManager.instance.data.horse_trio < long.Parse((data["horse_trio"]).ToString())){
					PlayLogManager.instance.data.horse_trio = long.Parse((data["horse_trio"]).ToString());
				}
				
				if (data.Keys.Contains("horse_single_max_bet") && PlayLogManager.instance.data.horse_single_max_bet < double.Parse((data["horse_single_max_bet"]).ToString())){
					PlayLogManager.instance.data.horse_single_max_bet = double.Parse((data["horse_single_max_bet"]).ToString());
				}
				if (data.Keys.Contains("horse_double_max_bet") && PlayLogManager.instance.data.horse_double_max_bet < double.Parse((data["horse_double_max_bet"]).ToString())){
					PlayLogManager.instance.data.horse_double_max_bet = double.Parse((data["horse_double_max_bet"]).ToString());
				}
				if (data.Keys.Contains("horse_trio_max_bet") && PlayLogManager.instance.data.horse_trio_max_bet < double.Parse((data["horse_trio_max_bet"]).ToString())){
					PlayLogManager.instance.data.horse_trio_max_bet = double.Parse((data["horse_trio_max_bet"]).ToString());
				}
				
				if (data.Keys.Contains("horse_max_bet") && PlayLogManager.instance.data.horse_max_bet < double.Parse((data["horse_max_bet"]).ToString())){
					PlayLogManager.instance.data.horse_max_bet = double.Parse((data["horse_max_bet"]).ToString());
				}
			}
			if (complete != null){
				complete();
			}
		};
		ServerProcess.instance.SendPlayInfo(PlayLogManager.instance.data, success);
	}
	
	public void SyncGameLogToutorial(Action complete)
	{
		// Tutorial variant: sends with flag 1 and skips the play-info step.
		Action<JsonData> success = (data) =>
		{
			GameLogManager.instance.deleteGameLog ();
			if (complete != null){
				complete();
			}
		};
		ServerProcess.instance.SendGameLog(GameLogManager.instance.data, success, 1);
	}
	
	
	
	
	
	
	//### MAIL ###
	
	public void LoadAllMailData(Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// The list is rebuilt from the server's full set.
			m_listMailData.Clear();
			if (data != null)
			{
				for(int i=0; i<data.Count; i++)
				{
					try
					{
						JsonData jsonData = data[i];
						MailData mailData = new MailData();
						mailData.SetJson(jsonData);
						// Any unread mail sets the count to -1.
						if (mailData.read == 0)
							newMailCount = -1;
						m_listMailData.Add(mailData);
					}
					catch(System.Exception)
					{
					}
				}
			}
			complete();
		};
		ServerProcess.instance.LoadAllMailData(success);
	}
	
	public void LoadNewMailData(Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// Appends to the existing list without a per-entry guard, then zeroes the new-mail
			// count.
			if (data != null)
			{
				for(int i=0; i<data.Count; i++)
				{
					JsonData jsonData = data[i];
					MailData mailData = new MailData();
					mailData.SetJson(jsonData);
					m_listMailData.Add(mailData);
				}
			}
			newMailCount = 0;
			complete();
		};
		ServerProcess.instance.LoadNewMailData(success);
	}
	
	public void SendAcceptMail(long mailIndex, Action complete)
	{
		Action successSyncMoney = () => {
			complete ();
		};

		Action<JsonData> success = (data) =>
		{
			// If more than one mail matches the index, the last match is removed; if none matches,
			// the list is left unchanged.
			MailData removeMail = null;
			foreach (MailData data1 in m_listMailData) {
				if (data1.idx == mailIndex){
					removeMail = data1;
				}
			}
			m_listMailData.Remove (removeMail);
			// Gold goes through SetMoney, and cash and tickets are replaced with server values
			// before the money sync; the caller's completion runs after the sync.
			int addGold = (int)data["addGold"];
			SetMoney(addGold);
			mCash = (int)data["cash"];
			m_ticket = (int)data["ticket"];
			SyncMoneyData(successSyncMoney);
			RootBase.GetRoot.Notify (NOTIFICATION_TYPE.RoulletMenuAni);
		};
		ServerProcess.instance.SendAcceptMail (mailIndex, success);
	}

	#endregion
	#region ### FACEBOOK ###
	public void StartLoginFacebook(Action complete, Action error)
	{
		if (GameDebug.LOG) {
			Debug.Log ("#FACEBOOK UserData StartLoginFacebook");
		}
		// The error action is stored because FacebookInitFinished and the login callback read it
		// from the field, not from a parameter.
		m_delErrorFacebook = error;
		if (!FB.IsInitialized)
		{
			if (GameDebug.LOG) {
				Debug.Log ("#FACEBOOK UserData StartLoginFacebook Initialized error");
			}
			// The completion is stored because FB.Init's callback takes no arguments;
			// FacebookInitFinished picks it up from here.
			m_delLoginFacebook = complete;
			FB.Init(FacebookInitFinished);
		} else {
			LoginFacebook(complete, error);
		}
	}
	
	void FacebookInitFinished()
	{
		if (GameDebug.LOG) {
			Debug.Log ("#FACEBOOK UserData FacebookInitFinished");
		}
		// After init, login continues with the stored completion and error actions.
		m_isFacebookInitialized = false;
		LoginFacebook(m_delLoginFacebook, m_delErrorFacebook);
	}
	private void LoginFacebook(Action complete, Action error)
	{
		if (GameDebug.LOG) {
			Debug.Log ("#FACEBOOK UserData LoginFacebook");
		}
		if (!FB.IsLoggedIn)
		{
			if (GameDebug.LOG) {
				Debug.Log ("#FACEBOOK Login False");
			}
			// Requests profile, email and friends read permissions before any data load.
			var perms = new List<string>(){"public_profile", "email", "user_friends"};
			FB.LogInWithReadPermissions(perms, (result) => {
				// A failed or cancelled login calls the stored error action and stops the chain.
				if(!FB.IsLoggedIn || !string.IsNullOrEmpty (result.Error))
				{
					m_delErrorFacebook();
					Debug.LogWarning("Facebook Login Failed");
					return;
				}
				LoadFacebookData(complete, error);
			});
		}
		else
		{
			LoadFacebookData(complete, error);
		}
	}
	
	public void LoadFacebookData(Action complete, Action error)
	{
		if (GameDebug.LOG) {
			Debug.Log ("#FACEBOOK UserData LoadFacebookData");
		}
		// Stores both actions for the later callbacks, then starts the chain: friends, then the
		// player's own profile, then LoadFacebookDataFinished.
		m_delErrorFacebook = error;
		m_delLoadFacebook = complete;
		LoadFriendData();
	}
	
	private void LoadFriendData()
	{
		// A single Graph API request returns up to 100 friends and up to 100 invitable friends,
		// each with name, id and a 32×32 picture.
		FB.API("/me?fields=id,name,friends.limit(100).fields(name,id,picture.width(32).height(32)),invitable_friends.limit(100).fields(name,id,picture.width(32).height(32))", HttpMethod.GET, CallbackFriendData);
	}
	
	void CallbackFriendData(IGraphResult result)
	{
		// Any Graph error calls the stored error action and ends the chain.
		if (!string.IsNullOrEmpty (result.Error)) {
			m_delErrorFacebook();
			Debug.Log ("#FACEBOOK CallbackFriendData error: " + result.Error);
			return;
		}

		if (GameDebug.LOG) {
			Debug.Log ("#FACEBOOK UserData CallbackFriendData " + result.RawResult);
		}
		JsonData json = JsonMapper.ToObject(result.RawResult);
		m_listFriendDatas.Clear();
		m_listInviteDatas.Clear();
		// A missing section yields an empty list rather than null, so callers can iterate either
		// list safely.
		if(json.Keys.Contains("friends"))
		{
			m_listFriendDatas = JsonMapper.ToObject<List<FacebookUserData>> (json["friends"]["data"].ToJson());
		}
		else
		{
			m_listFriendDatas = new List<FacebookUserData>();
		}

		if(json.Keys.Contains("invitable_friends"))
		{
			m_listInviteDatas = JsonMapper.ToObject<List<FacebookUserData>> (json["invitable_friends"]["data"].ToJson());
		}
		else
		{
			m_listInviteDatas = new List<FacebookUserData>();
		}
		LoadMyData();
	}
	
	private void LoadMyData()
	{
		// Fetches the player's own profile, of which only the name is used.
		FB.API("/me?fields=id,name,picture,locale,link", HttpMethod.GET, CallbackMyData);
	}
	
	void CallbackMyData(IGraphResult result)
	{
		if (!string.IsNullOrEmpty (result.Error)) {
			m_delErrorFacebook();
			Debug.Log ("#FACEBOOK CallbackMyData error: " + result.Error);
			return;
		}

		if (GameDebug.LOG) {
			Debug.Log ("#FACEBOOK UserData CallbackMyData " + result.RawResult);
		}
		
		JsonData json = JsonMapper.ToObject (result.RawResult);
		// The Facebook display name replaces the current nickname.
		mNickname = (string)json["name"];
		LoadFacebookDataFinished();
	}
	
	void LoadFacebookDataFinished()
	{
		if (GameDebug.LOG) {
			Debug.Log ("#FACEBOOK UserData LoadFacebookDataFinished");
		}
		// The stored completion runs at most once per load, then both stored completions are
		// cleared. When it is already null an error is logged instead.
		if(m_delLoadFacebook != null)
		{
			m_delLoadFacebook();
			m_delLoadFacebook = null;
			m_delLoginFacebook = null;
			return;
		}
		else
		{
			if (GameDebug.LOG) {
				Debug.Log ("#FACEBOOK UserData LoadFacebookDataFinished delegate null Error");
			}
			Debug.LogError("delegate is null!!!");
		}
	}
	#endregion
	
	//### SERVER ###
	public void LoadUserKey(Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// Stores the key the server returns before completing.
			mUserKey = (string)data["key"];
			complete();
		};
		ServerProcess.instance.LoadUserKey(success);
	}
	
	public void SendJoin(Action complete)
	{
		if (GameDebug.LOG) {
			Debug.Log ("#RootEntry JoinProcess call SendJoin");
		}
		Action<JsonData> success = (data) =>
		{
			// A fresh account wipes all local storage first, then takes its values from the server
			// response.
			RemoveAllLocalData();
			SetUserData(data);
			complete();
		};
		ServerProcess.instance.SendJoin(success);
	}
	
	public void SendLogin(Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// When the server flags a daily reset, stored daily counts and invite times are
			// dropped. Bets whose races ended before the server time are always pruned before the
			// user data is applied.
			if ((int)data["resetDayQuest"] == 1) {
				EncryptedPlayerPrefs.DeleteKey(LOCAL_DAILY_DATAS);
				m_dailyData.Clear();
				
				EncryptedPlayerPrefs.DeleteKey(LOCAL_INVITE_TIME);
				m_dicInviteTime.Clear();
			}
			RemoveBettingData(RootData.instance.ServerTime);
			SetUserData(data);
			complete();
		};
		ServerProcess.instance.SendLogin(success);
	}
	
	//기기의 아이디를 분석해 저장된 유저인지 파악하여 아이디를 돌려준다
	public void SendCheckDeviceId(string deviceId, Action complete)
	{
		// The guest id is stored only when the server returns a non-empty gt_id; the completion
		// runs either way.
		Action<JsonData> success = (data) =>
		{
			//유저 아이디 값이 BSON 형식으로 저장되어 있는지 파악한다 BSON 형식으로 들어 있다면 유저 아이디를 갖고 있는것으로 파악한다
			if(data.Keys.Contains("gt_id"))
			{
				string gtId = (string)data["gt_id"];
				if(!string.IsNullOrEmpty(gtId))
				{
					//여기서 말하는 유저아이디는 Wallet ID
					GuestId = gtId;
				}
			}
			//유저가 초기 접속하여 유저 아이디에 대한 정보가 없다는 의미로 다른 작업을 거치지 않고 끝을 맺는다
			complete();
		};
		ServerProcess.instance.SendCheckDeviceId(deviceId, success);
	}
	
	public void SendLinkFacebook(Action<bool> complete)
	{
		// Sends the stored guest id together with the current Facebook user id and locale.
		string wallet_id = EncryptedPlayerPrefs.GetString(LOCAL_GUEST_ID, string.Empty);
		
		Action<JsonData> success = (data) => {
			FacebookId = AccessToken.CurrentAccessToken.UserId;

			// When the link is not the first for this Facebook account, local race, bet, daily and
			// sync data are cleared so the server's data replaces them.
			bool isFirst = (int)data["isFirst"] == 1;
			if(!isFirst)
			{
				RemoveEncryptLocalData();
				RemoveEncryptSyncData();
			}
			SetUserData(data);
			complete(isFirst);
		};
		ServerProcess.instance.SendLinkFacebook (wallet_id, AccessToken.CurrentAccessToken.UserId, mLocale, success);
	}
	
	public void SendAddFriends(Action complete)
	{
		// Only Facebook ids not already reported are sent; with none new, complete runs without a
		// request.
		List<string> newFriends = new List<string>();
		foreach (FacebookUserData data in m_listFriendDatas)
		{
			if (!m_listFriendUid.Contains(data.id))
			{
				newFriends.Add(data.id);
			}
		}
		Action<JsonData> success = (data1) =>
		{
			// Ids are recorded as reported only after the server accepts them, so a failed request
			// resends them next time.
			m_listFriendUid.AddRange(newFriends);
			EncryptedPlayerPrefs.SetString(LOCAL_FRIENDS_UID, JsonMapper.ToJson(m_listFriendUid));
			complete();
		};
		
		if (newFriends.Count > 0) {
			ServerProcess.instance.SendAddFriends(newFriends, success);
		} else {
			complete ();
		}
	}
	
	//서버에서 유저의 정보에 관하여 데이터를 받아 골드,캐시,티켓,리필횟수,힌트갯수,경험치,레벨에 대하여 
	//정보를 업데이트 후 타이틀 화면으로 넘어가게 해준다
	private void SetUserData(JsonData data)
	{
		// Going through ToString lets long.Parse accept the point value whether LitJson holds it
		// as int or long. Point, cash, ticket, rechargeCount and raceHintCount are read
		// unconditionally; the remaining fields are applied only when present.
		mMoney = long.Parse(((object)data["point"]).ToString());
		mCash = (int)data["cash"];
		m_ticket = (int)data["ticket"];
		refillCount = (int)data ["rechargeCount"];
		raceHintCount = (int)data ["raceHintCount"];

		if (data.Keys.Contains("exp"))
			mExp = double.Parse(((object)data["exp"]).ToString());
		
		if(data.Keys.Contains("gt_id"))
		{
			GuestId = (string)data["gt_id"];
		}
		if (data.Keys.Contains("vipLevel"))
		{
			// VIP level from the server is kept at 1 or above.
			mVipLevel = Mathf.Max (1, (int)data ["vipLevel"]);
		}
		if (data.Keys.Contains ("vipExp")) {
			mVipExp = (int)data["vipExp"];
		}
		if (data.Keys.Contains("roomClass")) {
			int roomClass = (int)data["roomClass"];
			// The server's room class can only raise classIndex. For example, stored 2 and server
			// 1 leaves 2, while server 3 sets it to 3.
			if (roomClass > classIndex) {
				classIndex = (int)data ["roomClass"];
			}
		}
	}
	
	
	//캐쉬 가차 : 캐쉬를 블럭으로 어떻게 사용할것인지 사용예시를 방금 확인했다. Cash =  블럭 
	public void CashGacha(Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// Cash is replaced with the server value, then complete runs before the menu
			// notification.
			mCash = (int)data["cash"];
			if (complete != null)
				complete();
			RootBase.GetRoot.Notify (NOTIFICATION_TYPE.RoulletMenuAni);
		};
		ServerProcess.instance.CashGacha(success);
	}
	
	public void TicketGacha(int useCount, Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// The ticket count is replaced with the server value after the given number is used.
			m_ticket = (int)data["ticket"];
			if (complete != null)
				complete();
			RootBase.GetRoot.Notify (NOTIFICATION_TYPE.RoulletMenuAni);
		};
		ServerProcess.instance.TicketGacha(useCount, success);
	}
	
	
	//광고를 끝까지 시청하고 돌아왔을 때 호출
	public void GetRewardTicket(Action complete, int count = 1)
	{
		// The count is passed to the server, and the ticket total comes back from the response.
		Action<JsonData> success = (data) =>
		{
			//받은 티켓 갯수만큼 갯수가 UP
			m_ticket = (int)data["ticket"];
			if (complete != null)
				complete();
			RootData.instance.m_RootView.Notify (NOTIFICATION_TYPE.RoulletMenuAni);
		};
		ServerProcess.instance.GetRewardTicket(success, count);
	}
	
	public void LoadAttendanceData(Action<int, int, int, int> complete)
	{
		Action<JsonData> success = (data) =>
		{
			// Reads index and time for the 7-day and 28-day attendance objects and passes them to
			// complete without storing them in the attendance fields.
			int weekIndex = (int)data["attendance7"]["idx"];
			int weekTime = (int)data["attendance7"]["time"];
			
			int monthIndex = (int)data["attendance28"]["idx"];
			int monthTime = (int)data["attendance28"]["time"];
			
			complete(weekIndex, weekTime, monthIndex, monthTime);
		};
		
		ServerProcess.instance.LoadAttendanceData(success);
	}
	
	public void SendAttendanceData(bool isAttendWeek, int weekIndex, int weekTime, bool isAttendMonth, int monthIndex, int monthTime, Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// The response is ignored; complete runs on success.
			complete();
		};
		ServerProcess.instance.SendAttendanceData(isAttendWeek, weekIndex, weekTime, isAttendMonth, monthIndex, monthTime, success);
	}
	
	//클릭했을 때 숫자 50,20,10에 따라서 숨풍기 버튼과 숨풍기가 있는 창이 열린다 (refillPopup)
	public void SendUpdateRefillCount(Action complete)
	{
		// Money is synced first; only then is the refill count updated by 1 on the server, and the
		// returned count is stored before completing.
		Action<JsonData> successRefillCount = (data) => {
			UserData.instance.refillCount = (int)data["rechargeCount"];
			complete();
		};
		Action successSyncMoney = () => {
			ServerProcess.instance.sendUpdateRefillCount(1, successRefillCount);
		};

		SyncMoneyData(successSyncMoney);
	}
	
	public void SendUpdateHintCount(Action<bool> complete)
	{
		// Stores the server's hint count and reports true to the optional completion.
		Action<JsonData> success = (data) => {
			UserData.instance.raceHintCount = (int)data["raceHintCount"];
			if (complete != null)
				complete(true);
		};

		ServerProcess.instance.sendUpdateHintCount (success);
	}
	
	public void GetCanRewardTime(Action complete)
	{
		Action<JsonData> success = (data) => {
			// A local notification is scheduled only when the normal reward wait is above 10; both
			// wait times are stored either way.
			int normalTimeRecharge = (int)data["normalTimeRecharge"];
			if (normalTimeRecharge > 10){
				NativeManager.Instance.SetLocalNotification(StringTable.LOCAL_NOTIFICATION_MESSAGE, normalTimeRecharge);
			}
			instance.coinRewardTime = (int)data["normalTimeRecharge"];
			instance.megaRewardTime = (int)data["megaTimeRecharge"];
			if (complete != null)
				complete();
		};
		
		ServerProcess.instance.getCanReciveTime (success);
	}
	
	public void SendReciveCoinReward(Action<double> complete)
	{
		Action<JsonData> success = (data) => {
			// Stores the new wait time, schedules a notification when it is above 10, and passes
			// the current server time to complete.
			instance.coinRewardTime = (int)data["normalTimeRecharge"] ;
			if (instance.coinRewardTime > 10){
				NativeManager.Instance.SetLocalNotification(StringTable.LOCAL_NOTIFICATION_MESSAGE, instance.coinRewardTime);
			}
			if (complete != null)
			complete(RootData.instance.ServerTime);
		};
		
		ServerProcess.instance.sendReciveCoinReward(success);
	}
	
	public void SendReciveMegaReward(Action complete)
	{
		Action<JsonData> success = (data) =>
		{
			// Stores the new mega reward wait time from the response.
			instance.megaRewardTime = (int)data["megaTimeRecharge"];
		};
		
		ServerProcess.instance.sendReciveMegaReward (success);
	}
}
