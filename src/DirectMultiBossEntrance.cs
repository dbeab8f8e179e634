/*
 * Boss entrance direction for multi battle that swaps in the multi caption. The
 * _addEffectCaptionBossEntrance override only records the parent, and the constructor builds
 * EffectMultiCaptionBossEntrance and registers it with the effect manager.
 */
using System.Collections;

public class DirectMultiBossEntrance : DirectBossEntrance
{
	private pumpkin.display.DisplayObjectContainer _parent;

	public DirectMultiBossEntrance(
		int bossId, ArrayList aMons, EffectManager effectManager,
		pumpkin.display.DisplayObjectContainer effectParent, float scale, System.Action<bool> cbDispMission)
		: base(bossId, aMons, effectManager, effectParent, scale)
	{
		_effEntrance = new EffectMultiCaptionBossEntrance(_parent, _boss, cbDispMission);
		effectManager.addEffect(_effEntrance);
	}

	public override void release()
	{
		base.release();
	}

	protected override void _addEffectCaptionBossEntrance(EffectManager effectManager, pumpkin.display.DisplayObjectContainer parent)
	{
		_parent = parent;
	}
}
