/*
 * Implements the battle log interface with empty bodies, so every call does nothing.
 */
using pumpkin.display;
using pumpkin.events;

public class MultiBattleLogDisp : IBattleLogDisp
{
	public MultiBattleLogDisp()
	{
	}

	public void release(){}
	public void reset(){}
	public void control(){}
	public void show(bool bShow){}
	public void addMessage(string mes){}
}
