// A plain stand-in of the game's web server: the per-user records it keeps in memory.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed class Mail
	{
		public long Idx;
		public int Type;
		public string Message;
		public int Reward;      // 0 cash, 1 gold, 2 ticket (as the client maps them)
		public int Count;
		public int Read;
		public int EndDate;
		public int InitTime;
		public string From;
		public bool Delivered;  // sent to the client by a list call
	}

	public sealed class Account
	{
		public string GuestId, FacebookId = "", FacebookName = "", DeviceId = "", Key = "", Locale = "";
		public long Gold;
		public int Cash, Tickets;
		public double Exp;
		public int VipLevel = 1, VipExp;
		public int RefillCount, HintCount, RoomClass;
		public long RankScore, LastRankScore;
		public long RankPeriod;
		public List<Mail> Mails = new List<Mail>();
		public HashSet<int> DailyClaims = new HashSet<int>();
		public DateTime Day;                 // the UTC day the daily records belong to
		public int DailyInvites;
		public DateTime NextTimeReward, NextMegaReward;
		public int Attend7Idx, Attend7Time, Attend28Idx, Attend28Time;
		public List<string> Friends = new List<string>();
		public HashSet<string> Packages = new HashSet<string>();
		public Dictionary<string, double> PlayInfo = new Dictionary<string, double>();
		public Dictionary<string, long> GameLog = new Dictionary<string, long>();

		public string Name { get { return FacebookName != "" ? FacebookName : "Guest " + GuestId; } }
	}
}
