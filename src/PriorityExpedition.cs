//============================================================
// プライオリティ PriorityExpedition
// Written from ExpeditionProcess and ExpeditionSendControler: the expedition screen's layers, back
// to front.
//============================================================
public class PriorityExpedition : PriorityBase
{
	public static int PRIO_BG = 0;
	public static int PRIO_MAIN = PRIO_BG + 1;
	public static int PRIO_SIGNBOARD = PRIO_MAIN + 1;
	public static int PRIO_STATUS_BAR = PRIO_SIGNBOARD + 1;
	public static int PRIO_POPUP = PRIO_STATUS_BAR + 1;
	public static int PRIO_FADE = PRIO_POPUP + 1;

	//一番大きな値　処理の最後に置くこと
	static int PRIO_MAX = PRIO_FADE + 1;

	public PriorityExpedition() : base(PRIO_MAX) { }
}
