/*
 * Holds one augment's type and value parsed from server data; clone produces an independent copy,
 * which ProfileEquip.updateProfile relies on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 装備品拡張ステータス
/// </summary>
public class ProfileEquipAugment
{
	private int _type;
	private float _valaue;

	public ProfileEquipAugment()
	{
	}

	public int m_type { get { return _type; } }
	public float m_valaue { get { return _valaue; } }

	public void setProfile(Hashtable objectData)
	{
		_type = AScomp.toInt(objectData["type"]);
		int wValue = AScomp.toInt(objectData["value"]);
		_valaue = wValue;
        //会心率＆回避率の場合は％表示にしているので、値を元に戻す

        if (_type == EquipConstant.E_TYPE_CRT || _type == EquipConstant.E_TYPE_DDG)
        {
            // Crit and dodge arrive scaled by 100, e.g. 250 becomes 2.5; other types keep the
            // integer value as a float.
            _valaue /= 100f;
        }
        
    }

	public ProfileEquipAugment clone()
	{
		ProfileEquipAugment wAug  = new ProfileEquipAugment();

		wAug._type = _type;
		wAug._valaue = _valaue;

		return wAug;
	}

}
