/*
 * Each frame, control drives the count window while one is open. Once that window closes, a
 * decided count above zero becomes one NetTaskUseSeed request for this monster, and any other
 * outcome just turns the buttons back on. From a seed tap until that request answers, the seed and
 * close buttons stay off, so only one count window or request exists at a time. _procEndClose
 * tears down the buttons and the clip, turns the grand menu back on and calls cbClosed; release
 * does the same teardown without the grand menu or the callbacks.
 */
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// もぐもぐ栽培 (種をモンスターに食べさせる) ウィンドウ
/// Written from MonsterStatusWindow: a button for each of the six seeds ("seed1Btn".."seed6Btn",
/// the items SeedSelectWindow knows); a seed button opens SeedSelectWindow for the count, and a
/// decided count is sent with NetTaskUseSeed. m_bUse tells whether a seed was eaten; m_bExist
/// whether the window is up. cbBeginClose runs when it starts to close, cbClosed when it has.
/// </summary>
public class SeedStatusWindow : WindowInStayOut
{
	private static readonly int[] _A_SEED_ITEM_ID = { 196608, 196609, 196610, 196611, 196612, 196613 };

	private DisplayObjectContainer _parent;
	private ProfileMonster _profMons;
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private ButtonBase _closeBtn;
	private SeedSelectWindow _selectWindow;
	private ProfileItemData _selectItem;
	private bool _bDecide;
	private ZnCallback.DefaultCallback _cbUsed;
	private ZnCallback.DefaultCallback _cbClosed;
	private ZnCallback.DefaultCallback _cbBeginClose;

	public bool m_bUse { get; private set; }
	public bool m_bExist { get; private set; }

	public SeedStatusWindow(DisplayObjectContainer parent) : base(0)
	{
		_parent = parent;
	}

	public void open(ProfileMonster profMons, bool bEnableGrandMenu, ZnCallback.DefaultCallback cbUsed, ZnCallback.DefaultCallback cbClosed, ZnCallback.DefaultCallback cbBeginClose)
	{
		_profMons = profMons;
		_cbUsed = cbUsed;
		_cbClosed = cbClosed;
		_cbBeginClose = cbBeginClose;
		m_bUse = false;
		m_bExist = true;
		ProcessMain.getInstance().m_grandmenu.enable(bEnableGrandMenu);

		MovieClip wndMc = ResourceManager.getInstance().createResource("SeedListMc", "main/UI_SeedList.swf");
		_setWndMc(wndMc);
		_parent.addChild(_wndMc);
		for (int i = 0; i < _A_SEED_ITEM_ID.Length; i++) {
			ItemSpec spec = ItemSpec.getSpecFromId(_A_SEED_ITEM_ID[i]);
			ProfileItemData item = ProfileSystem.m_pItemDataManager.getItemObjectFromId(spec.m_category, spec.m_id);
			DisplayObjectContainer btnMc = _wndMc.getChildByName("seed" + (i + 1) + "Btn") as DisplayObjectContainer;
			if (item != null) TextControl.setText(btnMc.getChildByTree("textMc.textDt"), item.m_name, false, true);
			// The lambda captures the item declared inside this pass, so each button passes its
			// own seed. A seed missing from the item data still gets a button, but its null item
			// makes _cbClickSeed ignore the tap.
			_aButton.Add(ButtonManager.getInstance().createButton(btnMc, (b, p) => _cbClickSeed(item)));
		}
		_closeBtn = ButtonManager.getInstance().createButton(_wndMc.getChildByName("closeBtn"), (b, p) => close());
		_openCore();
	}

	public override void control()
	{
		if (_selectWindow == null) return;
		_selectWindow.control();
		if (!_selectWindow.m_bClosed) return;
		// 数を選ぶウィンドウが閉じたら、決めた数だけ食べさせる
		int count = _bDecide ? _selectWindow.m_selectCount : 0;
		// The count is read before this call, since releasing drops the only reference to the
		// count window.
		_releaseSelectWindow();
		// On a cancel or a count of zero nothing is sent, and the buttons that _cbClickSeed turned
		// off come back here.
		if (count <= 0) {
			_enableButton(true);
			return;
		}
		NetMediator.getInstance().request(new NetTaskUseSeed(_cbUseSeed, _profMons.m_uniqId, _selectItem.m_category, _selectItem.m_id, count));
	}

	public override void release()
	{
		_releaseSelectWindow();
		_releaseButton();
		ZnUtils.removeParent(_wndMc);
		m_bExist = false;
		base.release();
	}

	private void _cbClickSeed(ProfileItemData item)
	{
		// Taps are ignored while a count window is up or until the window has finished opening
		// (m_bOpened).
		if (item == null || _selectWindow != null || !m_bOpened) return;
		// A seed the player holds none of opens nothing.
		if (ProfileSystem.m_profileUser.getItemNum(item.m_category, item.m_id) <= 0) return;
		_enableButton(false);
		_selectItem = item;
		// Reset here so that a window closing without _cbSelectEnd reporting true counts as a
		// cancel.
		_bDecide = false;
		_selectWindow = new SeedSelectWindow(_parent);
		_selectWindow.open(item, _profMons, _cbSelectEnd);
	}

	private void _cbSelectEnd(bool bDecide)
	{
		_bDecide = bDecide;
	}

	private void _cbUseSeed(NetResult res)
	{
		// The result is not inspected: any answer marks a seed as eaten and calls cbUsed before
		// the buttons come back.
		m_bUse = true;
		if (_cbUsed != null) _cbUsed();
		_enableButton(true);
	}

	protected override void _procStartClose()
	{
		// The buttons are turned off before the close starts, so no tap lands during the closing
		// animation.
		_enableButton(false);
		base._procStartClose();
		if (_cbBeginClose != null) _cbBeginClose();
	}

	protected override void _procEndClose()
	{
		base._procEndClose();
		_releaseButton();
		ZnUtils.removeParent(_wndMc);
		m_bExist = false;
		ProcessMain.getInstance().m_grandmenu.enable(true);
		if (_cbClosed != null) _cbClosed();
	}

	private void _enableButton(bool bEnable)
	{
		foreach (ButtonBase btn in _aButton) btn.enable(bEnable);
		if (_closeBtn != null) _closeBtn.enable(bEnable);
	}

	private void _releaseButton()
	{
		foreach (ButtonBase btn in _aButton) ButtonManager.getInstance().delButton(btn, true);
		_aButton.Clear();
		if (_closeBtn != null) ButtonManager.getInstance().delButton(_closeBtn, true);
		_closeBtn = null;
	}

	private void _releaseSelectWindow()
	{
		if (_selectWindow != null) {
			_selectWindow.release();
			_selectWindow = null;
		}
	}
}
