using System.IO;
using Tests.Map;
using Xunit;

// The game's sound through the device's sound library (EvlarexBridge, played by stubs/sdlib_android):
// the banks the download puts in the resource folder are handed to the library when the game loads
// them, and the library answers whether each sound plays.
[Collection("engine")]
public class SoundJobTests
{
	private readonly CoreGameFixture _game;

	public SoundJobTests(CoreGameFixture game)
	{
		_game = game;
	}

	[Fact]
	public void title_bgm_and_a_button_se_play_through_the_sound_library_until_stopped()
	{
		// タイトルの BGM (3) とボタンの SE (17) のバンク。中身は読まれないので空の代わり
		string[] aBank = { "sound/bgm_3.akb", "sound/se_17.akb" };
		foreach (string path in aBank)
		{
			string file = Path.Combine(ResourceManager.m_resourceRoot, path);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, new byte[16]);
		}
		try
		{
			// タイトルからやり直すと、読み直したバンクで BGM が鳴る
			Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached");
			ProcessMain.getInstance().gotoTitle();
			Assert.True(_game.runUntil(() => AsSoundManager.getInstance().isPlayBgm(3)), "title BGM not playing");
			int titleBgm = (int)CoreGameFixture.field(AsSoundManager.getInstance(), "_bgmSoundId");
			// ゲームスタートで BGM はフェードアウトして止まる (ホームは同じ曲を新しく鳴らす)
			_game.home();
			Assert.Equal(0, EvlarexBridge.SdSoundSystem_SoundCtrl_IsExist(titleBgm));
			// 地図が SE を読む。地図のボタンで SE が鳴り、画面が替わると止まる
			AreaMapJobTests.openMap(_game, null, AreaMapJobTests.area(0, AreaMapJobTests.camp(1, 1, 0, 1)));
			_game.click("homeBtn");
			Assert.True(AsSoundManager.getInstance().isPlaySe(17), "button SE not playing");
			Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", _game.m_aProcess));
			Assert.False(AsSoundManager.getInstance().isPlaySe(17));
		}
		finally
		{
			foreach (string path in aBank) File.Delete(Path.Combine(ResourceManager.m_resourceRoot, path));
		}
	}
}
