/*
 * Plays the anger-turn caption, then an effect over each targeted enemy, and finally calls
 * angerTurn on every target. start creates the caption and chains its in and out phases. When the
 * out phase finishes, _nextEnemyEffect releases the caption, sets _bCaptionEnd and creates an
 * effect for each target whose m_division is 1. From then on, control ticks those effects every
 * frame and calls _end once all of them report isEndFbg.
 */
using System.Collections.Generic;
using UnityEngine;

public class DirectMultiAngerTurn : DirectBase
{
	private pumpkin.display.DisplayObjectContainer _parent;
	private List<EffectCommonFbg> _effectList = new List<EffectCommonFbg>();
	private InStayOutClip _isoClip;
	private List<MultiBattleMonster> _angerTargetList;
	private bool _bCaptionEnd;
	private bool _bEffectEnd;

	public DirectMultiAngerTurn(pumpkin.display.DisplayObjectContainer parent, List<MultiBattleMonster> angerTargetList)
	{
		_parent          = parent;
		_angerTargetList = angerTargetList;
		_bPause          = true;
	}
	
	public override void control()
	{
		base.control();

		if (_bCaptionEnd) {
			// The flag starts true and is ANDed with each effect's state. With no division-1
			// targets the list is empty, so _end runs on the first frame after the caption.
			_bEffectEnd = true;

			_effectList.ForEach(a => a.control());
			_effectList.ForEach(a => _bEffectEnd = _bEffectEnd && a.isEndFbg());
		}

		if (_bCaptionEnd && _bEffectEnd) {
			_end();
		}
	}

	public override void exit()
	{
		if (_isoClip != null) { _isoClip.release(); }
		// Clears the list that was passed into the constructor, so the caller's list is emptied
		// too.
		_angerTargetList.Clear();
		_effectList.ForEach(a => a.release());
		_effectList.Clear();
	}

	public override void start()
	{
		_isoClip = new InStayOutClip(
			ResourceManager.getInstance().createResource("AngerModeMc", "Caption/CaptionMultiParade.swf"), false);

		_isoClip.m_mc.x = 512;
		_isoClip.m_mc.y = 288;
		_parent.addChild(_isoClip.m_mc);

		_isoClip.startIn(isoIn => {
			isoIn.startOut(isoOut => _nextEnemyEffect(), false);
		}, false);

		ZnUtils.playLabel(_isoClip.m_mc, "in");

		base.start();
	}

	private void _end() {
		_bEnd = true;

		_angerTargetList.ForEach(a => a.angerTurn());
	}

	// 味方怒りターン発動時の敵エフェクト表示
	private void _nextEnemyEffect() {
		_bCaptionEnd = true;
		if (_isoClip != null) { _isoClip.release(); }
		_isoClip = null;

		_angerTargetList.ForEach(a => {
			if (a.m_division == 1) {
				EffectCommonFbg eff = new EffectCommonFbg(
					a.getMc() as MCBattleMonster,
					"Caption/CaptionMultiParade.swf", "effect");
				_effectList.Add(eff);
			}
		});
	}
}
