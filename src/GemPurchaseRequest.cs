/// <summary>
/// ジェム購入
/// Written from ExpeditionProcess, which opens it when the gems run short and the player chose to
/// buy: no gems are spent, so the flow goes straight to the shop and finishes when it closes.
/// </summary>
public class GemPurchaseRequest : GemRequestBase {
	public GemPurchaseRequest(ZnCallback.DefaultCallback cbRecv) : base(cbRecv) {
	}

	protected override bool _bPurchaseGem {
		get { return true; }
	}

	protected override void _showNeedGemMessage() {
	}

	protected override void _waitNeedGemMessage() {
		_setPhase(_PHASE_PURCHASE_IN);
	}
}
