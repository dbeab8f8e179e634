/*
 * Shows a one-button notice as a sequence of phases driven by control(): it waits for its SWF to
 * load, builds the window and plays the in animation, accepts the button press, plays the out
 * animation, stores a PushNotice value of 1 and ends. _step runs each phase's entry action once,
 * and the per-frame checks in control() decide when to move on. Callers poll m_bEnd to know when
 * it has finished.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

/// <summary>
/// プッシュ通知のスプラッシュ的なイベント
/// </summary>
public class pushNoticeWindow : WindowInStayOut
{
	private const string _SWF_FILE_PATH = "UserInterface/UI_PushNoticeInfo.swf";
	//フェイズ
	private enum _PHASE_NUMBER : int
	{
		PHASE_LOADING = 0,
		PHASE_IN,
		PHASE_MAIN,
		PHASE_OUT,
		PHASE_END
	};
	/// <summary>
	/// Starts at 0, which is PHASE_LOADING, so loading is polled from the first frame without
	/// _stepLoading running.
	/// </summary>
	private int _phase;
	private Sprite _sprNotice;
	private ButtonBase _nextBtn;

	//------------------------------------
	public pushNoticeWindow(DisplayObjectContainer parent) : base(0)
	{
		_sprNotice = new Sprite();
		// The holder sprite is attached at once; the window clip is added to it later, once
		// loaded.
		parent.addChild(_sprNotice);
		ResourceManager.getInstance().load(_SWF_FILE_PATH);
		AsSoundManager.getInstance().loadSeResource(125);
	}
	
	//--------------------------------------------------
	public override  void release()
	{
		base.release();

		if(_nextBtn != null)_nextBtn.release();
		_nextBtn = null;

		if(_sprNotice != null && _sprNotice.parent != null)
		{
			_sprNotice.parent.removeChild(_sprNotice);
		}
		_sprNotice = null;
	}

	//------------------------------------
	public override void control()
	{
		base.control();
		
		switch(_phase)
		{
		case (int)_PHASE_NUMBER.PHASE_LOADING:
			_controlLoading();
			break;
		case (int)_PHASE_NUMBER.PHASE_IN:
			_controlIn();
			break;
		case (int)_PHASE_NUMBER.PHASE_OUT:
			_controlOut();
			break;
		default:
			break;
		}
	}

	//------------------------------------
	public bool m_bEnd
	{
		get
		{
			if (_phase == (int)_PHASE_NUMBER.PHASE_END)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	//------------------------------------
	private void _step( int phase )
	{
		// Stepping to the current phase is ignored, so entry actions such as starting an animation
		// run only once.
		if(_phase == phase)
		{
			return;
		}
		_phase = phase;
		switch(_phase)
		{
		case (int)_PHASE_NUMBER.PHASE_LOADING:
			_stepLoading();
			break;
		case (int)_PHASE_NUMBER.PHASE_IN:
			_stepIn();
			break;
		case (int)_PHASE_NUMBER.PHASE_MAIN:
			_stepMain();
			break;
		case (int)_PHASE_NUMBER.PHASE_OUT:
			_stepOut();
			break;
		default:
			break;
		}
	}
	
	//------------------------------------
	private void _stepLoading()
	{
	}
	private void _controlLoading()
	{
		if(ResourceManager.getInstance().isLoaded(string.Empty))
		{
			MovieClip mc = ResourceManager.getInstance().createResource("PushNoticeInfoMc", _SWF_FILE_PATH);
			_sprNotice.addChild(mc);
			_setWndMc(mc);
			// The button is created here but is added to the button manager only in PHASE_MAIN,
			// after the in animation.
			_nextBtn = new ButtonBase(_wndMc.getChildByTree("windowAnimMc.yesBtn"), _cbNextButtonClick); 
			TextControl.setIdText(((DisplayObjectContainer)_nextBtn.movie).getChildByTree("textMc.textDt"), 14);

			_step((int)_PHASE_NUMBER.PHASE_IN);
		}
	}

	//------------------------------------
	private void _stepIn()
	{
		AsSoundManager.getInstance().playSe(125, 1.0f, 2, 0);
		_startOpenAnim();
	}
	private void _controlIn()
	{
		if(m_bOpened)
		{
			_step((int)_PHASE_NUMBER.PHASE_MAIN);
		}
	}
	
	//------------------------------------
	private void _stepMain()
	{
		ButtonManager.getInstance().addButton(_nextBtn);
	}
	
	//------------------------------------
	private void _stepOut()
	{
		_startCloseAnim();
	}
	private void _controlOut()
	{
		if(m_bClosed)
		{
			// The value is saved only after the close animation has finished.
			PersistentFile.setInt("PushNotice",1);
			_step((int)_PHASE_NUMBER.PHASE_END);
		}
	}
	
	//------------------------------------
	private void _cbNextButtonClick(ButtonBase btn, AsPoint pos)
	{
		ButtonManager manager = ButtonManager.getInstance();
		// The button is removed and disabled before closing so it cannot be clicked again.
		manager.delButton(_nextBtn, false);
		_nextBtn.enable(false);

		_step((int)_PHASE_NUMBER.PHASE_OUT);
	}
}
