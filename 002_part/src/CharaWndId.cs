using System.Collections;

// 会話ウィンドウのキャラクター表 (キャラID 順に swf などを持つ Hashtable)
// データはここには無いので空の表
public class CharaWndId
{
	public static ArrayList A_CHAR_DATA = new ArrayList();
}
