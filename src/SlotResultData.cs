/*
 * Plain data holders for a spin: a queued 3x3 outcome grid with its sign flag, and the scored
 * result passed to the result callback and the win animation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NGUI = NGUITools;
using TupleList = System.Collections.Generic.List<System.Tuple<string,object>>;

public class SlotTileData
{
    public bool flag;
    public int[,] symbols;

    public SlotTileData()
    {

    }
}

public class SlotResultData
{
    /// <summary>
    /// KeyPair
    /// key   : 어느 라인.
    /// value : 일치하는 타일.
    /// </summary>
    public Dictionary<int,List<int>>    correctTileList = new Dictionary<int,List<int>>();
    public List<SlotPayTableData>       payTableDataList = new List<SlotPayTableData>();
    public long                         reward;
    /// <summary>
    /// The highest pay multiplier among the winning lines, not an amount of money.
    /// </summary>
    public double                       maxBet;

    public SlotResultData()
    {
    }
}
