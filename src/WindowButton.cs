/// <summary>
/// ウィンドウのボタン
/// Written from its callers (ProcessMain's retry dialogs): the captions of the window buttons,
/// as message ids (1 and 2 are the yes and no captions, 10 the close caption, as elsewhere in
/// the files).
/// </summary>
public class WindowButton {
	public static class IdButtonType {
		public const int RECEIVE_RETRY = 1;
		public const int RECEIVE_TITLE = 2;
		public const int RECEIVE = 10;
	}
}
