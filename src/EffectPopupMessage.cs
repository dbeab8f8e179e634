/*
 * Shows a caption above a monster after a frame delay and keeps it at the monster's caption
 * position every frame. The clip is created stopped and invisible, and control reveals and plays
 * it once the countdown runs out.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.utils;
using System.Collections;
using UnityEngine;

/**
 * レベルが上がった時とか
 */
public class EffectPopupMessage : EffectOneMc
{
	protected const int ID_CAPTION_LEVEL_UP = 0;
	
	protected MCMonster _mcMons;
	protected int _delay;

	/// <summary>
	/// Uses the parameterless base constructor, so construct must run here before _mcEffect is
	/// touched.
	/// </summary>
	public EffectPopupMessage(MCMonster mcMons, DisplayObjectContainer parent, string message, int delay)
	{
		_mcMons = mcMons;
		_delay = delay;

		DebugUtil.assert(parent != null, "EffectPopupMessage.as:24");
		MovieClip mc = ResourceManager.getInstance().createResource("StatusUpMc", getSwfPath()[0] as string);
		construct(mc, parent);
		_mcEffect.stop();
		_mcEffect.visible = false;
		TextControl.setText(_mcEffect.getChildByTree("baseMc.textDt"), message);
		
		_updateMonsFollowPos();
	}
	
	static public ArrayList getSwfPath()
	{
		ArrayList arr = new ArrayList();
		arr.Add("Caption/CaptionLevelUp.swf");
		return arr;
	}
	
	public override void release()
	{
		base.release();
	}
	
	/// <summary>
	/// Does not call base.control, and does nothing while paused.
	/// </summary>
	public override void control() 
	{
		if( 0 < _pauseCount ){ return; }

		// For a delay of 2 at one frame per call, the caption appears on the second call. The -1
		// sentinel makes the reveal run once, and a delay that starts negative skips the reveal
		// entirely.
		if(0 <= _delay){
			_delay -= ASutil.GetProgressFrame();
			if(_delay <= 0){
				_delay = -1;
				_mcEffect.visible = true;
				_mcEffect.play();
			}
		}
		_updateMonsFollowPos();
	}
	
	protected void _updateMonsFollowPos()
	{
		setGlobalPos(_mcMons.m_captionGlobalPos);
	}
}
