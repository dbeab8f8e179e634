/*
 * Lets the player pick how many of one seed item to count toward a monster's stat bonus, from 1 up
 * to the smaller of the number held and the room left under that stat's cap of 99. open reads the
 * held count and the monster's current bonus for the stat matched by the item id, then sets the
 * cap, adds the item icon and draws the count. Buttons are built in _procStartOpen and released
 * with the icon in _procEndClose. Four step buttons move the count by 1 or 10 within the range.
 * Decide or cancel closes the window, and the stored callback then gets whether it was decided and
 * can read m_selectCount.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;

/*
 * 種選択ウィンドウ
 */
public class SeedSelectWindow : WindowInStayOut {

	//------------------------------
	// field
	//------------------------------

	// 親
	protected DisplayObjectContainer	_parent;

	// アイテムコールバック
	protected ZnCallback.BoolCallback	_cbSelect;

	// アイテムアイコン
	protected ItemIcon _itemIcon;

	// 個数
	protected int _selectCountMax;
	/// <summary>
	/// The step callbacks keep _selectCount between 1 and _selectCountMax; open resets it and sets
	/// the cap each time.
	/// </summary>
	protected int _selectCount;

	// 決定したか
	protected bool _bDecide;

	// ボタン
	private ButtonBase      _upBtnL;
	private ButtonBase      _upBtnR;
	private ButtonBase      _downBtnL;
	private ButtonBase      _downBtnR;
	protected ButtonBase    _decideBtn;
	protected ButtonBase    _cancelBtn;

	public delegate void CallbackFunc(ProfileEquip profEquip);



	//------------------------------
	// public method
	//------------------------------

	/**
	 * コンストラクタ.
	 */
	public SeedSelectWindow(DisplayObjectContainer parent) : base(0)
	{
		_parent = parent;

		MovieClip wndMc	= ResourceManager.getInstance().createResource("SeedNumSelectMc", "main/UI_SeedList.swf");
		_setWndMc(wndMc);
		_parent.addChild(_wndMc);

		var select_num_mc = wndMc.getChildByName("numSelectMc") as MovieClip;

		TextControl.setIdText(select_num_mc.getChildByTree("numPossessTitleMc.textDt"),		791, false, true);
		TextControl.setIdText(select_num_mc.getChildByTree("purchaseTitleMc.textDt"),		794, false, true);
		TextControl.setIdText(select_num_mc.getChildByTree("warningMc.textDt"),				793, false, true);
		TextControl.setIdText(select_num_mc.getChildByTree("purchaseUnitTextMc.textDt"),	109, false, true);
	}

	/**
	 * 解放.
	 */
	public override void release()
	{
		_cbSelect	= null;

		_releaseBtn();
		_releaseItem();

		ZnUtils.removeParent(_wndMc);

		base.release();
	}

	/**
	 * 制御.
	 */
	public override void control()
	{
		if(_itemIcon != null) {
			_itemIcon.Control();
		}
	}

