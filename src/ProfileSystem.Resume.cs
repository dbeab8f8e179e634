/// <summary>
/// ProfileSystem のうち、戦闘の再開データ
/// </summary>
public partial class ProfileSystem
{
	public BattleResumeData m_battleResumData { get; private set; }
	public MultiBattleDataSaver m_multiBattleResumeData { get; private set; }

	/// <summary>
	/// Called from setLoginProfile after m_bLogin is set. The saver used here exists because the
	/// constructor's reset ran _resetResume.
	/// </summary>
	partial void _onLoginResume()
	{
		// 保存ファイル名がユーザー名から決まるので、ログイン後に用意する
		m_multiBattleResumeData.initalize();
	}

	partial void _resetResume()
	{
		// New objects on each reset, so the previous player's resume data is not kept.
		m_battleResumData = new BattleResumeData();
		m_multiBattleResumeData = new MultiBattleDataSaver();
	}
}
