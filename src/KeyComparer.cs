/*
 * Treats two string-to-double pairs as equal when their keys match, whatever the values, so
 * Distinct or a HashSet keeps one pair per key.
 */
using System;
using System.Collections.Generic;

public class KeyComparer : IEqualityComparer<KeyValuePair<string, double>> {
	public bool Equals(KeyValuePair<string, double> x, KeyValuePair<string, double> y) {
		return ((string)x.Key).Equals(y.Key);
	}
	
	public int GetHashCode(KeyValuePair<string, double> obj) {
		return obj.Key.GetHashCode();
	}
}
