/*
 * Spends gems on an expedition coupon. There is no limit check, and the price comes from
 * expeditionCouponPrice. The confirmation draws into the display container given to the
 * constructor, and the consume request sends only the cost. Its callback syncs gems and builds the
 * result dialog, which _setResult opens and _bWait holds open.
 */
using UnityEngine;
using System.Collections;

public class GemRequestExtpedition : GemRequestBase
{
	protected int	_extendType;
	protected int	_resultMax;
	/// <summary>
	/// Container supplied by the constructor and used as the confirmation image; it needs text1Mc,
	/// text2Mc and text3Mc children, each holding textDt.
	/// </summary>
	protected pumpkin.display.DisplayObjectContainer	_gemMsgMc;

	public GemRequestExtpedition()
	{
	}
	
	public GemRequestExtpedition( ZnCallback.DefaultCallback cbRecv, pumpkin.display.DisplayObjectContainer gemMsg )
	{
		// Stored before construct so it is in place when the confirmation phase fills it.
		_gemMsgMc = gemMsg;
		
		construct( cbRecv );
	}
	
	public override void	construct( ZnCallback.DefaultCallback cbRecv )
	{
		base.construct( cbRecv );
	}
	
	protected override bool	_checkLimit()
	{
        //制限無し
		return true;
	}
	
	protected override void	_reqGemPrice()
	{
		NetMediator.getInstance().request( new NetTaskGemPrice( new ZnCallback.NetResultCallback( _cbGemPrice ) ) );
		_bConnect = true;
	}
	
	protected void	_cbGemPrice( NetResult res )
	{
		_cost = AScomp.toInt( res.data[ "expeditionCouponPrice" ] );
		
		_bConnect = false;
	}
	
	protected override string	_useGemMsg
	{
		get { return ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( (int)ConstantMessageID.BTS_GEM_MSG_EXPEDITION ), _cost ) ); }
	}

	/// <summary>
	/// The text goes into the container's fields and the container itself becomes the dialog's
	/// content, with the formatted cost in the third field.
	/// </summary>
	protected override void _changeUseConfirm()
	{
		( _gemMsgMc.getChildByTree( "text1Mc.textDt" ) as pumpkin.text.TextField ).setIdText( (int)ConstantMessageID.BTS_DATE_1, false, true );		// 日付
		( _gemMsgMc.getChildByTree( "text2Mc.textDt" ) as pumpkin.text.TextField ).setIdText( (int)ConstantMessageID.BTS_GEM_MSG_28, false, true );	// 遠征券
		( _gemMsgMc.getChildByTree( "text3Mc.textDt" ) as pumpkin.text.TextField ).setText( _useGemMsg, false, true );

		MessageManager man = MessageManager.getInstance();
		WindowYesNoWindowConfig WYNWconfig = new WindowYesNoWindowConfig();
		WYNWconfig.addInputLevel( _cbtType );
		WYNWconfig.addImage( _gemMsgMc );
		WYNWconfig.addYesNoButton( man.getMessage( (int)ConstantMessageID.YES ), man.getMessage( (int)ConstantMessageID.NO ) );

		_confirmWnd = new WindowYesNoWindow( WYNWconfig );
	}
	
	
	protected override void	_reqGemConsume()
	{
		NetMediator.getInstance().request( new NetTaskGemExpeditionCoupon( new ZnCallback.NetResultCallback( _cbGemConsume ), _cost) );
		_bConnect = true;
	}
	
	protected void	_cbGemConsume( NetResult res )
	{
		MessageManager	man	= MessageManager.getInstance();

		_config = null;
		
		if ( AScomp.toBoolean( res.data[ "bPriceValid" ] ) )
		{
			int		result	= AScomp.toInt( res.data[ "result" ] );
			
			// Only result 0 counts as success here; no type is echoed back to compare.
			if ( result == 0 )
			{
				_bSuccess = true;
			
				// The reply's gem table replaces the profile's gem total and detail.
				Gem		gem = new Gem( res.data[ "gem" ] as System.Collections.Hashtable );
				ProfileSystem.m_profileUser.verifyGem( gem.m_total );
				ProfileSystem.m_profileUser.verifyGemDetail( gem );
				
				_config = new WindowYesNoWindowConfig();
				_config.addInputLevel( _cbtType );

				_config.addTexts( ZnUtils.str2zenkaku( Printf.printf( man.getMessage( (int)ConstantMessageID.BTS_GEM_MSG_EXPEDITIONCOUPON ), 5, _resultMax ) ) );
				
				_config.addCloseButton( man.getMessage( (int)ConstantMessageID.CLOSE ) );
			}
			else
			{
				string	msg;
				
				// 3 and 4 pick their own messages; anything else gives the generic failure.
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
	
	/// <summary>
	/// No profile field is set here, because the gem sync already happened in the callback.
	/// </summary>
	protected override void	_setResult()
	{		
		if ( _config != null )
		{
			_confirmWnd = new WindowYesNoWindow( _config );
		}
	}
	
	protected override bool	_bWait
	{
		// Keeps the result phase until the dialog closes.
		get { return ( _confirmWnd != null ) ? !_confirmWnd.m_bClosed : false; }
	}
}
