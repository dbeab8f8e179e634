/*
 * Fires a monster's bullet from the attacker toward a target, choosing a straight or curved path
 * from the species profile. A reflected shot starts at the target's magic position and flies back
 * to the attacker. The end point is recomputed while the shot travels, until the target stops
 * being valid.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class EffectRemote : EffectBulletBattle
{
	protected const int _MOVE_FRAME_MIN = 1;
	
	
	protected bool _bReflect;
	/// <summary>
	/// Set once the target is dead or gone and never cleared, so the end point stays frozen from
	/// then on.
	/// </summary>
	protected bool _bTargetOff;	//ターゲットが決まったらもういきなりあてたい
	
	public EffectRemote(BattleMonster fromMons, BattleMonster targetMons, AsPoint hitPosOfs, bool bReflect=false)
	{
		// The attacker's swf supplies the bullet clip, scaled by the attacker's effect scale.
		MovieClip mc = ResourceManager.getInstance().createResource("BulletMc", "Monster/"+fromMons.m_swfExName);
		mc.scaleX = mc.scaleY = fromMons.m_effectScale;
		_bReflect = bReflect;

		construct(
			mc,
			fromMons.m_manager.m_battleParam.m_sprEffect,
			fromMons,
			targetMons,
			hitPosOfs
		);
		
		int seRemote = fromMons.m_dispProfSpecies.m_seRemote;
		// A negative species sound id means no launch sound.
		if(0 <= seRemote){
			AsSoundManager.getInstance().playSe(seRemote, 1f);
		}
		
		_bTargetOff = false;
	}
	
	public override void release()
	{
		base.release();
	}
	
	
	/* virtual */ protected override void _createBulletAlgo()
	{
		ProfileMonsterSpecies spc = _mons.m_dispProfSpecies ;
		// Any value other than STRAIGHT, unknown ones included, falls through to the curve with a
		// fixed power of 0.15.
		switch (spc.m_remoteBullet) {
		case (int)EffectBulletBattle.BULLET_TYPE.STRAIGHT:		//直進
			_bulletAlgo = new BulletAlgoStraight(_nowStartPos, _nowEndPos, Config.BULLET_MOVE_FRAME_CF, _MOVE_FRAME_MIN, spc.m_remoteSpeedMul);
			break;
		case (int)EffectBulletBattle.BULLET_TYPE.CURVE:		//カーブ
		default:
			//とりあえずパワーは0.15に固定してみた 210121
			_bulletAlgo = new BulletAlgoCurve(_nowStartPos, _nowEndPos, 0.15f, Config.BULLET_MOVE_FRAME_CF, _MOVE_FRAME_MIN, spc.m_remoteSpeedMul);
			break;
		}
	}
	
	//始点.
	protected override AsPoint _getStartPos()
	{
		if( _bReflect ){
			//跳ね返し攻撃は反射元を始点にする
			BattleMonster target = _mons.m_manager.getMonster(_targetId);
			// The target's magic position is converted into the attacker's layer space.
			return target.globalToLayer(target.m_magicGlobalPos);
		}
		
		return base._getStartPos();
	}
	//終点.
	protected override AsPoint _getEndPos()
	{
		if( _bReflect ){
			//跳ね返し攻撃は攻撃元を終点にする
			return _mons.m_pos.add(_hitPosOfs);	//hackPosOfsは防御側が攻撃側を起点に設定した値
		}
		return base._getEndPos();
	}
	
	
	//終点更新.
	protected override void _updateEndPos()
	{
		
		if( _bReflect ){
			//跳ね返し攻撃は攻撃元を移動しながらおちる
			if( _mons.m_bTargettableDirection ){
				_nowEndPos = _getEndPos();
			}
			
		} else {
			//通常攻撃はターゲットを移動しながらおちる
			BattleMonster target = _mons.m_manager.getMonster(_targetId);
			// For a normal shot, one failed check freezes the end point for the rest of the
			// flight, even if the target later becomes targettable again.
			if( target != null && target.m_bTargettableAlive && ! _bTargetOff ){
				base._updateEndPos();
			} else {
				//ターゲットが死んでいる場合は更新しない
				_bTargetOff = true;
			}
		}
	}
}
