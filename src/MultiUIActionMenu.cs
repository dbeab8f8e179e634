/*
 * A command palette with attack and skill buttons, each of which closes the palette and opens its
 * child sub-menu. The buttons are registered with a button manager and placed into slots of the
 * sliding clip, and the two sub-menus are added as child UIs. OpenActionSkillMenuCommandEvent
 * opens or closes the palette. The buttons are enabled only when the container is enabled, the
 * palette has been enabled by an event and the in animation has finished. The skill button also
 * requires every skill child to report skills.
 */
using pumpkin.display;

public class MultiUIActionMenu : MultiUIContainer
{
	private	ButtonManager	_buttonManager;
	private InStayOutClip	_isoClip;
	private	ButtonBase		_attackButton;
	private	ButtonBase		_skillButton;

	private	bool			_bEnableCommandPalette;

	public MultiUIActionMenu(MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent, DisplayObjectContainer skillMenuParent, SkillBase[] aSkillBase)
	:base(trigger)
	{
		_buttonManager = new ButtonManager();
		_buttonManager.initialize(0);
		_buttonManager.enable(true);

		_isoClip = new InStayOutClip(
			 ResourceManager.getInstance().createResource("SelectActionMc", "MultiBattle/UI_MultiParade.swf") , false);
		parent.addChild(_isoClip.m_mc);

		// 通常攻撃のボタン生成
		MovieClip mc = 
		ResourceManager.getInstance().createResource("ActionAttackBtn", "MultiBattle/UI_MultiParade.swf");
		TextControl.setIdText (mc.getChildByTree ("textMc.textDt"), 2548, false, true); // つうじょうこうげき

		// Clicking closes the palette before opening every physical sub-menu child.
		_attackButton = new ButtonBase (mc, (ButtonBase b, AsPoint p) => {
			_forceClose ();

			findUI (p2=> p2 is MultiUIActionMenuPhysical).ForEach (p2 => {
				(p2 as MultiUIActionMenuPhysical).open ();
			});
		});
		
		_buttonManager.addButton(_attackButton);

		// スキルのボタン生成
		mc = ResourceManager.getInstance().createResource("ActionSkillBtn", "MultiBattle/UI_MultiParade.swf");
		TextControl.setIdText (mc.getChildByTree ("textMc.textDt"), 2549, false, true); // スキルこうげき
		_skillButton = new ButtonBase (mc, (ButtonBase b, AsPoint p) => {
			_forceClose ();
			
			findUI (p2=> p2 is MultiUIActionMenuSkill).ForEach (p2 => {
				(p2 as MultiUIActionMenuSkill).open ();
			});
		});
		
		_buttonManager.addButton(_skillButton);

		// 上記のボタンをアニメーションコンテナに登録
		(_isoClip.m_mc.getChildByTree ("btnMc.commandBtn2") as DisplayObjectContainer).addChild(_attackButton.getMc ());
		(_isoClip.m_mc.getChildByTree ("btnMc.commandBtn1") as DisplayObjectContainer).addChild(_skillButton.getMc ());

		// 入力パーツのUI追加
		addUI(new MultiUIActionMenuPhysical(trigger, parent));
		addUI(new MultiUIActionMenuSkill(trigger, parent, aSkillBase));
	}
	public override void release()
	{
		// キャンセルする
		_forceClose();

		if(_attackButton != null){
			_buttonManager.delButton(_attackButton, true);
		}
		_attackButton = null;

		if(_skillButton != null){
			_buttonManager.delButton(_skillButton, true);
		}
		_skillButton = null;

		if(_buttonManager != null){
			_buttonManager.finalize();
		}
		_buttonManager = null;
		
		base.release ();
	}

	public override bool	onEvent(MultiUIEvent.IMultiUIEvent e)
	{
		if(e is MultiUIEvent.OpenActionSkillMenuCommandEvent){
			MultiUIEvent.OpenActionSkillMenuCommandEvent p = e as MultiUIEvent.OpenActionSkillMenuCommandEvent;
			if(p.m_bOpen){
				//開く
				if(_isoClip != null && _isoClip.m_bCanInAnim){
					// _bOpened is set only when the in animation finishes, so the buttons stay
					// disabled while the palette slides in.
					_isoClip.startIn(_openedHandler);		
				}
			}else{
				//閉じる
				_forceClose();
			}
		}else if(e is MultiUIEvent.EnableCommandPaletteEvent){
			_bEnableCommandPalette = (e as MultiUIEvent.EnableCommandPaletteEvent).m_bEnable;
			_updateButton();
		}else if(e is MultiUIEvent.UpdateActionGaugeEvent && (e as MultiUIEvent.UpdateActionGaugeEvent).m_bForceOut){
			_forceClose();
		}
		
		return base.onEvent (e);
	}

	/// <summary>
	/// True only between a finished in animation and the next close.
	/// </summary>
	private bool	_bOpened;
	public override bool	m_bEnabled
	{
		get{return base.m_bEnabled;}
		// Setting this re-evaluates the buttons, so disabling the container disables them at once.
		set{
			base.m_bEnabled = value;
			_updateButton();
		}
	}
	
	private void	_forceClose()
	{		
		// The flag is cleared before the out animation, so the buttons disable immediately. The
		// out animation plays only when the clip allows it.
		_bOpened = false;
		_updateButton();
		
		if(_isoClip.m_bCanOutAnim){
			_isoClip.startOut (null, true);
		}
	}
	private	void	_openedHandler(InStayOutClip a)
	{
		_bOpened = true;
		_updateButton();
	}

	private	void	_updateButton()
	{
		// For example, if the container and palette are enabled but the in animation is still
		// running, every button is disabled.
		bool	bEnable = m_bEnabled && _bEnableCommandPalette && _bOpened;

		if(_buttonManager != null){
			_buttonManager.enable(bEnable);
		}
		if(_attackButton != null){
			_attackButton.enable(bEnable);
		}
		if(_skillButton != null){
			_skillButton.enable(bEnable && _hasSkill());
		}

	}

	private bool	_hasSkill()
	{
		// Starts true, so with no skill child the skill button follows bEnable alone. Any skill
		// child without skills disables it.
		bool	bHasSkill = true;

		findUI(a => a is MultiUIActionMenuSkill).ForEach(p => {
			bHasSkill = bHasSkill && (p as MultiUIActionMenuSkill).m_bHasSkill;
		});

		return bHasSkill;
	}
}
