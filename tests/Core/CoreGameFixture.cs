using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using Xunit;

// Starts the game as the host does (host/Program.cs): the launch settings point at the server
// stand-in, the boot scene (ModeMenu) runs, and when it asks for "ModeA" the main game object with
// the display library's behaviour and MainDriver is made. Frames run at 30 a second.
// The game is made of singletons, so there is one game for the whole "engine" collection: it starts
// at the first frame() that a test asks for, and the tests that need no game never start it.
// Tests run one at a time: the game and the engine stand-in keep their state in statics.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("engine")]
public class EngineCollection : ICollectionFixture<CoreGameFixture>
{
}

public class CoreGameFixture : IDisposable
{
	public GameServerFixture m_server { get; private set; }
	//! 通った処理の名前 (順に)
	public List<string> m_aProcess = new List<string>();

	private bool m_bStarted;

	//! サーバの代わりだけを起こす (ゲームは起動しない)
	public GameServerFixture server()
	{
		if (m_server == null) m_server = new GameServerFixture();
		return m_server;
	}

	private void _start()
	{
		server();
		m_bStarted = true;
		AsMain.m_loadParameters = new Hashtable() {
			{ Preference.KEY_GUIDEURL, m_server.GuideUrl },
			{ NetManager.KEY_AES_KEY, GameServerFixture.AES_KEY },
			{ NetManager.KEY_AES_IV, GameServerFixture.AES_IV },
		};
		MonsterTestData.writeGameData();
		new GameObject("ModeMenu").AddComponent<ModeMenu>();
	}

	public void frame()
	{
		if (!m_bStarted) _start();
		EngineLoop.frame(1f / 30f);
		// host/Program.cs の loadRequestedScene と同じ
		if (Application.loadedLevelName == "ModeA" && GameObject.Find("Main") == null)
		{
			GameObject main = new GameObject("Main");
			main.AddComponent<InteractiveMovieClipBehaviour>();
			MainDriver driver = main.AddComponent<MainDriver>();
			driver.Mode = MainDriver.EMode.ObjMode;
			driver.mTimerEvent = new TimerEvent[10];
			for (int i = 0; i < driver.mTimerEvent.Length; i++) driver.mTimerEvent[i] = new TimerEvent();
			main.AddComponent<URLLoaderMgr>();
			main.AddComponent<launch>();
		}
		if (MainDriver.instance != null && MainDriver.instance.MainMc != null)
		{
			ProcessBase process = ProcessMain.getInstance().m_currentProcess;
			string name = (process != null) ? process.GetType().Name : null;
			if (name != null && (m_aProcess.Count == 0 || m_aProcess[m_aProcess.Count - 1] != name)) m_aProcess.Add(name);
		}
	}

