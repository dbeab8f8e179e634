/*
 * Equipment item profile. On top of the base XML fields, setXml reads the equip type, slot genre,
 * rank, stat bonuses, a special effect, a list of synthesis bases and optional equip rules.
 * testEquipRule uses these to decide whether a monster may wear the item, and testSyntheEquip
 * decides whether the item can be made from a given base equipment.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProfileItemEquip : ProfileItemData
{
	private int _type;
	private int _genre; // 装備の種類（右手、服、など）
	private int _rank; // 装備ランク D,C,B,A,S,SS
	// アイテム使用後の能力値ボーナス
	private int _upHp;
	private int _upMp;
	private int _upAtk;
	private int _upDef;
	private int _upAgl;
	private int _upInt;
	private float _upCrt;
	private float _upDdg;

	private int _spType;
	private int _spValue;
	private int _skillId;

	/// <summary>
	/// Item ids of the base equipment this item can be synthesized from, appended by setXml.
	/// </summary>
	private List<int> _aSyntheEquipId = new List<int>();

	// 装備ルール関連
	private List<int> _aEquipRuleSex = new List<int>();
	/// <summary>
	/// Stays true unless a canEquip attribute of 0 is present.
	/// </summary>
	private bool _bEquipable = true;
	public bool m_bSyntheAll{set; get;}


	/*** getter */
	public int m_type      { get{ return _type; } }
	public int m_genre     { get{ return _genre; } }
	public int m_rank      { get{ return _rank; } }
	
	public int m_upHp      { get{ return _upHp; } }
	public int m_upMp      { get{ return _upMp; } }
	public int m_upAtk     { get{ return _upAtk; } }
	public int m_upDef     { get{ return _upDef; } }
	public int m_upAgl     { get{ return _upAgl; } }
	public int m_upInt     { get{ return _upInt; } }
	public float m_upCrt   { get{ return _upCrt; } }
	public float m_upDdg   { get{ return _upDdg; } }

	public int m_spType    { get{ return _spType; } }
	public int m_spValue   { get{ return _spValue; } }
	public int m_skillId   { get{ return _skillId; } }

	/** 装備に性別指定があるか? */
	public bool m_bEquipRuleSex
	{
		// An empty sex list means there is no sex restriction.
		get{ return 0 < _aEquipRuleSex.Count ? true : false; }
	}

	/** 男専用装備か? */
	public bool m_bEquipRuleSexIsMale
	{
		// Only a membership test, so a list holding SEX_MALE alongside other values also reports
		// true.
		get{ return _aEquipRuleSex.Contains(ConstDefine.SEX_MALE); }
	}


	/**
	* 装備が着けられるかどうか
	*
	* @param pm 装備を着けるモンスターのプロフィール
	*
	* @return 着けられるなら true
	*/
	public bool testEquipRule(ProfileMonster pm)
	{
		// The canEquip flag is checked first. The monster profile is read only when a sex list
		// exists; for example, the list [SEX_MALE] rejects a monster whose m_sex is anything else.
		if(_bEquipable == false)
		{
			return false;
		}

		// 性別チェック
		if(m_bEquipRuleSex && !_aEquipRuleSex.Contains(pm.m_sex))
		{
			return false;
		}

		return true;
	}


	/**
	 * ベースの装備を元に、この装備を錬金できるかどうか
	 *
	 * @param baseEquipItemId ベースの装備のアイテムId
	 *
	 * @return 錬金できるなら true
	 */
	public bool testSyntheEquip(int baseEquipItemId)
	{
		// m_bSyntheAll lets any base id pass.
		return _aSyntheEquipId.Contains(baseEquipItemId) || m_bSyntheAll;
	}


	/**
	* XMLをプロフィールに設定し、名前引きできる形にして返す
	*
	* @param dataXml アイテムデータxml
	*
	*/
	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);

		_type  = AScomp.toInt(dataXml["@equipType"]);
		_genre = AScomp.toInt(dataXml["@equipCategory"]);
		_rank  = AScomp.toInt(dataXml["@equipRank"]);
		_upHp  = AScomp.toInt(dataXml["@hpUp"]);
		_upMp  = AScomp.toInt(dataXml["@mpUp"]);
		_upAtk = AScomp.toInt(dataXml["@atkUp"]);
		_upDef = AScomp.toInt(dataXml["@defUp"]);
		_upAgl = AScomp.toInt(dataXml["@aglUp"]);
		_upInt = AScomp.toInt(dataXml["@intUp"]);
		_upCrt = AScomp.toFloat(dataXml["@critUp"]);
		_upDdg = AScomp.toFloat(dataXml["@ddgUp"]);

		_spType = AScomp.toInt(dataXml["@spType"]);
		_spValue = AScomp.toInt(dataXml["@spVal"]);
		
		// Read without a ContainsKey check, unlike the optional attributes below. Every
		// comma-separated piece goes through int.Parse, so "3,5" adds 3 and 5, and a non-numeric
		// piece throws.
		List<string> syntheEquiptIdList = new List<string>((dataXml["@aSyntheEquipId"] as string).Split(',')); 
		syntheEquiptIdList.ForEach((a)=>{this._aSyntheEquipId.Add(int.Parse(a));});

		if(dataXml.ContainsKey("@aRuleSex"))
		{
			List<string> ruleSexList = new List<string>((dataXml["@aRuleSex"] as string).Split(',')); 
			ruleSexList.ForEach((a)=>{this._aEquipRuleSex.Add(int.Parse(a));});
		}

		if(dataXml.ContainsKey("@canEquip"))
		{
			_bEquipable = AScomp.toInt(dataXml["@canEquip"]) == 0 ? false : true;
		}

		if(dataXml.ContainsKey("@syntheAll"))
		{
			m_bSyntheAll = AScomp.toInt(dataXml["@syntheAll"]) == 0 ? false : true;
		}
		// Special type 0 means the special value is a skill id. spType 0 with spVal 12 gives skill
		// 12, and any other type gives -1.
		_skillId = _spType == 0 ? _spValue : -1;
	}
}
