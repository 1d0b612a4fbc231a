/*
 * Builds and queries a static 52-card table that maps a suit and rank pair to a card index and a
 * sprite name. generateCards must run before getIndex, because the list starts empty. Every entry
 * keeps idx = type * 13 + number - 1, with type 0 to 3 in the order spade, clover, heart, diamond,
 * and number 1 to 13 from ace to king.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardData
{
	/// <summary>
	/// Position of the card in the 0 to 51 table.
	/// </summary>
	public int idx    = 0;
    public int number = 0;
	/// <summary>
	/// Suit code from 0 to 3, as assigned in generateCards.
	/// </summary>
	public int type   = 0;
	public string spriteName;

    // constructor function
    public CardData(int _idx, int _type, int _number, string _spriteName)
    {
		idx = _idx;
		number = _number;
        type   = _type;
		spriteName = _spriteName;
    }
}

// setting
public class CARD_SETTING
{
	/// <summary>
	/// Shared by every caller and stays empty until generateCards runs.
	/// </summary>
	public static List<CardData> cards = new List<CardData>();

	/// <summary>
	/// Does a linear scan for the first card whose suit and rank both match and returns its idx. It
	/// returns -1 for an unknown pair, or for any pair while the table is empty. For example, type
	/// 2 with number 7 finds the entry whose idx is 32.
	/// </summary>
	public static int getIndex(int type, int number)
	{
		for(int i = 0; i < cards.Count; i ++)
		{
			if(cards[i].type == type && cards[i].number == number) {
				return cards[i].idx;
			}
		}
		
		return -1;
	}

	public static void generateCards()
	{
		// Clearing first means a repeated call rebuilds the same 52 entries rather than appending
		// duplicates.
		cards.Clear ();

		// spade
		cards.Add(new CardData(0,  0,  1, "Fullsizecards_68")); // Ax
		// Within each suit, idx rises by one with the rank, so the 2 of spades sits at 1.
		cards.Add(new CardData(1,  0,  2, "Fullsizecards_69")); // 2x
		cards.Add(new CardData(2,  0,  3, "Fullsizecards_70")); // 3x
		cards.Add(new CardData(3,  0,  4, "Fullsizecards_71")); // 4x
		cards.Add(new CardData(4,  0,  5, "Fullsizecards_72")); // 5x
		cards.Add(new CardData(5,	0,  6, "Fullsizecards_73")); // 6x
		cards.Add(new CardData(6,	0,  7, "Fullsizecards_74")); // 7x
		cards.Add(new CardData(7,	0,  8, "Fullsizecards_75")); // 8x
		cards.Add(new CardData(8,	0,  9, "Fullsizecards_76")); // 9x
		cards.Add(new CardData(9,	0, 10, "Fullsizecards_77")); // 10x
		cards.Add(new CardData(10,	0, 11, "Fullsizecards_78")); // Jx
		cards.Add(new CardData(11,	0, 12, "Fullsizecards_79")); // Qx
		cards.Add(new CardData(12,	0, 13, "Fullsizecards_80")); // Kx
		
		// clover
		cards.Add(new CardData(13,	1,  1, "Fullsizecards_42")); // Ax
		cards.Add(new CardData(14,	1,  2, "Fullsizecards_43")); // 2x
		cards.Add(new CardData(15,	1,  3, "Fullsizecards_44")); // 3x
		cards.Add(new CardData(16,	1,  4, "Fullsizecards_45")); // 4x
		cards.Add(new CardData(17,	1,  5, "Fullsizecards_46")); // 5x
		cards.Add(new CardData(18,	1,  6, "Fullsizecards_47")); // 6x
		cards.Add(new CardData(19,	1,  7, "Fullsizecards_48")); // 7x
		cards.Add(new CardData(20, 	1,  8, "Fullsizecards_49")); // 8x
		cards.Add(new CardData(21,	1,  9, "Fullsizecards_50")); // 9x
		cards.Add(new CardData(22,	1, 10, "Fullsizecards_51")); // 10x
		cards.Add(new CardData(23,	1, 11, "Fullsizecards_52")); // Jx
		cards.Add(new CardData(24,	1, 12, "Fullsizecards_53")); // Qx
		cards.Add(new CardData(25,	1, 13, "Fullsizecards_54")); // Kx
		
		// heart
		cards.Add(new CardData(26, 	2,  1, "Fullsizecards_94")); // Ax
		cards.Add(new CardData(27, 	2,  2, "Fullsizecards_95")); // 2x
		cards.Add(new CardData(28, 	2,  3, "Fullsizecards_96")); // 3x
		cards.Add(new CardData(29, 	2,  4, "Fullsizecards_97")); // 4x
		cards.Add(new CardData(30, 	2,  5, "Fullsizecards_98")); // 5x
		cards.Add(new CardData(31, 	2,  6, "Fullsizecards_99")); // 6x
		cards.Add(new CardData(32, 	2,  7, "Fullsizecards_100")); // 7x
		cards.Add(new CardData(33, 	2,  8, "Fullsizecards_101")); // 8x
		cards.Add(new CardData(34, 	2,  9, "Fullsizecards_102")); // 9x
		cards.Add(new CardData(35, 	2, 10, "Fullsizecards_103")); // 10x
		cards.Add(new CardData(36, 	2, 11, "Fullsizecards_104")); // Jx
		cards.Add(new CardData(37, 	2, 12, "Fullsizecards_105")); // Qx
		cards.Add(new CardData(38, 	2, 13, "Fullsizecards_106")); // Kx
		
		// diamond
		cards.Add(new CardData(39,	3, 1,  "Fullsizecards_03")); // Ax
		cards.Add(new CardData(40,	3, 2,  "Fullsizecards_05")); // 2x
		cards.Add(new CardData(41,	3, 3,  "Fullsizecards_07")); // 3x
		cards.Add(new CardData(42,	3, 4,  "Fullsizecards_09")); // 4x
		cards.Add(new CardData(43,	3, 5,  "Fullsizecards_11")); // 5x
		cards.Add(new CardData(44,	3, 6,  "Fullsizecards_13")); // 6x
		cards.Add(new CardData(45,	3, 7,  "Fullsizecards_15")); // 7x
		cards.Add(new CardData(46,	3, 8,  "Fullsizecards_17")); // 8x
		cards.Add(new CardData(47,	3, 9,  "Fullsizecards_19")); // 9x
		cards.Add(new CardData(48,	3, 10, "Fullsizecards_21")); // 10x
		cards.Add(new CardData(49,	3, 11, "Fullsizecards_23")); // Jx
		cards.Add(new CardData(50,	3, 12, "Fullsizecards_25")); // Qx
		cards.Add(new CardData(51,	3, 13, "Fullsizecards_27")); // Kx
    }
}
