/// <summary>
/// グランドメニューからのジェム購入
/// Written from ProcessMain (the grand menu's shop entry) and GemRequestBase: no gems are spent,
/// so the flow goes straight to the shop and finishes when it closes.
/// </summary>
public class GemPurchaseRequestGrandMenu : GemRequestBase {
	public GemPurchaseRequestGrandMenu(ZnCallback.DefaultCallback cbRecv) : base(cbRecv) {
	}

	protected override bool _bPurchaseGem {
		get { return true; }
	}

	protected override void _showNeedGemMessage() {
	}

	protected override void _waitNeedGemMessage() {
		_setPhase(_PHASE_PURCHASE_IN);
	}

	//! ショップのボタンで止めたグランドメニューを戻す (画面は変わらない)
	protected override void _finishRequest() {
		ProcessMain.getInstance().m_grandmenu.enable(true);
	}
}
