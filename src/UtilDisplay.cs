/*
 * Reduces a screen size to its smallest whole-number ratio with Euclid's algorithm, e.g. 1920 by
 * 1080: divisor 120, result 16 by 9.
 */
using UnityEngine;

public class UtilDisplay {
	//해상도 비율 구하기
	public static Vector2 GetResolutionRatio(Vector2 resolution) {
		float x = 0;
		float y = 0;
		float Remainder = 0;
		
		if (resolution.x < resolution.y) {
			x = resolution.x;
			y = resolution.y;
		}
		else {
			x = resolution.y;
			y = resolution.x;
		}
		do {
			Remainder = x % y;
			x = y;
			y = Remainder;
		} while(Remainder != 0.0f);
		
		return new Vector2(resolution.x / x, resolution.y / x);
	}
}
