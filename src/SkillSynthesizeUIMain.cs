/*
 * Builds the main skill-synthesis screen from the SynthesizeMc symbol, adds buttons, a title bar
 * and a menu, and turns their clicks into parameterless events for the owner. Which parts are
 * visible or enabled, including the grand menu, is decided in one place, `changeMode`, per `Mode`;
 * `open`, `close` and `enable` only call it. The two `notify` overloads store the latest select
 * status and buff and forward them to the title bar. In `DEFAULT` mode the stored status decides
 * whether the start button appears. The constructor runs `_setup` at once, so both parent sprites
 * must already exist.
 */
using pumpkin.display;
using System;

public class SkillSynthesizeUIMain : ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>, ISkillSynthesizeObservable<SkillSynthesizeBuff>, ISkillSynthesizeUI
{
	private const string _BASE_SYMBOL = "SynthesizeMc";

	private SkillSynthesizeSelectMonsterStatus _selectStatus;
	private SkillSynthesizeBuff _buff;
	private DisplayObjectContainer _parent;
	private DisplayObjectContainer _titleParent;
	private DisplayObjectContainer _baseMc;
	private SkillSynthesizeUIMenu _menu;
	private ButtonBase _selectButton;
	private ButtonBase _startButton;
	private ButtonBase _skipButton;
	/// <summary>
	/// Created with the object; `_setup` initializes it with the title parent.
	/// </summary>
	private SkillSynthesizeUITitleBar _titleBar = new SkillSynthesizeUITitleBar();
	/// <summary>
	/// The last mode set, kept so `enable` can re-run the same case with a new flag.
	/// </summary>
	private SkillSynthesizeUIMain.Mode _mode = SkillSynthesizeUIMain.Mode.DEFAULT;

	public event Action m_selectButtonClicked = delegate {};
	public event Action m_startButtonClicked = delegate {};
	public event Action m_skipButtonClicked = delegate {};
	public event Action m_backButtonClicked = delegate {};
	public event Action m_menuExplainButtonClicked = delegate {};

	public SkillSynthesizeUIMain(Sprite parent, Sprite titleParent)
	{
		this._parent = parent;
		this._titleParent = titleParent;
		this._setup();
	}

	public DisplayObjectContainer m_baseMc
	{
		get
		{
			return this._baseMc;
		}
	}

	/// <summary>
	/// After `release` clears the title bar this returns a default point instead of failing.
	/// </summary>
	public AsPoint m_backButtonCenterPosition
	{
		get
		{
			if (this._titleBar == null) {
				return new AsPoint();
			}
			return this._titleBar.m_backButtonCenterPosition;
		}
	}

	public DisplayObjectContainer m_monsListNull
	{
		get
		{
			return this._titleBar.m_monsListNull;
		}
	}

	public MovieClip m_balloonMc
	{
		get
		{
			// The child is looked up by name on every access, and the result is null once
			// `release` has cleared the base clip.
			return (this.m_baseMc == null) ? null : (this.m_baseMc.getChildByName("probabilityBalloonMc") as MovieClip);
		}
	}

	public MovieClip m_meterMc
	{
		get
		{
			return (this.m_baseMc == null) ? null : (this.m_baseMc.getChildByName("selectMonsNumMc") as MovieClip);
		}
	}

	private void _selectMonsterButtonClicked(ButtonBase btn, AsPoint pos)
	{
		this.m_selectButtonClicked();
	}

	private void _startButtonClicked(ButtonBase btn, AsPoint pos)
	{
		this.m_startButtonClicked();
	}

	private void _skipButtonClicked(ButtonBase btn, AsPoint pos)
	{
		this.m_skipButtonClicked();
	}

	private void _backButtonClicked()
	{
		this.m_backButtonClicked();
	}

	private void _menuExplainButtonClicked()
	{
		this.m_menuExplainButtonClicked();
	}

	/// <summary>
	/// Only stores and forwards the status, so the start button and balloon change only on the next
	/// `changeMode` or `enable` call.
	/// </summary>
	public void notify(SkillSynthesizeSelectMonsterStatus selectStatus)
	{
		this._selectStatus = selectStatus;
		if (this._titleBar != null) {
			this._titleBar.notify(selectStatus);
		}
	}

	public void notify(SkillSynthesizeBuff buff)
	{
		this._buff = buff;
		if (this._titleBar != null) {
			this._titleBar.notify(this._buff);
		}
	}

