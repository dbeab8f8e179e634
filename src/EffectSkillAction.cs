/*
 * Base for skill action effects. Subclasses call _createActionMc or _createActionMcToMons from
 * their constructors to build the "action" clip from the skill's swf, then set position, scale and
 * scroll flags. Each unpaused frame calls the _updatePos hook and forwards the color of an
 * optional "backColor" child to the monster as a BATEVENT_SET_BACK_COLOR event.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/**
 * 特技.
 */
public class EffectSkillAction : EffectFbg
{
	protected BattleMonster _mons;
	protected SkillParam _skillParam;
	protected int _hitFrame;
	/// <summary>
	/// Null unless the back-layer clip has a "backColor" child; it is hidden and used only as a
	/// color source.
	/// </summary>
	protected MovieClip _backColorMc;
	
	
	public EffectSkillAction(BattleMonster mons, SkillParam skillParam)
	:base(false)
	{
		_mons = mons;
		_skillParam = skillParam;
		_effectType = EffectFbg.EFFECT_TYPE.SKILL_ACTION;
	}
	
	public override void release()
	{
		// The event without a color is sent before _mons is cleared, since dispatching needs the
		// monster.
		if(_backColorMc != null){
			_mons.dispatchEvent(new BattleEvent("BATEVENT_SET_BACK_COLOR", this));
			_backColorMc = null;
		}

		_mons = null;
		_skillParam = null;
		base.release();
	}
	
	
	public int m_hitFrame
	{
		get{ return _hitFrame; }
	}

	public override void control() 
	{
		if( 0 < _pauseCount ){ return; }
		
		_updatePos();
		_updateBackColor();
	}
	
	//モンスターと同じ場所にアクションエフェクト配置.
	protected virtual void _createActionMcToMons(BattleMonster mons)
	{
		MCMonster mcMons = mons.m_mcMons;
		DisplayObjectContainer groundParent = (mons.m_bTacticalSky)?	mcMons.m_sprGroundNorm
													 : mons.m_manager.m_battleParam.m_sprGround;
		_createActionMc( mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, groundParent );
	}
	
	/*
	 *  TACTICALの場合
	 *  そのままFrontに移せばいいと思ったけれどモンスターの立ち位置がColliderで更新されるため
	 *  立ち位置が変わってしまうためgroundに配置し座標はモンスターに方に設定するようにした
	 */
	protected virtual void _createActionMc(DisplayObjectContainer parentF, DisplayObjectContainer parentB, DisplayObjectContainer parentG)
	{
		_createFbgClip(_skillParam.m_swfPath, "action", parentF, parentB, parentG);
		// The "hit" label's frame is converted by ASutil.Calc15FrameRateTo before being exposed as
		// m_hitFrame.
		_hitFrame = _searchLabelFbg("hit");
		_hitFrame = ASutil.Calc15FrameRateTo(_hitFrame);
		MovieClip effMc = _aEffectMc[FGB.BACK] as MovieClip;
		if( effMc != null && effMc.getChildByNameNullable("backColor") != null ){
			_backColorMc = effMc.getChildByName("backColor") as MovieClip;
			_backColorMc.visible = false;
		}
	}

	/// <summary>
	/// Empty by default, so the base class never moves its clips.
	/// </summary>
	protected virtual void _updatePos()
	{}
	
	protected virtual void _updateBackColor()
	{
		if(_backColorMc != null){
			// Copies the current color transform and sends it each frame while the "backColor"
			// child exists.
			var color = ASutil.NewColorTransform(_backColorMc.colorTransform);
			_mons.dispatchEvent(new BattleEvent("BATEVENT_SET_BACK_COLOR", this, color));
		}
	}
}
