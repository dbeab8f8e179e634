/*
 * Zooms and shifts the bgTopMc child of the base container. The first start() selects ZOOM_IN,
 * which runs from the initial scale toward 0.8 and from the initial y to y + 20, and a later
 * start() or close() selects ZOOM_OUT. control() runs each frame: it advances the current phase,
 * then copies _nowPos onto bgTopMc. ZOOM_OUT only animates after close() sets _bClose. It raises
 * m_zoomEnded and returns to NONE once both the zoom-out and monster-out frame counts are reached.
 * setIcon must run before a phase is controlled, because ZOOM_IN reads every icon and ZOOM_OUT
 * reads the base icon.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;

// 召喚合成演出拡大.
class SkillSynthesizeDirectZoom : ISkillSynthesizeDirect
{
	private enum _PHASE
	{
		NONE = 0,	// んなもんしらん.

		ZOOM_IN,	// 拡大.
		ZOOM_OUT,	// 縮小.
	};

	#region Action.
	public event Action m_zoomStarted = () => { };
	public event Action m_zoomEnded = () => { };
	#endregion

	// 初期化.
	public SkillSynthesizeDirectZoom(DisplayObjectContainer baseMc, Sprite effectSpr)
	{
		// ベースMCの取得.
		_baseMc = baseMc;

		// セットアップ関数.
		this._setup();
	}

	// クリア.
	public void release()
	{
		// No event may be raised after release, because these delegates are now null.
		_baseMc = null;
		_addIcon = null;
		_supporterIconList = null;

		m_zoomStarted = null;
		m_zoomEnded = null;
	}

	// コントロール.
	public void control()
	{
		switch(_phase)
		{
		case _PHASE.ZOOM_IN:
			this._controlZoomIn();
			break;
		case _PHASE.ZOOM_OUT:
			this._controlZoomOut();
			break;
		}
		
		// This runs after the phase step so that the position computed this frame is applied.
		// _nowPos.x keeps the value captured in _setup.
		if ( _baseMc != null ) {
			_baseMc.getChildByName("bgTopMc").x = _nowPos.x;
			_baseMc.getChildByName("bgTopMc").y = _nowPos.y;
		}
	}

	// アクティブ.
	public void enable(bool bEnable) { return; }

	// スタート.
	public void start()
	{
		// スタート時はフレームリセット.
		_frame = 0;

		// スキップ中ならしない.
		if (_bSkip) { return; }
		
		_bSkip = false;
		_bClose = false;

		// 初回なら出す.
		if(_phase == _PHASE.NONE)
		{
			// フェイズ変更.
			_phase = _PHASE.ZOOM_IN;
		}
		else
		{
			// フェイズ変更.
			_phase = _PHASE.ZOOM_OUT;
		}

		// アクションを発生.
		m_zoomStarted();
	}

	// スキップ.
	public void skip()
	{
		// スキップ中にしておく.
		_bSkip = true;
		_bClose = false;
		// 縮小にして終わる.
		_phase = _PHASE.ZOOM_OUT; 
		// Evaluates the zoom-in curves at frame ZOOM_IN_FRAME. With _bClose false, ZOOM_OUT then
		// leaves bgTopMc alone until close().
		DisplayObject bg = _baseMc.getChildByName("bgTopMc");
		float s = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _scaleStart, _scaleEnd,
										   (_scaleEnd-_scaleStart) / 4,ConfigMSAnime.ZOOM_IN_FRAME);
		_baseMc.getChildByName("bgTopMc").scaleY = s;
		bg.scaleX = s;
		_nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveStartY, _moveEndY, 
													(_moveEndY - _moveStartY) / 4, ConfigMSAnime.ZOOM_IN_FRAME);
	}

	// スキルの素材を設定.
	public void setIcon(SynthesizeIcon baseIcon, SynthesizeIcon addIcon , List<SynthesizeIcon> list)
	{
		_baseIcon = baseIcon;
		_addIcon = addIcon;
		_supporterIconList = list;
	}

	public void close()
	{
		// The frame count restarts so ZOOM_OUT measures from zero, and _bClose lets
		// _controlZoomOut proceed.
		_frame = 0;
		_bClose = true;
		_bSkip = false;
		_phase = SkillSynthesizeDirectZoom._PHASE.ZOOM_OUT;
	}

	#region 使用する変数たち.

	// インスタンス.
	private DisplayObjectContainer _baseMc;
	private SynthesizeIcon _baseIcon;
	private SynthesizeIcon _addIcon;
	private List<SynthesizeIcon> _supporterIconList;
	private AsPoint _nowPos;

	
	private _PHASE _phase;

	// 使うフレーム数.
	private int _frame;

	// 倍率.
	private float _scaleStart;
	private float _scaleEnd;
	private float _moveStartY;
	private float _moveEndY;

	// 状態フラグ.
	private bool _bSkip;
	private bool _bClose;
	#endregion

	#region 一連の処理.
	
	// 全体をセットアップする.
	private void _setup()
	{
		// Runs from the constructor, so bgTopMc must already exist. It captures the current scale
		// and y as the rest state. Example: y 100 gives _moveStartY 100 and _moveEndY 120, with
		// scale heading toward 0.8.
		_scaleStart = _baseMc.getChildByName("bgTopMc").scaleX;
		_scaleEnd = 0.8f;
		_moveStartY = _baseMc.getChildByName("bgTopMc").y;
		_moveEndY = _baseMc.getChildByName("bgTopMc").y + 20f;
		_nowPos = new AsPoint(_baseMc.getChildByName("bgTopMc").x, _baseMc.getChildByName("bgTopMc").y);


	}

	private void _controlZoomIn()
	{
		// ZOOM_IN has no end check, so it keeps running until close() or a later start() switches
		// to ZOOM_OUT.
		_frame += ASutil.GetProgressFrame();
		DisplayObject bg = _baseMc.getChildByName("bgTopMc");
		// 拡大率を計算.
		float s = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _scaleStart, _scaleEnd,
										   (_scaleEnd-_scaleStart) / 4, _frame);
		// bg and this lookup are the same child, so both axes get the same scale s.
		_baseMc.getChildByName("bgTopMc").scaleY = s;
		bg.scaleX = s;

		// 移動値を計算.
		_nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveStartY, _moveEndY, 
													(_moveEndY - _moveStartY) / 4, _frame);

		// アニメして適当なところで止める.
		// モンスター画像をイーズアウトさせる.
		AsPoint orgBasePos = _baseIcon.m_orgPos;
		// The start and end x passed here are the same value, the icon's m_orgPos.x.
		orgBasePos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, orgBasePos.x, orgBasePos.x, 0.0f, _frame);
		_baseIcon.m_pos = orgBasePos;

		AsPoint orgAddPos = _addIcon.m_orgPos;
		orgAddPos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, orgAddPos.x, orgAddPos.x, 0.0f, _frame);
		_addIcon.m_pos = orgAddPos;

		for (int i = 0; i < _supporterIconList.Count; i++)
		{
			AsPoint orgSipPos = _supporterIconList[i].m_orgPos;
			orgSipPos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, orgSipPos.x, orgSipPos.x, 0.0f, _frame);
			_supporterIconList[i].m_pos = orgSipPos;
		}

	}

	private void _controlZoomOut()
	{
		// Until close() sets _bClose, neither _frame nor bgTopMc changes in this phase.
		if ( !_bClose ){
			return;
		}
		
		_frame += ASutil.GetProgressFrame();
		DisplayObject bg = _baseMc.getChildByName("bgTopMc");
		// 拡大率を計算.
		float s = Interpolate.GetF(0, ConfigMSAnime.ZOOM_OUT_FRAME, _scaleEnd, _scaleStart,
										   (_scaleStart - _scaleEnd) / 4, _frame);
		_baseMc.getChildByName("bgTopMc").scaleY = s;
		bg.scaleX = s;
		
		// 移動値を計算.
		_nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveEndY, _moveStartY,
													(_moveStartY - _moveEndY) / 4, _frame);
		AsPoint orgBasePos = _baseIcon.m_orgPos;
		orgBasePos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_OUT_FRAME, orgBasePos.x, orgBasePos.x, 0.0f, _frame);
		_baseIcon.m_pos = orgBasePos;
		// Finishes when _frame reaches the larger of MONSTER_OUT_FRAME and ZOOM_OUT_FRAME. Setting
		// NONE stops control() from calling this again, so m_zoomEnded is raised once.
		if (  ConfigMSAnime.MONSTER_OUT_FRAME <= _frame && ConfigMSAnime.ZOOM_OUT_FRAME <= _frame ){
                    m_zoomEnded();
		    _phase = _PHASE.NONE;
		}
	}

	#endregion

}
