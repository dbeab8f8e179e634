/// <summary>
/// Fade wait direction that differs from its base only by enabling _bMultiFade.
/// </summary>
public class DirectMultiFadeWait : DirectFadeWait {
	public DirectMultiFadeWait( CreatureManager creatureManager, BattleMonster monster, int frame, CallbackFunc cbEndFade = null ) :
		base( creatureManager, monster, frame, cbEndFade ) {
		_bMultiFade = true;
	}
}
