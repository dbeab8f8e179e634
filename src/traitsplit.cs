/*
 * Split trait that announces a split of its owning monster through a BATEVENT_SPLIT_MONSTER battle
 * event dispatched on the owner. executeParam sends the event with the caller's info. splitExec
 * sends it only after the execute-type and success checks, and adds the attacker's id. Split data
 * stored through setSubParam is handed back by execute when a hash is requested.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;

// トレイト：分裂

public class TraitSplit : TraitBase
{
	// バトルイベント キー
	public const string BATEVENT_SPLIT_MONS = "mons";				// 分裂したモンスター

	public const string BATEVENT_SPLIT_TRAIT = "traitId";			// 反魂術の特性id

	public const string BATEVENT_SPLIT_ATTACKMONS = "attackMonsId";	// 攻撃してきたモンスター

	public const string PARAM_SPLIT_IDX = "splitIdx"; 				// subParam内の key：splitIdx (分裂元スロットの番号)

	// protected
	protected Hashtable _subParam;				// 分裂用のデータ

	// 構築
	public TraitSplit(int traitId, BattleMonster mons) 
	: base(traitId, mons)
	{
		_classType = 3;
		_subParam = null;
	}
	
	public override void release()
	{
		base.release();
	}
	
	// 有効にする(タイミング系）
	public override Hashtable execute(bool bCreateHash=false)
	{
		if (bCreateHash)
		{
			return _subParam;
		}
		
		return null;
	}

	// 発動内容(SkillStatusを引数で受け取る場合
	public override void executeParam(Hashtable info)
	{
		Hashtable ht = new Hashtable();
		ht[BATEVENT_SPLIT_MONS] = _mons;
		ht[BATEVENT_SPLIT_TRAIT] = m_id;

		_mons.dispatchEvent(new BattleEvent("BATEVENT_SPLIT_MONSTER", ht, info));
	}

	// 供物魂（分裂）効果を起動させる処理
	public void splitExec(int attackMonsId)
	{
		// Cleared on every call, so earlier split data is dropped even when no event is sent.
		_subParam = null;

		// _checkSuccess must return 0 for the event to be sent.
		if( 	_checkExecuteType()											// 正常な実行タイプであり,
			&& _checkSuccess(_param, getResist(_mons, false), null) == 0	// 成功パラメータでイベントなし
		)
		{
			Hashtable ht = new Hashtable();
			ht[BATEVENT_SPLIT_MONS] = _mons;
			ht[BATEVENT_SPLIT_TRAIT] = m_id;
			ht[BATEVENT_SPLIT_ATTACKMONS] = attackMonsId;
	
			_mons.dispatchEvent(new BattleEvent("BATEVENT_SPLIT_MONSTER", ht, null));
		}

		return;
	}

	// 分裂特性のデータをセットする
	public void setSubParam(Hashtable param)
	{
		_subParam = param;
	}
}
