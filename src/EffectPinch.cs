/*
 * Shows a status icon that stays hidden until setHpCoutition receives a level from 1 to 3, then
 * stops the icon child on the matching label.
 */
using pumpkin.display;
using pumpkin.geom;

public class EffectPinch : EffectOneMc
{
	//普段は隠しておちて重要なHPになったらだす
	//----------------------------------
	public EffectPinch(DisplayObjectContainer parent)
	: base(ResourceManager.getInstance().createResource("StatusIconMc", EffectPinch.getSwfPath()), parent, null)
	{
		// Starts hidden and stopped on "pinchi_b" until a level arrives.
		_mcEffect.visible = false;
		ZnUtils.StopLabel(_mcEffect, "pinchi_b");
	}

	//----------------------------------
	static public string getSwfPath()
	{
		return "UserInterface/UI_ParadeMenu.swf";
	}

	//----------------------------------
	public void setHpCoutition(int hpc)
	{
		// Levels 1, 2 and 3 show the clip and pick medicinalLv1, medicinalLv2 or medicinalLv3 on
		// the iconMc child; any other value, such as 0 or 4, hides it.
		switch (hpc) {
		case 1:
			_mcEffect.visible = true;
			ZnUtils.StopLabel(_mcEffect.getChildByName("iconMc"), "medicinalLv1");
			break;
		case 2:
			_mcEffect.visible = true;
			ZnUtils.StopLabel(_mcEffect.getChildByName("iconMc"), "medicinalLv2");
			break;
		case 3:
			_mcEffect.visible = true;
			ZnUtils.StopLabel(_mcEffect.getChildByName("iconMc"), "medicinalLv3");
			break;
		default:
			_mcEffect.visible = false;
			break;
		}
	}
	//色変更.
	//----------------------------------
	public override void setColorTransform(ColorTransform color)
	{}

	//----------------------------------
	protected override void _pause( bool bPause )
	{
		// Pauses only the iconMc child's content and does not check _bIgnorePause.
		var mc = _mcEffect.getChildByName("iconMc") as MovieClip;
		ZnUtils.pauseMcChild( mc, bPause );
	}
}
