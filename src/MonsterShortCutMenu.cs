using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.geom;
using UnityEngine;
/// <summary>
/// モンスター長押しメニュー.
/// </summary>
public class MonsterShortCutMenu
{
	//メニュー選択状態.
	public const int SELECT_NONE = 0;
	//モンスター詳細選択.
	public const int SELECT_MONSTER = 1;
	//強化メニュー選択.
	public const int SELECT_MENU = 2;
	//操作タッチ・選択解除.
	public const int SELECT_TOUCH = 3;

	//無反応.
	private const int _PHASE_NONE = 0;
	//ロード中.
	private const int _PHASE_LOADING = 1;
	//待機中.
	private const int _PHASE_WAIT = 2;
	//開く前待機中.
	private const int _PHASE_OPEN_WAIT = 3;
	//開く.
	private const int _PHASE_OPEN = 4;
	//カウント中.
	private const int _PHASE_COUNT = 5;
	//カウント終了.
	private const int _PHASE_COUNT_COMPLETE = 6;
	//閉じる.
	private const int _PHASE_CLOSE = 7;

	//指オフセットX.
	private const float _OFFSET_X = 40.0f;
	//指オフセットY.
	private const float _OFFSET_Y = -40.0f;

	//矢印右.
	private const string _LABEL_RIGHT = "right";
	//矢印左.
	private const string _LABEL_LEFT = "left";

	//スクロール長さドラッグ(ドラッグ状態をキャンセルする.
	private const float _SCROLL_LENGTH_DRAG = 6.0f;
	//スクロール長さタッチ状態のものを動かした時.
	private const float _SCROLL_LENGTH_TOUCH = 32.0f;

	//開く猶予フレーム.
	private static readonly int _MENU_OPEN_COUNT = ASutil.Calc15FrameRateTo(6);
	//長押し猶予フレーム.
	private static readonly int _MENU_COUNT = ASutil.Calc15FrameRateTo(6);

