/// <summary>
/// Stands in for the missing base of the menu windows, of which its callers (WindowMenu,
/// WindowMenuDisp, PresentHistoryList) use the callback that reports a decision: the result
/// (WindowMenu.RESULT_DECIDE or RESULT_CANCEL) and the id of the item decided.
/// </summary>
public class WindowBase
{
	public delegate void DecideCallback(int resultFlag, int resultId);
}
