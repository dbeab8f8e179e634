/*
 * Holds one condition's parameters read from an XML element. setXmlData copies each attribute into
 * a protected field, and the read-only m_ properties expose the values to Condition,
 * ConditionManager and ConditionDataManager.
 */
using UnityEngine;

public class ConditionData {
	// スキルが付ける状態の ID
	public enum ConditionType : int {
		eStopChant = ConditionId.KUROIKIRI,	// 黒い霧：詠唱を止める
	}

	public int m_numSynthe { get { return _numSynthe; } }
	public int m_maxLevel { get { return _maxLevel; } }
	public int m_id	{get{return _id;}}
	public string m_name {get{return _name;}}
	public int m_autoEndMin {get{return _autoEndMin;}}
	public int m_autoEndMax {get{return _autoEndMax;}}
	public bool m_bNextTurnEnd {get{return _bNextTurnEnd;}}
	public int m_repeatFrame {get{return _repeatFrame;}}
	public int m_power {get{return _power;}}
	public float m_powerNumber {get{return _powerNumber;}}
	public int m_powerLimit {get{return _powerLimit;}}
	/// <summary>
	/// ConditionDataManager puts type 0 in the good list and type 1 in the bad list; other values
	/// fall into neither list.
	/// </summary>
	public int m_conditionType {get{return _conditionType;}}
	public int m_priority {get{return _priority;}}
	public bool m_bEffect {get{return _bEffect;}}
	public string m_symbol {get{return _symbol;}}
	public string m_multiSymbol {get;private set;}
	public string m_recoveryMessage { get { return _recoveryMessage; } }

	public void	setXmlData(XMLNode element)
	{
        _id = AScomp.toInt(element["@id"]);
        _name = AScomp.toString(element["@name"]);
        _autoEndMin = AScomp.toInt(element["@autoEndMin"]);
        _autoEndMax = AScomp.toInt(element["@autoEndMax"]);
        // Boolean attributes are true only for the exact text "true"; any other text gives false.
        _bNextTurnEnd = (string)element["@bNextTurnEnd"] == "true";
        _repeatFrame = AScomp.toInt(element["@repeatFrame"]);
        _power = AScomp.toInt(element["@power"]);
        // The same power attribute is read twice: as an int for m_power and as a float for
        // m_powerNumber. A fractional value survives only in the float.
        _powerNumber = AScomp.toFloat(element["@power"]);
        _powerLimit = AScomp.toInt (element["@powerLimit"]);
        _conditionType = AScomp.toInt(element["@type"]);
        _priority = AScomp.toInt(element["@priority"]);
        _bEffect = (string)element["@bEffect"] == "true";
        _symbol = AScomp.toString(element["@symbol"]);
        m_multiSymbol = AScomp.toString(element["@multiSymbol"]);
        _recoveryMessage = AScomp.toString(element["@recoveryMes"]);
        // ASutil.Calc15FrameRateTo converts the raw repeat interval after it is read, so
        // m_repeatFrame and Condition's repeat timer both use the converted value.
        _repeatFrame = ASutil.Calc15FrameRateTo(_repeatFrame);
	}

	protected int _numSynthe;
	protected int _maxLevel;
	protected int		_id;
	protected string	_name;
	protected int		_autoEndMin;
	protected int		_autoEndMax;
	protected bool		_bNextTurnEnd;
	protected string	_endType;
	protected int		_repeatFrame;
	protected int		_power;
    protected float     _powerNumber;
	protected int		_powerLimit;
	protected int		_conditionType;
	protected int		_priority;
	protected bool		_bEffect;
	protected string	_symbol;
	protected string	_recoveryMessage;
}