	/**
	 * 開く.
	 */
	public void open(ProfileItemData profItem, ProfileMonster profMons, ZnCallback.BoolCallback cbSelect)
	{
		_cbSelect	= cbSelect;

		// Every open starts at 1, which is also the lowest value the down buttons allow.
		_selectCount = 1;
		var item_count = ProfileSystem.m_profileUser.getItemNum(profItem.m_category, profItem.m_id);

		TextControl.setText(_wndMc.getChildByTree("numSelectMc.itemNameMc.textDt"),	profItem.m_name, false, true);
		TextControl.setText(_wndMc.getChildByTree("numSelectMc.numMc.textDt"),		ZnUtils.str2zenkaku(Printf.printf("%2d", item_count) + MessageManager.getInstance().getMessage(109)), false, true);

		// 現在の値
		var max_num = 0;
		var cur_num = 0;
		// The item id picks which of six monster bonus stats to read, each capped at 99; any other
		// id leaves both values at 0, so the cap from Min is at most 0 and the up buttons stay
		// disabled.
		switch(profItem.m_spec.m_itemId) {
		case 196608:	max_num = 99;	cur_num = profMons.m_seedBonusAtk;	break;
		case 196609:	max_num = 99;	cur_num = profMons.m_seedBonusDef;	break;
		case 196610:	max_num = 99;	cur_num = profMons.m_seedBonusAgi;	break;
		case 196611:	max_num = 99;	cur_num = profMons.m_seedBonusInt;	break;
		case 196612:	max_num = 99;	cur_num = profMons.m_seedBonusHp;	break;
		case 196613:	max_num = 99;	cur_num = profMons.m_seedBonusMp;	break;
		}

		// For example, holding 30 with a current bonus of 90 gives min(30, 99 - 90) = 9.
		_selectCountMax = Mathf.Min(item_count, max_num - cur_num);

		_createItem(profItem);

		// Buttons may not exist yet here; _updateCountEnable skips null buttons and _createBtn
		// reapplies the enabling once they are built.
		_updateCount();

		_openCore();
	}

	/**
	 * 終了.
	 */
	public void close(bool bDecide=false)
	{
		// Stored so _procEndClose can pass it to the callback after the close finishes.
		_bDecide	= bDecide;
		base.close();
	}

	/**
	 * 個数取得.
	 */
	public int m_selectCount { get { return _selectCount; } }





	//------------------------------
	// protected method
	//------------------------------

	/**
	 * 毎開始	オープン処理.
	 */
	protected override void _procStartOpen()
	{
		_createBtn();

		base._procStartOpen();
	}

	/**
	 * 毎終了	クローズ処理.
	 */
	protected override void _procEndClose()
	{
		// The callback runs before the icon and buttons are released, so the caller can still read
		// m_selectCount from inside it.
		if(_cbSelect != null) {
			_cbSelect(_bDecide);
		}

		_releaseItem();

		_releaseBtn();

		base._procEndClose();
	}

	/**
	 * ボタン生成.
	 */
	protected void _createBtn()
	{
		// Releasing first means a repeated open does not leave the previous buttons registered
		// with ButtonManager.
		_releaseBtn();

		var numSelectMc = _wndMc.getChildByName("numSelectMc") as MovieClip;

		// 基本
		_upBtnL		= ButtonManager.getInstance().createButton(numSelectMc.getChildByName("arrowUp2Btn"),	new ZnCallback.ButtonCallback(_cbUpBtnL),		null, null);
		_upBtnR		= ButtonManager.getInstance().createButton(numSelectMc.getChildByName("arrowUp1Btn"),	new ZnCallback.ButtonCallback(_cbUpBtnR),		null, null);
		_downBtnL	= ButtonManager.getInstance().createButton(numSelectMc.getChildByName("arrowDown2Btn"),	new ZnCallback.ButtonCallback(_cbDownBtnL),		null, null);
		_downBtnR	= ButtonManager.getInstance().createButton(numSelectMc.getChildByName("arrowDown1Btn"),	new ZnCallback.ButtonCallback(_cbDownBtnR),		null, null);
		_decideBtn	= ButtonManager.getInstance().createButton(numSelectMc.getChildByName("decideBtn"),		new ZnCallback.ButtonCallback(_cbDecideBtn),	null, null);
		TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 700, false, true);
		_cancelBtn	= ButtonManager.getInstance().createButton(numSelectMc.getChildByName("backBtn"),		new ZnCallback.ButtonCallback(_cbCancelBtn),	null, null);
		TextControl.setIdText(_cancelBtn.movie.getChildByTree("textMc.textDt"), 12, false, true);

