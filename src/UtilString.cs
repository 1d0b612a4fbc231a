/*
 * String helpers for showing numbers: thousands separators, two-digit padding, line-break
 * conversion, and short money forms with K, M and G suffixes.
 */
using System;
using System.Text;

public static class UtilString {
    /// <summary>
    /// Strings of three or fewer characters come back unchanged. Otherwise it finds the decimal
    /// point, or the end when there is none, and walks left from there, inserting a comma each time
    /// the digit count reaches a multiple of three; digits after the point are untouched, e.g.
    /// "1234.5" gives "1,234.5".
    /// </summary>
    public static string CommaFormat(this string str) {
        if (str.Length <= 3)
            return str;

        StringBuilder sb = new StringBuilder(str);
        int im = 0;
        int iUnitCnt = 0;
        int iMinus = 0;

        for (im = 0; im < (int)sb.Length; im++) {
            if (sb[im].ToString() == ".")
                break;
        }
        // No comma goes before the leading digit or right after a minus sign. For example,
        // "-1234" gives "-1,234".
        for (int i = im - 1; i >= iMinus; i--) {
            if ((++iUnitCnt % 3) == 0 && i > (str[0] == '-' ? 1 : 0)) {
                sb.Insert(i, ',');
                iMinus++;
            }
        }
        return sb.ToString();
    }

	/// <summary>
	/// Pads only below 10, e.g. 7 gives "07" while 12 stays "12".
	/// </summary>
	public static string ZeroNumberFormat(int number) {
		if(number<10) return "0"+number;
		return number.ToString();
	}

	public static string ZeroNumberFormat(float number) {
		// Below 10 the fraction is cut off, e.g. 7.8 gives "07"; from 10 up the "##" format
		// rounds, e.g. 12.6 gives "13".
		if(number<10) return "0"+(int)number;
		return number.ToString("##");
	}

	public static string LineAlignmentFormat(string str) {
		// Turns each two-character backslash-n sequence into a newline followed by a carriage
		// return.
		return str.Replace("\\n", "\n\r");
	}

	/// <summary>
	/// Scales by the largest unit the number reaches and keeps at most one decimal, e.g. 1500 gives
	/// "1.5 K" and 2000000 gives "2 M"; below 1000 the plain number is returned.
	/// </summary>
	public static string MoneySimpleFormat(this long number) {
        if (number >= 1000000000L)
            return (number * 0.000000001).ToString("#.#") + " G";	//G (Giga)
        if (number >= 1000000L)
            return (number * 0.000001).ToString("#.#") + " M";	//M (Mega)
        if (number >= 1000L)
            return (number * 0.001).ToString("#.#") + " K";		//K (Kilo)
        return number.ToString();
    }

    /// <summary>
    /// Prints number as given without scaling; unit only picks the suffix, e.g. (3, 1000000) gives
    /// "3M". These suffixes carry no space, unlike the one-argument form.
    /// </summary>
    public static string MoneySimpleFormat(long number, int unit) {
        if (unit >= 1000000000)
            return number.ToString("#.#") + "G";	//G (Giga)
        if (unit >= 1000000)
            return number.ToString("#.#") + "M";	//M (Mega)
        if (unit >= 1000)
            return number.ToString("#.#") + "K";	//K (Kilo)
        return number.ToString();
    }

    /// <summary>
    /// Uses the same thresholds as the one-argument MoneySimpleFormat, e.g. 45000 gives 1000; below
    /// 1000 it returns 0, so dividing by the result would throw.
    /// </summary>
    public static long GetMoneySimpleFormat(long number) {
        if (number >= 1000000000L)
            return 1000000000L;	//G (Giga)
        if (number >= 1000000L)
            return 1000000L;	//M (Mega)
        if (number >= 1000L)
            return 1000L;	    //K (Kilo)
        return 0L;
    }
}
