/*
 * Holds a list of bets whose odds are being updated, rewrites their rates by matching horse
 * numbers, and hands the same list back. While m_arrBettingData is empty, CopyBettingData keeps a
 * reference to the caller's ArrayList rather than a copy. ChangeData therefore rewrites betRate on
 * the caller's BettingData objects, and ClearReturnArrayData empties the caller's list as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BettingBoardRateController : MonoBehaviour
{
    public bool m_isDataCopied = false;

    Dictionary<GameObject, UILabel> m_dicBettingBoardLabels = new Dictionary<GameObject,UILabel>();

    BettingData[] m_arrBettingData = new BettingData[0];

    ArrayList m_bettingData = new ArrayList();

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void CopyBettingData(ArrayList arrayList)
    {
        if ( m_arrBettingData.Length < 1)
        {
            m_bettingData = arrayList;
        }
        else
        {
            arrayList.CopyTo(arrayList.Count - 1, m_arrBettingData, m_arrBettingData.Length - 1, 1);
            m_bettingData.AddRange(m_arrBettingData);
        }
    }

    /// <summary>
    /// A num2 or num3 of 0 means the number is not given. (4,0,0) matches entries with at most one
    /// number, starting with 4. (4,7,0) matches entries with more than one number, starting 4 then
    /// 7. (4,7,2) matches entries with more than two numbers, starting 4, 7, 2. Every match gets
    /// value as its new betRate.
    /// </summary>
    public void ChangeData(int num1, int num2, int num3 , string value)
    {
        
        if ( m_bettingData != null)
        {
            for (int i = 0; i < m_bettingData.Count; i++ )
            {
                BettingData tempData = (BettingData)m_bettingData[i];

                if ( num3.Equals(0) )
                {
                    if(num2.Equals(0))
                    {
                        if(tempData.number[0].Count <= 1 && num1.Equals(tempData.number[0][0]))
                        {
                            tempData.betRate = value;
                        }
                    }
                    else if ( tempData.number[0].Count > 1 && num1.Equals(tempData.number[0][0]) && num2.Equals(tempData.number[0][1]))
                    {
                        tempData.betRate = value;
                    }
                }
                else if (tempData.number[0].Count > 2 && num1.Equals(tempData.number[0][0]) && num2.Equals(tempData.number[0][1]) && num3.Equals(tempData.number[0][2]))
                {
                    tempData.betRate = value;
                }
            }
        }
    }

    public void ClearReturnArrayData()
    {
        m_bettingData.Clear();
        // Only the entries are zeroed; the array keeps its length.
        System.Array.Clear(m_arrBettingData, 0, m_arrBettingData.Length);
    }

    public ArrayList GetChangedRateArray()
    {
        return m_bettingData;
    }

}
