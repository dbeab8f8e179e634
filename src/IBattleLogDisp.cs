/// <summary>
/// Display calls that take string messages and toggle visibility.
/// </summary>
public interface IBattleLogDisp
{
	void release();
	void reset();
	void control();
	void show(bool bShow);
	void addMessage(string mes);
}
