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
