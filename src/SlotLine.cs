/*
 * Holds one reel's column of tiles and moves it one step per RollCells call, recycling the tile at
 * array position 0 to the far end with the next symbol read from SlotMachine.m_symbolIndex.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TupleList = System.Collections.Generic.List<System.Tuple<string, object>>;
using HutongGames.PlayMaker;

public class SlotLine : MonoBehaviour {
    public int idx;
    public SlotTile[] tiles;
    public int readLineIndex;
	
	void Start () {
        
        
	}

    // Update is called once per frame
    void Update () {
	}
    

    /// <summary>
    /// After each roll, array position p holds idx TOTAL_CELL-1-p. Because a spin of N rolls reads
    /// entries from the last one down, the tile with idx j finally shows entry j, which
    /// GetTile(m_StartIndexY + row) relies on.
    /// </summary>
    public void RollCells(bool isLinear)
    {
        List<SlotTile> newTileList = new List<SlotTile>();
        int val = SlotMachine.TOTAL_CELL - 1;
        int posIdx = SlotMachine.TOTAL_CELL;

        for (int i = 1; i < SlotMachine.TOTAL_CELL; i++)
        {
            newTileList.Add(tiles[i]);
            tiles[i].idx = val--;
        }
        
        for (int i = 0; i < 1; i++)
        {
            newTileList.Add(tiles[i]);
            tiles[i].idx = val--;

            tiles[i].MoveTo(posIdx++);
            int rand = getSymbolType(idx);
            tiles[i].SetTileType(rand);
        }


        tiles = newTileList.ToArray();

        for (int i = 0; i < SlotMachine.TOTAL_CELL; i++)
        {
            tiles[i].TweenMoveTo(i, isLinear);
        }
    }

    /// <summary>
    /// Searches by idx, not by array position, and returns null when no tile has that idx.
    /// </summary>
    public SlotTile GetTile(int idx)
    {
        for (int i = 0; i < tiles.Length; i++)
        {
            if (tiles[i].idx == idx)
            {
                return tiles[i];
            }
        }
        return null;
    }

    // caution!! index is from 0 top to 4 down
    private int getSymbolType(int lineIndex)
    {
        // SpinInit sets readLineIndex to the last entry, and each roll moves it down by one.
        int type = SlotMachine.m_symbolIndex[idx][readLineIndex];
        readLineIndex--;

        return type;
    }
}
