//Horse Data 순위 비교
class cHorseDataCompare : System.Collections.Generic.IComparer<SimulatorRecodedData> {
	/// <summary>
	/// Ascending by SPT, so the smallest SPT sorts first, e.g. 61.2 before 62.0. Equal SPT returns
	/// 0, and List.Sort does not keep the input order of ties.
	/// </summary>
	public int Compare(SimulatorRecodedData a, SimulatorRecodedData b) {
		if(a.SPT < b.SPT) return -1;
		else if(a.SPT > b.SPT) return 1;
		return 0;
	}
}

//CardData Number (숫자) 순으로 비교
class CardDataNumberCompare : System.Collections.Generic.IComparer<CardData> {
	/// <summary>
	/// Ascending by card number; equal numbers return 0.
	/// </summary>
	public int Compare(CardData a, CardData b) {
		if (a.number < b.number) return -1;
		else if (a.number > b.number) return 1;
		return 0;
	}
}

//Derby Single Rate 순으로 비교
class DerbySingleRateCompare : System.Collections.Generic.IComparer<System.Collections.Generic.KeyValuePair<int, float>> {
	/// <summary>
	/// Ascending by Value, so the lowest rate sorts first; the key takes no part.
	/// </summary>
	public int Compare(System.Collections.Generic.KeyValuePair<int, float> a, System.Collections.Generic.KeyValuePair<int, float> b) {
		if (a.Value < b.Value) return -1;
		else if (a.Value > b.Value) return 1;
		return 0;
	}
}

//Derby Double Rate 순으로 비교
class DerbyDoubleRateCompare : System.Collections.Generic.IComparer<System.Collections.Generic.KeyValuePair<string, float>> {
	public int Compare(System.Collections.Generic.KeyValuePair<string, float> a, System.Collections.Generic.KeyValuePair<string, float> b) {
		if (a.Value < b.Value) return -1;
		else if (a.Value > b.Value) return 1;
		return 0;
	}
}

//RankData Point 순으로 비교
class RankDataCompare : System.Collections.IComparer {
	/// <summary>
	/// Descending by point, the reverse of the other comparers: the higher point returns -1 and
	/// sorts first. Both arguments are cast to RankData, so any other type throws
	/// InvalidCastException.
	/// </summary>
	public int Compare(object a, object b) {
		RankData x = (RankData)a;
		RankData y = (RankData)b;
		
		if(x.point > y.point) return -1;
		else if(x.point < y.point) return 1;
		return 0;
	}
}
