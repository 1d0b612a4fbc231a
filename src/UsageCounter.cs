/*
 * Gathers game-wide pieces: a component that counts and saves how often each of four games is
 * used, static configuration and tuning values, language name conversion, and binary packet
 * encoding. UsageCounter keeps its counts in a static dictionary loaded from PlayerPrefs in Start,
 * so CountUse and LogUsageCount depend on Start having run. PacketIncDec writes and reads
 * fixed-width values at a moving offset, and each CPacketHeader subclass uses it to lay out size,
 * protocol and body. Outgoing packets write the body first and patch the size into the first two
 * bytes last, while incoming packets are read front to back in the same field order.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
public class UsageCounter : MonoBehaviour {

	/// <summary>
	/// Static so that the static CountUse and LogUsageCount can reach it without an instance; it
	/// stays null until some instance's Start runs.
	/// </summary>
	static Dictionary<string, int> m_DicUsageCount;

	// Use this for initialization
	void Start () {
		// A fresh dictionary on each Start means a second instance reloads from PlayerPrefs
		// instead of throwing on Add with duplicate keys.
		m_DicUsageCount = new Dictionary<string, int>();

		// Keeps this component alive across scene loads, so one counter serves the whole session.
		DontDestroyOnLoad(this);

		// Each game's count is seeded from its PlayerPrefs entry, or from 0 on first run. The same
		// LOG_KEY string is used as both the dictionary key and the PlayerPrefs key.
		if(PlayerPrefs.HasKey(LOG_KEY.racing))
		{
			m_DicUsageCount.Add(LOG_KEY.racing, PlayerPrefs.GetInt(LOG_KEY.racing));
		}
		else
		{
			m_DicUsageCount.Add(LOG_KEY.racing, 0);
		}


		if(PlayerPrefs.HasKey(LOG_KEY.slot))
		{
			m_DicUsageCount.Add(LOG_KEY.slot, PlayerPrefs.GetInt(LOG_KEY.slot));
		}
		else
		{
			m_DicUsageCount.Add(LOG_KEY.slot, 0);
		}

		if(PlayerPrefs.HasKey(LOG_KEY.baccaract))
		{
			m_DicUsageCount.Add(LOG_KEY.baccaract, PlayerPrefs.GetInt(LOG_KEY.baccaract));
		}
		else
		{
			m_DicUsageCount.Add(LOG_KEY.baccaract, 0);
		}


		if(PlayerPrefs.HasKey(LOG_KEY.bingo))
		{
			m_DicUsageCount.Add(LOG_KEY.bingo, PlayerPrefs.GetInt(LOG_KEY.bingo));
		}
		else
		{
			m_DicUsageCount.Add(LOG_KEY.bingo, 0);
		}



	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Adds one to the count for a known game name and writes the new total straight back to
	/// PlayerPrefs, which Unity writes to disk on quit or on PlayerPrefs.Save. Names that match
	/// none of the four keys are ignored. Matching is ordinal and case-sensitive, so "Slot" is not
	/// counted as "slot". objectName must not be null, and Start must already have created the
	/// dictionary.
	/// </summary>
	public static void CountUse(string objectName)
	{
		if(objectName.Equals(LOG_KEY.racing))
		{
			m_DicUsageCount[LOG_KEY.racing] += 1;
			PlayerPrefs.SetInt(LOG_KEY.racing, m_DicUsageCount[LOG_KEY.racing]);
		}
		else if(objectName.Equals(LOG_KEY.slot))
		{
			m_DicUsageCount[LOG_KEY.slot] += 1;
			PlayerPrefs.SetInt(LOG_KEY.slot, m_DicUsageCount[LOG_KEY.slot]);

		}
		else if(objectName.Equals(LOG_KEY.baccaract))
		{
			m_DicUsageCount[LOG_KEY.baccaract] += 1;
			PlayerPrefs.SetInt(LOG_KEY.baccaract, m_DicUsageCount[LOG_KEY.baccaract]);

		}
		else if(objectName.Equals(LOG_KEY.bingo))
		{
			m_DicUsageCount[LOG_KEY.bingo] += 1;
			PlayerPrefs.SetInt(LOG_KEY.bingo, m_DicUsageCount[LOG_KEY.bingo]);

		}



	}



	/// <summary>
	/// Prints one line per game, for example "UsedObject : slot Used count : 3". The Count check
	/// only skips an empty dictionary, so Start must still have created it.
	/// </summary>
	public static void LogUsageCount()
	{
		if(m_DicUsageCount.Count > 0)
		{
			foreach(KeyValuePair<string, int> pair in m_DicUsageCount)
			{
				Debug.Log("UsedObject : " + pair.Key + " Used count : " + pair.Value);
			}

		}



	}




}











/// <summary>
/// Switches and client identity values read from anywhere. They are public mutable statics, so any
/// code can change them at run time.
/// </summary>
public class GameDebug
{
	// release or develop
	public static bool LOG					= false;				// 게임 내부 Debug 로그 여부 체크
	public static bool SERVER_CRYPT_LOG		= false;				// 서버와 패킷 코드 인코딩/디코딩 로그 여부 체크
	public static bool SWAY_LOG				= false;				// Sway Network 사용 로그 여부 체크
	public static bool BILLING_LOG			= false;				// 인앱 결제 Debug 로그 여부 체크
	public static bool SKIP_FACEBOOK		= false;				// facebook 로그인(APP초대, invite) 기능 사용 여부
									
	public static bool CHEET_KEY			= false;				// 치트키 적용여부
	public static bool SYSTEM_INFO			= false;				// SystemInfo 정보 출력 여부 
	public static bool USE_DUMMY_DATA		= false;				// 초기값 Dummy 데이터 사용 여부 (경주 레이스, Popup 데이터)
	public static bool IGNORE_BILLING		= false;				// 결제x 구매처리 하여 상품 받기 (개발용 계정일 때)
	public static bool IGNORE_LIMIT_CLASS	= false;				// 소셜 가입, 가입 계정 최초 100M 여부 바로 판단(최초 100M로 진행되지 않음)

	// release
	public static string CLIENT_SEASON					= "1";
	public static string CLIENT_VERSION					= "9.0";
	public static string CLIENT_VERSION_NUM				= "0";	
	// develop, test
	public static string CLIENT_VERSION_TEST_NUM		= "1802122140";


	/// <summary>
	/// Rebuilt from the current fields on each read, so changes to CLIENT_VERSION,
	/// CLIENT_VERSION_NUM or MARKET show up at once. With the values above it yields "9.0.0_"
	/// followed by MARKET's text.
	/// </summary>
	public static string CLIENT_IP_VERSION
	{
		get
		{
			return CLIENT_VERSION+"."+CLIENT_VERSION_NUM+"_"+MARKET.ToString();
		}
	}

	public static string BUILD 							= Build.RELEASE;						// 개발버전
	public static string LOCAL_LANGUAGE 				= Language.ENGLISH;						// 초기 언어 설정
	public static Nation NATION							= Nation.USA;							// 가입 국가 설정
	public static Market MARKET							= Market.AOS;							// 배포 사이트 설정 (구글플레이 or 앱스토어 or 빌드테스트...)
	
	public static string CONTACT_EMAIL					= "support@example.com";					// app 문의 이메일


	public static string FACEBOOK_HOME					= "https://www.facebook.com/examplegame/";								// 페이스북 웹사이트 주소
	public static string FACEBOOK_HOME_INDONESIA		= "https://www.facebook.com/examplegame.id/";	// 페이스북 웹사이트 주소

	public static string GOOGLEPLAY_URL					= "market://details?id=com.example.game";							// 구글 플레이 게임 스토어 이동 URi
	public static string GOOGLEPLAY_STORE_URL			= "http://play.google.com/store/apps/details?id=com.example.game";// 구글 플레이 게임 스토어 이동 URi
	public static string ITUNES_URL						= "https://itunes.apple.com/app/id000000000";			// 아이튠즈 웹사이트 주소 

	//-------------------------------------------------------------------------------------------------
	//릴리즈 키 입니다.
	public static string GCM_SERVICE_SENDER_ID = "YOUR_GCM_SENDER_ID";
}

/// <summary>
/// Tuning values for racing, invites, tickets, betting colours, bingo, baccarat and web requests.
/// They are public statics rather than constants, so they can be changed at run time.
/// </summary>
public class GameDefine
{
	// -----
	//
	// game define value
	//
	// =====
	// racing system
	//---------------------------------------

	public static float SECTION_DISTANCE = 200f;
	public static float AI_CHANGE_DISTANCE = 500f;
	
	public static float HORSE_COLLISION_SIZE = 0.6f;
	public static float HORSE_INIT_SIDE_POS = 6f;
	public static float HORSE_INIT_SIDE_INTERVAL = 1.1f;
	
	public static int MAX_HORSE_NUMBER = 12;
	public static int MAX_HORSE_MASIN = 7;
	public static int TUTORIAL_BETTING_WAIT_SECOND = 300;
	public static int TUTORIAL_BETTING_AMEND_SECOND = 3;
	public static float TUTORIAL_SIMULATION_SPEED_FACTOR = 1f;
	public static float NORMAL_TRACK_SPEED = 1.2f;
	public static float NORMAL_HORSE_SPEED = 1.2f;
	public static float REPLAY_TRACK_SPEED = 0.1f;
	public static float REPLAY_HORSE_SPEED = 0.2f;
	
	
	//----------------------------------------

	
	//----------------------------------------
	// racing horse cap index position
	public static Vector2 CAP_POS = new Vector2(885, 425);
	//-----------------
	
	
	//----------------------------------------
	// invite
	public static double INVITE_DELAY = 600;
	public static int FACEBOOK_INVITE_DAILY_MAX_COUNT = 10;
	public static int FACEBOOK_LINK_REWARD_TICKET = 30;
	public static int FACEBOOK_INVITE_REWARD_TICKET = 1;
	public static int AD_REWARD_TICKET = 1;
	//-----------------


	public static int BACCARAT_MAX_BETTING_FACTOR = 10;
	public static int MAX_HORSE_COUNT = 10;
	public static int BETTING_WAIT_TIME = 300;
	public static int BETTING_RATE_REFRESH_TIME = 5;
	public static int TICKET_RECHARGEABLE_TIME = 18000;
	public static int TICKET_DEFAULT_COUNT = 1;
	public static int TICKET_MAX_COUNT = 10;
	
	/// <summary>
	/// Colours are RGBA, with each channel from 0 to 1.
	/// </summary>
	public static Color BETTING_RATE_NORMAL_COLOR = new Color(0.04f, 0.93f, 0f, 1f);
	public static Color BETTING_RATE_LOW_COLOR = new Color(1f, 0.54f, 0.5f, 1f);
	public static Color BETTING_RATE_HIGH_COLOR = new Color(0.61f, 0.69f, 1f, 1f);
	
	public static int MAX_BINGO_TICKET = 3;

	
	public static int MAX_BINGO_NUM = 75;
	public static int FIRST_BINGO_BALL = 70;
	public static int ADD_BINGO_BALL = 3;
	public static float BINGO_DEADLINE_RATE = 0.37f;	// Time-out for ball trigger
	public static float BINGO_BALL_INTERVAL = 2f;
	public static float BINGO_ADDBALL_INTERVAL = 2f;


	public static float BACARRACT_LOG_GAME_TIME = 3.0f; // Time-out for Start trigger

	public static int MAX_FREE_SPIN_COUNT = 100;

	
	//----------------------------------------
	public static float WWW_TIMEOUT = 5.0f;					// 웹 타임 아웃 지속 시간
	//www data
	//give money
	public static int REFILL_MONEY_COUNT = 1;
	public static int REFILL_MONEY_AMOUNT = 30000;

	//Packet Real Log;	
	public static int REAL_TIME_LOG	= 0;
	//----------------------------------------



	
	// ============================================================

}


public class InAppPurchase
{
	public static string GOOGLEPLAY_KEY	= "YOUR_GOOGLEPLAY_LICENSE_KEY";
}

public class Language
{
	/// <summary>
	/// Maps a language code to the name shown to players. Codes with no entry here, including
	/// CHINESE, return an empty string.
	/// </summary>
	public static string convertLanguageFormalName(string str)
	{
		if(str == KOREAN) return "한국어";
		if(str == ENGLISH) return "English";
		if(str == CHINESE_SIMPLIFIED) return "中文（简体)";
		if(str == CHINESE_TRADITION) return "中文（本体)";
		if(str == JAPANESE) return "日本語";
		if(str == GERMAN) return "Deutsch";
		if(str == FRENCH) return "Français";
		if(str == SPANISH) return "Español";
		if(str == INDONESIA) return "Bahasa Indonesia";
		if(str == MALAYSIA) return "Bahasa Melayu";

		return string.Empty;
	}
	/// <summary>
	/// The reverse of convertLanguageFormalName: it turns a display name back into its code and
	/// returns an empty string for anything else. Both tables must stay in step so that each pair
	/// converts both ways.
	/// </summary>
	public static string convertLanguageISOName(string str)
	{
		if(str == "한국어") return KOREAN;
		if(str == "English") return ENGLISH;
		if(str == "中文（简体)") return CHINESE_SIMPLIFIED;
		if(str == "中文（本体)") return CHINESE_TRADITION;
		if(str == "日本語") return JAPANESE;
		if(str == "Deutsch") return GERMAN;
		if(str == "Français") return FRENCH;
		if(str == "Español") return SPANISH;
		if(str == "Bahasa Indonesia") return INDONESIA ;
		if(str == "Bahasa Melayu") return MALAYSIA;

		return string.Empty;
	}
	
	/// <summary>
	/// These codes are public statics rather than constants, so the == comparisons above test
	/// whatever the fields hold at call time.
	/// </summary>
	public static string KOREAN				= "ko";
	public static string ENGLISH			= "en";
	public static string JAPANESE			= "ja";
	public static string CHINESE			= "zh";
	public static string CHINESE_SIMPLIFIED	= "zh_simplified";
	public static string CHINESE_TRADITION	= "zh_traditional";
	public static string GERMAN 			= "de";
	public static string FRENCH				= "fr";
	public static string SPANISH			= "es";
	public static string INDONESIA			= "in";
	public static string MALAYSIA			= "ms";
}

public class Build
{
	public static string RELEASE		= "r";
	public static string BETA			= "b";
	public static string ALPHA			= "a";
	public static string TEST			= "t.";
}



public class RacingDistance
{
	public static int DISTANCE1000 = 1000;
	public static int DISTANCE1100 = 1100;
	public static int DISTANCE1200 = 1200;
	public static int DISTANCE1300 = 1300;
	public static int DISTANCE1400 = 1400;
	public static int DISTANCE1700 = 1700;
	public static int DISTANCE1800 = 1800;
	public static int DISTANCE1900 = 1900;
	public static int DISTANCE2000 = 2000;
}




/// <summary>
/// UsageCounter uses the first four keys both as dictionary keys and as PlayerPrefs keys. Renaming
/// one leaves the count saved under the old name unread.
/// </summary>
public class LOG_KEY
{
	public static string racing			= "racing";
	public static string slot			= "slot";
	public static string baccaract		= "baccaract";
	public static string bingo			= "bingo";

	public static string BgmOtion 		= "BgmOption";
	public static string adShowTime		= "adShowTime";
}





/// <summary>
/// Fourteen inclusive ranges that together cover 1 to 10000 with no gaps or overlaps, each starting
/// one past the previous end. Rank 1 spans 4031 values and rank 14 spans 7, so any whole number
/// from 1 to 10000 falls in exactly one rank.
/// </summary>
public class FavoriteCountPercent
{
	public int[] FRank1 = { 1,4031 };
	public int[] FRank2 = { 4032,6155 };
	public int[] FRank3 = { 6156,7476 };
	public int[] FRank4 = { 7477,8325 };
	public int[] FRank5 = { 8326,8903 };
	public int[] FRank6 = { 8904,9328 };
	public int[] FRank7 = { 9329,9596 };
	public int[] FRank8 = { 9597,9759 };
	public int[] FRank9 = { 9760,9856 };
	public int[] FRank10 = { 9857,9925 };
	public int[] FRank11 = { 9926,9965 };
	public int[] FRank12 = { 9966,9986 };
	public int[] FRank13 = { 9987,9993 };
	public int[] FRank14 = { 9994,10000 };

}


public class CardDepth

{
	
	public const int CARD_PHASE_0_START	= 32;
	public const int CARD_PHASE_1_MOVE_CENTER = 33;
	public const int CARD_PHASE_2_FLIP_CARD = 34;
	public const int CARD_PHASE_3_BACK_TO_POS = 35;
	public const int CARD_PHASE_4_RESET_GAME = 32;
	
	public const int CARD_PHASE_5_SUB_START	= 37;
	public const int CARD_PHASE_6_SUB_MOVE_CENTER = 38;
	public const int CARD_PHASE_7_SUB_FLIP_CARD = 39;
	public const int CARD_PHASE_8_SUB_BACK_TO_POS = 40;
	public const int CARD_PHASE_9_SUB_RESET_GAME = 41;
	
}

// ---------------------------------------
// 패킷 decode, encode class
//
public class PacketIncDec
{
	/// <summary>
	/// Writes v at offset i in the machine's byte order and moves i past it. p must have room for
	/// the bytes, or Buffer.BlockCopy throws.
	/// </summary>
	public static void incPacket(ref byte[] p, ref int i, uint v)
	{
		byte[] valueTemp = BitConverter.GetBytes(v);
		Buffer.BlockCopy(valueTemp, 0, p, i, valueTemp.Length) ;
		i += 4;
	}
	public static void incPacket(ref byte[] p, ref int i, int v)
	{
		byte[] valueTemp = BitConverter.GetBytes(v);
		Buffer.BlockCopy(valueTemp, 0, p, i, valueTemp.Length) ;
		i += 4;
	}

	public static void incPacket(ref byte[] p, ref int i, ushort v)
	{
		byte[] valueTemp = BitConverter.GetBytes(v);
		Buffer.BlockCopy(valueTemp, 0, p, i, valueTemp.Length) ;
		i += 2;
	}
	public static void incPacket(ref byte[] p, ref int i, short v)
	{
		byte[] valueTemp = BitConverter.GetBytes(v);
		Buffer.BlockCopy(valueTemp, 0, p, i, valueTemp.Length) ;
		i += 2;
	}

	/// <summary>
	/// BitConverter gives a single byte for a bool, 1 for true and 0 for false, so the offset moves
	/// by 1.
	/// </summary>
	public static void incPacket(ref byte[] p, ref int i, bool v)
	{
		byte[] valueTemp = BitConverter.GetBytes(v);
		Buffer.BlockCopy(valueTemp, 0, p, i, valueTemp.Length) ;
		i += 1;
	}

	/// <summary>
	/// Writes a length-prefixed UTF-16 string: first a 4-byte count of bytes, not characters, then
	/// the bytes themselves. For "ab" it writes 4 and then four bytes, moving i by 8.
	/// </summary>
	public static void incPacket(ref byte[] p, ref int i, string v)
	{
		byte[] src = Encoding.Unicode.GetBytes(v);
		byte[] valueTemp = BitConverter.GetBytes(src.Length);

		Array.ConstrainedCopy(valueTemp, 0, p, i, valueTemp.Length);
		i += 4;

		Array.ConstrainedCopy(src, 0, p, i, src.Length);
		i += src.Length;
	}

	/// <summary>
	/// Writes a fixed-width ASCII field: it copies at most DstLength bytes and always advances by
	/// DstLength. "abc" in a 12-byte field writes 3 bytes, moves i by 12 and leaves the other 9
	/// bytes of p as they were; longer text is cut. Characters outside ASCII become '?'.
	/// </summary>
	public static void incAncPacket( ref byte[] p, ref int i, string v, int DstLength )
	{
		byte[] src = Encoding.ASCII.GetBytes(v);
		
		Buffer.BlockCopy(src, 0, p, i, Math.Min(src.Length, DstLength));
		
		i += DstLength;
	}
	
	/// <summary>
	/// Advances by DstLength characters of two bytes each, so a width of 10 moves i by 20 however
	/// long v is.
	/// </summary>
	public static void incUniPacket( ref byte[] p, ref int i, string v, int DstLength )
	{
		byte[] src = Encoding.Unicode.GetBytes(v);
		
		Buffer.BlockCopy(src, 0, p, i, src.Length);
		
		i += DstLength * 2;
	}
	
	
	/// <summary>
	/// Each decoder reads at offset i in the machine's byte order and moves i by the width it read.
	/// BitConverter throws if fewer bytes than that remain.
	/// </summary>
	public static uint decPacket_uint(ref byte[] p, ref int i)
	{
		UInt32 value = BitConverter.ToUInt32(p, i);
		i += 4;
		
		return value;
	}
	public static int decPacket_int(ref byte[] p, ref int i)
	{
		int value = BitConverter.ToInt32(p, i);
		i += 4;
		
		return value;
	}
	
	public static short decPacket_short(ref byte[] p, ref int i)
	{
		short value = BitConverter.ToInt16(p, i);
		i += 2;
		
		return value;
	}
	public static ushort decPacket_ushort(ref byte[] p, ref int i)
	{
		// Reading as a signed short and casting keeps the same 16 bits, so a value that reads as
		// -1 comes back as 65535.
		ushort value = (ushort)BitConverter.ToInt16(p, i);
		i += 2;
		
		return value;
	}

	public static bool decPacket_bool(ref byte[] p, ref int i)
	{
		// Any nonzero byte reads as true.
		bool value = BitConverter.ToBoolean(p, i);
		i += 1;
		
		return value;
	}

	/// <summary>
	/// Reads a fixed-width ASCII field of SrcLength bytes and cuts it at the first NUL, so "abc"
	/// followed by zero padding returns "abc". The offset still moves by the full width.
	/// </summary>
	public static string decPacket_AncString(ref byte[] p, ref int i, int SrcLength)
	{
		string a = Encoding.ASCII.GetString(p, i, SrcLength);
		i += SrcLength;

		if(a.IndexOf('\0') == -1)
		{
			return a;
		}
		else
		{
			return a.Substring(0, a.IndexOf('\0'));
		}
	}

	/// <summary>
	/// Works like the ASCII reader, but the width counts UTF-16 characters, so a SrcLength of 10
	/// consumes 20 bytes.
	/// </summary>
	public static string decPacket_UniString(ref byte[] p, ref int i, int SrcLength)
	{
		string a = Encoding.Unicode.GetString(p, i, SrcLength * 2);
		i += SrcLength * 2;

		if(a.IndexOf('\0') == -1)
		{
			return a;
		}
		else
		{
			return a.Substring(0, a.IndexOf('\0'));
		}
	}
	
}










//------------------------------------------------

public class CPacketHeader
{
	/// <summary>
	/// Every packet begins with these two fields: bytes 0-1 hold the total size including the
	/// header, and bytes 2-3 hold the protocol number.
	/// </summary>
	protected ushort		m_usSize;
	protected ushort		m_usProtocol;

	public CPacketHeader()
	{
	}

	public ushort GetProtocol()
	{
		return m_usProtocol;
	}

	public ushort GetSize()
	{
		return m_usSize;
	}

	/// <summary>
	/// Reads only bytes 2-3, so the protocol can pick a message class before the rest of the packet
	/// is decoded.
	/// </summary>
	public static ushort GetProtocolFromByte(byte[] packetByte)
	{
		int i = 2;
		ushort uiProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);

		return uiProtocol;
	}
	
	/// <summary>
	/// Writes the protocol from offset 2, then takes iIndex as the size and writes it at offset 0
	/// through a separate index, so iIndex ends at the end of the packet. A header-only packet has
	/// size 4. Subclasses follow the same order.
	/// </summary>
	public virtual void ConvertToByte(ref byte[] packetByte, ref int iIndex)
	{
		iIndex = 2;
		
		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);
		m_usSize = (ushort)iIndex;
		int tempIndex = 0;
		PacketIncDec.incPacket(ref packetByte, ref tempIndex, m_usSize);
	}

	/// <summary>
	/// Reads the size and then the protocol from the start; subclasses repeat these two reads
	/// before their own fields.
	/// </summary>
	public virtual void ConvertToClass(ref byte[] packetByte)
	{
		int iIndex = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref iIndex);
	}
}

public class MSG_C2S_TEST : CPacketHeader
{
	
	
	
	/// <summary>
	/// A header-only request, which the base ConvertToByte writes as 4 bytes.
	/// </summary>
	public MSG_C2S_TEST()
	{
		m_usProtocol = 20481;
	}
} 

class MSG_S2C_TEST : CPacketHeader
{
	public string ss;
	
	public MSG_S2C_TEST()
	{
		
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		// The body is a single 10-byte ASCII field, so the buffer needs at least 14 bytes.
		ss = PacketIncDec.decPacket_AncString(ref packetByte, ref i, 10);
		
	}
} 

// TCP 접속하는 session마다 고유하게 할당되는 Network ID이며, Echo시 같이 되돌려 받을 용도로 사용
public class MSG_S2C_SESSION_READY : CPacketHeader
{
	/// <summary>
	/// Read as the four bytes right after the 4-byte header.
	/// </summary>
	public uint m_uiNetID;
	
	public MSG_S2C_SESSION_READY()
	{
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_uiNetID = PacketIncDec.decPacket_uint(ref packetByte, ref i);
	}
}







public class MSG_C2S_LOGIN_USER_INFO : CPacketHeader
{
	public uint m_uiVersion;
	public string m_UserID;
	public string m_UserPW;
	
	public MSG_C2S_LOGIN_USER_INFO()
	{
		
		m_usProtocol = 25936;
	}
	

	
	/// <summary>
	/// Layout: header, 4-byte version, 12-byte ASCII user ID and 10-byte ASCII password, for a size
	/// of 2 + 2 + 4 + 12 + 10 = 30.
	/// </summary>
	public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
	{

		iIndex = 2;
		
		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);
		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiVersion);
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_UserID, 12);
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_UserPW, 10);
		
		m_usSize = (ushort)iIndex;
		int tempIndex = 0;
		PacketIncDec.incPacket(ref packetByte, ref tempIndex, m_usSize);
		
	}
}

public class MSG_S2C_LOGIN_USER_INFO_OK : CPacketHeader
{

	public string m_Data;
	
	public MSG_S2C_LOGIN_USER_INFO_OK()
	{
		
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		// The body is a single 100-byte ASCII field, so the buffer must hold at least 104 bytes.
		m_Data = PacketIncDec.decPacket_AncString(ref packetByte, ref i, 100);
	}
}

public class MSG_S2C_LOGIN_USER_INFO_FAIL : CPacketHeader
{
	
	public int m_nRetCode;
	
	public MSG_S2C_LOGIN_USER_INFO_FAIL()
	{
		
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		// A 4-byte return code follows the header; its meaning is not decided here.
		m_nRetCode = PacketIncDec.decPacket_int(ref packetByte, ref i);
	}
}






public class MSG_C2S_LOGIN_GUEST_CREATE : CPacketHeader
{
	public uint uiVersion;
	public string m_Data;
	
	public MSG_C2S_LOGIN_GUEST_CREATE()
	{
		m_usProtocol = 26000;
	}
	
	/// <summary>
	/// Header, 4-byte version, then a 100-byte ASCII field, for a size of 108.
	/// </summary>
	public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
	{
		iIndex = 2;

		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);
		PacketIncDec.incPacket(ref packetByte, ref iIndex, uiVersion);		
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_Data, 100);

		m_usSize = (ushort)iIndex;
		int tempIndex = 0;
		PacketIncDec.incPacket(ref packetByte, ref tempIndex, m_usSize);		
	}
}

public class MSG_S2C_LOGIN_GUEST_CREATE : CPacketHeader
{

	public int m_nRetCode;
	public string m_UserID;
	public string m_UserPW;
	
	public MSG_S2C_LOGIN_GUEST_CREATE()
	{
		
	}
	
	/// <summary>
	/// A return code, then a 12-byte user ID and a 10-byte password, the same widths that
	/// MSG_C2S_LOGIN_USER_INFO and MSG_C2S_LOGIN_CREATE write. The buffer needs at least 30 bytes.
	/// </summary>
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_nRetCode = PacketIncDec.decPacket_int(ref packetByte, ref i);
		m_UserID = PacketIncDec.decPacket_AncString(ref packetByte, ref i, 12);
		m_UserPW = PacketIncDec.decPacket_AncString(ref packetByte, ref i, 10);
	}
}

public class MSG_C2S_LOGIN_CREATE : CPacketHeader
{
	public uint m_uiVersion;
	public string m_UserID;
	public string m_UserPW;
	public string m_Data;
	
	public MSG_C2S_LOGIN_CREATE()
	{
		m_usProtocol = 25952;
	}
	
	/// <summary>
	/// The same fields as MSG_C2S_LOGIN_USER_INFO plus a 100-byte ASCII field, for a size of 130.
	/// </summary>
	public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
	{
		iIndex = 2;

		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);
		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiVersion);
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_UserID, 12);
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_UserPW, 10);
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_Data, 100);

		m_usSize = (ushort)iIndex;
		int tempIndex = 0;
		PacketIncDec.incPacket(ref packetByte, ref tempIndex, m_usSize);		
	}
}

public class MSG_S2C_LOGIN_CREATE_RESULT : CPacketHeader
{
	public int nRetCode;
	
	public MSG_S2C_LOGIN_CREATE_RESULT()
	{
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		// Needs at least 8 bytes: the header plus a 4-byte code.
		nRetCode = PacketIncDec.decPacket_int(ref packetByte, ref i);
	}
}

public class MSG_C2S_LOGIN_GAME : CPacketHeader
{
	public uint m_uiVersion;
	public string m_UserID;
	
	public MSG_C2S_LOGIN_GAME()
	{
		
		m_usProtocol = 25968;
	}
	
	/// <summary>
	/// Header, version and a 12-byte user ID with no password field, for a size of 20.
	/// </summary>
	public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
	{

		iIndex = 2;
		
		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);
		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_uiVersion);
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_UserID, 12);
		
		m_usSize = (ushort)iIndex;
		int tempIndex = 0;
		PacketIncDec.incPacket(ref packetByte, ref tempIndex, m_usSize);
		
	}
}

public class MSG_S2C_LOGIN_GAME : CPacketHeader
{

	public int m_nRetCode;
	
	public MSG_S2C_LOGIN_GAME()
	{
		
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_nRetCode = PacketIncDec.decPacket_int(ref packetByte, ref i);

	}
}












public class MSG_C2S_UPDATE_USER_INFO : CPacketHeader
{
	public string m_Data;
	
	public MSG_C2S_UPDATE_USER_INFO()
	{
		m_usProtocol = 25984;
	}
	
	/// <summary>
	/// Header and a single 100-byte ASCII field with no version, for a size of 104.
	/// </summary>
	public override void ConvertToByte(ref byte[] packetByte, ref int iIndex)
	{

		iIndex = 2;

		PacketIncDec.incPacket(ref packetByte, ref iIndex, m_usProtocol);
		PacketIncDec.incAncPacket(ref packetByte, ref iIndex, m_Data, 100);

		m_usSize = (ushort)iIndex;
		int tempIndex = 0;
		PacketIncDec.incPacket(ref packetByte, ref tempIndex, m_usSize);		
	}
}

public class MSG_S2C_UPDATE_USER_INFO : CPacketHeader
{

	public int m_nRetCode;
	
	public MSG_S2C_UPDATE_USER_INFO()
	{
		
	}
	
	public override void ConvertToClass(ref byte[] packetByte)
	{
		int i = 0;
		m_usSize = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_usProtocol = PacketIncDec.decPacket_ushort(ref packetByte, ref i);
		m_nRetCode = PacketIncDec.decPacket_int(ref packetByte, ref i);
	}
}
