using UnityEngine; 
using System; 
using System.Collections.Generic; 


/// <summary>
/// Last rank.
/// </summary>
[System.Serializable]
public class LastRank
{
	public int rank;
	public int fame;
}

/// <summary>
/// Last rank info data.
/// </summary>
[System.Serializable]
public class LastRankInfoData
{
	public long hit_price;
	public int hit;
	public string fb_id;
	public int like;
	/// <summary>
	/// Nested object holding the previous rank and fame, kept apart from the current rank field.
	/// </summary>
	public LastRank last_rank;
	public int rank;
	public string profile_url;
	public string name;
	public string common_date;
	/// <summary>
	/// Field names mirror the JSON keys shown below; keep them in step with the payload.
	/// </summary>
	public bool is_like;
}

/// <summary>
/// Last rank info.
/// </summary>
[System.Serializable]
public class LastRankInfo
{
	/// <summary>
	/// Holds the "rank" array of entries; stays null if the key is absent.
	/// </summary>
	public List<LastRankInfoData> rank;
}

/*"rank": [
	{
		"hit_price": hit_price,
		"hit": hit,
		"fb_id": "fb_id",
		"like": like,
		"last_rank": {
			"rank": last_rank,
			"fame": last_fame
		},
		"rank": rank,
		"profile_url": "profile_url",
		"name": "name",
		"common_date": "date",
		"is_like": true/false
	},
	...
]*/
