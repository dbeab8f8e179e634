//============================================================
// プライオリティ PriorityHomeMenu
// Stands in for the missing home screen priority layers (HomeMenuProcess): back ground with the
// walking monsters, the status bar above it, the grand menu on top.
//============================================================
public class PriorityHomeMenu : PriorityBase
{
	public static int PRIO_BG_BACK = 0;
	public static int PRIO_STATUSBAR = PRIO_BG_BACK + 1;
	public static int PRIO_GRANDMENU = PRIO_STATUSBAR + 1;

	//一番大きな値　処理の最後に置くこと
	static int PRIO_MAX = PRIO_GRANDMENU + 1;

	public PriorityHomeMenu() : base(PRIO_MAX) { }
}
