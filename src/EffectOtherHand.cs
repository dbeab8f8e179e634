/*
 * Plays a cursor-sheet effect whose position follows a monster's catch point each frame and which
 * asks for release once the monster leaves drag mode; construction starts the "catch" label on the
 * child baseMc.
 */
using pumpkin.events;
using pumpkin.display;

public class EffectOtherHand : EffectOneMc {
	protected BattleMonster _mons;
	public EffectOtherHand( BattleMonster mons, DisplayObjectContainer parent ) : base( ResourceManager.getInstance().createResource( "SandyMc", getSwfPath() ), parent, null, false )
	{
		_mons = mons;
		ZnUtils.playLabel( ( m_mcEffect as DisplayObjectContainer ).getChildByName("baseMc"), "catch" );
	}
	public static string getSwfPath()
	{
		return "Cursor/cursor.swf";
	}
	/// <summary>
	/// Returning true as soon as drag mode ends means the effect only lives for the length of one
	/// drag.
	/// </summary>
	public override bool m_bRequestRelease { get { return !_mons.isModeDrag(); } }

	public override void control()
	{
		_updatePos();
	}
	protected void _updatePos()
	{
		AsPoint pos = _mons.m_catchGlobalPos;
		setGlobalPos( pos, true );
	}
}
