/*
 * Holds the results of one attacker-to-target check. HitResultInfo keeps both IDs, a result code
 * that counts as success only when it is zero, condition ID lists for each side, and a resist
 * parameter whose type decides whether the weakness notice is shown. AddConditionResultInfo
 * collects the condition IDs that succeeded or were reflected.
 */
using UnityEngine;
using System.Collections.Generic;

/** 回避判定の結果 */
public class HitResultInfo
{
    /// <summary>
    /// Starts at 0, which m_bSuccess reads as success, so a result that is never set counts as a
    /// hit.
    /// </summary>
    public int						m_hitCheckResult;
    public int						m_fromMons;
	public int						m_targetMons;
	public List<int>				m_aFromCondition;
	public List<int>				m_aTargetCondition;
    public AbilityResistParam		m_resistInfo;

	/** 判定結果(HitInfoHelper.CHECK_* と同じ値) */
	public enum HIT_RESULT : int {
		eHit		= HitInfoHelper.CHECK_SUCCESS,	// 命中
		eMiss		= HitInfoHelper.CHECK_FAIL,		// ミス
		eReflect	= HitInfoHelper.CHECK_REFLECT,	// 反射
		eShift		= HitInfoHelper.CHECK_SKIP,		// 無効(判定なし)
	}
	
	/** コンストラクタ */
	public HitResultInfo( int fromId, int targetId )
	{
		m_hitCheckResult = 0;
		m_fromMons = fromId;
		m_targetMons = targetId;
        
        m_aFromCondition = new List<int>();
        m_aTargetCondition = new List<int>();
		// Starts with resist type -1, so bDispPlusWeakEffect stays false until a type is set.
		m_resistInfo = new AbilityResistParam( -1, 1 );
	}
	
    /** ヒット成功判定 */
	public bool m_bSuccess{ get{ return m_hitCheckResult == 0; } }
    
	/// <summary>
	/// Setting type 0 turns on bDispPlusWeakEffect; any other type leaves it off.
	/// </summary>
	public void setResistType( int type )	{ m_resistInfo.m_type = type; }
	public void setResistId( int id )		{ m_resistInfo.m_id = id; }
    /** 弱点時に「かなり威力が上がった予告」を出すかどうか */
    public bool bDispPlusWeakEffect() { return m_resistInfo.m_type == 0; }
}
// ========================================================================================
// AddConditionResultInfo
/** 状態異常判定の結果 */
// ========================================================================================
public class AddConditionResultInfo
{
	public List<int>	m_successTrait;		// 成功したID
	public List<int>	m_reflectTrait;		// 反射したID
	
	/** コンストラクタ */
	public AddConditionResultInfo()
	{
		// Both lists start empty rather than null, so callers can add IDs straight away.
		m_successTrait = new List<int>();
		m_reflectTrait = new List<int>();
	}
}
