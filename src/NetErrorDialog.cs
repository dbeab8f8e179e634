/// <summary>
/// 通信エラーのダイアログ。プロトコル番号とエラーコードを出し、ボタンでタイトルに戻る (LoadErrorDialog と同じ作り)。
/// </summary>
public class NetErrorDialog : LoadErrorDialog
{
	public int m_protocolId { get; private set; }
	public int m_errorCode { get; private set; }

	/// <summary>
	/// The text is message 2130 followed by a code line; for example, pid 2600 and error 5 give
	/// CODE:2600-5.
	/// </summary>
	public NetErrorDialog(int pid, int errorCode)
		: base(MessageManager.getInstance().getMessage(2130) + "\nCODE:" + pid + "-" + errorCode)
	{
		m_protocolId = pid;
		m_errorCode = errorCode;
	}
}
