/*
 * Creates a clip from a symbol and swf path and can hold it on its first frame for a given number
 * of frames before it plays normally.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using UnityEngine;

public class EffectOneShot : EffectOneMc
{
	private int _delayFrame = 0;
	public EffectOneShot(string symbol, string swfPath, DisplayObject parent, AsPoint pos=null, bool bIgnorePause=false, int delayFrame=0)
	: base(ResourceManager.getInstance().createResource(symbol, swfPath), parent, pos, bIgnorePause)
	{
		_delayFrame = delayFrame;
	}

	public override void release()
	{
		base.release();
	}

	/// <summary>
	/// While frames remain, each call subtracts the elapsed frames and rewinds to frame 0. For
	/// example, a delay of 3 with one frame per call holds for three calls.
	/// </summary>
	public override void control() 
	{
		base.control();
		if( 0 < _delayFrame ){
			_delayFrame -= ASutil.GetProgressFrame();
			_mcEffect.setFrame(0);
		}
	}
}