	/// <summary>
	/// ロードファイル名.
	/// </summary>
	public static string SWF_FILE = "UserInterface/longtapMeter.swf";
	/// <summary>
	/// 親階層.
	/// </summary>
	private DisplayObjectContainer _parent = null;
	/// <summary>
	/// 表示基本.
	/// </summary>
	private MovieClip _baseMc = null;
	/// <summary>
	/// カウント終了時のアニメーション用.
	/// </summary>
	private MovieClip _completeAnimMc = null;
	/// <summary>
	/// メーターMC.
	/// </summary>
	private MovieClip _meterMc = null;
	/// <summary>
	/// インアウトポップアップ.
	/// </summary>
	private InStayOutClip _inStayOut = null;
	/// <summary>
	/// 入力レベル.
	/// </summary>
	private int _inputLevel = 1;
	/// <summary>
	/// フェーズ.
	/// </summary>
	private int _phase = _PHASE_NONE;
	/// <summary>
	/// 選択状態.
	/// </summary>
	private int _select = 0;
	/// <summary>
	/// 終了カウント.
	/// </summary>
	private int _count = 0;
	/// <summary>
	/// ロードフラグ.
	/// </summary>
	private bool _bLoaded = false;
	/// <summary>
	/// 開いているフラグ.
	/// </summary>
	private bool _bOpen = false;
	/// <summary>
	/// 表示しているフラグ.
	/// </summary>
	private bool _bShow = false;
	/// <summary>
	/// ベースの位置.
	/// </summary>
	private AsPoint _basePos = null;
	/// <summary>
	/// コールバック.
	/// </summary>
	private ZnCallback.IntCallback	_cbResult = null;
	/// <summary>
	/// 有効フラグ.
	/// </summary>
	private bool _bEnable = true;
	/// <summary>
	/// ドラッグ選択可能フラグ.
	/// </summary>
	private bool _bDragSelect = true;
	/// <summary>
	/// 選択状態を取得.
	/// </summary>
	public int m_select{
		get{ return _select; }
	}
	/// <summary>
	/// ドラッグ選択可能フラグを設定.
	/// </summary>
	public bool m_bDragSelect{
		set{ _bDragSelect = value; }
	}
	/// <summary>
	/// 開く前の待機中かどうか.
	/// </summary>
	public bool	m_bWait{
		get{ return (_phase == _PHASE_WAIT); }
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterShortCutMenu"/> class.
	/// </summary>
	public	MonsterShortCutMenu()
	{
		//リソースロード.
		ResourceManager.getInstance().load(SWF_FILE,null,null,false);

		_bEnable = true;
		_bDragSelect = true;
		// Starting in WAIT goes through _step, so _stepWait runs once and later open() can move
		// the phase to LOADING.
		_step(_PHASE_WAIT);
	}
	/// <summary>
	/// 解放.
	/// </summary>
	public void	release()
	{
		if (_inStayOut != null)
		{
			_inStayOut.release();
			_inStayOut = null;
		}

		if ((_baseMc != null) && (_baseMc.parent != null))
		{
			_baseMc.parent.removeChild(_baseMc);
			_baseMc = null;
		}
		_meterMc = null;
	}
	/// <summary>
	/// 制御.
	/// </summary>
	public void	control()
	{
		switch (_phase)
		{
		case _PHASE_LOADING:		_controlLoading();		break;
		case _PHASE_WAIT:			_controlWait();			break;
		case _PHASE_OPEN_WAIT:		_controlOpenWait();		break;
		case _PHASE_OPEN:			_controlOpen();			break;
		case _PHASE_COUNT:			_controlCount();		break;
		case _PHASE_COUNT_COMPLETE:	_controlCountComplete();break;
		case _PHASE_CLOSE:			_controlClose();		break;
		}
	}
	/// <summary>
	/// フェーズを次へ.
	/// </summary>
	/// <param name="phase">Phase.</param>
	private void	_step(int phase)
	{
		if (_phase != phase)
		{
			_phase = phase;
			switch (phase)
			{
			case _PHASE_LOADING:	_stepLoading();			break;
			case _PHASE_WAIT:		_stepWait();			break;
			case _PHASE_OPEN_WAIT:	_stepOpenWait();		break;
			case _PHASE_OPEN:		_stepOpen();			break;
			case _PHASE_COUNT:		_stepCount();			break;
			case _PHASE_COUNT_COMPLETE:	_stepCountComplete();break;
			case _PHASE_CLOSE:		_stepClose();			break;
			}
		}
	}
	/// <summary>
	/// 開く.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="cbResult">Cb result.</param>
	/// <param name="bEnableSe">If set to <c>true</c> b enable se.</param>
	/// <param name="inputLevel">Input level.</param>
	//! 長押しで開くもの (結果の SELECT_*)
	public enum OpenKind
	{
		STATUS = SELECT_MONSTER,
	}

	public void	open(DisplayObjectContainer parent,ZnCallback.IntCallback cbResult,bool bEnableSe,OpenKind kind)
	{
		open(parent, cbResult, bEnableSe);
	}

	public void	open(DisplayObjectContainer parent,ZnCallback.IntCallback cbResult,bool bEnableSe=true,int inputLevel=1)
	{
		if (!_bEnable)return;
		if (_bOpen == false)
		{
			_bOpen = true;
			_bShow = false;
			_cbResult = cbResult;
			_select = 0;
			_parent = parent;
			if (_parent == null)
			{
				_parent = ProcessMain.getInstance().getPriority(1);
			}
			//開いたときのマウス位置.
			_basePos = InputManager.getInstance().getPoint();
			_inputLevel = inputLevel;
			// Move and up callbacks are registered at the given input level for as long as the
			// menu is open; _stepClose removes them.
			InputManager.getInstance().addMouseCallback(this,_inputLevel,_cbMove,null,_cbUp);
			if (bEnableSe)
			{
				AsSoundManager.getInstance().playSe(17,1.0f,2,0);
			}

			// Loading is entered on every open, but _setup runs only the first time because
			// _bLoaded stays true afterwards.
			_step(_PHASE_LOADING);
		}
	}
	/// <summary>
	/// ロード中フェーズ.
	/// </summary>
	private void	_stepLoading()
	{
	}
	/// <summary>
	/// ロード中フェーズ中.
	/// </summary>
	private void	_controlLoading()
	{
		if(ResourceManager.getInstance().isLoaded(""))
		{
			if (_bLoaded == false)
			{
				_setup();
			}
			// OPEN_WAIT holds the meter hidden for _MENU_OPEN_COUNT frames, so a quick tap or drag
			// closes it before it ever appears.
			_step(_PHASE_OPEN_WAIT);
		}
	}
	/// <summary>
	/// 待機中フェーズ.
	/// </summary>
	private void	_stepWait()
	{
	}
	/// <summary>
	/// 待機フェーズ中.
	/// </summary>
	private void	_controlWait()
	{
	}
	/// <summary>
	/// 開く前待機中フェーズ.
	/// </summary>
	private void	_stepOpenWait()
	{
		_count = 0;
	}
	/// <summary>
	/// 開く前待機フェーズ中.
	/// </summary>
	private void	_controlOpenWait()
	{
		_count += ASutil.GetProgressFrame();
		if (_count >= _MENU_OPEN_COUNT)
		{
			_step(_PHASE_OPEN);
		}
	}
	/// <summary>
	/// 開くフェーズ.
	/// </summary>
	private void	_stepOpen()
	{
		_bShow = true;
		// The clip is detached first so it can be added to a different parent passed to a later
		// open().
		if (_baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_parent.addChild(_baseMc);

		// The anchor point is reset here, so drag distance is measured from where the finger is
		// when the meter appears, not from the press.
		_basePos = InputManager.getInstance().getPoint();
		_count = 0;


		MovieClip longtapAnimMc = _baseMc.getChildByName("longtapAnimMc") as MovieClip;
		ZnUtils.StopLabel(_baseMc,"stay");
		ZnUtils.StopLabel(longtapAnimMc,_LABEL_RIGHT);
		_baseMc.x = _basePos.x+_OFFSET_X;
		_baseMc.y = _basePos.y+_OFFSET_Y;
		// Bounds are read after the first placement; if the right edge plus the offset reaches
		// 1024, the meter flips to the left of the finger.
		Rectangle rect = _baseMc.getBounds(_baseMc.stage);
		if ((rect.right+_OFFSET_X) >= 1024.0f)
		{//右に出るのを防ぐ.
			_baseMc.x = _basePos.x-_OFFSET_X;
			_baseMc.y = _basePos.y+_OFFSET_Y;
			ZnUtils.StopLabel(longtapAnimMc,_LABEL_LEFT);
		}
		_completeAnimMc = longtapAnimMc.getChildByName("meterSetMc") as MovieClip;
		ZnUtils.StopLabel(_completeAnimMc,"stop");
		_meterMc = _completeAnimMc.getChildByName("meter2Mc") as MovieClip;
		ZnUtils.StopLabel(_meterMc,1);
		MovieClip arrowMc = longtapAnimMc.getChildByName("arrowMc") as MovieClip;
		arrowMc.visible = true;
		MovieClip maskMc = _meterMc.getChildByName("maskMc") as MovieClip;
		// The mask is applied to a_maskMc on each open, since the child clips are looked up again
		// here.
		_meterMc.getChildByName("a_maskMc").setMask(maskMc);

		_inStayOut.startIn(null,true);
	}
	/// <summary>
	/// 開いたフェーズ.
	/// </summary>
	private void	_controlOpen()
	{
		_step(_PHASE_COUNT);
	}
	/// <summary>
	/// 開くコールバック.
	/// </summary>
	/// <param name="target">Target.</param>
	private void _cbOpen(InStayOutClip target)
	{
	}
	/// <summary>
	/// 計測フェーズ.
	/// </summary>
	private void	_stepCount()
	{
	}
	/// <summary>
	/// 計測フェーズ中.
	/// </summary>
	private void	_controlCount()
	{
		_count += ASutil.GetProgressFrame();

		// The meter frame is a percentage of the hold time; for example, with _MENU_COUNT at 12
		// and _count at 6, frame 50 is shown. _count can pass _MENU_COUNT by one step, so the
		// frame can go above 100.
		ZnUtils.StopLabel(_meterMc,100*_count/_MENU_COUNT);

		if (_count >= _MENU_COUNT)
		{//指定経過した.
			//長押し完了.
			_select = SELECT_MENU;
			_step(_PHASE_COUNT_COMPLETE);
		}
	}
	/// <summary>
	/// 計測終了フェーズ.
	/// </summary>
	private void	_stepCountComplete()
	{
		ZnUtils.playLabel(_completeAnimMc,"in");
		MovieClip longtapAnimMc = _baseMc.getChildByTree("longtapAnimMc.arrowMc") as MovieClip;
		longtapAnimMc.visible = false;
	}
	/// <summary>
	/// 完了待機.
	/// </summary>
	private void	_controlCountComplete()
	{
		if (AScomp.currentFrameLabel(_completeAnimMc) == "end")
		{
			// CLOSE is entered only after the completion animation reaches its "end" label. Until
			// then, the move and up handlers ignore input.
			_step(_PHASE_CLOSE);
		}
	}
	/// <summary>
	/// 終了フェーズ.
	/// </summary>
	private void	_stepClose()
	{
		// The out animation plays only if the meter was shown. A close during LOADING or OPEN_WAIT
		// has nothing visible to hide.
		if (_bShow && (_inStayOut != null))
		{
			_inStayOut.startOut(null,true);
		}
		InputManager.getInstance().delMouseCallback(this);
		_bOpen = false;
		if (_cbResult != null)
		{
			// The callback gets the selection before it is cleared, and _bOpen is already false,
			// so the callback may call open() again.
			_cbResult(_select);
		}
		_select = SELECT_NONE;
		// Leaving CLOSE straight away means the CLOSE control step never runs.
		if (!_bOpen)
		{
			_step(_PHASE_WAIT);
		}
	}
	/// <summary>
	/// 終了フェーズ中.
	/// </summary>
	private void	_controlClose()
	{
	}
	/// <summary>
	/// 初期化.
	/// </summary>
	private void	_setup()
	{
		//作成.
		//---------------------------------------------
		_baseMc			= ResourceManager.getInstance().createResource("longtapMc",SWF_FILE);
		_inStayOut = new InStayOutClip(_baseMc,false);
		_bLoaded		= true;
	}
	
	/// <summary>
	/// マウス移動.
	/// </summary>
	/// <param name="cevent">Cevent.</param>
	private bool	_cbMove(CEvent cevent)
	{
		// Returning true during the completion animation blocks other handling while input is
		// ignored.
		if (_phase == _PHASE_COUNT_COMPLETE)return true;
		AsPoint mousePos = InputManager.getInstance().getPoint();
		// With drag-select on, a larger 32-unit radius is tolerated before the drag counts as
		// leaving the monster. With it off, 6 units are enough.
		float length = (_bDragSelect) ? _SCROLL_LENGTH_TOUCH : _SCROLL_LENGTH_DRAG;
		if (AsPoint.distance(_basePos,mousePos) > length)
		{//指定の長さ以上離れた.
			// A drag beyond the radius closes the menu with SELECT_MONSTER, even before the meter
			// has appeared.
			_select = SELECT_MONSTER;
			_step(_PHASE_CLOSE);
			return	true;
		}
		return	false;
	}
	/// <summary>
	/// マウスUP.
	/// </summary>
	/// <param name="cevent">Cevent.</param>
	private bool	_cbUp(CEvent cevent)
	{
		if (_phase == _PHASE_COUNT_COMPLETE)return true;
		//タッチ終了.
		_select = SELECT_TOUCH;
		_step(_PHASE_CLOSE);
		return	false;
	}

	/// <summary>
	/// 有効状態の設定.
	/// </summary>
	/// <param name="sw">有効フラグ.</param>
	public void	setEnable(bool sw)
	{
		_bEnable = sw;
		if (!_bEnable)
		{
			// Disabling an open menu closes it with SELECT_NONE. The callback still runs and
			// receives that value.
			if (_bOpen)
			{
				_select = SELECT_NONE;
				_step(_PHASE_CLOSE);
			}
		}
	}

}
