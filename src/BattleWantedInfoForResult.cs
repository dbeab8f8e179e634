/*
 * Reuses the quest panel on the result screen. It takes the existing
 * "result.wantedQuestInfomation" clip from the parent and enters the "in" phase immediately, so no
 * SWF is loaded.
 */
using pumpkin.display;
using System.Collections;

public class BattleWantedInfoForResult : BattleWantedInfo
{
	public BattleWantedInfoForResult(DisplayObjectContainer parent, ArrayList aEquest) : base(parent, aEquest)
	{
		this._step(2);
	}

	protected override void _stepIn()
	{
		if (this._infoMc == null)
		{
			this._infoMc = (this._parent.getChildByTree("result.wantedQuestInfomation") as MovieClip);
			this._updateDisp(true, this._infoMc, 0);
		}
		ZnUtils.playLabel(this._infoMc, "in");
	}
}
