/*
 * Shared race types: an enum of speed phases, two comparers used with List.Sort on the rank list,
 * and per-section speed data.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#region File Type Enum

public enum eSpeedType
{
	START_UP_SPEED, // 출발속도
	CRUISING_SPEED, // 순항속도
	RUSH_SPEED,    // 스퍼드
	FINAL_SPPED   // 종료속도 
};

#endregion

#region Horse Compare 에 사용하는 함수들.

/// <summary>
/// Sorts by descending m_fMoveDistance: 800 against 750 returns -1, which puts the farther horse
/// first.
/// </summary>
class cHorseCompare : IComparer<RacingHorse>
{
	public int Compare(RacingHorse x, RacingHorse y)
	{
		if( x.m_fMoveDistance > y.m_fMoveDistance)
		{
			return -1;
		}
		else if( x.m_fMoveDistance < y.m_fMoveDistance)
		{
			return 1;
		}
		else 
		{
			return 0;
		}
	}
}

/// <summary>
/// Sorts by ascending recorded SPT, so the shortest time comes first.
/// </summary>
class cHorseRecordCompare : IComparer<RacingHorse>
{
	public int Compare(RacingHorse x, RacingHorse y)
	{
		if( x.m_SimulRecordData.SPT < y.m_SimulRecordData.SPT)
		{
			return -1;
		}
		else if( x.m_SimulRecordData.SPT > y.m_SimulRecordData.SPT)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
}

#endregion


#region Jockey Data Information
public class RacingSectionSpeed
{
	public float m_fDistance = 200.0f; // 200미터를 기점..
	public float m_fSpeed = 0f; // 메터당 속도
	public float m_fSectionTime = 0.0f; // 이거 실제 사용하지은거는 아닙니다. 단지 계산하기 위해서 적는것.
};
#endregion
