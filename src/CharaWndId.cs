using System.Collections;

// 会話ウィンドウのキャラクター表 (キャラID 順に swf などを持つ Hashtable)
// データはここには無いので空の表: 無いキャラは "swf" が空 (読み込むリソース無し) の項目になる
public class CharaWndId
{
	public static ArrayList A_CHAR_DATA = new CharaTable();

	private class CharaTable : ArrayList
	{
		public override object this[int index]
		{
			get { return (index < Count) ? base[index] : new Hashtable() { { "swf", string.Empty } }; }
			set { base[index] = value; }
		}
	}
}