	/// <summary>
	/// Buttons are removed through `ButtonManager`. Handlers are unhooked from the title bar and
	/// menu before those are released, so they cannot call back into this object.
	/// </summary>
	public void release()
	{
		if (this._selectButton != null) {
			ButtonManager.getInstance().delButton(this._selectButton, true);
			this._selectButton = null;
		}
		if (this._startButton != null) {
			ButtonManager.getInstance().delButton(this._startButton, true);
			this._startButton = null;
		}
		if (this._skipButton != null) {
			ButtonManager.getInstance().delButton(this._skipButton, true);
			this._skipButton = null;
		}
		if (this._titleBar != null) {
			this._titleBar.m_backButtonClicked -= this._backButtonClicked;
			this._titleBar.release();
			this._titleBar = null;
		}
		if (this._menu != null) {
			this._menu.m_explainButtonClicked -= this._menuExplainButtonClicked;
			this._menu.release();
			this._menu = null;
		}
		if (this._baseMc != null) {
			ZnUtils.removeParent(this._baseMc);
			this._baseMc = null;
		}
		this._parent = null;
		this.m_selectButtonClicked = null;
		this.m_startButtonClicked = null;
		this.m_skipButtonClicked = null;
		this.m_backButtonClicked = null;
	}

	private void _setup()
	{
		// The base clip must exist and be added before the buttons wrap its children. The select
		// button is a `DecorateButton` so the `bgMessAMc` background shows and hides with it. It
		// is registered by hand with `addButton`, while `createButton` makes the other two.
		this._baseMc = ResourceManager.getInstance().createResource("SynthesizeMc", "SkillSynthesize/SkillSynthesize.swf");
		this._parent.addChild(this._baseMc);
		this._selectButton = new SkillSynthesizeUIMain.DecorateButton(this._baseMc.getChildByName("bgMessAMc"), this._baseMc.getChildByName("setABtn"), new ZnCallback.ButtonCallback(this._selectMonsterButtonClicked), null, null, null);
		TextControl.setIdText(this._selectButton.movie.getChildByTree("textMc.textDt"), 2582, false, true);
		ButtonManager.getInstance().addButton(this._selectButton, 0, false);
		this._startButton = ButtonManager.getInstance().createButton(this._baseMc.getChildByName("fixBtn"), new ZnCallback.ButtonCallback(this._startButtonClicked), null, null);
		this._startButton.visibleAndEnable(false);
		this._skipButton = ButtonManager.getInstance().createButton(this._baseMc.getChildByName("cancelBtn"), new ZnCallback.ButtonCallback(this._skipButtonClicked), null, null);
		TextControl.setIdText(this._skipButton.movie.getChildByTree("textMc.textDt"), 7, false, true);
		this._skipButton.visibleAndEnable(false);
		this._titleBar.initialize(this._titleParent);
		this._titleBar.m_backButtonClicked += this._backButtonClicked;
		// The meter and balloon start hidden. Their text is set here, but nothing in this class
		// shows them again.
		this.m_meterMc.visible = false;
		this.m_balloonMc.visible = false;
		TextControl.setIdText(this.m_meterMc.getChildByTree("textMc.textDt"), 2579, false, true);
		this._menu = new SkillSynthesizeUIMenu(this._parent);
		this._menu.m_explainButtonClicked += this._menuExplainButtonClicked;
		// `SETUP` with enable false hides all three buttons and disables the title bar and grand
		// menu until `open` switches to `DEFAULT`.
		this.changeMode(SkillSynthesizeUIMain.Mode.SETUP, false);
	}

	public void open()
	{
		this.changeMode(SkillSynthesizeUIMain.Mode.DEFAULT, true);
	}

	public void close()
	{
		this.enable(false);
	}

	public void enable(bool bEnable)
	{
		this.changeMode(this._mode, bEnable);
	}

