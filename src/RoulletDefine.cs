/*
 * Public static tuning values; twelve 30-degree cells together span 360 degrees.
 */
using UnityEngine;

public class RoulletDefine {
	public static int CELL_COUNT = 12;
	public static float SPIN_TIME = 5.0f;
	public static float CELL_ANGLE = 30f;
	public static float PINANI_ANGLE = 5;
	public static int BASE_ROTATE = 6;
}
