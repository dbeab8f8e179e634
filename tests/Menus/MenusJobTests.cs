/*
 * Opens game windows directly on a private layer that is added to the WINDOW priority here and
 * removed in Dispose, which also releases any window a test made. _run wraps runUntil so every
 * frame calls the open window's control() before testing the condition. _click and _type wait
 * through _run for an enabled button by name, and _type then feeds text to the system keyboard and
 * waits for it to close. The registration test logs in through a chain of network tasks first. The
 * news test counts the NOTICE layer's children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using Xunit;

// The menus' jobs through the game's own windows, as the program opens them: the account
// registration window (opened from the player profile after login) and the news shown over the
// screens. Input stands for the player: a button is clicked through ButtonManager, typing goes
// through the system keyboard. Requests go to the server stand-in (GameServerFixture).
[Collection("engine")]
public class MenusJobTests : IDisposable
{
	private readonly CoreGameFixture _game;
	private readonly Sprite _layer = new Sprite();
	//! 開いているウィンドウ (ゲームでは PlayerProfileControl が毎フレーム control する)
	private WindowInStayOut _window;

	public MenusJobTests(CoreGameFixture game)
	{
		_game = game;
		Assert.True(_game.runUntil(() => _game.m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", _game.m_aProcess));
		ProcessMain.getInstance().getPriority(ProcessMain.Priority.WINDOW).addChild(_layer);
	}

	public void Dispose()
	{
		// Only a test that created a window leaves _window set, so the other test skips release.
		if (_window != null) _window.release();
		ProcessMain.getInstance().getPriority(ProcessMain.Priority.WINDOW).removeChild(_layer);
	}

	private bool _run(Func<bool> cond, int seconds)
	{
		return _game.runUntil(() => { if (_window != null) _window.control(); return cond(); }, seconds);
	}

	private static ButtonBase _findButton(string name)
	{
		ButtonBase found = null;
		// forEach cannot stop early, so the found == null guard keeps the first enabled button
		// with that name.
		ButtonManager.getInstance().forEach(b => { if (found == null && b.m_name == name && b.isEnable()) found = b; });
		return found;
	}

	private void _click(string name)
	{
		Assert.True(_run(() => _findButton(name) != null, 10), "no button " + name);
		// The button is searched again for the click, and the empty point is enough because the
		// name has already chosen the button.
		_findButton(name).clickButton(new AsPoint());
	}

	private void _type(string buttonName, string text)
	{
		_click(buttonName);
		SystemKeyboard.getInstance().input(text);
		Assert.True(_run(() => !SystemKeyboard.getInstance().m_bOpened, 10));
	}

	[Fact]
	public void registration_refuses_a_blank_field_and_sends_a_filled_one()
	{
		// プロフィール画面から開くので、ログイン済み
		NetResult login = null;
		// The net and profile systems are reset and a fresh uuid is set, so the login below
		// registers as a new player.
		NetManager.getInstance().initialize();
		NetMediator.getInstance().restart();
		ProfileSystem.getInstance().reset();
		ProfileSystem.m_pItemDataManager.loadData();
		Preference.getInstance().m_uuid = Guid.NewGuid().ToString();
		NetMediator m = NetMediator.getInstance();
		m.request(new NetTaskGetURL(null));
		m.request(new NetTaskPrelogin(null));
		m.request(new NetTaskNativeSessionCreate(null));
		m.request(new NetTaskNativeSessionUpdate(null));
		// The login requests are queued in this order, and the test waits only for the login
		// callback, up to twenty seconds.
		m.request(new NetTaskLogin(r => login = r, "token"));
		Assert.True(_game.runUntil(() => login != null, 20));
		// The completion callback ignores its arguments, and the result is checked through the
		// profile's mail address instead.
		_window = new AccountRegistration(_layer, (b, mail, time) => { });
		string mailBefore = ProfileSystem.m_profileUser.m_mailAddress;
		_type("inputMailAddressMc", "player@example.com");
		_type("inputPasswordMc", "secret");
		// 確認用パスワードが空のまま登録
		_click("registrationButton");
		// 送られない
		_run(() => false, 1);
		Assert.Equal(mailBefore, ProfileSystem.m_profileUser.m_mailAddress);
		_type("inputPasswordConfirmMc", "secret");
		_click("registrationButton");
		// サーバーの答えたアドレスが残る
		Assert.True(_run(() => ProfileSystem.m_profileUser.m_mailAddress == "player@example.com", 10));
	}

	[Fact]
	public void news_are_shown_one_at_a_time_while_news_display_is_on()
	{
		NewsManager news = NewsManager.getInstance();
		news.initalize();
		news.displayEnable(false);
		news.addNews(new ArrayList {
			new Hashtable { { "groupPriority", 1 }, { "category", 0 }, { "aText", new ArrayList { "first" } } },
			new Hashtable { { "groupPriority", -1 }, { "category", 0 }, { "aText", new ArrayList { "broken" } } },
			new Hashtable { { "groupPriority", 1 }, { "category", 1 }, { "aText", new ArrayList { "second" } } },
		});
		Sprite notice = ProcessMain.getInstance().getPriority(PRIORITY.NOTICE);
		int before = notice.numChildren;
		_game.runUntil(() => false, 1);
		// With display off, the notice layer gains no child even after a second with news queued.
		Assert.Equal(before, notice.numChildren);
		news.displayEnable(true);
		Assert.True(_game.runUntil(() => notice.numChildren == before + 1, 5));
		// 二つ目は一つ目が閉じてから
		int most = 0;
		// most records the largest child count seen until no news is left, so a second notice
		// shown alongside the first would raise it above before + 1.
		Assert.True(_game.runUntil(() => { most = Math.Max(most, notice.numChildren); return !news.m_bHaveNews; }, 30));
		Assert.Equal(before + 1, most);
		Assert.Equal(before, notice.numChildren);
	}
}
