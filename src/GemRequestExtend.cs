/*
 * Buys an extension of one capacity maximum with gems, chosen by _extendType between the monster
 * and costume types and capped at 500. The price callback reads the price key for that type, and
 * the consume request sends the type and cost. Its callback checks the server's answer, syncs gems
 * and prepares the result dialog. _setResult then writes the new maximum into the profile and
 * opens that dialog, and _bWait holds the result phase until it is closed.
 */
using UnityEngine;
using System.Collections;

public class GemRequestExtend : GemRequestBase
{
	protected int	_extendType;
	protected int	_resultMax;

	public GemRequestExtend()
	{
	}

	public GemRequestExtend( ZnCallback.DefaultCallback cbRecv, int	extendType )
	{
		construct( cbRecv, extendType );
	}
	
	/// <summary>
	/// The type is stored before base.construct because that call enters the limit check at once,
	/// and _checkLimit reads _extendType.
	/// </summary>
	public void	construct( ZnCallback.DefaultCallback cbRecv, int extendType )
	{
		_extendType = extendType;
		base.construct( cbRecv );
	}
	
	protected override bool	_checkLimit()
	{
		bool	result = true;
		
		switch ( _extendType )
		{
		case ( GemRequestExtendManager.EXTEND_TYPE_MONSTER ) :
			// Allowed only below the cap: a maximum of 495 passes, while 500 shows the limit
			// warning. Types outside the two cases pass, and their price stays 0.
			result = ( ProfileSystem.m_profileUser.m_monsterMax < 500 );
			break;
		
		case ( GemRequestExtendManager.EXTEND_TYPE_COSTUME ) :
			result = ( ProfileSystem.m_profileUser.m_equipMax < 500 );
			break;
		}
		
		return result;
	}
	
	protected override string	_limitWarningMsg
	{
		get { return MessageManager.getInstance().getMessage( (int)ConstantMessageID.BTS_GEM_LIMIT_EXTEND ); }
	}
	
	protected override void	_reqGemPrice()
	{
		NetMediator.getInstance().request( new NetTaskGemPrice( new ZnCallback.NetResultCallback( _cbGemPrice ) ) );
		_bConnect = true;
	}
	
	protected void	_cbGemPrice( NetResult res )
	{
		switch ( _extendType )
		{
		case ( GemRequestExtendManager.EXTEND_TYPE_MONSTER ) :
			_cost = AScomp.toInt( res.data[ "farmExtendPrice" ] );
			break;
		
		case ( GemRequestExtendManager.EXTEND_TYPE_COSTUME ) :
			_cost = AScomp.toInt( res.data[ "equipExtendPrice" ] );
			break;
		}
		
		_bConnect = false;
	}
	
	protected override string	_useGemMsg
	{
		get
		{
			string	msg = string.Empty;
			
			switch ( _extendType )
			{
			case ( GemRequestExtendManager.EXTEND_TYPE_MONSTER ) :
				// Formats the cost, a fixed 5, the current maximum and the 500 cap, converted to
				// full-width characters.
				msg = ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( (int)ConstantMessageID.BTS_GEM_PLUS_FARM ), _cost, 5, ProfileSystem.m_profileUser.m_monsterMax, 500 ) );
				break;
			
			case ( GemRequestExtendManager.EXTEND_TYPE_COSTUME ) :
				msg = ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( (int)ConstantMessageID.BTS_GEM_PLUS_EQUIP ), _cost, 5, ProfileSystem.m_profileUser.m_equipMax, 500 ) );
				break;
			}
			
			return msg;
		}
	}
	
	protected override void	_reqGemConsume()
	{
		NetMediator.getInstance().request( new NetTaskGemExtend( new ZnCallback.NetResultCallback( _cbGemConsume ), _extendType, _cost ) );
		_bConnect = true;
	}
	
	protected void	_cbGemConsume( NetResult res )
	{
		MessageManager	man	= MessageManager.getInstance();

		// Cleared so that a configuration from an earlier reply cannot be reopened.
		_config = null;
		
		if ( AScomp.toBoolean( res.data[ "bPriceValid" ] ) )
		{
			int		result	= AScomp.toInt( res.data[ "result" ] );
			
			// Success also needs the echoed extendType to match. A result of 0 with another type
			// falls to the else branch, where 0 is not a listed case and gives the failure
			// message.
			if ( result == 0 && _extendType == AScomp.toInt( res.data[ "extendType" ] ) )
			{
				_bSuccess = true;
				_resultMax = AScomp.toInt( res.data[ "extendMax" ] );
				
				// The reply's gem table replaces the profile's gem total and detail.
				Gem		gem = new Gem( res.data[ "gem" ] as System.Collections.Hashtable );
				ProfileSystem.m_profileUser.verifyGem( gem.m_total );
				ProfileSystem.m_profileUser.verifyGemDetail( gem );
				
				_config = new WindowYesNoWindowConfig();
				_config.addInputLevel( _cbtType );
				
				switch ( _extendType )
				{
				case ( GemRequestExtendManager.EXTEND_TYPE_MONSTER ) :
					_config.addTexts( ZnUtils.str2zenkaku( Printf.printf( man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_FARM ), 5, _resultMax ) ) );
					break;
				
				case ( GemRequestExtendManager.EXTEND_TYPE_COSTUME ) :
					_config.addTexts( ZnUtils.str2zenkaku( Printf.printf( man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_EQUIP ), 5, _resultMax ) ) );
					break;
				}
				
				_config.addCloseButton( man.getMessage( (int)ConstantMessageID.CLOSE ) );
			}
			else
			{
				string	msg;
				
				// 3 and 4 have their own messages; any other code shows the generic failure.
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
	
	protected override void	_setResult()
	{
		// Only a successful reply changes the profile, but the dialog below opens for any reply
		// that built a configuration.
		if ( _bSuccess )
		{
			switch ( _extendType )
			{
			case ( GemRequestExtendManager.EXTEND_TYPE_MONSTER ) :
				ProfileSystem.m_profileUser.m_monsterMax = _resultMax;
				break;
			
			case ( GemRequestExtendManager.EXTEND_TYPE_COSTUME ) :
				ProfileSystem.m_profileUser.m_equipMax = _resultMax;
				break;
			}
		}
		
		if ( _config != null )
		{
			_confirmWnd = new WindowYesNoWindow( _config );
		}
	}
	
	protected override bool	_bWait
	{
		// Holds the result phase while the dialog is open; with no dialog the flow finishes at the
		// next control call.
		get { return ( _confirmWnd != null ) ? !_confirmWnd.m_bClosed : false; }
	}
}
