/*
 * Wraps one MovieClip as a battle effect that attaches itself to a parent, is positioned in global
 * coordinates, and is detached on release. Either constructor path ends in construct, which
 * subclasses call directly after their own setup. The shared _mcEffect field is read by every
 * other member, and each of them does nothing (or reports a release request) once it is null.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;

/**
 * エフェクトMC単体
 */
public class EffectOneMc : EffectBase
{
	// エフェクトMC.
	protected MovieClip _mcEffect;
	/// <summary>
	/// Gates addScrollPos; construct resets it to false, so scroll shifts apply only after
	/// something sets it to true.
	/// </summary>
	protected bool _bAdjustScroll;
	/// <summary>
	/// When true, _pause leaves the clip running.
	/// </summary>
	protected bool _bIgnorePause;

	public EffectOneMc(){ }

	public EffectOneMc(DisplayObject mc, DisplayObject parent, AsPoint pos=null, bool bIgnorePause=false)
	{
		construct(mc, parent, pos, bIgnorePause);
	}

	/// <summary>
	/// Adds the clip to parent before positioning, because setGlobalPos converts through
	/// _mcEffect.parent; a null or non-MovieClip mc skips both steps.
	/// </summary>
	public virtual void construct(DisplayObject mc, DisplayObject parent, AsPoint pos=null, bool bIgnorePause=false)
	{
		_mcEffect = mc as MovieClip;
		_bIgnorePause = bIgnorePause;
		_bAdjustScroll = false;

		if(_mcEffect != null ){
			(parent as DisplayObjectContainer).addChild(_mcEffect);
			//位置.
			if(pos != null) setGlobalPos(pos);
		}
	}

	/// <summary>
	/// Detaches from the display list before dropping the reference, then lets the base class
	/// finish its own cleanup.
	/// </summary>
	public override void release()
	{
		if(_mcEffect!=null){
			if(_mcEffect.parent!=null) _mcEffect.parent.removeChild(_mcEffect);
			_mcEffect = null;
		}
		base.release();
	}

	public override bool m_bRequestRelease	//リリースリクエスト
	{
		get{
			// A missing clip counts as finished, so an effect whose construct got no MovieClip is
			// released at once.
			if(_mcEffect==null) return true;
			string label = _mcEffect.currentLabel;
			return label == "end" || label == "_end";
		}
	}
	public MovieClip m_mcEffect
	{
		get{ return _mcEffect; }
	}

	/// <summary>
	/// Clamping writes back into the caller's globalPos object. With bOutScreen false and a clip
	/// height of 40, y = 10 becomes 40, and any negative x becomes _getEffectLimitLeft().
	/// </summary>
	public virtual void setGlobalPos(AsPoint globalPos, bool bOutScreen=true)	//居場所設定
	{
		if(_mcEffect!=null){
			if(!bOutScreen && globalPos.y < _getEffectLimitTop()) globalPos.y = _getEffectLimitTop();	//エフェクトが画面外に出ない場合
			if(!bOutScreen && globalPos.x < 0f) globalPos.x = _getEffectLimitLeft();	//エフェクトが画面外に出ない場合
			AsPoint pos = new AsPoint(_mcEffect.parent.globalToLocal(globalPos.v));
			_mcEffect.x = pos.x;
			_mcEffect.y = pos.y;
		}
		
	}
	/// <summary>
	/// Default top limit is the clip's own height; subclasses can override the limit.
	/// </summary>
	protected virtual float _getEffectLimitTop()
	{
		return _mcEffect.height;
	}
	protected virtual float _getEffectLimitLeft()
	{
		return 0f;
	}
	/// <summary>
	/// Returns the clip's local origin in global space, or null when there is no clip.
	/// </summary>
	public AsPoint getGlobalPos()
	{
		AsPoint globalPos = null;
		if(_mcEffect!=null){
			globalPos = new AsPoint(_mcEffect.localToGlobal(new AsPoint().v));
		}
		return globalPos;
	}

	//色変更.
	public override void setColorTransform(ColorTransform color)
	{
		if(_mcEffect != null){
			ASutil.TransformColor(_mcEffect, color);
		}
	}


	public override void addScrollPos(AsPoint pos)
	{
		if(_mcEffect!=null && _bAdjustScroll){
			_mcEffect.x += pos.x;
			_mcEffect.y += pos.y;
		}
	}
	
	public void setScale(double scale)
	{
		if (_mcEffect != null)
		{
			_mcEffect.scaleX = (float)scale;
			_mcEffect.scaleY = (float)scale;
		}
	}

	/// <summary>
	/// ZnUtils.pauseMc is only reached when the clip exists and pause is not ignored.
	/// </summary>
	protected override void _pause( bool bPause )
	{
		if( _mcEffect != null && ! _bIgnorePause ){
			ZnUtils.pauseMc( _mcEffect, bPause );
		}
	}
}
