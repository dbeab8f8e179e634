/*
 * Runs one gem-spending request as a phase machine. It checks a limit, fetches a price, then
 * either asks for confirmation and goes on to the server request and its result, or offers the gem
 * shortfall, which can lead through the shop; every path ends in a finish phase. construct
 * prepares state and enters the limit check, the owner then calls control every frame, and
 * _setPhase runs a phase's entry step only on a change. Subclasses plug in the virtual hooks and
 * report network completion by clearing _bConnect. Finishing sets m_bEnd and calls the callback,
 * and release must follow to restore news and input.
 */
using UnityEngine;

public class GemRequestBase
{
	/// <summary>
	/// Sets nothing up; a caller or subclass has to call construct before control or release are
	/// used, since both rely on fields that construct assigns.
	/// </summary>
	public GemRequestBase()
	{
	}

	public GemRequestBase( ZnCallback.DefaultCallback cbRecv )
	{
		construct( cbRecv );
	}
	
	public bool		m_bEnd
	{
		get { return _bEnd; }
	}
	
	/// <summary>
	/// Input type level that construct pushes and release pops; every dialog this flow opens is
	/// given the same level.
	/// </summary>
	protected int	_cbtType
	{
		get { return (int)InputManager.InputControl.TYPE.WINDOW; }
	}
	
	public pumpkin.display.DisplayObjectContainer	m_parent
	{
		// Without an explicit parent, the shop process is attached to ProcessMain's WINDOW
		// priority container; this getter is read only when the shop opens.
		protected get { return ( _parent != null ) ? _parent : ProcessMain.getInstance().getPriority( ProcessMain.Priority.WINDOW ); }
		set { _parent = value; }
	}
	
	public virtual void	construct( ZnCallback.DefaultCallback cbRecv )
	{
		_newsEnableController = new NewsEnableController();
		_newsEnableController.enableNews( false );
		
		_cbRecv			= cbRecv;
		// Resetting to 0 (_PHASE_NONE) lets the next _setPhase see a real change, so the
		// limit-check entry step runs even when construct is called again on an object left at
		// phase 1.
		_phase			= 0;
		_bConnect		= false;
		_bSuccess		= false;
		_confirmWnd		= null;
		_cost			= 0;
		
		// Paired with endTypeLevel in release; without release this level stays pushed and news
		// stays disabled.
		InputManager.getInstance().startTypeLevel( _cbtType );
		_setPhase( _PHASE_LIMIT_CHECK );
	}
	
	public virtual void	release()
	{
		_cbRecv = null;
		
		if ( _confirmWnd != null )
		{
			_confirmWnd.release();
			_confirmWnd = null;
		}
		
		if ( _shopProcess != null )
		{
			_shopProcess.release();
			_shopProcess = null;
		}

        _newsEnableController.enableNews( true );

		InputManager.getInstance().endTypeLevel( _cbtType );
	}
	
	/// <summary>
	/// Entry steps run only on an actual change, so a call with the current phase does nothing. The
	/// entry step runs inside the control call that caused the change.
	/// </summary>
	protected virtual void	_setPhase( int phase )
	{
		if ( _phase != phase )
		{
			_phase = phase;
			
			switch ( _phase )
			{
			case ( _PHASE_LIMIT_CHECK ) :
				_changeLimitCheck();
				break;
			
			case ( _PHASE_GEM_CHECK ) :
				_changeGemCheck();
				break;
			
			case ( _PHASE_USE_CONFIRM ) :
				_changeUseConfirm();
				break;

			case ( _PHASE_NEED_GEM ) :
				_changeNeedGem();
				break;

			case ( _PHASE_PURCHASE_IN ) :
				_changePurchaseIn();
				break;
			
			case ( _PHASE_PURCHASE ) :
				_changePurchase();
				break;
			
			case ( _PHASE_PURCHASE_OUT ) :
				_changePurchaseOut();
				break;
			
			case ( _PHASE_REQUEST ) :
				_changeRequest();
				break;
			
			case ( _PHASE_RESULT ) :
				_changeResult();
				break;
			
			case ( _PHASE_FINISH ) :
				_changeFinish();
				break;
			}
		}
	}
	
