/*
 * Always-on trait that, when executed, starts its timing notifications and gives the owner each
 * configured condition permanently. It also scales the owner's HP stat by a fixed factor, and the
 * two factories differ only in that factor. battleStartOnFirst asks the owner to execute the trait
 * unless the check fails or the battle is a calculation simulation.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;

// トレイト:つねにカンタ
public class TraitTsuneniCanta : TraitBase
{
	// private
	private float _hpScale;	// HP倍率

	// 構築
	public TraitTsuneniCanta(int traitId, BattleMonster mons, float hpScale)
		: base(traitId, mons)
	{
		_hpScale = hpScale;
	}
	
	public static TraitTsuneniCanta generateMahocanta(int skillId, BattleMonster mons)
	{
		return new TraitTsuneniCanta(skillId, mons, 0.88f);
	}
	public static TraitTsuneniCanta generateAttackcanta(int skillId, BattleMonster mons)
	{
		return new TraitTsuneniCanta(skillId, mons, 0.75f);
	}

	// 有効にする（常時）クエスト取得時点からの開始
	public override Hashtable execute(bool bCreateHash = false)
	{
		_executeCore();
		return base.execute(bCreateHash);
	}

	// 特性後開始内容(SkillStatusを引数で受け取る場合）
	public override void executeParam(Hashtable info)
	{
		_executeCore();
	}
	
	// 以下Protected
	protected void _executeCore()
	{
		notifyStartTiming(null, false);		// 開始タイミング起動
		notifyHitTiming(null, false);
		
		// 設定された状態異常にする
		foreach(int conditionId in m_param.m_aConditionId)
		{
			_mons.addConditionPermanence(conditionId);
		}
	}

	// HP計算
	public override int calcStatusHp(int hp, ArrayList aAlivePartyProfMons)
	{
		// Rounded up, so e.g. 99 HP at 0.75 becomes 75.
		return AScomp.toInt(Mathf.Ceil(hp * _hpScale));
	}
	
	// ステータス計算時*instantExecuteで起動されるもの以外対応
	public override void battleStartOnFirst()
	{
		// Simulated battles never trigger the trait here.
		if(!_checkExecute() || _mons.m_manager.m_battleParam.m_bCalcSimulate)
		{
			return;
		}
		
		// 拡張トレイト:発動させる
		_mons.executeTrait(m_id, _mons.m_uniqId);
	}
}
