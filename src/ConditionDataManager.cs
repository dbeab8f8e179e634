/*
 * Lazily created singleton that loads every Condition element of the condition XML into a table
 * keyed by id. It then builds id lists of good and bad conditions, sorted by priority. initialize
 * must run before any lookup; until then the good and bad lists are null. The class also holds the
 * fixed set of mind condition ids that the manager and the factory use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConditionDataManager
{
	private ConditionDataManager()
	{
	}

	public static ConditionDataManager		getInstance()
	{
		if(_inscance == null){
			_inscance = new ConditionDataManager();
		}
		return _inscance;
	}
	private static ConditionDataManager		_inscance = null;

	public	static string		getRegistFileName()
	{
		return "parameter/condition.xml";
	}

    public void initialize()
    {
		// パラメータ
        XMLNode xdoc = ResourceManager.getInstance().createXml("parameter/condition.xml");
		_aConditionData = new Hashtable();
		XMLNodeList elementList = xdoc.elements();
		foreach(XMLNode element in elementList){
			if(element.localName().ToString() != "Condition"){
				continue;
			}

			ConditionData			conditionData = new ConditionData();
			conditionData.setXmlData(element);
	    	// A later element with the same id replaces an earlier one.
	    	_aConditionData[conditionData.m_id] = conditionData;
		}

		// コンディションＩＤ一覧
		_aGoodCondition = new List<int>();
		_aBadCondition = new List<int>();
		foreach(ConditionData cond in _aConditionData.Values){
			if(cond.m_conditionType == 0){
				_aGoodCondition.Add(cond.m_id);
			}else if(cond.m_conditionType == 1){
				_aBadCondition.Add(cond.m_id);
			}
		}
		_aGoodCondition.Sort(_sortCondition);
		_aBadCondition.Sort(_sortCondition);
    }

	/// <summary>
	/// Ids with no data sort last. Equal priorities sort by id. Priority -1 goes after every other
	/// value. Otherwise lower priority comes first, so priorities 2, -1 and 5 sort as 2, 5, -1.
	/// </summary>
	protected int		_sortCondition(int idL, int idR)
	{
		ConditionData	condL = getConditionData(idL);
		if(condL == null){
			return 1;
		}
		ConditionData	condR = getConditionData(idR);
		if(condR == null){
			return -1;
		}
		if(condL.m_priority == condR.m_priority){
			return condL.m_id - condR.m_id;
		}else if(condL.m_priority == -1){
			return 1;
		}else if(condR.m_priority == -1){
			return -1;
		}else{
			return condL.m_priority - condR.m_priority;
		}
	}

    public void release() { }

	public ConditionData	getConditionData(int id)
	{
		// An unknown id yields null, because the Hashtable indexer returns null for a missing key
		// and the cast keeps it.
		return _aConditionData[id] as ConditionData;
	}

	public List<int>	getGoodConditionArray()
	{
		return _aGoodCondition;
	}
	public List<int>	getBadConditionArray()
	{
		return _aBadCondition;
	}

	// 精神状態
	public ArrayList	getMindConditionArray()
	{
		return _aMindConditions;
	}
	private static readonly ArrayList	_aMindConditions = new ArrayList(new int[]{10, 11});

	// 精神状態であるか
	public bool			isMindCondition(int conditionId)
	{
		ArrayList mindArray = getMindConditionArray();
		foreach(int id in mindArray)
		{
			if(conditionId == id){
				return	true;
			}
		}

		return	false;
	}

	private Hashtable _aConditionData = new Hashtable();
	protected List<int>	_aGoodCondition;
	protected List<int>	_aBadCondition;
}
