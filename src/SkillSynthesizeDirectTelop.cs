/*
 * Drives a two-step caption effect. The first start() shows the opening clip, and the next start()
 * shows a success or fail clip chosen by m_getReciveData. control() must run every frame and moves
 * the phase from START_TELOP, which waits for a "stay" label, to STAY_TELOP, where only the
 * opening clip waits before playing "out", to CLOSE_TELOP, which waits for "end" and then runs the
 * stored callback. For the opening clip that callback raises m_startTelopEnded, while close()
 * swaps in one that removes both clips and clears the skip flag. skip() drops the opening clip and
 * holds the result clip on "stay".
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using pumpkin.display;

public class SkillSynthesizeDirectTelop : ISkillSynthesizeDirect
{
	// フェイズ.
	private enum _PHASE
	{
		NONE = 0,	// んなもん知らん.
		START_TELOP,// 成功or失敗演出.
		STAY_TELOP,	// (成功)演出待ち時間.
		CLOSE_TELOP,// 成功or失敗演出の終了.
	};
	private _PHASE _phase;

	// 待ち時間.
	private int _frame;
	private static readonly int _WAIT_FRAME = ASutil.Calc15FrameRateTo(6);

	// スキップ中かどうか.
	private bool _bSkip;

	// 親.
	private DisplayObjectContainer _parent;

	// テロップ.
	private MovieClip _startTelopMc;
	private MovieClip _endTelopMc;

	// 演出終了時のコールバック.
	private ZnCallback.DefaultCallback _cbInStayOutEnd;

	#region Action
	public event Action m_startTelopEnded = () => { };
	public event Action m_endTelopStarted = () => { };
	/// <summary>
	/// Returning true selects successMc and false selects failMc, in both start() and skip().
	/// </summary>
	public event Func<bool> m_getReciveData = () => { return true; };
	#endregion

	// 初期化.
	public SkillSynthesizeDirectTelop(DisplayObjectContainer parent)
	{
		// ベースに登録しておく.
		_parent = parent;
	}

	// しめい.
	public void close()
	{
		// 終了演出がまだならしないよ.
		if (_endTelopMc == null) { return; }

		// 終了部分.
		_phase = _PHASE.CLOSE_TELOP;

		// 終了操作に入る手前でコールバックとテロップを破棄.
		_cbInStayOutEnd = this._cbEndTelopEnd;
		// The end-of-effect callback is set before "out" plays, so that _controlCloseTelop tears
		// both clips down once the result clip reaches "end".
		ZnUtils.removeParent<MovieClip>(_startTelopMc);
		_startTelopMc = null;

		// ループを抜ける.
		ZnUtils.playLabel(_endTelopMc, "out");
	}

	// 破棄.
	public void release()
	{
		// Mcを破棄します.
		_startTelopMc = ZnUtils.removeParent<MovieClip>(_startTelopMc);
		_endTelopMc = ZnUtils.removeParent<MovieClip>(_endTelopMc);

		// 親のDisplayObjectもnullに.
		_parent = null;

		// Actionを破棄.
		m_startTelopEnded = null;
		// No event may be raised after release, because these delegates are now null and invoking
		// them would throw.
		m_endTelopStarted = null;
		m_getReciveData = null;
	}

	// コントロール.
	public void control()
	{
		// In NONE nothing happens, so calls before start() or after skip() have no effect.
		switch(_phase)
		{
		// 開始とか成功を挟んだ状態.
		case _PHASE.START_TELOP:
			this._controlStartTelop();
			break;

		// 開始の次、成功の前の状態.
		case _PHASE.STAY_TELOP:
			this._controlStayTelop();
			break;

		// 成功の後ですね.
		case _PHASE.CLOSE_TELOP:
			this._controlCloseTelop();
			break;
		}
	}

	// アクティブにしたり.
	public void enable(bool bEnable) { }

	// スタート.
	public void start()
	{
		// スタート時はフレームリセット.
		_frame = 0;

		// スキップでとめられてたら戻る.
		if (_bSkip) { return; }

		// 開始演出がまだなら再生します.
		if (_startTelopMc == null)
		{
			// 開始演出のテロップを作成.
			_startTelopMc = this._createTelop("startMc");

			// テロップを親に登録.
			_parent.addChild(_startTelopMc);

			// テロップを再生.
			this._startTelop(_startTelopMc, this._cbStartTelopEnd);

			// ここでreturn.
			return;
		}

		// 終了演出がまだなら再生.
		if (_endTelopMc == null)
		{
			// 成功or失敗、いずれかによってリンクを変更.
			string strLinkageName = m_getReciveData()
				? "successMc"
				: "failMc";

			// 終了演出のテロップを作成.
			_endTelopMc = this._createTelop(strLinkageName);

			// 終了演出テロップを親に登録.
			_parent.addChild(_endTelopMc);

			// 終了演出の開始を通知.
			m_endTelopStarted();
		}

		// 終了演出を再 起動しるです.
		_startTelop(_endTelopMc, null);
	}

	// スキップする.
	public void skip()
	{
		// スキップ中にしておく.
		_bSkip = true;

		// 強制的にフェーズを抜く.
		_phase = _PHASE.NONE;

		// 開始の演出を破棄.
		ZnUtils.removeParent<MovieClip>(_startTelopMc);

		// 終了演出がまだなら再生します.
		if (_endTelopMc == null)
		{
			// 成功or失敗、いずれかによってリンクを変更.
			string strLinkageName = m_getReciveData()
				? "successMc"
				: "failMc";

			// 終了演出のテロップを作成.
			_endTelopMc = this._createTelop(strLinkageName);

			// 終了演出テロップを親に登録.
			_parent.addChild(_endTelopMc);

			// actionも発行.
			m_endTelopStarted();
		}

		// ループを適当なところで抜けさせる.
		ZnUtils.StopLabel(_endTelopMc, "stay");

		// 即閉じますので、コールバックがあるうちに処理しておく.
		if (_cbInStayOutEnd != null) { _cbInStayOutEnd(); }
	}

	// スキルの素材を設定.
	public void setIcon(SynthesizeIcon baseIcon, SynthesizeIcon addIcon, List<SynthesizeIcon> list) {}

	// 開始演出のコントロール.
	private void _controlStartTelop()
	{
		// スキップ中はreturn.
		if (_bSkip) { return; }

		// 開始演出がStayにはいたらそこで止める.
		if((_startTelopMc != null && _startTelopMc.currentLabel == "stay")
		|| (_endTelopMc   != null && _endTelopMc.currentLabel   == "stay"))
		{
			// Either clip reaching "stay" moves the phase on. The result clip returns early in
			// STAY_TELOP, so it holds on "stay" until close() or skip().
			_phase = _PHASE.STAY_TELOP;
		}
	}

	// フレーム、hogehogeのコントロール.
	private void _controlStayTelop()
	{
		// 終了演出があったらこのフェーズはスルー.
		if (_endTelopMc != null || _bSkip) { return; }

		// フレームが設定値を超えていたらOut操作へ.
		_frame += ASutil.GetProgressFrame();
		// _frame accumulates ASutil.GetProgressFrame on each call, and only once the total exceeds
		// _WAIT_FRAME does the opening clip play "out".
		if(_WAIT_FRAME < _frame)
		{
			ZnUtils.playLabel(_startTelopMc, "out");
			// The callback stored for the opening clip, _cbStartTelopEnd, fires when that clip
			// reaches "end".
			_phase = _PHASE.CLOSE_TELOP;
		}
	}

	// OUT待機のコントロール.
	private void _controlCloseTelop()
	{
		// 終了ラベルに到達したかどうか.
		if((_startTelopMc != null && _startTelopMc.currentLabel == "end")
		|| (_endTelopMc   != null && _endTelopMc.currentLabel == "end"))
		{
			// 強制的にフェーズ終了処理.
			_phase = _PHASE.NONE;

			// コールバックがなくなっているので処理しない.
			if (_cbInStayOutEnd == null) { return; }

			// 処理.
			_cbInStayOutEnd();
		}
	}

	// テロップを作成.
	private MovieClip _createTelop(string symbol)
	{
		// Both clips are built from the same SWF resource, looked up by symbol name.
		return ResourceManager.getInstance().createResource(symbol, "SkillSynthesize/SkillSynthesize.swf");
	}

	// テロップを再生.
	private void _startTelop(MovieClip telopMc, ZnCallback.DefaultCallback cbEnd)
	{
		// コールバックを設定.
		_cbInStayOutEnd = cbEnd;

		// アニメを再生.
		ZnUtils.playLabel(telopMc, "in");

		// フェイズを変更.
		_phase = _PHASE.START_TELOP;
	}

	// 開始演出が終わったよ.
	private void _cbStartTelopEnd()
	{
		// アクションを返す.
		m_startTelopEnded();
	}

	// 終了演出終わった.
	private void _cbEndTelopEnd()
	{
		// 演出テロップを破棄.
		ZnUtils.removeParent<MovieClip>(_startTelopMc);
		ZnUtils.removeParent<MovieClip>(_endTelopMc);

		// テロップを削除する.
		_startTelopMc = null;
		_endTelopMc = null;

		// スキップ中フラグをリセット.
		_bSkip = false;
	}
}
