/*
 * Static local positions for the six table cards; BaccaractTable.Start applies the _RESET values.
 * Player cards sit at negative x, and banker cards mirror them at the same y with positive x.
 * These fields are static and mutable, so a change at runtime affects every reader.
 */
using UnityEngine;

public class CardPos  {

	
	public static Vector3 CardMove_Pos = new Vector3 (0, 0);

	/// <summary>
	/// Each card's named variants hold identical coordinates; for example, P1 is (-490, -90) in
	/// RESET, TWO_WIN, LEFT and THREE_WIN.
	/// </summary>
	public static Vector3 CardP0_POS_RESET = new Vector3 (-320, -90);
	public static Vector3 CardP0_POS_TWO_WIN = new Vector3 (-320, -90);
	
	public static Vector3 CardP1_POS_RESET = new Vector3 (-490, -90);
	public static Vector3 CardP1_POS_TWO_WIN = new Vector3 (-490, -90);
	public static Vector3 CardP1_POS_LEFT = new Vector3 (-490, -90);
	public static Vector3 CardP1_POS_THREE_WIN = new Vector3 (-490, -90);
	
	public static Vector3 CardP2_POS_RESET = new Vector3 (-405, -135);
	public static Vector3 CardP2_POS_LEFT = new Vector3 (-405, -135);
	public static Vector3 CardP2_POS_THREE_WIN = new Vector3 (-405, -135);
	
	
	public static Vector3 CardB0_POS_RESET = new Vector3 (320, -90);
	public static Vector3 CardB0_POS_TWO_WIN = new Vector3 ( 320, -90);
	
	public static Vector3 CardB1_POS_RESET = new Vector3 ( 490, -90);
	public static Vector3 CardB1_POS_TWO_WIN = new Vector3 ( 490, -90);
	public static Vector3 CardB1_POS_LEFT = new Vector3 ( 490, -90);
	public static Vector3 CardB1_POS_THREE_WIN = new Vector3 ( 490, -90);
	
	public static Vector3 CardB2_POS_RESET = new Vector3 ( 405, -135);
	public static Vector3 CardB2_POS_LEFT = new Vector3 ( 405, -135);
	public static Vector3 CardB2_POS_THREE_WIN = new Vector3 ( 405, -135);
}
