/*
 * Draws the player's action gauge and slides it in and out in response to UI events. The fill is a
 * masked clip stopped on frame 0 to 100, taken from the event's ratio. A full gauge slides out,
 * and a partial gauge slides in unless the skill menu is open. Condition events swap the fill art.
 * Opening the skill menu forces the gauge closed, and _bOpened and _bSkillMenuOpened carry that
 * state between events.
 */
using System.Linq;
using pumpkin.display;
using UnityEngine;

public class MultiUIActionGauge : MultiUIContainer
{
	private	InStayOutClip	_isoClip;
	private	bool			_bOpened;
	private	bool			_bSkillMenuOpened;

	public MultiUIActionGauge(MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent)
	:base(trigger)
	{
		_isoClip = new InStayOutClip(
			ResourceManager.getInstance().createResource("PlayerActionGaugeMc", "MultiBattle/UI_MultiParade.swf") , false);
		parent.addChild(_isoClip.m_mc);
		_isoClip.m_mc.getChildByTree("gaugeMc.gaugeMc").setMask(_isoClip.m_mc.getChildByTree("gaugeMc.maskMc"));

		_isoClip.startIn(null);
	}
	public override void release()
	{
		if(_isoClip != null){
			_isoClip.release();
		}
		_isoClip = null;
		
		base.release ();
	}
	public override bool	onEvent(MultiUIEvent.IMultiUIEvent e)
	{
		if(e is MultiUIEvent.UpdateActionGaugeEvent){
			MultiUIEvent.UpdateActionGaugeEvent	p = e as MultiUIEvent.UpdateActionGaugeEvent;
			// The ratio is clamped to 0..100 before the cast. For example, 0.375 gives 37.5, then
			// 37, and 1.2 gives 100.
			ZnUtils.StopLabel(_isoClip.m_mc.getChildByTree("gaugeMc") as MovieClip, (int)Mathf.Max(Mathf.Min(p.m_ratio * 100.0f, 100.0f), 0.0f));

			// A ratio of 1 or more counts as full. The out animation plays only if the gauge was
			// marked open.
			if(1.0f <= p.m_ratio){
				if(_bOpened){
					_isoClip.startOut(null, true);
				}
				_bOpened = false;
			}else{
				if(!_bSkillMenuOpened){
					if(_isoClip.m_bCanInAnim){
						_isoClip.startIn(null);
					}
					// This is set even when the in animation can't start, so a later full ratio
					// still plays the out animation.
					_bOpened = true;
				}
			}

			if(p.m_bForceOut){
				_isoClip.moveEnd();
			}
		}
		if(e is MultiUIEvent.UpdateConditionEvent){
			MultiUIEvent.UpdateConditionEvent	p = e as MultiUIEvent.UpdateConditionEvent;
			if(p.m_bMyMonster){
				MovieClip	mc = _isoClip.m_mc.getChildByTree("gaugeMc.gaugeMc") as MovieClip;
				// The fill resets to normal first, so a condition that has ended reverts the art.
				// When both conditions are present, bomie is applied last and wins.
				ZnUtils.StopLabel(mc, "normal");
				if(p.m_conditionInfoList.FirstOrDefault(a => a.m_id == ConditionId.PIORIMU) != null){
					ZnUtils.StopLabel(mc, "piorimu");
				}
				if(p.m_conditionInfoList.FirstOrDefault(a => a.m_id == ConditionId.BOMIE) != null){
					ZnUtils.StopLabel(mc, "bomie");
				}
			}
		}
		if(e is MultiUIEvent.OpenActionSkillMenuCommandEvent){
			MultiUIEvent.OpenActionSkillMenuCommandEvent p = e as MultiUIEvent.OpenActionSkillMenuCommandEvent;
			// Closing the menu doesn't reopen the gauge here. The next gauge update with a ratio
			// below 1 does.
			_bSkillMenuOpened = p.m_bOpen;
			
			if(_bSkillMenuOpened){
				if(_bOpened){
					_bOpened = false;
					_isoClip.moveEnd();
				}
			}
		}
		
		return base.onEvent (e);
	}
}
