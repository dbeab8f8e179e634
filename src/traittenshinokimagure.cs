/*
 * Trait that counts its activations against a limit of one. checkValid runs the execute and
 * success checks, then asks the owner to execute this trait against the attacker.
 * createDirectParam builds revive parameters with a heal amount taken from the owner's max HP. The
 * count is cleared at construction and in battleEnd.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;

// トレイト:天真の気紛れ
public class TraitTenshinokimagure : TraitBase
{
	// 仕様書には「2回執行できます」と書いてありますが
	// 実装的に1回にします
	private const int _EXE_COUNT = 1;
	
	// private
	private int _exeCount;	// 発動済み回数
	
	public TraitTenshinokimagure(int traitId, BattleMonster mons)
	: base(traitId, mons)
	{
		_executeType = 2;
		resetCount();
	}
	
	public override void release()
	{
		base.release();
	}
	
	// 発動回数のリセット
	public void resetCount()
	{
		_exeCount = 0;
	}

	// 発動回数を加算
	public void addCount()
	{
		++_exeCount;
	}
	
	// 発動条件の確認
	public override Hashtable execute(bool bCreateHash=false)
	{
		return base.execute(bCreateHash);
	}

	// 発動処理
	public override void executeParam(Hashtable info)
	{
		
	}
	
	/////////////////////////////////////////////////////////////////////
	// protected
	
	// 成功判定
	protected bool _checkTraitSuccess(DamageInfo dmg)
	{
		// With a limit of 1, this passes only while no activation has been counted.
		return (_exeCount < _EXE_COUNT)											// 発動回数内で
			&& (dmg.m_type != 7);
	}
	
	/////////////////////////////////////////////////////////////////////
	// public
	
	// 発動判定
	public bool checkValid(DamageInfo dmg)
	{
		if (_checkExecute() && _checkTraitSuccess(dmg))
		{
			_mons.executeTrait(m_id, dmg.m_attackMonsterId);
			return true;
		}
		return false;
	}
	
	// 復活パラメータ生成
	public DirectQuestReviveParam createDirectParam()
	{
		int healVal = calcHealValue();
		return new DirectQuestReviveParam(_mons, 1, -1, -1, -1)
		{
			m_healVal = healVal,
			m_roots = 1,
			m_traitId = m_param.m_id,
		};
	}
	
	public override void battleEnd()
	{
		resetCount();
	}
	
	// 回復量を計算
	private int calcHealValue()
	{
		// Rounded up, so e.g. 200 max HP at a damageNumber of 0.25 heals 50.
		return AScomp.toInt(Mathf.Ceil(_mons.m_hpMax * m_param.m_damageNumber));
	}
}
