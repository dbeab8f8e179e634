/*
 * Recovers stamina with gems while m_move is below m_limitMove. The price comes from
 * staminaRecoverPrice. The consume step checks the limit again before sending, and either the
 * request callback or _warningLimit prepares the result dialog. On success _setResult writes the
 * returned stamina into the profile, then opens that dialog, which _bWait holds until it is
 * closed.
 */
using UnityEngine;
using System.Collections;

public class GemRequestStaminaRecover : GemRequestBase
{
	protected int	_stamina;

	/// <summary>
	/// Chaining to base(cbRecv) runs construct before this body, so the limit check has already
	/// started when the constructor returns.
	/// </summary>
	public GemRequestStaminaRecover( ZnCallback.DefaultCallback cbRecv ) : base( cbRecv )
	{
	}
	
	protected override bool	_checkLimit()
	{
		// With m_limitMove 10, an m_move of 10 fails and shows the limit warning, while 9 passes.
		return ( ProfileSystem.m_profileUser.m_move < ProfileSystem.m_profileUser.m_limitMove );
	}
	
	protected override string	_limitWarningMsg
	{
		get { return MessageManager.getInstance().getMessage( (int)ConstantMessageID.BTS_GEM_LIMIT_MOVE ); }
	}
	
	protected override void	_reqGemPrice()
	{
		NetMediator.getInstance().request( new NetTaskGemPrice( new ZnCallback.NetResultCallback( _cbGemPrice ) ) );
		_bConnect = true;
	}
	
	protected void	_cbGemPrice( NetResult res )
	{
		_cost = AScomp.toInt( res.data[ "staminaRecoverPrice" ] );
		
		_bConnect = false;
	}
	
	protected override string	_useGemMsg
	{
		get { return Printf.printf( MessageManager.getInstance().getMessage( (int)ConstantMessageID.BTS_GEM_MSG_MOVE ), _cost ); }
	}
	
	protected override void	_reqGemConsume()
	{
		// Checked again at send time. On failure no request is sent, and _bConnect stays false
		// from the price step, so the request phase moves to the result with the warning dialog.
		if ( _checkLimit() )
		{
			NetMediator.getInstance().request( new NetTaskGemStaminaRecover( new ZnCallback.NetResultCallback( _cbGemConsume ), _cost ) );
			_bConnect = true;
		}
		else
		{
			_warningLimit();
		}
	}
	
	protected void	_cbGemConsume( NetResult res )
	{
		MessageManager	man	= MessageManager.getInstance();

		_config = null;
		
		if ( AScomp.toBoolean( res.data[ "bPriceValid" ] ) )
		{
			int		result	= AScomp.toInt( res.data[ "result" ] );
			
			if ( result == 0 )
			{
				_bSuccess = true;
				// Kept until _setResult writes it to m_move.
				_stamina = AScomp.toInt( res.data[ "stamina" ] );
				
				Gem		gem = new Gem( res.data[ "gem" ] as System.Collections.Hashtable );
				ProfileSystem.m_profileUser.verifyGem( gem.m_total );
				ProfileSystem.m_profileUser.verifyGemDetail( gem );
				
				_config = new WindowYesNoWindowConfig();
				_config.addInputLevel( _cbtType );
				// The success message is formatted with the stamina limit.
				_config.addTexts( ZnUtils.str2zenkaku( Printf.printf( man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_MOVEOVER ), ProfileSystem.m_profileUser.m_limitMove ) ) );
				_config.addCloseButton( man.getMessage( (int)ConstantMessageID.CLOSE ) );
			}
			else
			{
				string	msg;
				
				// 3 and 4 have their own messages; other codes show the generic failure.
				switch ( result )
				{
				case ( 3 ) :	// 重複
					msg = man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_DUPLICATON );
					break;
				
				case ( 4 ) :	// すでにいっぱい
					msg = man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_OVER );
					break;
				
				default :		// エラー
					msg = man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_FAIL );
					break;
				}
				
				_config = new WindowYesNoWindowConfig();
				_config.addInputLevel( _cbtType );
				_config.addTexts( msg );
				_config.addCloseButton( man.getMessage( (int)ConstantMessageID.CLOSE ) );
			}
		}
		else
		{//金額違い
			_config = new WindowYesNoWindowConfig();
			_config.addInputLevel( _cbtType );
			_config.addTexts( man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_PRICE ) );
			_config.addCloseButton( man.getMessage( (int)ConstantMessageID.CLOSE ) );
		}
		
		_bConnect = false;
	}
	
	protected void	_warningLimit()
	{
		// Only prepares the configuration; _setResult opens it.
		_config = new WindowYesNoWindowConfig();
		_config.addInputLevel( _cbtType );
		_config.addTexts( _limitWarningMsg );
		_config.addCloseButton( MessageManager.getInstance().getMessage( (int)ConstantMessageID.CLOSE ) );
	}
	
	protected override void	_setResult()
	{
		if ( _bSuccess )
		{
			ProfileSystem.m_profileUser.m_move = _stamina;
		}
		
		if ( _config != null )
		{
			_confirmWnd = new WindowYesNoWindow( _config );
		}
	}
	
	protected override bool	_bWait
	{
		// Holds the result phase until the dialog closes.
		get { return ( _confirmWnd != null ) ? !_confirmWnd.m_bClosed : false; }
	}
}
