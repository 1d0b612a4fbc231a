/*
 * Copies an ArrayList into a typed List, casting each item to T, and reorders a List at random by
 * drawing each remaining index once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UtilArray {
	public static List<T> ToList<T>(ArrayList arrayList) {
		List<T> arr = new List<T>(arrayList.Count);
		foreach (T item in arrayList) {
			arr.Add(item);
		}
		return arr;
	}

	public static void Shuffle<T>(ref List<T> t) {
		List<T> tem = new List<T>();
		Random random = new Random();
		List<int> idx = new List<int>();
		for (int i=0;i<t.Count;i++) {
			idx.Add(i);
		}
		while(idx.Count>0) {
			int r = random.Next(0,idx.Count);
			tem.Add(t[idx[r]]);
			idx.RemoveAt(r);
		}
		// The caller's variable now points at a new list; the old list object keeps its order for
		// any other code holding it.
		t = new List<T>(tem);
	}
}
