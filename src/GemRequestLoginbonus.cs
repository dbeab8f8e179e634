/*
 * Pays gems to receive a login bonus for one sign day, at a cost handed in by the caller rather
 * than fetched. The base _reqGemPrice is kept, so the gem check passes at the next control call.
 * The confirmation draws into the given container, and the consume request sends the sign day. The
 * caller reads m_bSuccess once m_bEnd is set.
 */
using UnityEngine;

public class GemRequestLoginBonus : GemRequestBase
{
	protected pumpkin.display.DisplayObjectContainer	_gemMsgMc;
	protected int	_signDay;
	protected int	_costGem;

	public GemRequestLoginBonus()
	{
	}
	
	public GemRequestLoginBonus( ZnCallback.DefaultCallback cbRecv, pumpkin.display.DisplayObjectContainer gemMsg, int cost, int signDay )
	{
		_gemMsgMc = gemMsg;
		_costGem = cost;
		_signDay = signDay;
		
		construct( cbRecv );
	}
	
	/// <summary>
	/// Set only by a zero result in the receive callback; this class does not use the base
	/// _bSuccess.
	/// </summary>
	public bool	m_bSuccess
	{
		get; private set;
	}
	
	public override void	construct( ZnCallback.DefaultCallback cbRecv )
	{
		base.construct( cbRecv );
		// Must follow base.construct, which resets _cost to 0.
		_cost = _costGem;
	}
	
	protected override void	_changeUseConfirm()
	{
		MessageManager	man	= MessageManager.getInstance();
        string text = Printf.printf(man.getMessage((int)ConstantMessageID.LOGIN_BONUS_RECEIVE_COST), _cost, _signDay);
		(_gemMsgMc.getChildByTree("confirmTextMc.textDt") as pumpkin.text.TextField).setText( text, false, true );

		(_gemMsgMc.getChildByTree("gemTextMc.textDt") as pumpkin.text.TextField).setIdText( (int)ConstantMessageID.BTS_GEM, false, true );
		(_gemMsgMc.getChildByTree("gemNumMc.textDt") as pumpkin.text.TextField).setText( AScomp.toString( _cost ), false, true );
		
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addYesNoButton( (int)ConstantMessageID.YES, (int)ConstantMessageID.NO );
		config.addInputLevel( _cbtType );
		config.addImage( _gemMsgMc );
		_confirmWnd = new WindowYesNoWindow( config );
	}
	
	protected override void	_reqGemConsume()
	{
		// ログインボーナス取得　リクエスト
		NetMediator.getInstance().request( new NetTaskLoginBonusReceive( new ZnCallback.NetResultCallback( _cbGemConsume ) , _signDay, true ) );
		_bConnect = true;
	}
	
	protected void	_cbGemConsume( NetResult res )
	{
		int		result	= AScomp.toInt( res.data[ "result" ] );
		
		// On a non-zero result m_bSuccess stays false and the request phase moves on.
		if ( result != 0 )
		{
			_bConnect = false;
			return;
		}
		
		m_bSuccess = true;
		
		// Here the reply's gem value is a plain total, not a gem table.
		ProfileSystem.m_profileUser.verifyGem( AScomp.toInt( res.data[ "gem" ] ) );
		
		_bConnect = false;
	}
	
	protected override bool	_bWait
	{
		// This class builds no result dialog, so _confirmWnd is null in the result phase and the
		// flow finishes.
		get { return ( _confirmWnd != null ) ? !_confirmWnd.m_bClosed : false; }
	}
}
