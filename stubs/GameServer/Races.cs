// A plain stand-in of the game's web server: the rolling race schedule. A race ends at every multiple of
// Races.Interval seconds; each one is generated from its index alone, so reloads give the same race.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public static class Races
	{
		public static int Interval = 300;   // = the betting window the balance data announces (raceTime)
		static readonly int[] Distances = { 1000, 1100, 1200, 1300, 1400, 1700, 1800, 1900, 2000 };
		static readonly string[] Places = { "Tokyo", "Kyoto", "Hanshin", "Nakayama", "Chukyo" };
		static readonly string[] Roads = { "Good", "Firm", "Soft", "Heavy" };
		static readonly string[] Weathers = { "Sunny", "Cloudy", "Rainy" };
		static readonly string[] Syllables = { "ka", "ze", "ro", "mi", "na", "to", "ri", "su", "ha", "yu", "ko", "de" };
		static readonly string[] Styles = { "Front", "Stalker", "Closer", "Chaser" };

		/// <summary>The races whose end lies from two intervals ago to an hour ahead.</summary>
		public static JsonData Schedule(long now)
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			long first = now / Interval - 2;
			for (long idx = first; idx <= first + 14; idx++)
				list.Add(Race((int)idx));
			return list;
		}

		/// <summary>Section splits (S1T...) in metres for a distance: 200 each, the fourth 100 when distance/100 is odd,
		/// the last 200 m being G1T.</summary>
		public static List<int> Sections(int distance)
		{
			List<int> parts = new List<int>();
			int left = distance - 200;
			for (int i = 1; left > 0; i++)
			{
				int m = (i == 4 && distance / 100 % 2 != 0) ? 100 : 200;
				parts.Add(m);
				left -= m;
			}
			return parts;
		}

		public static JsonData Race(int idx)
		{
			Random rnd = new Random(idx);
			int n = rnd.Next(8, 11);
			int distance = Distances[rnd.Next(Distances.Length)];
			List<int> sections = Sections(distance);
			double[] speed = new double[n + 1];     // m/s, the horse's ability
			double[] total = new double[n + 1];
			JsonData recoded = Array();
			for (int h = 1; h <= n; h++)
			{
				speed[h] = 16.0 + rnd.NextDouble() * 1.2;
				JsonData rec = new JsonData();
				rec["hno"] = h;
				double sum = 0;
				for (int s = 0; s < 9; s++)
				{
					double t = s < sections.Count ? Math.Round(sections[s] / (speed[h] * (0.97 + rnd.NextDouble() * 0.06)), 2) : 0.0;
					rec["S" + (s + 1) + "T"] = t;
					sum += t;
				}
				double g = Math.Round(200 / (speed[h] * (0.95 + rnd.NextDouble() * 0.08)), 2);
				rec["G1T"] = g;
				total[h] = Math.Round(sum + g, 2);
				rec["SPT"] = total[h];
				rec["rec_t"] = total[h];
				recoded.Add(rec);
			}
			int[] ranks = Enumerable.Range(1, n).OrderBy(h => total[h]).ThenBy(h => h).ToArray();

			// Odds from the abilities: a horse's chance grows with its speed; the house keeps a fifth.
			double[] p = new double[n + 1];
			double norm = 0;
			for (int h = 1; h <= n; h++) norm += p[h] = Math.Exp((speed[h] - 16.6) * 4);
			for (int h = 1; h <= n; h++) p[h] /= norm;
			JsonData single = new JsonData();
			JsonData pairs = new JsonData();
			for (int i = 1; i <= n; i++)
			{
				single[i.ToString()] = Odds(1 / p[i]);
				if (i == n) continue;
				JsonData row = new JsonData();
				for (int j = i + 1; j <= n; j++)
					row[j.ToString()] = Odds(1 / (p[i] * p[j] / (1 - p[i]) + p[j] * p[i] / (1 - p[j])));
				pairs[i.ToString()] = row;
			}
			int a = Math.Min(ranks[0], ranks[1]), b = Math.Max(ranks[0], ranks[1]);
			JsonData result = new JsonData();
			result["ranks"] = Array(ranks);
			result["single_"] = (double)single[ranks[0].ToString()];
			result["double_"] = (double)pairs[a.ToString()][b.ToString()];
			result["triple_"] = 0.0;
			JsonData dividend = new JsonData();
			dividend["single_"] = single;
			dividend["double_"] = pairs;

			int[] popularity = Enumerable.Range(1, n).OrderByDescending(h => p[h]).ToArray();
			JsonData common = Array();
			for (int h = 1; h <= n; h++)
			{
				JsonData info = new JsonData();
				info["hno"] = h;
				info["hname"] = Name(rnd);
				info["p_r"] = (System.Array.IndexOf(popularity, h) + 1).ToString();
				info["r_i"] = rnd.Next(1, 100);
				info["m_l"] = rnd.Next(52, 58);
				info["r_e"] = rnd.Next(1, 30);
				info["r_h"] = rnd.Next(1, 10);
				info["r_w"] = rnd.Next(440, 520);
				info["r_j"] = rnd.Next(40, 100);
				info["c_d"] = rnd.Next(1, 6);
				info["s_c"] = (int)Math.Round((speed[h] - 15.5) * 50 + rnd.Next(0, 20));
				info["s_g"] = (int)Math.Round((speed[h] - 15.5) * 50 + rnd.Next(0, 20));
				info["s1f"] = Math.Round(200 / speed[h] + 0.01, 1);
				info["g3f"] = Math.Round(600 / speed[h] + 0.01, 1);
				info["rq"] = (int)Math.Round(p[h] * 200);
				info["h_k"] = Styles[rnd.Next(Styles.Length)];
				info["sx"] = rnd.Next(2) == 0 ? "M" : "F";
				info["rm"] = "";
				info["r3r"] = Array(rnd.Next(1, n + 1), rnd.Next(1, n + 1), rnd.Next(1, n + 1));
				common.Add(info);
			}
			JsonData infoBlock = new JsonData();
			infoBlock["common"] = common;

			JsonData race = new JsonData();
			race["idx"] = idx;
			race["place"] = Places[rnd.Next(Places.Length)];
			race["roadState"] = Roads[rnd.Next(Roads.Length)];
			race["weather"] = Weathers[rnd.Next(Weathers.Length)];
			race["temperature"] = rnd.Next(5, 30);
			race["wind"] = rnd.Next(0, 8);
			race["horseEntryCount"] = n;
			race["distance"] = distance;
			race["rank"] = "OPEN";
			race["endDate"] = idx * Interval;
			race["isTutorial"] = false;
			race["isHint"] = false;
			race["recoded"] = recoded;
			race["result"] = result;
			race["dividend"] = dividend;
			race["raceInfo"] = Array(infoBlock);
			return race;
		}

		static double Odds(double fair)
		{
			return Math.Max(1.1, Math.Round(fair * 0.8, 1)) + 0.0;
		}

		static string Name(Random rnd)
		{
			string s = "";
			for (int i = rnd.Next(2, 4); i > 0; i--) s += Syllables[rnd.Next(Syllables.Length)];
			return char.ToUpper(s[0]) + s.Substring(1);
		}

		public static JsonData Array(params object[] items)
		{
			JsonData a = new JsonData();
			a.SetJsonType(JsonType.Array);
			foreach (object o in items)
				a.Add(o is JsonData ? (JsonData)o : o is int ? new JsonData((int)o) : new JsonData(o));
			return a;
		}

		static JsonData Array(int[] items)
		{
			JsonData a = new JsonData();
			a.SetJsonType(JsonType.Array);
			foreach (int i in items) a.Add(i);
			return a;
		}
	}
}
