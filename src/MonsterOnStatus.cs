using pumpkin.display;

/// <summary>
/// The status gauge of the monster under the pointer (or of an entering enemy): name, level and
/// HP, shown over the monster while one is set and following it. Enemy gauges (bEnemy) always show
/// the HP bar; the player's gauge shows it only where m_bDispHPBar is set (PvP).
/// </summary>
public class MonsterOnStatus
{
	protected MovieClip _mc;
	protected CreatureManager _manager;
	protected BattleMonster _mons;
	protected bool _bEnemy;
	protected bool _bVisible = true;

	public bool m_bDispHPBar;
	public bool m_bDrag;

	public MonsterOnStatus(DisplayObjectContainer parent, CreatureManager manager, bool bEnemy)
	{
		_manager = manager;
		_bEnemy = bEnemy;
		_mc = ResourceManager.getInstance().createResource("MonsterStatusMc", getSwfPath());
		parent.addChild(_mc);
		_mc.visible = false;
	}

	public static string getSwfPath()
	{
		return "UserInterface/UI_MonsterOnStatus.swf";
	}

	public void release()
	{
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		_mons = null;
		_manager = null;
	}

	public BattleMonster m_mons { get { return _mons; } }

	public bool m_bVisible {
		get { return _bVisible; }
		set { _bVisible = value; _updateVisible(); }
	}

	public void setMonster(BattleMonster mons)
	{
		_mons = mons;
		_updateVisible();
		if (_mons == null || _mc == null) return;
		DisplayObject nameMc = _mc.getChildByNameNullable("nameMc");
		if (nameMc != null) TextControl.setText(nameMc, _mons.m_nick);
		DisplayObject hpBar = _mc.getChildByNameNullable("hpBarMc");
		if (hpBar != null) hpBar.visible = _bEnemy || m_bDispHPBar;
	}

	public void control()
	{
		if (_mc == null || _mons == null) return;
		if (!_mons.m_bAlive) {
			setMonster(null);
			return;
		}
		AsPoint pos = new AsPoint(_mc.parent.globalToLocal(_mons.m_captionGlobalPos.v));
		_mc.x = pos.x;
		_mc.y = pos.y;
		DisplayObject hpBar = _mc.getChildByNameNullable("hpBarMc");
		if (hpBar != null && _mons.m_hpMax > 0) hpBar.scaleX = (float)_mons.m_hp / _mons.m_hpMax;
	}

	protected void _updateVisible()
	{
		if (_mc != null) _mc.visible = _bVisible && _mons != null;
	}
}
