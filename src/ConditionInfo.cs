/*
 * Immutable snapshot of one active condition's id, stage power and near-end flag, built by
 * ConditionManager.m_availableConditionInfo; isEqual compares all three fields.
 */
using UnityEngine;

public class ConditionInfo {

    public ConditionInfo(int id, int power, bool bNearEnd)
    {
        m_id = id;
        m_power = power;
        m_bNearEnd = bNearEnd;
    }

	public int m_id { get; private set; }
	public int m_power { get; private set; }
	public bool m_bNearEnd { get; private set; }

	public bool				isEqual(ConditionInfo info)
	{
		return	info.m_id == m_id && info.m_power == m_power && info.m_bNearEnd == m_bNearEnd;
	}
}
