/// <summary>
/// Message with only the BATTLE_END code, sent in the SLAVE direction.
/// </summary>
public class MultiComBattleEnd : MultiComBase {
	public MultiComBattleEnd() : base( COM.BATTLE_END, SEND.SLAVE )
	{
	}
}
