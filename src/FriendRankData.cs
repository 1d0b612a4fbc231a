using UnityEngine; 
using System; 
using System.Collections.Generic; 


/// <summary>
/// GFriend rank data.
/// </summary>
[System.Serializable]
public class FriendRankData
{
	/// <summary>
	/// Field names match the JSON keys shown below this class so the serializer can fill them;
	/// renaming a field stops it from being filled.
	/// </summary>
	public int hit;
	public long hit_price;
	public string fb_id;
	public int rank;
	public string profile_url;
	public string update_date;
	public string name;
}

/// <summary>
/// GFriendRank.
/// </summary>
[System.Serializable]
public class FriendRank
{
	/// <summary>
	/// Holds the "friend_rank" array; stays null if the key is absent.
	/// </summary>
	public List<FriendRankData> friend_rank;
}

/*"friend_rank": [
	{
		"hit": hit,
		"hit_price": hit_price,
		"fb_id": "fb_id",
		"rank": rank,
		"profile_url": "profile_url",
		"update_date": "yyyy-mm-dd hh:mm:ss",
		"name": "name"
	},
	{
		"hit": hit,
		"hit_price": hit_price,
		"fb_id": "fb_id",
		"rank": rank,
		"profile_url": "profile_url",
		"update_date": "yyyy-mm-dd hh:mm:ss",
		"name": "name"
	},
	...
]*/