		// Applies the up and down enabling from the count and cap that open already set.
		_updateCountEnable();
	}

	/**
	 * ボタン削除.
	 */
	protected void _releaseBtn()
	{
		if(_upBtnL != null) {
			ButtonManager.getInstance().delButton(_upBtnL, true);
			_upBtnL = null;
		}
		if(_upBtnR != null) {
			ButtonManager.getInstance().delButton(_upBtnR, true);
			_upBtnR = null;
		}
		if(_downBtnL != null) {
			ButtonManager.getInstance().delButton(_downBtnL, true);
			_downBtnL = null;
		}
		if(_downBtnR != null) {
			ButtonManager.getInstance().delButton(_downBtnR, true);
			_downBtnR = null;
		}
		if(_decideBtn != null) {
			ButtonManager.getInstance().delButton(_decideBtn, true);
			_decideBtn = null;
		}
		if(_cancelBtn != null) {
			ButtonManager.getInstance().delButton(_cancelBtn, true);
			_cancelBtn = null;
		}
	}

	protected void _createItem(ProfileItemData profItem)
	{
		_releaseBtn();

		_itemIcon = new ItemIcon(profItem.m_spec, 0);
		(_wndMc.getChildByTree("numSelectMc.itemNull") as DisplayObjectContainer).addChild(_itemIcon);
	}

	protected void _releaseItem()
	{
		if(_itemIcon != null) {
			ZnUtils.removeParent(_itemIcon);
			_itemIcon.Release();
			_itemIcon = null;
		}
	}

	/**
	 * 個数更新.
	 */
	protected void _updateCount()
	{
		var numSelectMc = _wndMc.getChildByName("numSelectMc") as MovieClip;

		// The count is at most 99, so two digit fields are enough; for example, 37 shows 3 and 7.
		var iNum1	= _selectCount/10;
		var iNum0	= _selectCount%10;
		TextControl.setText(numSelectMc.getChildByTree("SelectNum1Mc.textDt"),	ZnUtils.str2zenkaku(iNum1.ToString()), false, true);
		TextControl.setText(numSelectMc.getChildByTree("SelectNum0Mc.textDt"),	ZnUtils.str2zenkaku(iNum0.ToString()), false, true);

		_updateCountEnable();
	}

	/**
	 * 個数による有効更新.
	 */
	protected void _updateCountEnable()
	{
		// Up is enabled only below the cap and down only above 1, which matches the clamps in the
		// step callbacks.
		var bUpEna = (_selectCount < _selectCountMax);
		var bDownEna = (_selectCount > 1);

		if(_upBtnL != null) {
			_upBtnL.enable(bUpEna);
		}
		if(_upBtnR != null) {
			_upBtnR.enable(bUpEna);
		}
		if(_downBtnL != null) {
			_downBtnL.enable(bDownEna);
		}
		if(_downBtnR != null) {
			_downBtnR.enable(bDownEna);
		}
	}





	//------------------------------
	// private method
	//------------------------------

	private void _cbUpBtnL( ButtonBase button, AsPoint pt )
	{
		button.reset();
		// Steps by 10 but stops at the cap; for example, 5 with a cap of 9 becomes 9.
		_selectCount = Mathf.Min(_selectCount+10, _selectCountMax);
		_updateCount();
	}
	private void _cbUpBtnR( ButtonBase button, AsPoint pt )
	{
		button.reset();
		_selectCount = Mathf.Min(_selectCount+1, _selectCountMax);
		_updateCount();
	}

	private void _cbDownBtnL( ButtonBase button, AsPoint pt )
	{
		button.reset();
		// Steps down by 10 but never below 1; for example, 7 becomes 1.
		_selectCount = Mathf.Max(_selectCount-10, 1);
		_updateCount();
	}
	private void _cbDownBtnR( ButtonBase button, AsPoint pt )
	{
		button.reset();
		_selectCount = Mathf.Max(_selectCount-1, 1);
		_updateCount();
	}

	protected void _cbDecideBtn( ButtonBase btn, AsPoint pos )
	{
		// Passing true makes the callback report the count as decided.
		this.close(true);
	}

	protected void _cbCancelBtn( ButtonBase btn, AsPoint pos )
	{
		this.close(false);
	}
}
