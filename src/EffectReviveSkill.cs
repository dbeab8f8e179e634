/*
 * Plays a revive skill in two stages: an "action" clip, then a "wrap" clip created once the
 * elapsed frames reach the "hit" label. Both stages are placed in front, back and ground layers
 * scaled to the monster's ground position, and each frame they follow the monster's bottom
 * position.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 蘇生スキル
 */
public class EffectReviveSkill : EffectFbg
{
	protected int _frameCount;
	protected int _hitFrame;
	protected BattleMonster _mons;

	public EffectReviveSkill(BattleMonster mons)
	:base(true)
	{
		_mons = mons;

		_createClip("action");

		// The hit frame is clamped to at least 1.
		_hitFrame = Mathf.Max(_searchLabelFbg("hit"), 1);
		_frameCount = 0;
	}
	
	static public string getSwfPath()
	{
		return "Skill/Skill_zaoriku.swf";
	}
	
	public override void release()
	{
		_mons = null;
		base.release();
	}
	
	public int m_nextFrame
	{
		get{ return _hitFrame; }
	}

	public override void control() 
	{
		if( 0 < _pauseCount ){ return; }

		// -1 marks that "wrap" has been created. With a hit frame of 10 and 2 frames per call, it
		// is created on the fifth call.
		if(_frameCount != -1){
			_frameCount += ASutil.GetProgressFrame();
			if(_hitFrame <= _frameCount){
				_frameCount = -1;
				_createClip("wrap");	
			}
		}
		
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}
	
	private void _createClip(string key)
	{
		MCMonster mcMons = _mons.m_mcMons;
		// Picks the ground layer the same way as the monster's other effects: the monster's own
		// sprite when sky-tactical, else the battle's ground sprite.
		DisplayObjectContainer groundParent = (_mons.m_bTacticalSky)? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
		_createFbgClip(EffectReviveSkill.getSwfPath(),
					   key,
					   mcMons.m_sprFrontNorm,
					   mcMons.m_sprBackNorm,
					   groundParent );
		AsPoint scaleFgb = new AsPoint();
		scaleFgb.x = scaleFgb.y = mcMons.calcBottomPosScale(groundParent).scale;
		setScaleFgb(scaleFgb);
	}
}
