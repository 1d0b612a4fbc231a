/*
 * Builds the slot rules for each class. A factory picks one of five subclasses by class number,
 * and SetData loads that category's symbol and pay rows through MgrTable and expands them into one
 * weighted reel strip per reel. CheckPay maps three reel symbols to the first matching pay row.
 * The subclasses score pay rows the same way, except that each gives the -2 wildcard its own
 * symbol group or none, while -1 matches any symbol other than the first reel's. SlotMachine draws
 * symbols from the strips and calls CheckPay once per pay line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TupleList = System.Collections.Generic.List<System.Tuple<string, object>>;
using HutongGames.PlayMaker;

/// <summary>
/// The three lists are filled only by SetData, so the getters return null until it has run.
/// </summary>
public class BaseSlotData
{
    protected List<SlotSymbolTableData>     symbolTableDataList;
    protected List<SlotPayTableData>        payTableDataList;
    /// <summary>
    /// One list per reel, kept in symbol table order, with each symbol index repeated as many times
    /// as its weight on that reel.
    /// </summary>
    protected List<List<int>>               reelTableDataList;
    
    public static BaseSlotData Create(int lineCout, int classType)
    {
        BaseSlotData data = null;

        // Class numbers 0 to 4 pick a subclass; any other number leaves data null, and the SetData
        // call below then throws.
        if      (classType == 0 ) { data = new SlotData_Bronze();     }
        else if (classType == 1 ) { data = new SlotData_Silver();     }
        else if (classType == 2 ) { data = new SlotData_Gold();       }
        else if (classType == 3 ) { data = new SlotData_Platinum();        }
        else if (classType == 4 ) { data = new SlotData_diamond();        }

        // The class number also serves as the table category that SetData filters both tables on.
        data.SetData(lineCout, classType);

        return data;
    }
    public void SetData(int lineCount, int category)
    {
        symbolTableDataList = MgrTable.GetList<SlotSymbolTableData>("category", category.ToString());
        payTableDataList    = MgrTable.GetList<SlotPayTableData>("category", category.ToString());
        reelTableDataList   = new List<List<int>>();

        // lineCount is the number of reels, and reel i reads reels[i] of every symbol row, so each
        // row needs at least lineCount weights.
        for (int i = 0; i < lineCount; i++)
        {
            List<int> list = new List<int>();

            for(int index0 = 0;index0<symbolTableDataList.Count;index0++)
            {
                // Weights become repeat counts. If symbol 0 has weight 2 and symbol 1 has weight 3
                // on reel i, the strip is [0,0,1,1,1], so a uniform draw from it gives 2/5 and
                // 3/5.
                for (int index1 = 0; index1 < symbolTableDataList[index0].reels[i]; index1++)
                {
                    list.Add(symbolTableDataList[index0].index);
                }
            }

            reelTableDataList.Add(list);
        }
    }

    public List<SlotSymbolTableData> getSymbolTableDataList()
    {
        return symbolTableDataList;
    }
    public List<SlotPayTableData> getPayTableDataList()
    {
        return payTableDataList;
    }

    public List<List<int>> getReelTableDataList()
    {
        return reelTableDataList;
    }

    /// <summary>
    /// 종류별 당첨 확인.
    /// </summary>
    /// <returns>The pay.</returns>
    /// <param name="index0">Index0.</param>
    /// <param name="index1">Index1.</param>
    /// <param name="index2">Index2.</param>
    public virtual SlotPayTableData CheckPay(int index0, int index1, int index2)
    {
        // Requires an exact match on all three positions. Rows are tried in table order, so the
        // first matching row wins, and null means no pay.
        foreach(SlotPayTableData table in payTableDataList)
        {
            if(index0 == table.win0 && index1 == table.win1 && index2 == table.win2)
            {
                return table;
            }
        }

        return null;
    }
}

public class SlotData_Bronze : BaseSlotData
{
    public SlotData_Bronze()
    {
    }

    /// <summary>
    /// The first reel's symbol is passed as the reference for all three checks, so a -1 slot means
    /// any symbol except the one on the first reel. For example, row (3,-1,-1) matches reels
    /// (3,4,2) but not (3,3,2).
    /// </summary>
    public override SlotPayTableData CheckPay(int index0, int index1, int index2)
    {
        foreach(SlotPayTableData table in payTableDataList)
        {
            if(
                checkIndex(index0,table.win0,index0) &&
                checkIndex(index1,table.win1,index0) &&
                checkIndex(index2,table.win2,index0))
            {
                return table;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true for -1 when the symbol differs from anyIndex, true for -2 when the symbol is 5,
    /// 6 or 7, and otherwise true only on an exact match. A -1 in win0 always falls through to the
    /// exact comparison, because the first reel's symbol equals anyIndex.
    /// </summary>
    bool checkIndex(int symbolIndex, int winIndex, int anyIndex)
    {
        if(winIndex == -1 && anyIndex != symbolIndex)
        {
            return true;
        }

        if(winIndex == -2)
        {
            return (symbolIndex == 5 || symbolIndex == 6 || symbolIndex == 7);
        }

        return symbolIndex == winIndex;
    }
}

public class SlotData_Silver : BaseSlotData
{
    public SlotData_Silver()
    {
    }

    /// <summary>
    /// Checks the pay.
    /// </summary>
    /// <returns>The pay.</returns>
    /// <param name="index0">Index0.</param>
    /// <param name="index1">Index1.</param>
    /// <param name="index2">Index2.</param>
    public override SlotPayTableData CheckPay(int index0, int index1, int index2)
    {
        // Uses the same three-way test as the Bronze class, with the first reel's symbol as the
        // reference for -1.
        foreach(SlotPayTableData table in payTableDataList)
        {
            if(
                checkIndex(index0,table.win0,index0) &&
                checkIndex(index1,table.win1,index0) &&
                checkIndex(index2,table.win2,index0))
            {
                return table;
            }
        }

        return null;
    }

    bool checkIndex(int symbolIndex, int winIndex, int anyIndex)
    {
        if(winIndex == -1 && anyIndex != symbolIndex)
        {
            return true;
        }

        // For this class the -2 group is symbols 5 and 6 only.
        if(winIndex == -2)
        {
            return (symbolIndex == 5 || symbolIndex == 6);
        }

        return symbolIndex == winIndex;
    }
}

public class SlotData_Gold : BaseSlotData
{
    public SlotData_Gold()
    {
    }

    /// <summary>
    /// Checks the pay.
    /// </summary>
    /// <returns>The pay.</returns>
    /// <param name="index0">Index0.</param>
    /// <param name="index1">Index1.</param>
    /// <param name="index2">Index2.</param>
    public override SlotPayTableData CheckPay(int index0, int index1, int index2)
    {
        foreach(SlotPayTableData table in payTableDataList)
        {
            if(
                checkIndex(index0,table.win0,index0) &&
                checkIndex(index1,table.win1,index0) &&
                checkIndex(index2,table.win2,index0))
            {
                return table;
            }
        }

        return null;
    }

    /// <summary>
    /// There is no -2 branch here, so a -2 in a pay row is compared as a plain value.
    /// </summary>
    bool checkIndex(int symbolIndex, int winIndex, int anyIndex)
    {
        if(winIndex == -1 && anyIndex != symbolIndex)
        {
            return true;
        }

        return symbolIndex == winIndex;
    }
}

public class SlotData_Platinum : BaseSlotData
{
    public SlotData_Platinum()
    {
    }
    /// <summary>
    /// Checks the pay.
    /// </summary>
    /// <returns>The pay.</returns>
    /// <param name="index0">Index0.</param>
    /// <param name="index1">Index1.</param>
    /// <param name="index2">Index2.</param>
    public override SlotPayTableData CheckPay(int index0, int index1, int index2)
    {
        foreach(SlotPayTableData table in payTableDataList)
        {
            if(
                checkIndex(index0,table.win0,index0) &&
                checkIndex(index1,table.win1,index0) &&
                checkIndex(index2,table.win2,index0))
            {
                return table;
            }
        }

        return null;
    }

    bool checkIndex(int symbolIndex, int winIndex, int anyIndex)
    {
        if(winIndex == -1 && anyIndex != symbolIndex)
        {
            return true;
        }

        // For this class the -2 group is symbols 1, 2 and 3.
        if(winIndex == -2)
        {
            return (symbolIndex == 1 || symbolIndex == 2 || symbolIndex == 3);
        }

        return symbolIndex == winIndex;
    }
}

public class SlotData_diamond : BaseSlotData
{
    public SlotData_diamond()
    {
    }
    /// <summary>
    /// Checks the pay.
    /// </summary>
    /// <returns>The pay.</returns>
    /// <param name="index0">Index0.</param>
    /// <param name="index1">Index1.</param>
    /// <param name="index2">Index2.</param>
    public override SlotPayTableData CheckPay(int index0, int index1, int index2)
    {
        foreach(SlotPayTableData table in payTableDataList)
        {
            if(
                checkIndex(index0,table.win0,index0) &&
                checkIndex(index1,table.win1,index0) &&
                checkIndex(index2,table.win2,index0))
            {
                return table;
            }
        }

        return null;
    }

    bool checkIndex(int symbolIndex, int winIndex, int anyIndex)
    {
        if(winIndex == -1 && anyIndex != symbolIndex)
        {
            return true;
        }

        // For this class the -2 group is symbols 1 and 2.
        if(winIndex == -2)
        {
            return symbolIndex == 1 || symbolIndex == 2;
        }

        return symbolIndex == winIndex;
    }
}
