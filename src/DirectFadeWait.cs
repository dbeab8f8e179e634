/*
 * Darkens the scene around one monster and lets that monster's effect events drive the rest.
 * start() excludes the monster from the tint, unpauses it and subscribes to four effect events.
 * The monster is told through setDirectQue when the fade-in completes and again when a fade-out
 * completes. The events decide whether the fade-out ends by itself or waits for an end event.
 * _end() unsubscribes, pauses the monster again and calls the optional callback once.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class DirectFadeWait : DirectBaseFadeQue
{
	protected int _uniqId;
	protected bool _bCancel;
	protected CallbackFunc _cbEndFade = null;

	public delegate void CallbackFunc();

	public DirectFadeWait(CreatureManager creatureManager, BattleMonster monster, int frame, CallbackFunc cbEndFade = null)
		: base(creatureManager)
	{
		_uniqId = monster.m_uniqId;
		_inoutFrame = frame;
		_waitFrame = frame;
		_cbEndFade = cbEndFade;

		_bPause		= true;
		_bCancel	= false;
	}

	//	開始
	public override void start()
	{
		base.start();
		_aIgnoreId.Add(_uniqId);
		addFadeEvent(_uniqId);
	}

	protected override void _startExec()
	{
		// 通知
		BattleMonster monster = _creatureManager.getMonster(_uniqId);
		if (monster != null)
		{
			monster.setDirectQue();
		}

		base._startExec();
	}

	protected override void _fadeEnd()
	{
		BattleMonster monster = _creatureManager.getMonster(_uniqId);
		if (monster != null)
		{
			monster.setDirectQue();
		}
		
		base._fadeEnd();
	}

	//	演出情報エフェクト演出終了通知
	protected void _cbEffectInEnd(CEvent evt)
	{
		BattleEvent clm = (evt as BattleEvent);

		_bAutoEnd = true;						// 自動終了

		_waitFrame = AScomp.toInt(clm.paramSub);
		_startFadeOut();						// フェードアウト開始
	}

	//	演出情報エフェクト演出走る直前通知
	protected void _cbEffectIn(CEvent evt)
	{
		BattleEvent clm = (evt as BattleEvent);
		
		// With a manual end, the phase stays at _PHASE_WAIT_END after the fade-out until the
		// fade-end event calls _cbEffectEnd.
		_bAutoEnd = false;						// 手動終了

		_waitFrame = AScomp.toInt(clm.paramSub);
		_startFadeOut();						// フェードアウト開始
	}

	//	演出情報エフェクト演出終了通知
	protected void _cbEffectEnd(CEvent evt)
	{
		_fadeEnd();
		_end();									// 終了
	}

	//	演出情報エフェクト演出キャンセル通知
	protected void _cbEffectCancel(CEvent evt)
	{
		BattleEvent clm = (evt as BattleEvent);

		_bAutoEnd = true;						// 自動終了

		switch(_phase)
		{
		case _PHASE_FADEIN:
			// The count is mirrored, so the frames left to fade out equal the frames already faded
			// in. Example: with _fadeFrame 15 and 5 frames in, the count becomes 10, leaving 5.
			_fadeCount = _fadeFrame - _fadeCount;	// フェードアウトの描画の残りフレームを設定
			_phase = _PHASE_FADEOUT;				// フェードイン途中から強制でフェードアウト
			break;
		case _PHASE_EXEC:
			_cbEffectInEnd(clm);
			break;
		// Already fading out, so only the auto-end flag changes, and the fade-out then ends the
		// direct.
		case _PHASE_FADEOUT:
			break;
		case _PHASE_WAIT_END:
			_cbEffectEnd(clm);
			break;
		}

		_bCancel = true;
	}

	//	終了
	protected override void _end()
	{
		// The _bEnd guard makes a second call do nothing, so listeners are removed and the
		// callback runs once even when both an event and exit() end this fade.
		if (!_bEnd)
		{
			removeFadeEvent(_uniqId);
			base._end();

			// コールバック関数呼び出し
			if (_cbEndFade != null)
			{
				_cbEndFade();
			}
		}
	}

	// フェード中のモンスターにイベントを登録
	virtual protected void addFadeEvent(int uniqId)
	{
		BattleMonster monster = _creatureManager.getMonster(uniqId);
		if (monster != null)
		{
			monster.m_bPause = false;									// 一時停止を解除

			// 演出情報エフェクト演出終了通知
			monster.addEventListener("BATEVENT_EFFECT_FADE_IN_END", _cbEffectInEnd);
			monster.addEventListener("BATEVENT_EFFECT_FADE_IN", _cbEffectIn);
			monster.addEventListener("BATEVENT_EFFECT_FADE_END", _cbEffectEnd);
			monster.addEventListener("BATEVENT_EFFECT_FADE_CANCEL", _cbEffectCancel);
		}
	}

	virtual protected void removeFadeEvent(int uniqId)
	{
		BattleMonster monster = _creatureManager.getMonster(uniqId);
		if (monster != null)
		{
			monster.removeEventListener("BATEVENT_EFFECT_FADE_IN_END", _cbEffectInEnd);
			monster.removeEventListener("BATEVENT_EFFECT_FADE_IN", _cbEffectIn);
			monster.removeEventListener("BATEVENT_EFFECT_FADE_END", _cbEffectEnd);
			monster.removeEventListener("BATEVENT_EFFECT_FADE_CANCEL", _cbEffectCancel);
			monster.m_bPause = true;									// 一時停止を設定
		}
	}
}