	/// <summary>
	/// Call once per frame. It runs the current phase's wait step, which may switch phase, then
	/// ticks whichever dialog is open after that step, including one just created by the new
	/// phase's entry step.
	/// </summary>
	public virtual void	control()
	{
		switch ( _phase )
		{
		case ( _PHASE_LIMIT_CHECK ) :
			_controlLimitCheck();
			break;
		
		case ( _PHASE_GEM_CHECK ) :
			_controlGemCheck();
			break;
		
		case ( _PHASE_USE_CONFIRM ) :
			_controlUseConfirm();
			break;
		
		case ( _PHASE_NEED_GEM ) :
			_controlNeedGem();
			break;

		case ( _PHASE_PURCHASE_IN ) :
			_controlPurchaseIn();
			break;
		
		case ( _PHASE_PURCHASE ) :
			_controlPurchase();
			break;
		
		case ( _PHASE_PURCHASE_OUT ) :
			_controlPurchaseOut();
			break;
		
		case ( _PHASE_REQUEST ) :
			_controlRequest();
			break;
		
		case ( _PHASE_RESULT ) :
			_controlResult();
			break;
		
		case ( _PHASE_FINISH ) :
			_controlFinish();
			break;
		}
		
		if ( _confirmWnd != null )
		{
			_confirmWnd.control();
		}
	}
	
	private void _changeLimitCheck()
	{
		// When the limit passes no dialog is made, and the next control step reads a null
		// _confirmWnd as the signal to go on to the gem check.
		if ( !_checkLimit() )
		{
			MessageManager	man	= MessageManager.getInstance();
            WindowYesNoWindowConfig WYNWconfig = new WindowYesNoWindowConfig();
			WYNWconfig.addInputLevel( _cbtType );
			WYNWconfig.addTexts( _limitWarningMsg );
			WYNWconfig.addCloseButton( man.getMessage( (int)ConstantMessageID.CLOSE ) );
			_confirmWnd = new WindowYesNoWindow( WYNWconfig );
		}
	}
	
	private void _controlLimitCheck()
	{
		if ( _confirmWnd == null )
		{
			_setPhase( _PHASE_GEM_CHECK );
		}
		else
		{
			if ( _confirmWnd.m_bClosed )
			{
				_confirmWnd.release();
				_confirmWnd = null;
				// Dismissing the warning ends the flow without any network request.
				_setPhase( _PHASE_FINISH );
			}
		}
	}
	
	protected virtual bool	_checkLimit()
	{
		return true;
	}
	
	protected virtual string	_limitWarningMsg
	{
		get { return string.Empty; }
	}
	
	private void _changeGemCheck()
	{
		_reqGemPrice();
	}
	
	private void _controlGemCheck()
	{
		// Waits for the price callback to clear _bConnect; the base _reqGemPrice clears it at
		// once, so without an override the flow moves on at the next control call.
		if ( !_bConnect )
		{
			// The comparison is strict: 30 gems against a cost of 50 opens the shortfall offer,
			// while 50 gems against a cost of 50 goes to the use confirmation.
			_setPhase( _bPurchaseGem ? _PHASE_NEED_GEM : _PHASE_USE_CONFIRM );
		}
	}
	
	protected virtual void	_reqGemPrice()
	{
		_bConnect = false;
	}
	
	protected virtual bool	_bPurchaseGem
	{
		get { return ( ProfileSystem.m_profileUser.m_gem < _cost ); }
	}
	
	protected virtual void	_changeUseConfirm()
	{
		MessageManager	man	= MessageManager.getInstance();
        WindowYesNoWindowConfig WYNWconfig = new WindowYesNoWindowConfig();
		WYNWconfig.addInputLevel( _cbtType );
		WYNWconfig.addTexts( _useGemMsg );
		WYNWconfig.addYesNoButton( man.getMessage( (int)ConstantMessageID.YES ), man.getMessage( (int)ConstantMessageID.NO ) );
		_confirmWnd = new WindowYesNoWindow( WYNWconfig );
	}
	
	private void _controlUseConfirm()
	{
		if ( _confirmWnd.m_bClosed )
		{
			bool	bYes = _confirmWnd.m_bWasYes;
			
			_confirmWnd.release();
			_confirmWnd = null;
			
			_setPhase( ( bYes ) ? _PHASE_REQUEST : _PHASE_FINISH );
		}
	}
	
	protected virtual string	_useGemMsg
	{
		get { return string.Empty; }
	}
	
	private void _changeNeedGem()
	{
		_showNeedGemMessage();
	}
	
	private void _controlNeedGem()
	{
		_waitNeedGemMessage();
	}
	
	protected virtual void	_showNeedGemMessage()
	{
		MessageManager	man	= MessageManager.getInstance();
        WindowYesNoWindowConfig WYNWconfig = new WindowYesNoWindowConfig();
		WYNWconfig.addInputLevel( _cbtType );
		// Shows the shortfall, so a cost of 50 with 30 gems formats 20.
		WYNWconfig.addTexts( Printf.printf( man.getMessage( (int)ConstantMessageID.CONFIRM_NEED_COST_GEM ), _cost - ProfileSystem.m_profileUser.m_gem ) );
		WYNWconfig.addYesNoButton( man.getMessage( (int)ConstantMessageID.YES ), man.getMessage( (int)ConstantMessageID.NO ) );
		_confirmWnd = new WindowYesNoWindow( WYNWconfig );
	}
	
