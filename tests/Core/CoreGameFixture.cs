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
		_gameData();
		MonsterTestData.writeGameData();
		MultiTestData.writeGameData();
		Program.startGame(m_server.GuideUrl, GameServerFixture.AES_KEY, GameServerFixture.AES_IV);
	}

	//! 配信データ (ダウンロードが resources に置く表): アイテム表の馬車の部品 1 から 3 (サーバの代わりは新しいユーザーにこの馬車を持たせる) と
	//! 戦闘のテストの種族 (近寄って攻撃し、5 ゴールド落とす)。ホームが先読みして持ち続けるので、ゲームを起こす前に置く
	private static void _gameData()
	{
		string parts = "";
		for (int id = 1; id <= 3; id++) parts += "<Item Category=\"2\" id=\"" + id + "\" type=\"" + (id - 1) + "\" swf=\"\" hp=\"100\" spd=\"0\" weight=\"0\" luk=\"0\"/>";
		string resists = string.Join(",", new string[SkillResistInfo.RESIST_NUM]).Replace(",", "0,") + "0";
		foreach (string[] file in new[] { new[] { "item/item_cart.xml", "<data>" + parts + "</data>" }, new[] { "parameter/MonsterParameter.xml", string.Format("<data><Monster id=\"{0}\" name=\"test\" rank=\"1\" swf=\"m{0}.swf\" "
			+ "resists=\"{1}\" scale=\"1\" aiType=\"\" searchDistance=\"2000\" attackDist=\"60\" delay=\"20\" gold=\"5\" bRemoteHitFollow=\"false\" bCloseRemote=\"false\"/></data>", BattleJobTests.SPECIES, resists) } })
		{
			string path = System.IO.Path.Combine(ResourceManager.m_resourceRoot, file[0]);
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
			System.IO.File.WriteAllText(path, file[1]);
		}
	}

	public void frame()
	{
		if (!m_bStarted) _start();
		EngineLoop.frame(1f / 30f);
		Program.loadRequestedScene();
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
	public void home(string registerAnswer = "btn1")
	{
		Assert.True(runUntil(() => m_aProcess.Contains("LoginWaitingProcess")), "title screen not reached: " + string.Join(",", m_aProcess));
		if (ProcessMain.getInstance().m_bDispError)
		{
			// エラーのダイアログが出ていれば、そのボタンでタイトルへ戻る
			ProcessBase old = ProcessMain.getInstance().m_currentProcess;
			click("buttonCMc");
			Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess != old, 10));
		}
		if (!(ProcessMain.getInstance().m_currentProcess is HomeMenuProcess))
		{
			// 他の画面にいればタイトルからやり直す。新しい端末 (新しいプレイヤー) で: 前のテストがサーバーのユーザーに残したものを持ち込まない
			newDevice();
			click("playBtn");
			// 利用規約は初めての起動だけ (btn1 で同意)
			Assert.True(runUntil(() => {
				if (ProcessMain.getInstance().m_currentProcess is LoginWaitingProcess && findButton("btn1") != null) click("btn1");
				return ProcessMain.getInstance().m_currentProcess is NameInputProcess || ProcessMain.getInstance().m_currentProcess is HomeMenuProcess;
			}), string.Join(",", m_aProcess));
			if (ProcessMain.getInstance().m_currentProcess is NameInputProcess) SystemKeyboard.getInstance().input("ゆうしゃ");
			Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", m_aProcess));
		}
		// プッシュ通知の案内 (35) を yesBtn で、一度だけ出るメール登録の案内 (81) を registerAnswer (btn1「はい」/ btn2「いいえ」) で閉じる。
		// 「はい」で開いたプロフィール (60) は backBtn で閉じる
		Assert.True(runUntil(() => {
			int phase = (ProcessMain.getInstance().m_currentProcess is HomeMenuProcess) ? (int)field(ProcessMain.getInstance().m_currentProcess, "_phase") : -1;
			if (phase == 5) return true;
			ButtonBase b = (phase == 35) ? findButton("yesBtn") : (phase == 81) ? findButton(registerAnswer) : (phase == 60) ? findButton("backBtn") : null;
			if (b != null) b.clickButton(new AsPoint(0, 0));
			return false;
		}), "home not set up: phase " + field(ProcessMain.getInstance().m_currentProcess, "_phase"));
	}

	//! タイトルに戻り、同じユーザーで起動し直してホームへ: ゲームが配信データとサーバに渡したものをログインで読み直す
	public void relogin()
	{
		title();
		click("playBtn");
		Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess is HomeMenuProcess), string.Join(",", m_aProcess));
		home();
	}

	//! 別の端末 (新しい端末の鍵) でタイトルへ戻る
	public void newDevice()
	{
		Preference.getInstance().m_uuid = Guid.NewGuid().ToString();
		title();
	}

	//! タイトルへ戻る。タイトルはゲームの中から戻ったときと同じく接続先とセッションを作り直す
	public void title()
	{
		ProcessBase old = ProcessMain.getInstance().m_currentProcess;
		ProcessMain.getInstance().gotoTitle();
		Assert.True(runUntil(() => ProcessMain.getInstance().m_currentProcess != old && ProcessMain.getInstance().m_currentProcess is LoginWaitingProcess
			&& findButton("playBtn") != null), string.Join(",", m_aProcess));
	}

	//! 文言の表 (ダウンロードで届く message/message_jpn.xml) を id と文言の組で置き、読み直す。組が無ければ表を消す
	public void texts(params object[] aIdText)
	{
		string file = System.IO.Path.Combine(ResourceManager.m_resourceRoot, "message/message_jpn.xml");
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
		string xml = "<messages>";
		for (int i = 0; i + 1 < aIdText.Length; i += 2) xml += "<message id=\"" + aIdText[i] + "\" text=\"" + aIdText[i + 1] + "\"/>";
		if (aIdText.Length > 0) System.IO.File.WriteAllText(file, xml + "</messages>");
		else System.IO.File.Delete(file);
		MessageManager.getInstance().reinitialize();
		Assert.True(runUntil(() => MessageManager.getInstance().Isloaded(), 10));
	}

	public static object field(object o, string name)
	{
		return Program.field(o, name);
	}

	//! 有効なボタンを名前で探す (host の press と同じ)
	public static ButtonBase findButton(string name)
	{
		return Program.findButton(name);
	}

	//! サーバの代わりの試験用の制御 (pid) を送り、受け付けられるまで待つ
	public void send(int pid, Hashtable param)
	{
		NetResult res = null;
		NetManager.getInstance().sendProtocol(pid, param, r => res = r, (retry, end) => end());
		Assert.True(runUntil(() => res != null, 10) && res.errorCode == 0, "protocol " + pid);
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

	//! ログインしたテストの後始末: プロフィールをログイン前に戻す
	public static void logout()
	{
		ProfileSystem.getInstance().reset();
	}

	public void Dispose()
	{
		if (m_server != null) m_server.Dispose();
	}
}
