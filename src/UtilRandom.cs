using System;

/// <summary>
/// Produces pseudo-random unsigned integers from a shared 16-word state, seeded once from the clock
/// through System.Random in the static constructor. Each Next() mixes three state words and steps
/// index back by one modulo 16; the bounded overloads reduce that result with %.
/// </summary>
public class UtilRandom {
	static uint[] state = new uint[16];
	static uint index = 0;
	
	static UtilRandom() {
		System.Random r = new System.Random( (int)DateTime.Now.Ticks );
		
		for( int i = 0; i < 16; i++ )
		{
			state[i] = (uint)r.Next();
		}
	}
	
	internal static uint Next(int minValue, int maxValue) {
		// maxValue must exceed minValue, since equal values divide by zero, e.g. Next(5, 5). With
		// 3 and 8 the result is Next() % 5 + 3, in the range 3 to 7.
		return (uint)(Next() % (maxValue - minValue) + minValue);
	}

	public static uint Next(uint maxValue) {
		return Next() % maxValue;
	}
	
	public static uint Next() {
		uint a = state[index];
		uint b, c, d;
		c = state[(index + 13) & 15];
		b = a ^ c ^ (a << 16) ^ (c << 15);
		c = state[(index + 9) & 15];
		c ^= (c >> 11);
		a = state[index] = b ^ c;
		d = a ^ ((a << 5) & 0xda442d24U);
		index = (index + 15) & 15;
		a = state[index];
		state[index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
		
		return state[index];
	}
}
