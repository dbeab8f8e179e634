using System.Collections;
using pumpkin.display;

/// <summary>
/// The herb command: while the party's HP runs low the player can touch it to use one herb (the
/// item of id 0) on every living player monster whose HP is not full. The callback given at
/// construction is told true when the herb is to be used and false when the command is left.
/// </summary>
public class HpAlmostCommand
{
	public const string SWF_PATH = "UserInterface/UI_HUD.swf";
	public const int HERB_ITEM_ID = 0;

	protected MovieClip _mc;
	protected ButtonBase _button;
	protected DisplayObjectContainer _sprEffect;
	protected ZnCallback.BoolCallback _cbCommand;
	protected bool _bUseHeal;
	protected bool _bEnable = true;
	protected bool _bShow = true;
	protected bool _bEventMode;

	public HpAlmostCommand(DisplayObjectContainer parent, DisplayObjectContainer sprEffect, ZnCallback.BoolCallback cbCommand, bool bUseHeal)
	{
		_sprEffect = sprEffect;
		_cbCommand = cbCommand;
		_bUseHeal = bUseHeal;
		_mc = ResourceManager.getInstance().createResource("HpAlmostCommandMc", SWF_PATH);
		parent.addChild(_mc);
		_button = new ButtonBase(_mc, _cbClick);
		_update();
	}

	public static ArrayList getRegistFileNames()
	{
		return new ArrayList(new string[] { SWF_PATH });
	}

	public void release()
	{
		if (_button != null) { _button.release(); _button = null; }
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		_cbCommand = null;
	}

	public bool m_bEnable { get { return _bEnable; } set { _bEnable = value; _update(); } }
	public bool m_bShow { get { return _bShow; } set { _bShow = value; _update(); } }
	public bool m_bEventMode { get { return _bEventMode; } set { _bEventMode = value; _update(); } }
	public bool m_bVisible { get { return _mc != null && _mc.visible; } set { if (_mc != null) _mc.visible = value; } }

	public void control() { }

	// 終了時に押しっぱなしを戻す(止めていたら true)
	public bool forceCancelEndStopGame()
	{
		forceDefauleButton();
		return false;
	}

	public void forceDefauleButton()
	{
		if (_mc != null) ZnUtils.StopLabel(_mc, "normal");
	}

	/// <summary>
	/// Uses one herb on the living monsters that are hurt: each is healed by the HP it lacks.
	/// Without a herb, or with nobody hurt, nothing happens and false is returned.
	/// </summary>
	public bool doHpAlmost(ArrayList aMonster, CreatureManager creatureManager, BattleParam battleParam, EffectManager effectManager)
	{
		if (!_bUseHeal) return false;
		ItemSpec spec = ItemSpec.getSpecFromId(HERB_ITEM_ID);
		if (ProfileSystem.m_profileUser.getItemNumBySpec(spec) <= 0) return false;
		bool bUsed = false;
		foreach (BattleMonster mons in aMonster) {
			if (!mons.m_bAlive || mons.m_hp >= mons.m_hpMax) continue;
			mons.useItemHealHp(mons.m_hpMax - mons.m_hp, 1, _sprEffect, effectManager);
			bUsed = true;
		}
		if (bUsed) {
			battleParam.m_resultParam.m_aUseItem.Add(HERB_ITEM_ID);
		}
		return bUsed;
	}

	protected void _update()
	{
		if (_mc == null) return;
		_mc.visible = _bShow;
		if (_button != null) _button.enable(_bEnable && !_bEventMode);
	}

	protected void _cbClick(ButtonBase button, AsPoint pt)
	{
		if (_cbCommand != null) _cbCommand(true);
	}
}
