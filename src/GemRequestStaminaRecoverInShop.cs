/*
 * Shop-side variant of the stamina request. A gem shortfall is shown with a single shop-labelled
 * button, and closing it finishes the flow without entering the purchase phases.
 */
using UnityEngine;

public class GemRequestStaminaRecoverInShop : GemRequestStaminaRecover
{
	public GemRequestStaminaRecoverInShop( ZnCallback.DefaultCallback cbRecv ) : base( cbRecv )
	{
	}
	
	protected override void	_showNeedGemMessage()
	{
		MessageManager	man	= MessageManager.getInstance();
        WindowYesNoWindowConfig WYNWconfig = new WindowYesNoWindowConfig();
		WYNWconfig.addInputLevel( _cbtType );
		WYNWconfig.addTexts( Printf.printf( man.getMessage( (int)ConstantMessageID.CONFIRM_NEED_COST_GEM_SHOP ), _cost - ProfileSystem.m_profileUser.m_gem ) );
		WYNWconfig.addCloseButton( man.getMessage( (int)ConstantMessageID.BTS_SHOP_ORIGINAL ) );
		_confirmWnd = new WindowYesNoWindow( WYNWconfig );
	}
	
	protected override void	_waitNeedGemMessage()
	{
		if ( _confirmWnd.m_bClosed )
		{
			_confirmWnd.release();
			_confirmWnd = null;
			// Every close leads to the finish.
			_setPhase( _PHASE_FINISH );
		}
	}
}
