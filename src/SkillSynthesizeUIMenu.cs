/*
 * An explanation menu window built on `WindowInStayOut`. The first `open` creates the `menuMc`
 * clip, adds it under the parent and hands it to the base class; every `open` then runs the base
 * open sequence. The explain button is created when the first open finishes and re-enabled after
 * later opens. It is disabled when a close starts, and its clicks raise `m_explainButtonClicked`.
 * `enable` and `visibleAndEnable` do nothing until the button exists.
 */
using pumpkin.display;
using System;

public class SkillSynthesizeUIMenu : WindowInStayOut, ISkillSynthesizeUI
{
	private DisplayObjectContainer _parent;
	private ButtonBase _explainButton;
	private bool _bSetuped;
	private bool _bCreateButton;
	private bool _bVisible;

	public event Action m_explainButtonClicked = delegate {};

	public SkillSynthesizeUIMenu(DisplayObjectContainer parent) : base(0)
	{
		this._parent = parent;
	}

	private void _explainButtonClicked(ButtonBase btn, AsPoint pos)
	{
		this.m_explainButtonClicked();
	}

	public override void release()
	{
		if (this._explainButton != null) {
			ButtonManager.getInstance().delButton(this._explainButton, true);
			this._explainButton = null;
		}
		ZnUtils.removeParent<MovieClip>(this._wndMc);
		this._parent = null;
		this.m_explainButtonClicked = null;
	}

	public void open()
	{
		if (!this._bSetuped) {
			this._setup();
		}
		this._openCore();
	}

	public void visibleAndEnable(bool bVisible)
	{
		if (this._explainButton != null) {
			this._explainButton.visibleAndEnable(bVisible);
		}
	}

	public void enable(bool bEnable)
	{
		if (this._explainButton != null) {
			this._explainButton.enable(bEnable);
		}
	}

	/// <summary>
	/// The first completed open creates the button; later ones only re-enable it, because
	/// `_bCreateButton` stays true.
	/// </summary>
	protected override void _procEndOpen()
	{
		base._procEndOpen();
		if (!this._bCreateButton) {
			this._createButton();
		}
		else {
			this.enable(true);
		}
	}

	/// <summary>
	/// The button is disabled before the base close begins, so it cannot be clicked during the
	/// close.
	/// </summary>
	protected override void _procStartClose()
	{
		this.enable(false);
		base._procStartClose();
	}

	/// <summary>
	/// Must run before the base open sequence, which needs the window clip set by `_setWndMc`.
	/// </summary>
	private void _setup()
	{
		MovieClip movieClip = ResourceManager.getInstance().createResource("menuMc", "SkillSynthesize/SkillSynthesize.swf");
		this._parent.addChild(movieClip);
		this._setWndMc(movieClip);
		this._bSetuped = true;
	}

	private void _createButton()
	{
		this._explainButton = ButtonManager.getInstance().createButton(this._wndMc.getChildByTree("menuWindowMc.explanationBtn"), new ZnCallback.ButtonCallback(this._explainButtonClicked), null, null);
		TextControl.setIdText(this._explainButton.movie.getChildByTree("textMc.textDt"), 569, false, true);
		this._bCreateButton = true;
	}
}
