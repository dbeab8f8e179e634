/// <summary>
/// パッチ (リソースの更新) を当てる間の処理。読み込み中の表示を出し、リソースの読み込みが
/// 終わったら手元の版を新しくして終わる。control() は続くあいだ true を返す。
/// </summary>
public class PatcherMain
{
	private bool _bEnd;

	//! 成功して終わった
	public bool m_bSuccessed { get; private set; }

	//! bTutorialEnd: チュートリアルのあとに残りを当てる
	public PatcherMain(bool bTutorialEnd)
	{
		LoadingDisp.getInstance().show(true, true);
	}

	public void release()
	{
		LoadingDisp.getInstance().hide();
	}

	public bool control()
	{
		if (!_bEnd && ResourceManager.getInstance().isLoaded()) {
			ResourceManager.getInstance().m_patcher.applyPatch();
			m_bSuccessed = true;
			_bEnd = true;
		}
		return !_bEnd;
	}
}
