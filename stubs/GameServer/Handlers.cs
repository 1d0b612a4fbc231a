// A plain stand-in of the game's web server: the answer to each endpoint and type the game calls, with the
// fields and JSON types the client reads (ints where it casts (int), strings where it casts (string)).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public sealed partial class Server
	{
		public long JoinGold = 100000;
		public int JoinCash = 10, JoinTickets = 5;
		public const int LinkRewardTickets = 30, InviteRewardTickets = 1, InviteDailyLimit = 10, CashSpinPrice = 1;
		public const string PackageSku = "package_1";
		/// <summary>Off: every purchase is refused. Only a test's own code switches it on, on the server it made.</summary>
		public bool AcceptReceipts;

		JsonData Dispatch(string endpoint, string type, JsonData request)
		{
			JsonData data = Data(request);
			Account a;
			JsonData r = Obj();
			switch (endpoint + ":" + type)
			{
			// ---- connect.php ----
			case "connect:7":
				a = FindAccount(deviceId: Str(data, "device_id"));
				if (a != null) r["gt_id"] = a.GuestId;
				return r;
			case "connect:0":
				a = new Account { DeviceId = Str(request, "device_id"), Locale = Str(request, "locale"),
					Gold = JoinGold, Cash = JoinCash, Tickets = JoinTickets, Day = Now.Date, RankPeriod = RankPeriod(),
					RoomClass = Math.Max(0, Table("ClassTableData").Count(c => JoinGold >= Int(c, "limit")) - 1) };
				do a.GuestId = "G" + Random.Shared.Next(10000000, 99999999); while (FindAccount(guestId: a.GuestId) != null);
				Accounts.Add(a);
				AddMail(a, 1, 50000, "Welcome! A gift of gold to start with.", "Vegas");
				AddMail(a, 0, 5, "Welcome! Some gems for the shop and the roulette.", "Vegas");
				AddMail(a, 2, 3, "Welcome! Tickets for the ticket roulette.", "Vegas");
				return UserData(a);
			case "connect:5":
				a = Str(request, "fb_id") != "" ? FindAccount(facebookId: Str(request, "fb_id")) : FindAccount(guestId: Str(request, "gt_id"));
				if (a == null) throw new ServerError("302", "no account");
				a.Key = "K" + Guid.NewGuid().ToString("N");
				r["key"] = a.Key;
				return r;
			case "connect:1":
				a = ByKey(request);
				a.Locale = Str(request, "locale");
				if (Str(request, "device_id") != "") a.DeviceId = Str(request, "device_id");
				bool newDay = a.Day != Now.Date;
				if (newDay)
				{
					a.Day = Now.Date;
					a.DailyClaims.Clear();
					a.DailyInvites = 0;
					a.RefillCount = 0;
				}
				r = UserData(a);
				r["resetDayQuest"] = newDay ? 1 : 0;
				return r;
			case "connect:2":
			{
				string fbId = Str(data, "bindFBId");
				Account guest = FindAccount(guestId: Str(request, "gt_id"));
				Account owner = fbId == "" ? null : FindAccount(facebookId: fbId);
				if (owner != null || guest == null)
				{
					if (owner == null) throw new ServerError("302", "no account");
					r = UserData(Roll(owner));
					r["isFirst"] = 0;
					return r;
				}
				guest.FacebookId = fbId;
				guest.FacebookName = Str(data, "bindFBName");
				guest.Tickets += LinkRewardTickets;
				r = UserData(Roll(guest));
				r["isFirst"] = 1;
				return r;
			}
			case "connect:3":
				a = ById(request);
				foreach (JsonData id in JsonMapper.ToObject(Str(data, "fb_friend")))
					if (!a.Friends.Contains(id.ToString())) a.Friends.Add(id.ToString());
				return null;
			case "connect:6":
				return null;

			// ---- system.php ----
			case "system:11":
				r["android"] = "9.0";
				r["ios"] = "9.0";
				r["hashkey"] = "";
				return r;
			case "system:1":
				r["notices"] = Races.Array();
				return r;
			case "system:2":
				return r;
			case "system:9":
				r["raceTime"] = Races.Interval;
				r["facebookInviteLimit"] = InviteDailyLimit;
				r["helpEmail"] = "support@example.com";
				return r;
			case "system:10":
				r["levelExp"] = Obj();
				return r;

			// ---- roby.php ----
			case "roby:1":
				return Races.Schedule(UnixNow);
			case "roby:2":
				a = ByKey(request);
				a.Gold = Num(data, "result");
				a.Exp += double.Parse(Str(data, "exp") == "" ? "0" : Str(data, "exp"), System.Globalization.CultureInfo.InvariantCulture);
				a.RoomClass = Math.Max(a.RoomClass, (int)Num(data, "roomClass"));
				a.RankScore = Num(data, "rankScore");
				return null;
			case "roby:4":
			{
				a = ByKey(request);
				int level = (int)Num(data, "lv");
				Dictionary<string, string> row = Row("LevelTableData", "level", level);
				r["rewardGold"] = row != null ? Int(row, "levelUpReward") : 1000 * level;
				return r;
			}

			// ---- shop.php (purchases: refused unless a test switched receipts on, then verified by the store's receipt) ----
			case "shop:6":
			{
				a = ById(request);
				Dictionary<string, string> row = Row("ShopTableData", "uid", (int)Num(data, "uid"));
				if (row == null) throw new ServerError("418", "no such product");
				Verify(data, row[Str(data, "os") == "ios" ? "iphoneProduct" : Str(data, "os") == "webgl" ? "webglProduct" : "googlePlayProduct"]);
				return Vip(a, Int(row, "vipPoint"));
			}
			case "shop:7":
				a = ById(request);
				Verify(data, "product_pig");
				return Vip(a, 0);
			case "shop:8":
			{
				a = ById(request);
				JsonData offer = Package();
				if (Str(data, "uid") != Str(offer, "uid")) throw new ServerError("418", "no such package");
				Verify(data, PackageSku);
				a.Packages.Add(PackageSku);
				a.Tickets += int.Parse(Str(offer, "saleTicket"));
				r = Vip(a, int.Parse(Str(offer, "vipPoint")));
				r["addPoint"] = long.Parse(Str(offer, "saleCoin"));
				r["ticket"] = a.Tickets;
				return r;
			}
			case "shop:0":
				throw new ServerError("418", "no receipt");

			// ---- package.php ----
			case "package:0":
				a = ByKey(request);
				if (!a.Packages.Contains(PackageSku))
				{
					r["product"] = Package();
					r["remainTime"] = (int)(Now.Date.AddDays(1) - Now).TotalSeconds;
				}
				return r;

			// ---- rank.php ----
			case "rank:7":
			case "rank:9":
			case "rank:8":
			{
				a = ById(request);
				foreach (Account each in Accounts) Roll(each);
				Func<Account, long> score = type == "9" ? (Func<Account, long>)(x => x.LastRankScore) : x => x.RankScore;
				List<Account> ranked = (type == "8" ? Accounts.Where(x => x == a || a.Friends.Contains(x.FacebookId)) : Accounts)
					.OrderByDescending(score).ThenBy(x => x.GuestId).ToList();
				JsonData list = Races.Array();
				foreach (Account each in ranked.Where(x => score(x) > 0).Take(50))
					list.Add(RankJson(each, score(each)));
				r["rank"] = list;
				JsonData me = RankJson(a, score(a));
				me["rank"] = score(a) > 0 ? ranked.IndexOf(a) + 1 : 0;
				r["me"] = me;
				if (type == "7") r["endTime"] = (int)(RankPeriodEnd() - UnixNow);
				return r;
			}
			case "rank:2":
			{
				a = ById(request);
				Account friend = FindAccount(facebookId: Str(data, "fb_id"));
				if (friend != null) AddMail(friend, 2, 1, "A ticket from a friend.", a.Name);
				return null;
			}
			case "rank:6":
				a = ById(request);
				if (a.DailyInvites < InviteDailyLimit)
				{
					a.DailyInvites++;
					a.Tickets += InviteRewardTickets;
				}
				r["ticket"] = a.Tickets;
				return r;

			// ---- mailBox.php ----
			case "mailBox:4":
			case "mailBox:0":
			{
				a = ByKey(request);
				a.Mails.RemoveAll(m => m.EndDate < UnixNow);
				JsonData list = Races.Array();
				foreach (Mail m in a.Mails.Where(m => type == "4" || !m.Delivered))
				{
					m.Delivered = true;
					list.Add(MailJson(m));
				}
				return list;
			}
			case "mailBox:3":
				a = ByKey(request);
				r["new"] = a.Mails.Count(m => !m.Delivered);
				return r;
			case "mailBox:1":
			{
				a = ByKey(request);
				Mail mail = a.Mails.FirstOrDefault(m => m.Idx == Num(data, "idx"));
				if (mail == null) throw new ServerError("417", "This mail is no longer in the mailbox.");
				a.Mails.Remove(mail);
				r["addGold"] = mail.Reward == 1 ? mail.Count : 0;
				if (mail.Reward == 0) a.Cash += mail.Count;
				if (mail.Reward == 2) a.Tickets += mail.Count;
				r["cash"] = a.Cash;
				r["ticket"] = a.Tickets;
				return r;
			}

			// ---- log.php / state.php ----
			case "log:0":
			case "log:1":
				a = type == "0" ? ByKey(request) : FindAccount(deviceId: Str(data, "device_id"));
				if (a != null && data != null && data.IsObject)
					foreach (string k in data.Keys)
						if (k != "device_id") a.GameLog[k] = (a.GameLog.ContainsKey(k) ? a.GameLog[k] : 0) + Num(data, k);
				return null;
			case "state:1":
				a = ByKey(request);
				if (data != null && data.IsObject)
					foreach (string k in data.Keys)
						a.PlayInfo[k] = Math.Max(a.PlayInfo.ContainsKey(k) ? a.PlayInfo[k] : 0, double.Parse(data[k].ToString(), System.Globalization.CultureInfo.InvariantCulture));
				return PlayInfo(a);
			case "state:0":
				ByKey(request);
				a = FindAccount(facebookId: Str(data, "target_fb_id"));
				return a == null ? r : PlayInfo(a);

			// ---- quest.php ----
			case "quest:0":
				a = ByKey(request);
				r["uids"] = Races.Array(a.DailyClaims.Cast<object>().ToArray());
				return r;
			case "quest:1":
			{
				a = ByKey(request);
				int uid = (int)Num(data, "uid");
				if (a.DailyClaims.Contains(uid)) throw new ServerError("411", "already received");
				Dictionary<string, string> row = Row("DailyTableData", "uid", uid);
				if (row == null) throw new ServerError("417", "No such daily mission.");
				a.DailyClaims.Add(uid);
				return Reward(a, Int(row, "rewardType"), Int(row, "rewardCount"));
			}

			// ---- jackpot.php ----
			case "jackpot:2":
			{
				a = ByKey(request);
				JsonData reset = new JsonData();
				int start = (int)(Now.Date - DateTime.UnixEpoch).TotalSeconds;
				reset["startTime"] = start;
				reset["endTime"] = start + 86400;
				reset["baseGold"] = 1000000;
				r["jackpotResetTime"] = reset;
				return r;
			}

			// ---- recharge.php ----
			case "recharge:4":
				a = ByKey(request);
				r["normalTimeRecharge"] = Until(a.NextTimeReward);
				r["megaTimeRecharge"] = Until(a.NextMegaReward);
				return r;
			case "recharge:1":
			case "recharge:3":
			{
				a = ByKey(request);
				bool mega = type == "3";
				if (Until(mega ? a.NextMegaReward : a.NextTimeReward) > 0) throw new ServerError("417", "The bonus is not ready yet.");
				List<Dictionary<string, string>> rows = Table("TimeRewardData");
				int wait = rows.Count > (mega ? 1 : 0) ? Int(rows[mega ? 1 : 0], "rechargeTime") : (mega ? 86400 : 3600);
				if (mega) a.NextMegaReward = Now.AddSeconds(wait); else a.NextTimeReward = Now.AddSeconds(wait);
				r[mega ? "megaTimeRecharge" : "normalTimeRecharge"] = wait;
				return r;
			}
			case "recharge:0":
				a = ByKey(request);
				a.RefillCount += (int)Num(data, "add");
				r["rechargeCount"] = a.RefillCount;
				return r;
			case "recharge:2":
				ByKey(request);
				return r;

			// ---- gacha.php ----
			case "gacha:2":
				a = ByKey(request);
				if (a.Cash < CashSpinPrice) throw new ServerError("401", "not enough cash");
				a.Cash -= CashSpinPrice;
				r["cash"] = a.Cash;
				return r;
			case "gacha:3":
			{
				a = ByKey(request);
				int use = (int)Num(data, "useCount");
				if (use < 1 || a.Tickets < use) throw new ServerError("403", "not enough tickets");
				a.Tickets -= use;
				r["ticket"] = a.Tickets;
				return r;
			}
			case "gacha:4":
				a = ByKey(request);
				a.Tickets += (int)Num(data, "count");
				r["ticket"] = a.Tickets;
				return r;

			// ---- attendance.php / hint.php ----
			case "attendance:0":
			{
				a = ByKey(request);
				JsonData week = new JsonData(), month = new JsonData();
				week["idx"] = a.Attend7Idx; week["time"] = a.Attend7Time;
				month["idx"] = a.Attend28Idx; month["time"] = a.Attend28Time;
				r["attendance7"] = week;
				r["attendance28"] = month;
				return r;
			}
			case "attendance:1":
				a = ByKey(request);
				if (Str(data["attendance7"], "isAttend") == "True") { a.Attend7Idx = (int)Num(data["attendance7"], "idx"); a.Attend7Time = (int)Num(data["attendance7"], "time"); }
				if (Str(data["attendance28"], "isAttend") == "True") { a.Attend28Idx = (int)Num(data["attendance28"], "idx"); a.Attend28Time = (int)Num(data["attendance28"], "time"); }
				return null;
			case "hint:0":
				a = ByKey(request);
				a.HintCount += (int)Num(data, "add");
				r["raceHintCount"] = a.HintCount;
				return r;
			}
			throw new ServerError("417", "Unknown request " + endpoint + ".php type " + type + ".");
		}

		int Until(DateTime t)
		{
			return Math.Max(0, (int)Math.Ceiling((t - Now).TotalSeconds));
		}

		/// <summary>A daily reward: type 0 cash, 1 gold (a delta the client adds), 2 ticket.</summary>
		static JsonData Reward(Account a, int rewardType, int count)
		{
			JsonData r = new JsonData();
			r["addGold"] = rewardType == 1 ? count : 0;
			if (rewardType == 0) a.Cash += count;
			if (rewardType == 2) a.Tickets += count;
			r["cash"] = a.Cash;
			r["ticket"] = a.Tickets;
			return r;
		}

		JsonData Vip(Account a, int points)
		{
			a.VipExp += points;
			a.VipLevel = Math.Max(a.VipLevel, VipLevelFor(a.VipExp));
			JsonData r = new JsonData();
			r["vipLevel"] = a.VipLevel;
			r["vipExp"] = a.VipExp;
			return r;
		}

		/// <summary>Refuses every purchase unless a test has switched receipts on (AcceptReceipts); then accepts one on
		/// the store's receipt: signed_data (or receipt) is the store's JSON naming the product (productId) with an order
		/// id or purchase token never used before; a Google Play one carries a signature.</summary>
		void Verify(JsonData data, string sku)
		{
			if (!AcceptReceipts)
				throw new ServerError("418", "purchase not verified");
			string raw = Str(data, "signed_data");
			bool google = raw != "";
			if (!google) raw = Str(data, "receipt");
			JsonData receipt = null;
			try { receipt = JsonMapper.ToObject(raw); } catch (Exception) { }
			string product = Str(receipt, "productId") != "" ? Str(receipt, "productId") : Str(receipt, "product_id");
			string token = new[] { "purchaseToken", "purchase_token", "orderId" }.Select(k => Str(receipt, k)).FirstOrDefault(t => t != "") ?? "";
			bool paid = Str(receipt, "purchaseState") == "" || Str(receipt, "purchaseState") == "0";
			if (product == "" || product != sku || token == "" || !paid || (google && Str(data, "signature") == "") || m_receipts.Contains(token))
				throw new ServerError("418", "purchase not verified");
			m_receipts.Add(token);
		}

		JsonData Package()
		{
			JsonData p = new JsonData();
			p["uid"] = "1";
			p["saleTicket"] = "20";
			p["saleCoin"] = "1000000";
			p["vipPoint"] = "100";
			p["originPrice"] = "19.99";
			p["price"] = "9.99";
			p["googlePlayProduct"] = PackageSku;
			p["iphoneProduct"] = PackageSku;
			p["webglProduct"] = PackageSku;
			p["imageUrl"] = BaseUrl + "package.png";
			p["saleRate"] = "50";
			p["saleTime"] = "86400";
			p["saleType"] = "0";
			p["viewRate"] = "100";
			return p;
		}

		static JsonData RankJson(Account a, long score)
		{
			JsonData d = new JsonData();
			d["fb_name"] = a.Name;
			d["fb_id"] = a.FacebookId;
			d["locale"] = a.Locale;
			d["rankScore"] = score;
			d["exp"] = a.Exp;
			return d;
		}

		static JsonData PlayInfo(Account a)
		{
			JsonData d = Obj();
			foreach (KeyValuePair<string, double> p in a.PlayInfo)
				if (p.Key.EndsWith("_max_bet")) d[p.Key] = p.Value; else d[p.Key] = (long)p.Value;
			return d;
		}
	}
}
