//============================================================
// プライオリティ PriorityAreaMap
// Stands in for the missing area map priority layers (AreaMap): the map's icons at the back, then
// the map buttons, the menus, the status bar, the system menu, the event list and pop-ups.
//============================================================
public class PriorityAreaMap : PriorityBase
{
	public static int PRIO_ICON = 0;
	public static int PRIO_UI = PRIO_ICON + 1;
	public static int PRIO_MENU = PRIO_UI + 1;
	public static int PRIO_STATSUBAR = PRIO_MENU + 1;
	public static int PRIO_SYSTEM_MENU = PRIO_STATSUBAR + 1;
	public static int PRIO_EVENT_LIST = PRIO_SYSTEM_MENU + 1;
	public static int PRIO_POPUP = PRIO_EVENT_LIST + 1;

	//一番大きな値　処理の最後に置くこと
	static int PRIO_MAX = PRIO_POPUP + 1;

	public PriorityAreaMap() : base(PRIO_MAX) { }
}
