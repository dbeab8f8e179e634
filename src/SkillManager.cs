/*
 * Holds skill and trait master data in one lazily created instance, keyed by id, and works out
 * status bonuses from lists of trait ids. initialize() empties both tables and starts one
 * XmlLoader per file. Each load callback turns every top-level element into a param through its
 * own setXmlData and stores it under its m_id. Lookups convert the id with AScomp.toInt and return
 * null for an id that is not stored, and the bonus helpers build on those lookups.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Master data of skills and traits, read at start from "parameter/SkillParameter.xml" and
/// "parameter/TraitParameter.xml" (the files the home screen preloads; one Skill or Trait element
/// per entry). Where the files are not there the tables stay empty and every lookup gives null.
/// </summary>
public class SkillManager
{
	public const string SKILL_XML_PATH = "parameter/SkillParameter.xml";
	public const string TRAIT_XML_PATH = "parameter/TraitParameter.xml";

	private static SkillManager _instance;

	private Dictionary<int, SkillParam> _aSkillParam = new Dictionary<int, SkillParam>();
	private Dictionary<int, TraitParam> _aTraitParam = new Dictionary<int, TraitParam>();

	public static SkillManager getInstance()
	{
		if (_instance == null) _instance = new SkillManager();
		return _instance;
	}

	public void initialize()
	{
		// Clearing first drops the entries of an earlier load when this is called again; until the
		// callbacks run, every lookup gives null.
		_aSkillParam.Clear();
		_aTraitParam.Clear();
		new XmlLoader().load(SKILL_XML_PATH, _cbSkillLoaded);
		new XmlLoader().load(TRAIT_XML_PATH, _cbTraitLoaded);
	}

	private void _cbSkillLoaded(XmlLoader loader)
	{
		// With no parsed document the table stays as initialize left it, empty.
		if (loader.m_xml == null) return;
		foreach (XMLNode node in loader.m_xml.elements()) {
			SkillParam prm = new SkillParam();
			prm.setXmlData(node);
			// Assigning through the indexer means a later element with the same id replaces the
			// earlier one instead of throwing.
			_aSkillParam[prm.m_id] = prm;
		}
	}

	private void _cbTraitLoaded(XmlLoader loader)
	{
		if (loader.m_xml == null) return;
		foreach (XMLNode node in loader.m_xml.elements()) {
			TraitParam prm = new TraitParam();
			prm.setXmlData(node);
			_aTraitParam[prm.m_id] = prm;
		}
	}

	public SkillParam getSkillParam(object id)
	{
		SkillParam prm;
		return _aSkillParam.TryGetValue(AScomp.toInt(id), out prm) ? prm : null;
	}

	public TraitParam getTraitParam(object id)
	{
		TraitParam prm;
		return _aTraitParam.TryGetValue(AScomp.toInt(id), out prm) ? prm : null;
	}

	public string traitId2Name(int traitId)
	{
		TraitParam prm = getTraitParam(traitId);
		// An unknown trait gives an empty name instead of null, so callers can show the result as
		// it is.
		return prm != null ? prm.getEffDispName() : string.Empty;
	}

	/// <summary>
	/// Sum of the status-up traits of the list for one status: an "add" trait adds its coefficient,
	/// a "mul" trait adds that percentage of the base value.
	/// </summary>
	private float _calcTraitBonus(float baseValue, ArrayList aTraitId, int addType, int mulType)
	{
		// Example: base 200, one add trait of 10 and one mul trait of 5 give 10 + 200*5/100 = 20.
		// Traits of any other type add nothing, and a null list or an unknown id adds 0.
		float bonus = 0;
		if (aTraitId == null) return 0;
		foreach (object id in aTraitId) {
			TraitParam prm = getTraitParam(id);
			if (prm == null) continue;
			if (prm.m_traitType == addType) {
				bonus += prm.m_coefficient;
			} else if (prm.m_traitType == mulType) {
				bonus += baseValue * prm.m_coefficient / 100f;
			}
		}
		return bonus;
	}

	/// <summary>
	/// The int versions cut the float sum toward zero, so a base of 15 with a 10 percent trait
	/// gives 1.5, returned as 1.
	/// </summary>
	public int calcTraitBonusHp(int v, ArrayList a) { return (int)_calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_HP_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_HP_MUL); }
	public int calcTraitBonusMp(int v, ArrayList a) { return (int)_calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_MP_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_MP_MUL); }
	public int calcTraitBonusAtk(int v, ArrayList a) { return (int)_calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_ATK_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_ATK_MUL); }
	public int calcTraitBonusDef(int v, ArrayList a) { return (int)_calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_DEF_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_DEF_MUL); }
	public int calcTraitBonusAgl(int v, ArrayList a) { return (int)_calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_AGL_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_AGL_MUL); }
	public int calcTraitBonusInt(int v, ArrayList a) { return (int)_calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_INT_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_INT_MUL); }
	public float calcTraitBonusCri(float v, ArrayList a) { return _calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_CRI_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_CRI_MUL); }
	public float calcTraitBonusDdg(float v, ArrayList a) { return _calcTraitBonus(v, a, ConstDefine.TRAIT_TYPE_STATUS_UP_DDG_ADD, ConstDefine.TRAIT_TYPE_STATUS_UP_DDG_MUL); }
}
