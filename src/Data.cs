/*
 * Plain data holders for server replies, table rows and local state: alerts, missions, shop
 * packages, notices, horse race data with dividends and simulator timings, bets, mail, ranks, and
 * rows for class limits, levels, VIP, slot, shop, daily tasks, roulettes and rewards. Most classes
 * only carry public fields, some with a constructor. The methods that work on their input are
 * MailData.SetJson, which reads a LitJson object field by field, FacebookUserData.GetProfile, and
 * the OnData methods, which turn '|' or '/' packed strings or separate columns into arrays. OnData
 * has to run after the raw fields are filled, since the array fields stay null until it does.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class AlertData {
	public ALERT_TYPE type;
	public string text;
	public string text2;
	public bool twoButton;

	public AlertData(ALERT_TYPE _type, string _text, string _text2, bool _twoButton) {
		type = _type;
		text = _text;
		text2 = _text2;
		twoButton = _twoButton;
	}
}

public class MissionData {
	public int level = 0;
	public int count = 0;
	public int clearCount = 0;
}

/// <summary>
/// Prices, rates, counts and times are kept as strings, so they must be parsed before any
/// arithmetic; only saleEndTime is numeric.
/// </summary>
public class ProductPackageData {
	public string uid;
	public string saleTicket;
	public string saleCoin;
	public string vipPoint;
	public string originPrice;
	public string price;
	public string googlePlayProduct;
	public string iphoneProduct;
	public string webglProduct;
	public string imageUrl;
	public string saleRate;
	public string saleTime;
	public string saleType;
	public string viewRate;
	public double saleEndTime;
}

public class NoticeData {
	public string startDate;
	public string endDate;
	public string imageUrl;
	public string url;
	/// <summary>
	/// No member of this class sets it, so it stays null until other code assigns a texture.
	/// </summary>
	public Texture2D texture;
}

public class EventData {
	public object[] horse;
	public object[] bacaara;
	public object[] slot;
}

public class RaceDummyData {
	/// <summary>
	/// Starts null, unlike RaceData.raceInfo, which starts as an empty list; readers must check it
	/// before use.
	/// </summary>
	public List<RaceData> data = null;
	public double serverTime;
}

public class UserDummyData {
	public int ticketChargeTime;
	public string gt_id;
	public int cash;
	public int point;
	public int ticket;
	public int exp;
}

public class RankDummyData {
	public string fb_id;
	public string fb_name;
	public long point;
	public int userClass;
	public int isBet;
}

public class TutorialRaceData {
	public List<RaceData> data;
}

public class RaceData {
	public int idx;
	public string place;
	public string roadState;
	public string weather;
	public int temperature;
	public int wind;
	public int horseEntryCount;
	public int distance;
	public string rank;
	public List<SimulatorRecodedData> recoded;
	public ResultData result;
	public double endDate;
	public bool isTutorial;
	public bool isHint;

	/// <summary>
	/// Both start as new objects, so they are non-null even before data is filled in, though the
	/// dictionaries inside Dividend still start null.
	/// </summary>
	public Dividend dividend = new Dividend();
	public List<RaceInfo> raceInfo = new List<RaceInfo>();
}

public class Dividend {
	/// <summary>
	/// Each level of nesting adds one string key: single_ takes one, double_ two and triple_ three,
	/// so a triple lookup reads triple_[a][b][c]. Without the underscore, double would be a C#
	/// keyword.
	/// </summary>
	public Dictionary<string, double> single_;
	public Dictionary<string, Dictionary<string, double>> double_;
	public Dictionary<string, Dictionary<string, Dictionary<string, double>>> triple_;
}

public class RaceInfo {
	public List<RaceInfoCommonData> common;
}

public class RaceInfoCommonData {
	public int hno;
	public string hname;
	public string p_r;
	public int r_i;
	public int m_l;
	public int r_e;
	public int r_h;
	public int r_w;
	public int r_j;
	public int c_d;
	public int s_c;
	public int s_g;
	public double s1f;
	public double g3f;
	public int rq;
	public string h_k;
	public string sx;
	public string rm;
	public List<int> r3r;
}

public class ResultData {
	/// <summary>
	/// Here single_, double_ and triple_ each hold one number, unlike the nested dictionaries of
	/// the same names in Dividend.
	/// </summary>
	public int[] ranks;
	public double single_;
	public double double_;
	public double triple_;
}

/// <summary>
/// All timings start at 0.0; cHorseDataCompare orders these entries by SPT, smallest first.
/// </summary>
public class SimulatorRecodedData {
	public int hno = 0;
	public double S1T = 0.0;
	public double S2T = 0.0;
	public double S3T = 0.0;
	public double S4T = 0.0;
	public double S5T = 0.0;
	public double S6T = 0.0;
	public double S7T = 0.0;
	public double S8T = 0.0;
	public double S9T = 0.0;
	public double G1T = 0.0;
	public double SPT = 0.0;
	public double rec_t = 0.0;
}

public class SimulatorData {
	public int idx;
	public double endDate;
	public List<SimulatorRecodedData> recoded;
	public int distance;
	public int horseEntryCount;
}

public class BettingData {
	public int raceIndex;
	public double endDate;
	public int type;
	public List<List<int>> number;
	public long money;
	public string betRate;
}

public class MailData {
	public int type;
	public string message;
	public int reward;
	public int count;
	public int read;
	public double endDate;
	public double initTime;
	public string from;
	public long idx;

	/// <summary>
	/// Fills the fields from a LitJson object. idx is optional and may arrive as a string, int or
	/// long; a missing key or any other kind leaves idx unchanged. Every other key is read without
	/// a presence check.
	/// </summary>
	public void SetJson(JsonData data) {
		if (data.Keys.Contains("idx")) {
			if (data["idx"].IsString) {
				// long.Parse throws on text that is not a whole number, e.g. "12a".
				idx = long.Parse((string)data["idx"]);
			}
			else if (data["idx"].IsInt) {
				idx = (int)data["idx"];
			}
			else if (data["idx"].IsLong) {
				idx = (long)data["idx"];
			}
		}
		type = (int)data["type"];
		message = (string)data["message"];
		// Text rewards map to codes: "cash" gives 0, "point" 1, "ticket" 2; any other text leaves
		// reward at its previous value, which is 0 on a new object.
		if (data["reward"].IsString) {
			string rewardStr = (string)data["reward"];
			if (rewardStr.Equals("cash")) {
				reward = 0;
			}
			else if (rewardStr.Equals("point")) {
				reward = 1;
			}
			else if (rewardStr.Equals("ticket")) {
				reward = 2;
			}
		}
		else if (data["reward"].IsInt) {
			// A numeric reward is stored as given, with no check against the three text codes.
			reward = (int)data["reward"];
		}
		count = (int)data["count"];
		read = (int)data["read"];
		// endDate and initTime are doubles but are read through an int cast, so the stored value
		// is always whole and within int range.
		endDate = (int)data["endDate"];
		initTime = (int)data["initTime"];
		from = (string)data["from"];
	}
}

public class DailyData {
	public int uid;
	public int count;
	public bool completed;
	
	public DailyData(int _uid = -1, int _count = 0, bool _complete = false) {
		uid = _uid;
		count = _count;
		completed = _complete;
	}
}

public class RankData {
	public string fb_id;
	/// <summary>
	/// Both names start as "noname", so an entry whose names are never set holds that text rather
	/// than null.
	/// </summary>
	public string fb_name = "noname";
	public string nickName = "noname";
	public long point;
	public double exp;
	public string locale;
}

/// <summary>
/// The three subclasses each add at most one field; RankDataCompare casts to RankData, so it can
/// sort any of them.
/// </summary>
public class FriendRankData : RankData {
	public int is_sended;
}

public class LastRankData : RankData {
}

public class MyRankData : RankData {
	public int rank;
}

public class RankDetailData {
	public string accuracyRate;
	public string maxDividend;
	public string point;
}

public class FacebookUserData {
	public string name;
	public string id;
	public JsonData picture;

	/// <summary>
	/// Returns picture.data.url only when picture is set and has both keys; otherwise an empty
	/// string, not null.
	/// </summary>
	public string GetProfile() {
		if (picture != null && picture.Keys.Contains("data") && picture["data"].Keys.Contains("url")) {
			return (string)picture["data"]["url"];
		}
		else {
			return string.Empty;
		}
	}
}

public class AttendWeekTableData {
	public int uid;
	public int rewardType;
	public int rewardValue;
	public string spriteName;
}

public class AttendMonthTableData {
	public int uid;
	public int rewardType;
	public int rewardValue;
	public string spriteName;
}

public class LocaleTableData {
	public int uid;
	public string code;
	public string nation;
	public string spriteName;
}

public class ClassTableData {
	public int uid;
	public string name;
	public long limit;
	public string derbyStr;
	public string slotStr;
	public string baccaratStr;
	public string bingoStr;
	public string videopokerStr;
	
	public int[] derbyBet;
	public int[] slotBet;
	public int[] baccaratBet;
	public int[] bingoBet;
	public int[] videopokerBet;

	/// <summary>
	/// Splits each of the five '|' packed strings into an int array, e.g. "100|500|1000" gives
	/// {100, 500, 1000}. Each string must be non-null and hold only whole numbers: an empty string
	/// or a trailing '|' yields an empty piece, and int.Parse throws on it.
	/// </summary>
	public void OnData() {
		string[] derby = derbyStr.Split("|".ToCharArray());
		derbyBet = new int[derby.Length];
		for(int i=0;i<derby.Length;i++)
			derbyBet[i] = int.Parse(derby[i]);

		string[] slot = slotStr.Split("|".ToCharArray());
		slotBet = new int[slot.Length];
		for(int i=0;i<slot.Length;i++)
			slotBet[i] = int.Parse(slot[i]);

		string[] baccarat = baccaratStr.Split("|".ToCharArray());
		baccaratBet = new int[baccarat.Length];
		for(int i=0;i<baccarat.Length;i++)
			baccaratBet[i] = int.Parse(baccarat[i]);

		string[] bingo = bingoStr.Split("|".ToCharArray());
		bingoBet = new int[bingo.Length];
		for(int i=0;i<bingo.Length;i++)
			bingoBet[i] = int.Parse(bingo[i]);

		string[] videopoker = videopokerStr.Split("|".ToCharArray());
		videopokerBet = new int[videopoker.Length];
		for(int i=0;i<videopoker.Length;i++)
			videopokerBet[i] = int.Parse(videopoker[i]);
	}
}

public class LevelTableData {
	public int uid;
	public int level;
	public int requireExp;
	public int exp;
	public int levelUpReward;
}

public class ExpTableData {
	public int uid;
	public int gameIndex;
	public int classIndex;
	public float exp;
}

public class VipLevelTableData {
	public int uid;
	public int level;
	public float type1;
	public float type2;
	public float type3;
	public float type4;
	public int type5;
	public int requireExp;
	public int sumExp;
	public int winBetLimit;
	public int quinellaBetLimit;
	public int trioBetLimit;
}

public class WeeklyRankRewardTableData {
	public int uid;
	public int count;
}

public class SlotPayTableData {
	public int uid;
	public int category;
	public int index;
	public int sign;
	public int win0;
	public int win1;
	public int win2;
	public int pay;
	
	public int[] wins;
	
	/// <summary>
	/// Copies win0 to win2 into wins so they can be indexed by position, e.g. wins[1] is win1; the
	/// ints are copied at call time, so later changes to win0..win2 do not reach wins.
	/// </summary>
	public void OnData() {
		wins = new int[3];
		wins[0] = win0;
		wins[1] = win1;
		wins[2] = win2;
	}
}

public class SlotSymbolTableData {
	public int uid;
	public int category;
	public int index;
	public string symbol;
	public int reel0;
	public int reel1;
	public int reel2;
	
	public int[] reels;
	
	/// <summary>
	/// Same as SlotPayTableData.OnData: reels[0] to reels[2] are copies of reel0 to reel2 taken at
	/// call time.
	/// </summary>
	public void OnData() {
		reels = new int[3];
		reels[0] = reel0;
		reels[1] = reel1;
		reels[2] = reel2;
	}
}

public class SlotReelTableData {
	public int uid;
	public int reel0;
	public int reel1;
	public int reel2;
}

public class SlotDoublePayTableData {
	public int uid;
	public float win;
	public float lose;
	public float tie;
}

public class SlotDoubleCardTableData {
	public int uid;
	public int number;
	public int win;
	public int lose;
	public int tie;
}

public class SlotWinTypeTableData {
	public int uid;
	public float limitRate;
	public int winType;
	public string name;
}

public class BettingRateTableData {
	public int uid;
	public string rate;
	public string[] rateArray;
	/// <summary>
	/// Splits on '/' without parsing, e.g. "1.5/2/3" gives three strings; unlike the '|' tables,
	/// nothing checks that the pieces are numbers.
	/// </summary>
	public void OnData() {
		rateArray = rate.Split("/".ToCharArray());
	}
}

public class ShopTableData {
	public int uid;
	public int active;
	public int focusType;
	public float saleBonus;
	public int saleCoin;
	public int vipPoint;
	public float price;
	public string googlePlayProduct;
	public string iphoneProduct;
	public string webglProduct;
}

public class DailyTableData {
	public int uid;
	public int active;
	public int count;
	public int rewardType;
	public int rewardCount;
	public int enterViewType;
	public string stringTable;
}

public class CashRoulletTableData {
	public int uid;
	public int type;
	public long amount;
	public float rate;
}

public class CouponRoulletTableData {
	public int uid;
	public int type;
	public long amount;
	public float rate;
}

public class BingoRewardRateTableData {
	/// <summary>
	/// uid is a float here, unlike the int uid of the other table rows.
	/// </summary>
	public float uid;
	public float rate;
}

public class ClassRewardTableData {
	public int uid;
	public int count;
}

public class MatingService {
	public int uid;
	public string stage;
	public int number;
	public int distance;
	public string level;
	public string grade;
	public string type;
	public int entrycount;
	public string roadcondition;
	public string starttime;
}

public class HorseRacingData {
	public int index;
	public string name;
	public long limitMoney;
	public long raceBet_0;
	public long raceBet_1;
	public long raceBet_2;
	public long raceBet_3;
	public long raceBet_4;
	public long slotBet;
	public long baccaractBet_0;
	public long baccaractBet_1;
	public long baccaractBet_2;
}

public class UserStatData {
	public string socre;
	/// <summary>
	/// The trailing underscore is needed because class is a C# keyword; every field here is a
	/// string.
	/// </summary>
	public string class_;
	public string point;
	public string cash;
	public string maxDividend;
	public string accuracyRate;
}

public class TimeRewardTableData {
	public int uid;
	public int rechargeTime;
	public string rewardStr;

	public int[] reward;

	/// <summary>
	/// Same '|' parsing as ClassTableData.OnData, e.g. "10|20" gives {10, 20}; reward stays null
	/// until this runs.
	/// </summary>
	public void OnData() {
		string[] strTable = rewardStr.Split("|".ToCharArray());
		reward = new int[strTable.Length];
		for(int i=0;i<strTable.Length;i++)
			reward[i] = int.Parse(strTable[i]);
	}
}

public class VideopokerPayTableData {
	public int uid;
	public string name;
	public float pay;
}
