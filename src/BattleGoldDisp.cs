/*
 * Created hidden on priority sprite 120. Each control shows it only while the pause menu is open,
 * and it rewrites the text only when the gold differs from the last value written.
 */
using pumpkin.display;

/// <summary>
/// The gold picked up in this battle (BattleResultParam.m_gold), shown while the pause menu is
/// open.
/// </summary>
public class BattleGoldDisp
{
	protected BattleParam _battleParam;
	protected BattlePauseMenu _pauseMenu;
	protected MovieClip _mc;
	/// <summary>
	/// Starting at -1 makes the first control write the text for any gold other than -1, zero
	/// included.
	/// </summary>
	protected int _dispGold = -1;

	public BattleGoldDisp(BattleParam battleParam, BattlePauseMenu pauseMenu)
	{
		_battleParam = battleParam;
		_pauseMenu = pauseMenu;
		_mc = ResourceManager.getInstance().createResource("GoldMc", BattlePauseMenu.SWF_PATH);
		battleParam.getPrioritySpr(120).addChild(_mc);
		_mc.visible = false;
	}

	public void release()
	{
		if (_mc != null && _mc.parent != null) _mc.parent.removeChild(_mc);
		_mc = null;
		_battleParam = null;
		_pauseMenu = null;
	}

	public int m_dispGold { get { return _dispGold; } }

	public void control()
	{
		if (_mc == null) return;
		// Without a pause menu the clip stays hidden.
		_mc.visible = _pauseMenu != null && _pauseMenu.m_bPauseMenu;
		int gold = _battleParam.m_resultParam.m_gold;
		if (gold != _dispGold) {
			_dispGold = gold;
			DisplayObject textMc = _mc.getChildByNameNullable("textMc");
			if (textMc != null) TextControl.setText(textMc, gold.ToString());
		}
	}
}