	protected virtual void	_waitNeedGemMessage()
	{
		if ( _confirmWnd.m_bClosed )
		{
			bool bYes = _confirmWnd.m_bWasYes;
			
			_confirmWnd.release();
			_confirmWnd = null;
			
			_setPhase( ( bYes ) ? _PHASE_PURCHASE_IN : _PHASE_FINISH );
		}
	}
	
	private void _changePurchaseIn()
	{
		// Remembers the playing BGM so the purchase-out step can restart it after the shop.
		_bgmId = AsSoundManager.getInstance().m_playingBgmId;
	}
	
	private void _controlPurchaseIn()
	{
		if ( ProcessMain.getInstance().isFadeStop() )
		{
			_setPhase( _PHASE_PURCHASE );
		}
	}
	
	private void _changePurchase()
	{
		_shopProcess = new ShopProcess( _cbtType );
		m_parent.addChild( _shopProcess );
	}
	
	private void _controlPurchase()
	{
		if ( _shopProcess.control() == false )
		{
			_shopProcess.release();
			_shopProcess = null;
			_setPhase( _PHASE_PURCHASE_OUT );
		}
	}
	
	private void _changePurchaseOut()
	{
		AsSoundManager.getInstance().playBgm( _bgmId, Config.DEFAULT_FADE_FRAME );
	}
	
	private void _controlPurchaseOut()
	{
		if ( ProcessMain.getInstance().isFadeStop() )
		{
			// The purchase path ends here rather than returning to the request phase.
			_setPhase( _PHASE_FINISH );
		}
	}	
	
	private void _changeRequest()
	{
		_reqGemConsume();
	}
	
	private void _controlRequest()
	{
		if ( !_bConnect )
		{
			_setPhase( _PHASE_RESULT );
		}
	}
	
	protected virtual void	_reqGemConsume()
	{
		_bConnect = false;
		_bSuccess = true;
	}
	
	private void _changeResult()
	{
		_setResult();
	}
	
	private void _controlResult()
	{
		// _bWait lets a subclass hold the result phase, for instance while a result dialog is
		// still open; the base never waits.
		if ( !_bWait )
		{
			_setPhase( _PHASE_FINISH );
		}
	}
	
	protected virtual void	_setResult()
	{
	}
	
	protected virtual bool	_bWait
	{
		get { return false; }
	}
	
	private void _changeFinish()
	{
		if ( _confirmWnd != null )
		{
			_confirmWnd.release();
			_confirmWnd = null;
		}
		
		_finishRequest();
		// Set before the callback so the callback already sees m_bEnd as true.
		_bEnd = true;
		
		if ( _cbRecv != null )
		{
			_cbRecv();
		}
	}
	
	private void _controlFinish()
	{
	}
	
	protected virtual void	_finishRequest()
	{
	}
	
	/// <summary>
	/// Phase ids; the switches only need them to be distinct, and the gaps group checks (1-3),
	/// purchase (10-13), request (20-21) and finish (90).
	/// </summary>
	protected const int	_PHASE_NONE				= 0;
	protected const int	_PHASE_LIMIT_CHECK		= 1;
	protected const int	_PHASE_GEM_CHECK		= 2;
	protected const int	_PHASE_USE_CONFIRM		= 3;
	protected const int	_PHASE_NEED_GEM			= 10;
	protected const int	_PHASE_PURCHASE_IN		= 11;
	protected const int	_PHASE_PURCHASE			= 12;
	protected const int	_PHASE_PURCHASE_OUT		= 13;
	protected const int	_PHASE_REQUEST 			= 20;
	protected const int	_PHASE_RESULT 			= 21;
	protected const int	_PHASE_FINISH			= 90;
	
	protected int	_phase;
	/// <summary>
	/// True while a network request is outstanding; the phase steps poll it and the subclass
	/// callbacks clear it.
	/// </summary>
	protected bool	_bConnect;
	protected bool	_bSuccess;
	protected bool	_bEnd;
	
	private ZnCallback.DefaultCallback							_cbRecv;
	protected WindowYesNoWindow									_confirmWnd;
	protected WindowYesNoWindowConfig                           _config;
	protected int												_cost;
	protected ShopProcess										_shopProcess;
	protected int												_bgmId;
	protected pumpkin.display.DisplayObjectContainer			_parent;
	private NewsEnableController								_newsEnableController;	// "NEWS"ボタン動作制御
}
