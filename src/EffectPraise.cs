/*
 * Plays a praise clip that follows a monster's caption position each frame and ignores pause
 * requests.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

//*おねがい　褒める
public class EffectPraise : EffectOneMc
{
	protected MCMonster _mcMons;
	
	public EffectPraise(MCMonster mcMons, DisplayObjectContainer parent)
	{
		_mcMons = mcMons;
		
		string symbol = "goodjobEffectMc";
		MovieClip mc = ResourceManager.getInstance().createResource(symbol, EffectPraise.getSwfPath());
		construct(mc, parent);
				
		_updateMonsFollowPos();
	}
	
	static public string getSwfPath()
	{
		return "Effect/ParadeEffect.swf";
	}
	
	/// <summary>
	/// Only repositions and does not call base.control.
	/// </summary>
	public override void control() 
	{
		_updateMonsFollowPos();
	}
	
	protected void _updateMonsFollowPos()
	{
		setGlobalPos(_mcMons.m_captionGlobalPos);
	}
	
	protected override void _pause( bool bPause )
	{
		// ポーズの必要ありません
	}
}
