using UnityEngine; 
using System; 


/// <summary>
/// Rank data.
/// </summary>
[System.Serializable]
public class RankData
{
	public int like;
	public int hit;
	public long hit_price;
	/// <summary>
	/// Used as the texture cache key and to build the profile picture request in the rank scroll
	/// views.
	/// </summary>
	public string fb_id;
	public int rank;
	public string profile_url;
	public string name;
	public string common_date;
	/// <summary>
	/// Field names mirror the JSON keys shown below.
	/// </summary>
	public bool is_like;
}

/// <summary>
/// Rank.
/// </summary>
[System.Serializable]
public class Rank
{

}

/*"rank": [
	{
		"like": like,
		"hit": hit,
		"hit_price": hit_price,
		"fb_id": "fb_id",
		"rank": rank
		"profile_url": "facebookprofile_url",
		"name": "name",
		"common_date": "date",
		"is_like": true/false
	},
	...
]*/
