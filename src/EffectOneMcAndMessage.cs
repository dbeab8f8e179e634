/*
 * Shows a MovieClip effect whose child text field, at TextMc.TextDt, is filled with a message.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class EffectOneMcAndMessage : EffectOneMc
{
	public EffectOneMcAndMessage(string message, MovieClip mc, DisplayObjectContainer parent, AsPoint pos=null)
	 : base(mc, parent, pos)
	{
		// The base constructor has already added the clip, so a null mc fails here.
		TextControl.setText(_mcEffect.getChildByTree("TextMc.TextDt"), message);
	}
	
	public void playIn()
	{
		ZnUtils.playLabel(_mcEffect, "in");
	}
	/// <summary>
	/// Only "end" counts here, while m_bRequestRelease also accepts "_end".
	/// </summary>
	public bool isEndLabel()
	{
		return _mcEffect.currentLabel == "end"? true : false;
	}
}
