/*
 * Runs framework behaviour on the live game shared by the "engine" collection: the startup order,
 * the change to the title through ProcessMain, grand menu navigation, the network error dialog,
 * saved settings, the button layer stack and deferred tasks. Every test moves the same game from
 * screen to screen. A test that leaves a screen therefore waits until the next one is reached
 * before returning.
 */
using System.Collections;
using pumpkin.display;
using Xunit;

// The jobs of the framework, through the program's own joins: the start up to the title screen and
// on, a change of screen through ProcessMain and the home screen's grand menu, the error dialogs it shows, saved settings kept.
[Collection("engine")]
public class CoreJobTests
{
	private readonly CoreGameFixture _game;

	public CoreJobTests(CoreGameFixture game)
	{
		_game = game;
		// runUntil calls frame(), which starts the game on first use, so every test begins only
		// after the title has been seen.
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
	}

	[Fact]
	public void start_goes_from_initial_loading_to_the_title_screen()
	{
		// The first two screens the fixture recorded, in order.
		Assert.Equal(new[] { "InitialLoadingProcess", "LoginWaitingProcess" }, _game.m_aProcess.GetRange(0, 2));
		Assert.True(AsMain.m_bEndInitialLoading);
		Assert.False(AsMain.m_initialLoadingParent.visible);
	}

	[Fact]
	public void gotoTitle_fades_out_releases_the_old_screen_and_creates_a_new_one()
	{
		ProcessBase old = ProcessMain.getInstance().m_currentProcess;
		ProcessMain.getInstance().gotoTitle();
		// Right after gotoTitle the fade is not showing yet, and the old screen stays current
		// until frames run.
		Assert.False(ProcessMain.getInstance().isFadeShow());
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess != old, 10));
		// The old screen is taken off the display list, and the new one sits on priority layer 1.
		Assert.Null(old.parent);
		ProcessBase now = ProcessMain.getInstance().m_currentProcess;
		Assert.Equal(ProcessDefineList.TITLE_SELECT, now.m_processId);
		Assert.Same(ProcessMain.getInstance().getPriority(1), now.parent);
	}

	[Fact]
	public void grand_menu_opens_a_screen_and_its_home_button_leads_back_home()
	{
		_game.open<OtherMain>("etcBtn", null);
		_game.click("homeBtn");
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess, 10), string.Join(",", _game.m_aProcess));
		_game.home();
		// After home(), the grand menu's button must come back within 10 seconds.
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("etcBtn") != null, 10), "grand menu not enabled at home");
	}

	[Fact]
	public void net_error_shows_one_dialog_until_the_title_is_reached_again()
	{
		Sprite layer = ProcessMain.getInstance().getPriority(16);
		int before = layer.numChildren;
		// The dialog goes onto priority layer 16, so the child count there shows how many dialogs
		// are open.
		ProcessMain.getInstance().dispNetErrorDialog(10, 500);
		Assert.True(ProcessMain.getInstance().m_bDispError);
		Assert.Equal(before + 1, layer.numChildren);
		// 2つ目のエラー (利用停止も) は出さない
		ProcessMain.getInstance().dispNetErrorDialog(11, 8007);
		ProcessMain.getInstance().dispLoadErrorDialog("load");
		// Still one child: while one error is shown, later network and load errors add nothing.
		Assert.Equal(before + 1, layer.numChildren);
		// ダイアログのボタンでタイトルへ戻る
		ProcessBase old = ProcessMain.getInstance().m_currentProcess;
		_game.click("buttonCMc");
		// The button clears the error flag and removes the dialog at once, before any frame runs.
		Assert.False(ProcessMain.getInstance().m_bDispError);
		Assert.Equal(before, layer.numChildren);
		// タイトルに着くまで進める (次のテストがまだ前の画面にいると思わないように)
		Assert.True(_game.runUntil(() => ProcessMain.getInstance().m_currentProcess != old, 10));
	}

	[Fact]
	public void saved_setting_is_read_back_after_a_restart()
	{
		SavedSetting.getInstance().setSort(3, 5);
		SavedSetting.getInstance().m_monsterSynthesizeAutoSelect = "1,0,1";
		// The second setSort for the same key wins.
		SavedSetting.getInstance().setSort(3, 6);
		// 起動し直したときと同じくファイルから読み直す
		SavedSetting.getInstance().initialize();
		Assert.Equal(6, SavedSetting.getInstance().getSort(3));
		Assert.Equal("1,0,1", SavedSetting.getInstance().m_monsterSynthesizeAutoSelect);
		// A key that was never set reads 0.
		Assert.Equal(0, SavedSetting.getInstance().getSort(4));
	}

	[Fact]
	public void leaving_a_screen_with_a_window_open_gives_the_next_screen_the_button_layer_the_screen_began_with()
	{
		MonsterTestData.hold(_game, 1);
		// The number of button layers before the screen opens is what must remain after leaving
		// it.
		int pushed = ButtonManager.getInstance().pushNum();
		// 合成の一覧でモンスターのステータスを開いたまま (窓がボタンの層を積む)、グランドメニューのホームボタンで出る
		MonsterSynthesizeProcess process = _game.open<MonsterSynthesizeProcess>("reinforceBtn", "subMenuBtn1");
		_game.click("setABtn");
		Assert.True(_game.runUntil(() => CoreGameFixture.findButton("decisionBtn") != null, 10), "monster list not open");
		MonsterTestData.tap(CoreGameFixture.field(process, "_selectList"), 1, 2);
		Assert.True(_game.runUntil(() => ButtonManager.getInstance().pushNum() > pushed, 10), "status window not open");
		MonsterTestData.backHome(_game);
		// backHome left the screen with the status window still open, yet the stack is back to its
		// starting depth.
		Assert.Equal(pushed, ButtonManager.getInstance().pushNum());
	}

	[Fact]
	public void a_deferred_task_added_by_a_deferred_task_runs_from_the_next_frame()
	{
		int ran = 0;
		// The outer task adds the inner one while deferred tasks are running; both tasks return
		// true.
		MainDriver.instance.AddDelayExec(() => {
			MainDriver.instance.AddDelayExec(() => { ran++; return true; });
			return true;
		});
		_game.frame();
		_game.frame();
		_game.frame();
		// Three frames run the inner task exactly once.
		Assert.Equal(1, ran);
	}
}