	/// <summary>
	/// Each case sets all three buttons, the title bar and the grand menu. Only `DEFAULT`,
	/// `OPEN_OTHER` and `INSTRUCTING` pass `bEnable` through; the other cases force false.
	/// </summary>
	public void changeMode(SkillSynthesizeUIMain.Mode mode, bool bEnable = false)
	{
		this._mode = mode;
		switch (this._mode) {
		case SkillSynthesizeUIMain.Mode.SETUP:
			this._selectButton.visibleAndEnable(false);
			this._startButton.visibleAndEnable(false);
			this._skipButton.visibleAndEnable(false);
			this._titleBar.enable(false);
			this._titleBar.changeBalloonDispable(false);
			ProcessMain.getInstance().m_grandmenu.enable(false);
			break;
		// The menu is opened and its explain button shown regardless of `bEnable`. The start
		// button and the balloon flag are opposites. With no status, or an incomplete selection,
		// start is hidden and the balloon flag is true; once `m_bSelectCompleted` is set, start
		// follows `bEnable` and the balloon flag is false.
		case SkillSynthesizeUIMain.Mode.DEFAULT:
			this._selectButton.visibleAndEnable(bEnable);
			this._skipButton.visibleAndEnable(false);
			this._titleBar.enable(bEnable);
			this._menu.open();
			this._menu.visibleAndEnable(true);
			ProcessMain.getInstance().m_grandmenu.enable(bEnable);
			if (this._selectStatus != null && this._selectStatus.m_bSelectCompleted) {
				this._startButton.visibleAndEnable(bEnable);
				this._titleBar.changeBalloonDispable(false);
			}
			else {
				this._startButton.visibleAndEnable(false);
				this._titleBar.changeBalloonDispable(true);
			}
			break;
		// Hides the buttons but only disables the menu, leaving it on screen, while the grand menu
		// still follows `bEnable`.
		case SkillSynthesizeUIMain.Mode.OPEN_OTHER:
			this._selectButton.visibleAndEnable(false);
			this._startButton.visibleAndEnable(false);
			this._skipButton.visibleAndEnable(false);
			this._titleBar.enable(false);
			this._titleBar.changeBalloonDispable(false);
			this._menu.enable(false);
			ProcessMain.getInstance().m_grandmenu.enable(bEnable);
			break;
		case SkillSynthesizeUIMain.Mode.CONFIRM:
			this._selectButton.visibleAndEnable(false);
			this._startButton.visibleAndEnable(false);
			this._skipButton.visibleAndEnable(false);
			this._titleBar.enable(false);
			this._titleBar.changeBalloonDispable(false);
			this._menu.visibleAndEnable(false);
			ProcessMain.getInstance().m_grandmenu.enable(false);
			break;
		case SkillSynthesizeUIMain.Mode.INSTRUCTING:
			this._selectButton.visibleAndEnable(false);
			this._startButton.visibleAndEnable(false);
			this._skipButton.visibleAndEnable(bEnable);
			this._titleBar.enable(false);
			this._titleBar.changeBalloonDispable(true);
			this._menu.visibleAndEnable(false);
			ProcessMain.getInstance().m_grandmenu.enable(false);
			break;
		// Also closes the menu window; a later `DEFAULT` reopens it through `_menu.open`.
		case SkillSynthesizeUIMain.Mode.INSTRUCTED:
			this._selectButton.visibleAndEnable(false);
			this._startButton.visibleAndEnable(false);
			this._skipButton.visibleAndEnable(false);
			this._titleBar.enable(false);
			this._titleBar.changeBalloonDispable(false);
			this._menu.visibleAndEnable(false);
			this._menu.close();
			ProcessMain.getInstance().m_grandmenu.enable(false);
			break;
		// Uses `enable` rather than `visibleAndEnable`, so each button keeps its current
		// visibility and only stops responding.
		case SkillSynthesizeUIMain.Mode.CLOSE:
			this._selectButton.enable(false);
			this._startButton.enable(false);
			this._skipButton.enable(false);
			this._titleBar.enable(false);
			this._titleBar.changeBalloonDispable(false);
			this._menu.enable(false);
			ProcessMain.getInstance().m_grandmenu.enable(false);
			break;
		}
	}

	public void control()
	{
		;
	}

	public enum Mode
	{
		SETUP,
		DEFAULT,
		OPEN_OTHER,
		CONFIRM,
		INSTRUCTING,
		INSTRUCTED,
		CLOSE
	}

	/// <summary>
	/// A button whose visibility change is copied onto one extra display object.
	/// </summary>
	private class DecorateButton : ButtonBase
	{
		private DisplayObject _decorateMc;

		public DecorateButton(DisplayObject hideWith)
		{
			this._decorateMc = hideWith;
		}

		public DecorateButton(DisplayObject hideWith, DisplayObject dispObj, ZnCallback.ButtonCallback clickFunc, ZnCallback.ButtonCallback onFunc = null, ZnCallback.ButtonCallback offFunc = null, ZnCallback.ButtonCallback downFunc = null) : base(dispObj, clickFunc, onFunc, offFunc, downFunc)
		{
			this._decorateMc = hideWith;
		}

		public override void release()
		{
			base.release();
			this._decorateMc = null;
		}

		/// <summary>
		/// The base button changes first, then the decoration is set to the same visibility.
		/// </summary>
		public override void visible(bool bVisible)
		{
			base.visible(bVisible);
			this._decorateMc.visible = bVisible;
		}
	}
}