	//! cond が成り立つまでフレームを進める (通信を待つので実時間で最大 seconds 秒)
	public bool runUntil(Func<bool> cond, int seconds = 30)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			if (cond()) return true;
			frame();
			System.Threading.Thread.Sleep(1);
		}
		return cond();
	}

	//! ホーム画面のメインまで進める (タイトルからゲームスタートを押し、初めてなら名前を入れ、ホームの案内を閉じる)。
	//! ホームにいなければ、新しいプレイヤーでタイトルからやり直す
	public void home()
	{
		Assert.True(runUntil(() => m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", m_aProcess));
		if (ProcessMain.getInstance().m_bDispError)
		{
			// エラーのダイアログが出ていれば、そのボタンと同じくタイトルへ戻る
			ProcessBase old = ProcessMain.getInstance().m_currentProcess;
			ProcessMain.getInstance().gotoTitle();
			Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess != old, 10));
		}
		if (!(ProcessMain.getInstance().m_currentProcess is HomeMenuProcess))
		{
			// 他の画面にいればタイトルからやり直す
			if (findButton("playBtn") == null) ProcessMain.getInstance().gotoTitle();
			// タイトルからやり直すときは新しい端末 (新しいプレイヤー): 前のテストがサーバーのユーザーに残したものを持ち込まない。
			// 通信をやり直したテストの後でも入れるよう、起動時の読み込みと同じ順に接続先とセッションを作る
			Preference.getInstance().m_uuid = Guid.NewGuid().ToString();
			NetMediator.getInstance().request(new NetTaskGetURL(null));
			NetMediator.getInstance().request(new NetTaskPrelogin(null));
			NetMediator.getInstance().request(new NetTaskNativeSessionCreate(null));
			NetMediator.getInstance().request(new NetTaskNativeSessionUpdate(null));
			Assert.True(runUntil(() => !NetMediator.getInstance().isRequest()), "no session");
			// 利用規約は前の起動で同意済み
			new TemporaryFile("membername", false).save(new Hashtable() { { "bApproval", 1 } });
			click("playBtn");
			Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess is NameInputProcess
				|| ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", m_aProcess));
			if (ProcessMain.getInstance().m_currentProcess is NameInputProcess) SystemKeyboard.getInstance().input("ゆうしゃ");
			Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", m_aProcess));
		}
		// プッシュ通知の案内とメール登録の案内 (btn1「はい」でプロフィールが開くので戻る) を閉じる
		Assert.True(runUntil(() => {
			object phase = field(ProcessMain.getInstance().m_currentProcess, "_phase");
			if (ProcessMain.getInstance().m_currentProcess is HomeMenuProcess && (int)phase == 5) return true;
			ButtonBase b = findButton("yesBtn") ?? findButton("btn1") ?? findButton("backBtn");
			if (b != null) b.clickButton(new AsPoint(0, 0));
			return false;
		}), "home not set up: phase " + field(ProcessMain.getInstance().m_currentProcess, "_phase"));
	}

	public static object field(object o, string name)
	{
		for (Type t = (o == null) ? null : o.GetType(); t != null; t = t.BaseType)
		{
			System.Reflection.FieldInfo f = t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
			if (f != null) return f.GetValue(o);
		}
		return null;
	}

	//! 有効なボタンを名前で探す: 画面のボタン、グランドメニューのボタンと開いているサブメニュー (グランドメニューは自分の ButtonManager を持つ)、
	//! 今入力を受けるウィンドウのボタン (ウィンドウは自分の ButtonManager を InputManager に登録する)
	public static ButtonBase findButton(string name)
	{
		ButtonBase found = null;
		Action<ButtonBase> match = b => { if (found == null && b != null && b.m_name == name && b.isEnable()) found = b; };
		foreach (object h in (IEnumerable)field(InputManager.getInstance(), "_handlers"))
		{
			ButtonManager manager = field(h, "owner") as ButtonManager;
			if (manager != null && InputManager.getInstance().isEnable((int)field(h, "typeLevel"))) manager.forEach(match);
		}
		ButtonManager.getInstance().forEach(match);
		object grandmenu = field(ProcessMain.getInstance().m_grandmenu, "_grandmenu");
		List<ButtonBase> aButton = field(grandmenu, "_buttons") as List<ButtonBase>;
		if (aButton != null) aButton.ForEach(match);
		aButton = field(field(field(grandmenu, "_commandController"), "_current"), "_buttonList") as List<ButtonBase>;
		if (aButton != null) aButton.ForEach(match);
		return found;
	}

	//! ボタンが出るまで待って押す (プレイヤーのタップの代わり)
	public void click(string name)
	{
		Assert.True(runUntil(() => findButton(name) != null, 10), "no button " + name + " in " + ProcessMain.getInstance().m_currentProcess);
		findButton(name).clickButton(new AsPoint(0, 0));
	}

	//! 画面をタップする (押して放す)
	public void tap()
	{
		Input.setMouseButton(0, true);
		frame();
		Input.setMouseButton(0, false);
		frame();
	}

	//! グランドメニューから画面を選ぶ (menuBtn を押し、出てきたサブメニューの subBtn を押す)
	public T open<T>(string menuBtn, string subBtn) where T : ProcessBase
	{
		home();
		click(menuBtn);
		if (subBtn != null) click(subBtn);
		Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess is T), string.Join(",", m_aProcess));
		return ProcessMain.getInstance().m_currentProcess as T;
	}

	//! 表示リストから型で子を探す
	public static T findChild<T>(DisplayObjectContainer parent) where T : DisplayObject
	{
		for (int i = 0; i < parent.numChildren; i++)
		{
			DisplayObject child = parent.getChildAt(i);
			if (child is T) return (T)child;
			DisplayObjectContainer c = child as DisplayObjectContainer;
			T found = (c != null) ? findChild<T>(c) : null;
			if (found != null) return found;
		}
		return null;
	}

	//! ログインしたテストの後始末: プロフィールをログイン前に戻す (馬車も: マスタが空なので部品の無い馬車が残る)
	public static void logout()
	{
		ProfileSystem.getInstance().reset();
		typeof(ProfileUser).GetField("_carriage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ProfileSystem.m_profileUser, null);
	}

	public void Dispose()
	{
		if (m_server != null) m_server.Dispose();
	}
}
