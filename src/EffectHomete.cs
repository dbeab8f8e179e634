using pumpkin.display;

/// <summary>
/// Praise ("homete") balloon over a monster that can be praised: hidden until setDisp(true),
/// and it follows the monster's head.
/// </summary>
public class EffectHomete : EffectOneMc
{
	protected BattleMonster _mons;
	protected bool _bDisp;

	public EffectHomete(BattleMonster mons, DisplayObjectContainer parent)
	{
		_mons = mons;
		construct(ResourceManager.getInstance().createResource("HometeEffectMc", getSwfPath()), parent, mons.m_captionGlobalPos);
		setDisp(false);
	}

	public bool m_bDisp { get { return _bDisp; } }

	public void setDisp(bool bDisp)
	{
		_bDisp = bDisp;
		if (_mcEffect != null) _mcEffect.visible = bDisp;
	}

	// 表示を切り替えながら残り続ける
	public override bool m_bRequestRelease { get { return _mons == null || _mons.m_bRequestRelease; } }

	public override void control()
	{
		if (_pauseCount > 0 || _mons == null || !_bDisp) return;
		setGlobalPos(_mons.m_captionGlobalPos);
	}

	public override void release()
	{
		_mons = null;
		base.release();
	}

	public static string getSwfPath()
	{
		return "Effect/hometeEffect.swf";
	}
}
