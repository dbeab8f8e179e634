using System.Collections;

/// <summary>
/// ジェムショッププロセス
/// Written from its callers (ProcessMain's ITEM_SHOP, the gem requests and the VIP screen,
/// which add it to a layer and call control until it returns false) and the files beside it:
/// the registered age is asked for (NetTaskShopCheckAge); without one the age window opens with
/// the server's limits (NetTaskShopAgeLimit, ShopAgeInputWindow), and a cancel there ends the
/// shop; then the store is bound (InAppPaymentWrapper, which the gem list asks for its items) and
/// the gem list (ShopGemList) is shown until the back key closes it. The screens below are told
/// that the shop is open (AppEvent SHOP_OPEN / SHOP_CLOSE).
/// </summary>
public class ShopProcess : ProcessBase {
	private const int _PHASE_CHECK_AGE = 0;
	private const int _PHASE_AGE_INPUT = 1;
	private const int _PHASE_LIST = 2;
	private const int _PHASE_END = 3;

	private int _cbtType;
	private int _phase;
	private ShopAgeInputWindow _ageWindow;
	private ButtonManager _ageButtonManager;	// 年齢入力のボタン (ショップの入力レベル cbtType で受ける)
	private ShopGemList _gemList;
	private AndroidBackKey _backkey;
	private bool _bBackEnable;

	public override int m_processId { get { return ProcessDefineList.ITEM_SHOP; } }
	public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }

	public ShopProcess(int cbtType) {
		_cbtType = cbtType;
		_phase = _PHASE_CHECK_AGE;
		ProcessMain.getInstance().dispatchEvent(new AppEvent(AppEvent.SHOP_OPEN));
		NetMediator.getInstance().request(new NetTaskShopCheckAge(_cbRecieveCheckAge));
	}

	public override void release() {
		if (_backkey != null) {
			_backkey.release();
			_backkey = null;
		}
		_releaseAgeWindow();
		if (_gemList != null) {
			_gemList.release();
			_gemList = null;
		}
		InAppPaymentWrapper.getInstance().Uninit();
		ProcessMain.getInstance().dispatchEvent(new AppEvent(AppEvent.SHOP_CLOSE));
		base.release();
	}

	public override bool control() {
		switch (_phase) {
		case _PHASE_AGE_INPUT:
			_ageWindow.control();
			if (_ageWindow.m_bClosed) {
				bool bInput = _ageWindow.m_result == ShopAgeInputWindow.RESULT_INPUT;
				_releaseAgeWindow();
				if (bInput) _openList(); else _phase = _PHASE_END;
			}
			break;
		case _PHASE_LIST:
			_gemList.control();
			if (_gemList.isClosed) _phase = _PHASE_END;
			break;
		case _PHASE_END:
			return false;
		}
		return true;
	}

	private void _cbRecieveCheckAge(NetResult res) {
		if (ProfileSystem.m_profileUser.m_age > 0) {
			_openList();
		} else {
			NetMediator.getInstance().request(new NetTaskShopAgeLimit(_cbRecieveAgeLimit));
		}
	}

	private void _cbRecieveAgeLimit(NetResult res) {
		_ageButtonManager = new ButtonManager();
		_ageButtonManager.initialize(_cbtType);
		_ageButtonManager.enable(true);
		_ageWindow = new ShopAgeInputWindow(this, _cbtType, _ageButtonManager);
		ArrayList aAgeLimit = res.data["aAgeLimit"] as ArrayList;
		_ageWindow.setAgeLimit(aAgeLimit != null ? aAgeLimit : new ArrayList());
		_ageWindow.open();
		_phase = _PHASE_AGE_INPUT;
	}

	private void _releaseAgeWindow() {
		if (_ageWindow != null) {
			_ageWindow.release();
			_ageWindow = null;
		}
		if (_ageButtonManager != null) {
			_ageButtonManager.finalize();
			_ageButtonManager = null;
		}
	}

	private void _openList() {
		_phase = _PHASE_CHECK_AGE;	// 待つだけ
		if (InAppPaymentWrapper.getInstance().IsInitialized()) _startList();
		else InAppPaymentWrapper.getInstance().Init(r => _startList());
	}

	private void _startList() {
		_gemList = new ShopGemList(this, _cbtType, _cbBackEnable);
		_gemList.open();
		_backkey = new AndroidBackKey(this, _cbtType);
		_backkey.addBackKeyFunc(_cbBackKey);
		_phase = _PHASE_LIST;
	}

	private void _cbBackEnable(bool bEnable) {
		_bBackEnable = bEnable;
	}

	private bool _cbBackKey() {
		if (!_bBackEnable || !_gemList.isOpened) return false;
		_gemList.close();
		return true;
	}
}
