/*
 * Builds a reflect effect from one of three symbols in front, back and ground layers scaled to the
 * monster's ground position. A "HitEffectPlusMc" overlay is attached under a "nullMc" child of the
 * state-change clip. Each frame the effect follows the monster's bottom position and keeps the
 * overlay's type clip on "reject", and it asks for release when the monster does or the clip ends.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using System.Collections;
using UnityEngine;

/**
 * 反射151212
 */
public class EffectReflect : EffectFbg
{
	protected const int ID_EFFECT_STATE_CHANGE = 0;

	protected int _nextFrame;
	protected BattleMonster _mons;
	protected MovieClip _plusMc;
	/// <summary>
	/// Indexed by the constructor's type: 0, 1 or 2; other values make the ArrayList indexer throw.
	/// </summary>
	protected ArrayList _aSymbol = new ArrayList(new string[]{"normalreflect", "attackcounter", "magiccounter"});

	
	public EffectReflect(BattleMonster mons, int type)
	:base(true)
	{
		_mons = mons;

		MCMonster mcMons = _mons.m_mcMons;
		// Sky-tactical monsters draw the ground layer inside their own clip, while the others use
		// the battle's shared ground sprite.
		DisplayObjectContainer groundParent = (_mons.m_bTacticalSky)? mcMons.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround;
		_createFbgClip(getSwfPath()[0] as string, _aSymbol[type] as string, mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, groundParent);
		AsPoint scaleFgb;
		float factor = mcMons.calcBottomPosScale(groundParent).scale;
		// normalScale and scaleFgb are the same object, so the flip below also changes scaleFgb.x;
		// only scaleFgb.y is read later.
		AsPoint normalScale = scaleFgb = new AsPoint(factor, factor);
		if( _mons.m_mcMons.m_bFlipX ) normalScale.x *= -1f;
		setScaleFgb(normalScale);
		
		
		_nextFrame = _searchLabelFbg("next");

		_plusMc = ResourceManager.getInstance().createResource("HitEffectPlusMc", "Effect/ParadeEffect.swf");
		if(_aEffectMc[ID_EFFECT_STATE_CHANGE] != null
		&& (_aEffectMc[ID_EFFECT_STATE_CHANGE] as DisplayObjectContainer).getChildByNameNullable("nullMc") != null)
		{
			// The overlay cancels the parent scale: a factor of 0.5 gives 2, and a zero factor
			// falls back to 1.
			_plusMc.scaleY = _plusMc.scaleX = (scaleFgb.y == 0)? 1 : 1f / scaleFgb.y;
			if( _mons.m_mcMons.m_bFlipX ) _plusMc.scaleX *= -1;
			((_aEffectMc[ID_EFFECT_STATE_CHANGE] as DisplayObjectContainer).getChildByName("nullMc") as DisplayObjectContainer).addChild(_plusMc);
			ZnUtils.StopLabel((_plusMc.getChildByName("typeMc") as MovieClip), "reject");
		}
		
	}

	static public ArrayList getSwfPath()
	{
		ArrayList arr = new ArrayList();
		arr.Add("Effect/StateChange.swf");
		return arr;
	}
	
	public override void release()
	{
		_mons = null;
		_plusMc =  null;
		base.release();
	}
	
	public override bool m_bRequestRelease
	{
		get{ return _mons.m_bRequestRelease || isEndFbg(); }
	}
	public int m_nextFrame
	{
		get{ return _nextFrame; }
	}

	public override void control() 
	{
		if( 0 < _pauseCount ){ return; }
		// Once the monster requests release, position and overlay updates stop while
		// m_bRequestRelease already reports true.
		if( _mons.m_bRequestRelease ){ return; }
		
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
		
		
		// The overlay's type clip is stopped on "reject" again whenever it is found on another
		// label.
		if(_plusMc != null
		&& _plusMc.getChildByNameNullable("typeMc") != null
		&& (_plusMc.getChildByName("typeMc") as MovieClip).currentLabel != "reject"){
			ZnUtils.StopLabel((_plusMc.getChildByName("typeMc") as MovieClip), "reject");
		}
	}
}
