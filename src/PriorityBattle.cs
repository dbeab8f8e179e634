using pumpkin.display;

//============================================================
// プライオリティ PriorityBattle
// Drawing layers of the battle screens (BattleBase): the callers address them by number, from the
// background (1) up to the pause menu and its captions (120 and above). _lpPrioGame is the game
// layer that the multiplayer battle shifts down.
//============================================================
public class PriorityBattle : PriorityBase
{
	//一番大きな値　処理の最後に置くこと
	static int PRIO_MAX = 128;

	protected Sprite _lpPrioGame;

	public PriorityBattle() : base(PRIO_MAX)
	{
		_lpPrioGame = new Sprite();
		addChild(_lpPrioGame);
	}
}
