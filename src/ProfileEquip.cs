/*
 * Holds one owned equipment instance: identifiers and acquisition time parsed from server
 * hashtable data, up to three augments, and the base item looked up from the item data manager.
 * updateStatus rebuilds the eight cached totals from the base item's bonuses plus each augment,
 * and runs after setProfile and updateProfile. The m_total properties only read those caches.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 所持者が持っている装備データ
/// 
/// </summary>
public class ProfileEquip
{
	private int _uniqueId;
	private int _equipInfoId;		//装備品ベースid
	private ArrayList _aAugments;	//強化++ProfileEquipAugment
	private int _getDate;			//入手日時

	private ProfileItemEquip _equip; //装備アイテムベースデータ

	private bool _isNew;

	/// <summary>
	/// Starts true; setOtherOwner clears it, and nothing here sets it back.
	/// </summary>
	private bool _bOwner;			//自分が所持者か　キャラステータスの判定で使用

	private int _totalHp;
	private int _totalMp;
	private int _totalAtk;
	private int _totalDef;
	private int _totalAgl;
	private int _totalInt;
	private float _totalCrt;
	private float _totalDdg;

	public ProfileEquip()
	{
		_uniqueId = 0;
		_equipInfoId = 0;
		_aAugments = new ArrayList();
		_getDate = 0;
		_equip = null;

		_totalHp =0;
		_totalMp =0;
		_totalAtk=0;
		_totalDef=0;
		_totalAgl=0;
		_totalInt=0;
		_totalCrt=0f;
		_totalDdg=0f;

		_bOwner = true;

	}


	public int m_uniqueId { get { return _uniqueId; } }
	public int m_equipInfoId { get { return _equipInfoId; } }
	
	/// <summary>
	/// Returns a shallow copy, so callers cannot add or remove augments from the internal list, but
	/// the ProfileEquipAugment objects themselves are shared.
	/// </summary>
	public ArrayList m_aAugments { get { return _aAugments.Clone() as ArrayList; } }

	public int m_plus { get { return _aAugments.Count; } }

	/// <summary>
	/// Needs _equip to be set, via setProfile or setProfileItem, before it is read.
	/// </summary>
	public string m_dispPlusName { get { return EquipCommon.getDispPlusName(_equip.m_name, m_plus); } }

	public int m_getDate { get { return _getDate; } }

	public ProfileItemEquip m_equip { get { return _equip; } }
	
	public bool m_isNew { get { return _isNew; } set { _isNew = value; } }

	public bool m_bOwner { get { return _bOwner; } }


	public int m_totalHp { get { return _totalHp; } }
	public int m_totalMp{ get { return _totalMp; } }
	public int m_totalAtk{ get { return _totalAtk; } }
	public int m_totalDef{ get { return _totalDef; } }
	public int m_totalAgl{ get { return _totalAgl; } }
	public int m_totalInt{ get { return _totalInt; } }
	public float m_totalCrt{ get { return _totalCrt; } }
	public float m_totalDdg{ get { return _totalDdg; } }


	public void setProfile(Hashtable objectData)
	{
		_uniqueId = AScomp.toInt(objectData["uniqueId"]);
		_equipInfoId = AScomp.toInt(objectData["equipInfoId"]);

        // The list is replaced rather than appended to, so reloading drops old augments; aAugments
        // must be present as an ArrayList of hashtables.
        _aAugments = new ArrayList();

        foreach(Hashtable wH in objectData["aAugments"] as ArrayList)
        {
            ProfileEquipAugment wAugment = new ProfileEquipAugment();
            wAugment.setProfile(wH);
            _aAugments.Add(wAugment);
        }

		//強化数が3以下か検査

		DebugUtil.assert(_aAugments.Count <= 3, "強化内容が多すぎる");

		_getDate = AScomp.toInt(objectData["getDate"]);

		_equip = ProfileSystem.m_pItemDataManager.getItemObjectFromId(12, _equipInfoId) as ProfileItemEquip;

		updateStatus();

	}

	public void setOtherOwner()
	{
		_bOwner = false;
	}

	/// <summary>
	/// アイテムデータセット
	/// </summary>
	/// <param name="prof"></param>
    public void setProfileItem(ProfileItem prof)
    {
		// Only swaps the base item; cached totals keep their old values until setProfile or
		// updateProfile calls updateStatus.
		_equip = ProfileSystem.m_pItemDataManager.getItemObject(prof) as ProfileItemEquip;
    }

	public void updateProfile(ProfileEquip item)
	{

		// Copies each augment with clone, so later edits to item's augments do not reach this
		// instance; ids and the base item are left unchanged.
		_aAugments = new ArrayList();

		foreach (ProfileEquipAugment wP in item.m_aAugments)
		{
			_aAugments.Add(wP.clone());
		}

		_getDate = item.m_getDate;

		updateStatus();

	}

	/// <summary>
	/// ステータス拡張更新
	/// </summary>
	private void updateStatus()
	{
		_totalHp = 0;
		_totalMp = 0;
		_totalAtk=0;
		_totalDef = 0;
		_totalAgl= 0;
		_totalInt = 0;
		_totalCrt = 0f;
		_totalDdg = 0f;

		//ベース部分
		if (_equip != null)
		{
			_totalHp = _equip.m_upHp;
			_totalMp = _equip.m_upMp;
			_totalAtk = _equip.m_upAtk;
			_totalDef = _equip.m_upDef;
			_totalAgl = _equip.m_upAgl;
			_totalInt = _equip.m_upInt;
			_totalCrt = _equip.m_upCrt;
			_totalDdg = _equip.m_upDdg;

		}

		//拡張分
		foreach (ProfileEquipAugment wAugment in _aAugments)
		{

			// Integer stats truncate the augment value, e.g. 7.9 adds 7, while crit and dodge keep
			// the float. Example: base attack 10 with ATK augments of 5 and 3 gives _totalAtk 18.
			// Types outside these eight cases add nothing.
			switch (wAugment.m_type)
			{
				case EquipConstant.E_TYPE_HP:
					_totalHp += (int)wAugment.m_valaue;
					break;
				case EquipConstant.E_TYPE_MP:
					_totalMp += (int)wAugment.m_valaue;
					break;
				case EquipConstant.E_TYPE_ATK:
					_totalAtk += (int)wAugment.m_valaue;
					break;
				case EquipConstant.E_TYPE_DEF:
					_totalDef += (int)wAugment.m_valaue;
					break;
				case EquipConstant.E_TYPE_AGL:
					_totalAgl += (int)wAugment.m_valaue;
					break;
				case EquipConstant.E_TYPE_INT:
					_totalInt += (int)wAugment.m_valaue;
					break;
				case EquipConstant.E_TYPE_CRT:
					_totalCrt += wAugment.m_valaue;
					break;
				case EquipConstant.E_TYPE_DDG:
					_totalDdg += wAugment.m_valaue;
					break;
			}

		}

	}


}
