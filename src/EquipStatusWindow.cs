using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// モンスターの装備を替えるウィンドウ
/// Written from MonsterStatusWindow: a list of the player's equipment (EquipSelectItem rows in
/// "listSetMc"), the monster's own equipment marked; choosing a row sends NetTaskSetEquip (the
/// equipped one again takes it off, id 0) and closes; a row's detail button opens
/// EquipItemDetail; the close button closes without a change. cbClose runs once it has closed.
/// Equipment worn by another monster can't be chosen.
/// </summary>
public class EquipStatusWindow : WindowInStayOut
{
	public const string SWF_PATH = "UserInterface/UI_Equip.swf";

	private class EquipScroll : ScrollViewBase
	{
		public EquipScroll(DisplayObject baseMc) : base(baseMc, null, null, null, 0) {}
		public void addItem(ScrollViewItemBase item) { _addItem(item); }
	}

	private DisplayObjectContainer _parent;
	private ProfileMonster _profMons;
	private EquipScroll _scroll;
	private ButtonBase _closeBtn;
	private EquipItemDetail _detail;
	private ZnCallback.DefaultCallback _cbClose;
	private bool _bConnect;

	public EquipStatusWindow(DisplayObjectContainer parent) : base(0)
	{
		_parent = parent;
	}

	public void open(ProfileMonster profMons, bool bEnablePartyIcon, List<ProfileMonster> aProfMons, ZnCallback.DefaultCallback cbClose)
	{
		_profMons = profMons;
		_cbClose = cbClose;
		MovieClip wndMc = ResourceManager.getInstance().createResource("equipSelectWindowMc", SWF_PATH);
		_setWndMc(wndMc);
		_parent.addChild(_wndMc);

		_scroll = new EquipScroll(_wndMc.getChildByName("listSetMc"));
		foreach (ProfileEquip equip in ProfileSystem.m_profileUser.m_aEquipItem) {
			bool bEquip = equip.m_uniqueId == profMons.m_equipUniqueId;
			bool bCanEquip = bEquip || !ProfileSystem.m_profileUser.getEquipped(equip.m_uniqueId);
			_scroll.addItem(new EquipSelectItem(new MovieClip(), equip, bEquip, bCanEquip, _cbSelect, _cbDetail));
		}
		_closeBtn = ButtonManager.getInstance().createButton(_wndMc.getChildByName("closeBtn"), (b, p) => close());
		_openCore();
	}

	public override void control()
	{
		if (_scroll != null) _scroll.control();
	}

	public override void release()
	{
		_releaseDetail();
		if (_scroll != null) {
			_scroll.release();
			_scroll = null;
		}
		if (_closeBtn != null) {
			ButtonManager.getInstance().delButton(_closeBtn, true);
			_closeBtn = null;
		}
		ZnUtils.removeParent(_wndMc);
		_cbClose = null;
		base.release();
	}

	private void _cbSelect(ScrollViewItemBase item)
	{
		if (_bConnect || !m_bOpened) return;
		ProfileEquip equip = (item as EquipSelectItem).m_profEquip;
		int equipId = equip.m_uniqueId == _profMons.m_equipUniqueId ? 0 : equip.m_uniqueId;
		_bConnect = true;
		NetMediator.getInstance().request(new NetTaskSetEquip(_cbSetEquip, _profMons.m_uniqId, equipId));
	}

	private void _cbSetEquip(NetResult res)
	{
		_bConnect = false;
		close();
	}

	private void _cbDetail(ScrollViewItemBase item)
	{
		_releaseDetail();
		_detail = new EquipItemDetail(_parent, false, false, false, _releaseDetail);
		_detail.open((item as EquipSelectItem).m_profEquip);
	}

	private void _releaseDetail()
	{
		if (_detail != null) {
			_detail.release();
			_detail = null;
		}
	}

	protected override void _procEndClose()
	{
		base._procEndClose();
		if (_cbClose != null) _cbClose();
	}
}
