/*
 * Shows a window for choosing how many of one consumable item to use, from 1 up to the user's
 * stock, and passes the item and count to the callback given at construction. open sets the item,
 * reads the stock, draws the texts, count and icon, and then opens the window. The buttons are
 * created when opening starts, and they are released together with the icon when closing ends.
 * Four arrow buttons step the count by one or ten within the range, and their enabled state is
 * refreshed after each change. The decide button only reports the choice and does not close the
 * window.
 */
using System;
using UnityEngine;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class UseItemWindow : WindowInStayOut
{
	protected DisplayObjectContainer _parent = null;

	private ButtonBase _decideBtn = null;
	private ButtonBase _cancelBtn = null;
	private ButtonBase _upBtnL = null;
	private ButtonBase _upBtnR = null;
	private ButtonBase _downBtnL = null;
	private ButtonBase _downBtnR = null;

	private ItemIcon _itemIcon = null;

	private ProfileItemConsume _itemData;

	private Action<ProfileItemConsume,int> _onDecideBtn;

	/// <summary>
	/// _selectItemStock is the owned amount shown in the window, and open sets _selectCountMax
	/// equal to it as the upper bound of the selection.
	/// </summary>
	private int _selectItemStock = 0;
	private int _selectCountMax = 0;
	private int _selectCount = 0;

	/// <summary>
	/// Loads the window clip and attaches it to parent at once; the icon and buttons are made
	/// later, in open and _procStartOpen.
	/// </summary>
	public UseItemWindow( DisplayObjectContainer parent, Action<ProfileItemConsume,int> onDecideBtn ) : base(0)
	{
		this._parent = parent;
		this._onDecideBtn = onDecideBtn;

		MovieClip mcRoot = ResourceManager.getInstance().createResource( "ItemNumSelect", "UserInterface/UI_UseItemList.swf" ) as MovieClip;
		this._setWndMc( mcRoot );
		this._parent.addChild( mcRoot );
	}

	public void open( ProfileItemConsume itemData ) {

		this._itemData = itemData;

		// The count starts at one. With a stock of zero the max is 0, so both up and down arrows
		// end up disabled while the count still reads 1.
		this._selectCount = 1;
		this._selectItemStock = ProfileSystem.m_profileUser.getItemNum( this._itemData.m_category, this._itemData.m_id );
		this._selectCountMax = this._selectItemStock;
	
		this._updateText();
		this._updateCount();

		this._createIcon();

		this._openCore();
	}

	protected override void _procStartOpen()
	{
		this._createBtn();
		base._procStartOpen();
	}

	protected override void _procEndClose() {
		this._releaseButton();
		this._releaseIcon();
		base._procEndClose();
	}

	private void _updateText()
	{
		TextControl.setText( this._wndMc.getChildByTree("numSelectMc.itemNameMc.textDt"), this._itemData.m_name );
		TextControl.setText( this._wndMc.getChildByTree("numSelectMc.numMc.textDt"), ZnUtils.str2zenkaku( Printf.printf("%2d", this._selectItemStock) + MessageManager.getInstance().getMessage(109) ) );

		TextControl.setIdText( this._wndMc.getChildByTree("numSelectMc.purchaseTitleMc.textDt"), 2727 );
		TextControl.setIdText( this._wndMc.getChildByTree("numSelectMc.purchaseUnitTextMc.textDt"), 2728 );
	}

	private void _updateCount()
	{

		// Splits the count into tens and ones digits for the two digit slots, e.g. 37 gives 3 and
		// 7.
		int num3 = this._selectCount / 10;
		int num4 = this._selectCount % 10;

		MovieClip mcNumView = this._wndMc.getChildByName( "numSelectMc" ) as MovieClip;
		TextControl.setText( mcNumView.getChildByTree("SelectNum1Mc.textDt"), ZnUtils.str2zenkaku( num3.ToString() ) );
		TextControl.setText( mcNumView.getChildByTree("SelectNum0Mc.textDt"), ZnUtils.str2zenkaku( num4.ToString() ) );

		this._updateCountEnable();
	}

	protected void _updateCountEnable()
	{
		// The null checks let this run from open before _procStartOpen has created the buttons.
		bool arrowUp = this._selectCount < this._selectCountMax;
		bool arrowDown = this._selectCount > 1;

		if (this._upBtnL != null) {
			this._upBtnL.enable( arrowUp );
		}
		if (this._upBtnR != null) {
			this._upBtnR.enable( arrowUp );
		}
		if (this._downBtnL != null) {
			this._downBtnL.enable( arrowDown );
		}
		if (this._downBtnR != null) {
			this._downBtnR.enable( arrowDown );
		}
	}

	/// <summary>
	/// Hands the current item and count to the caller's callback. Closing is left to the caller or
	/// the cancel button.
	/// </summary>
	private void _cbDecideBtn( ButtonBase btn, AsPoint pos ) {
		if (this._onDecideBtn != null) {
			this._onDecideBtn.Invoke( this._itemData, this._selectCount );
		}
	}

	private void _cbCancelBtn( ButtonBase btn, AsPoint pos ) {
		this.close();
	}

	private void _cbUpBtnL( ButtonBase button, AsPoint pt ){
		button.reset();
		// Left arrows step by ten and right arrows by one, clamped to the range. With a max of 25,
		// a count of 20 goes to 25; a count of 5 stepped down goes to 1.
		this._selectCount = Mathf.Min( this._selectCount + 10, this._selectCountMax );
		this._updateCount();
	}

	private void _cbUpBtnR( ButtonBase button, AsPoint pt ){
		button.reset();
		this._selectCount = Mathf.Min( this._selectCount + 1, this._selectCountMax );
		this._updateCount();
	}

	private void _cbDownBtnL( ButtonBase button, AsPoint pt ){
		button.reset();
		this._selectCount = Mathf.Max( this._selectCount - 10, 1 );
		this._updateCount();
	}

	private void _cbDownBtnR( ButtonBase button, AsPoint pt ){
		button.reset();
		this._selectCount = Mathf.Max( this._selectCount - 1, 1 );
		this._updateCount();
	}


	private void _createIcon() {
		this._itemIcon = new ItemIcon( this._itemData.m_spec, 0 );
		(this._wndMc.getChildByTree( "numSelectMc.itemNull" ) as DisplayObjectContainer).addChild( this._itemIcon );
	}

	private void _createBtn() {
		// Releases any earlier buttons first, so a repeated open does not keep the old ones.
		this._releaseButton();

		MovieClip mcRoot = this._wndMc.getChildByName( "numSelectMc" ) as MovieClip;

		this._decideBtn = ButtonManager.getInstance().createButton( mcRoot.getChildByName( "decideBtn" ),  this._cbDecideBtn, null, null );
		TextControl.setIdText( this._decideBtn.movie.getChildByTree( "textMc.textDt" ), 2723 );

		this._cancelBtn = ButtonManager.getInstance().createButton( mcRoot.getChildByName( "backBtn" ),  this._cbCancelBtn, null, null );
		TextControl.setIdText( this._cancelBtn.movie.getChildByTree( "textMc.textDt" ), 12 );

		// The arrowUp2Btn and arrowDown2Btn buttons step by ten, and arrowUp1Btn and arrowDown1Btn
		// step by one.
		this._upBtnL = ButtonManager.getInstance().createButton( mcRoot.getChildByName( "arrowUp2Btn" ),  this._cbUpBtnL, null, null );
		this._upBtnR = ButtonManager.getInstance().createButton( mcRoot.getChildByName( "arrowUp1Btn" ),  this._cbUpBtnR, null, null );

		this._downBtnL = ButtonManager.getInstance().createButton( mcRoot.getChildByName( "arrowDown2Btn" ),  this._cbDownBtnL, null, null );
		this._downBtnR = ButtonManager.getInstance().createButton( mcRoot.getChildByName( "arrowDown1Btn" ),  this._cbDownBtnR, null, null );

		// Reapplies the arrow states, because open may have set the count before these buttons
		// existed.
		this._updateCountEnable();
	}

	// 制御
	public override void control() {
		// Forwards control to the icon only while one exists, which is from open until closing
		// ends.
		if (this._itemIcon != null) {
			this._itemIcon.Control();
		}
	}

	/// <summary>
	/// Frees the icon and buttons, drops the callback and detaches the window clip before the base
	/// release.
	/// </summary>
	public override void release() {
		this._releaseIcon();
		this._releaseButton();
		this._onDecideBtn = null;
		ZnUtils.removeParent( this._wndMc );
		base.release();
	}

	private void _releaseIcon() {
		if (this._itemIcon != null) {
			ZnUtils.removeParent( this._itemIcon );
			this._itemIcon.Release();
			this._itemIcon = null;
		}
	}

	/// <summary>
	/// Each button is released, removed from ButtonManager and set to null, so a second call does
	/// nothing.
	/// </summary>
	private void _releaseButton() {
		if (this._decideBtn != null) {
			this._decideBtn.release();
			ButtonManager.getInstance().delButton( this._decideBtn, true );
		}
		this._decideBtn = null;

		if (this._cancelBtn != null) {
			this._cancelBtn.release();
			ButtonManager.getInstance().delButton( this._cancelBtn, true );
		}
		this._cancelBtn = null;

		if (this._upBtnL != null) {
			this._upBtnL.release();
			ButtonManager.getInstance().delButton( this._upBtnL, true );
		}
		this._upBtnL = null;

		if (this._upBtnR != null) {
			this._upBtnR.release();
			ButtonManager.getInstance().delButton( this._upBtnR, true );
		}
		this._upBtnR = null;

		if (this._downBtnL != null) {
			this._downBtnL.release();
			ButtonManager.getInstance().delButton( this._downBtnL, true );
		}
		this._downBtnL = null;

		if (this._downBtnR != null) {
			this._downBtnR.release();
			ButtonManager.getInstance().delButton( this._downBtnR, true );
		}
		this._downBtnR = null;
	}
}
