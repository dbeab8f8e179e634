//============================================================
// プライオリティ PriorityMain
// ProcessMain の描画レイヤー 0～16: 1 が処理の画面、2 がグランドメニュー、9 がフェードとワイプ、
// 16 がエラーなどいちばん手前のダイアログ。
//============================================================
public class PriorityMain : PriorityBase
{
	//一番大きな値　処理の最後に置くこと
	static int PRIO_MAX = 17;

	public PriorityMain() : base(PRIO_MAX) { }
}
