// The start (host): plays the engine's part (Unity) for the game and no more. It starts the server
// stand-in (stubs/GameServer) on 127.0.0.1 and hands its address and key to the game as launch
// settings, loads the boot scene (ModeMenu), and when that asks for the main scene ("ModeA") makes
// the game object that carries the display library's behaviour and MainDriver. Then it advances the
// engine's time at 30 frames a second, running Start, Update and coroutines (EngineLoop), until
// Application.Quit or the frame count given on the command line. It prints what the game logs and
// each change of ProcessMain's current process. It also starts the multiplayer room server stand-in
// (stubs/SocketServer) and gives its address to the server stand-in, and makes the scene's
// "PushNotificationPlugin" object. The player's input comes from the command line.
//
// Usage: dotnet run --project host -- [frames (0 = until the game quits)] [--press BUTTON]... [--name NAME]
//   --press BUTTON  the player's tap: presses the screen's button of that name once it is shown and
//                   enabled (each --press once, whichever is shown first)
//   --name NAME     the player's typing: answers the device's keyboard (SystemKeyboard) with NAME
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Security.Cryptography;
using UnityEngine;
using pumpkin.display;
using GameServerStandIn;
using SocketServerStandIn;

public static class Program
{
	public const float FRAME_TIME = 1f / 30f;

	public static int Main(string[] args)
	{
		int maxFrames = 0;
		List<string> presses = new List<string>();
		string name = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--press" && i + 1 < args.Length) presses.Add(args[++i]);
			else if (args[i] == "--name" && i + 1 < args.Length) name = args[++i];
			else maxFrames = int.Parse(args[i]);
		}
		string key = Environment.GetEnvironmentVariable("GAME_AES_KEY") ?? _randomText(32);
		string iv = Environment.GetEnvironmentVariable("GAME_AES_IV") ?? _randomText(16);

		using (RoomServer roomServer = new RoomServer(0))
		using (GameServer server = new GameServer(0, key, iv))
		{
			server.Protocol.MultiPlayUrl = roomServer.Url;
			Console.WriteLine("server stand-in: " + server.BaseUrl + " multiurl=" + roomServer.Url);
			new GameObject("PushNotificationPlugin").AddComponent<PushNotificationPlugin>();
			startGame(server.GuideUrl, key, iv);

			string lastProcess = null;
			Stopwatch clock = Stopwatch.StartNew();
			for (int frame = 1; maxFrames == 0 || frame <= maxFrames; frame++)
			{
				// エンジンと同じく実時間で 30 フレーム毎秒
				int wait = (int)(frame * FRAME_TIME * 1000 - clock.ElapsedMilliseconds);
				if (wait > 0)
				{
					Thread.Sleep(wait);
				}
				EngineLoop.frame(FRAME_TIME);
				loadRequestedScene();
				string pressed = presses.Find(press);
				if (pressed != null)
				{
					presses.Remove(pressed);
					Console.WriteLine("[frame " + frame + "] press: " + pressed);
				}
				if (name != null && SystemKeyboard.getInstance().m_bOpened && !SystemKeyboard.getInstance().isDone())
				{
					SystemKeyboard.getInstance().input(name);
					Console.WriteLine("[frame " + frame + "] keyboard: " + name);
				}
				string process = currentProcessName();
				if (process != lastProcess)
				{
					Console.WriteLine("[frame " + frame + "] process: " + (process ?? "(none)"));
					lastProcess = process;
				}
				if (Application.quitRequested)
				{
					break;
				}
			}
			EngineLoop.quit();
		}
		return 0;
	}

	//! 起動時の設定 (サーバーの場所と鍵) を渡し、最初のシーン (ModeMenu) を読む
	public static void startGame(string guideUrl, string aesKey, string aesIv)
	{
		AsMain.m_loadParameters = new Hashtable() {
			{ Preference.KEY_GUIDEURL, guideUrl },
			{ NetManager.KEY_AES_KEY, aesKey },
			{ NetManager.KEY_AES_IV, aesIv },
		};
		new GameObject("ModeMenu").AddComponent<ModeMenu>();
	}

	//! ゲームが読むよう求めたシーンを作る (メインのシーン "ModeA" だけ)
	public static void loadRequestedScene()
	{
		if (Application.loadedLevelName != "ModeA" || GameObject.Find("Main") != null)
		{
			return;
		}
		GameObject main = new GameObject("Main");
		main.AddComponent<InteractiveMovieClipBehaviour>();
		MainDriver driver = main.AddComponent<MainDriver>();
		// シーンに保存されている値
		driver.Mode = MainDriver.EMode.ObjMode;
		driver.mTimerEvent = new TimerEvent[10];
		for (int i = 0; i < driver.mTimerEvent.Length; i++)
		{
			driver.mTimerEvent[i] = new TimerEvent();
		}
		main.AddComponent<URLLoaderMgr>();
		main.AddComponent<launch>();
	}

	//! 画面のボタンを名前で押す (プレイヤーのタップ)。出ていて押せるものがなければ false。
	//! 探すのは画面のボタンと、今入力を受ける ButtonManager (ウィンドウやグランドメニューは自分のものを InputManager に登録する) のボタン
	public static bool press(string buttonName)
	{
		if (MainDriver.instance == null || MainDriver.instance.MainMc == null)
		{
			return false;
		}
		ButtonBase target = null;
		Action<ButtonBase> match = (ButtonBase b) => {
			if (target == null && b.m_name == buttonName && b.isEnable()) target = b;
		};
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
		foreach (object h in (IEnumerable)typeof(InputManager).GetField("_handlers", flags).GetValue(InputManager.getInstance()))
		{
			ButtonManager manager = h.GetType().GetField("owner", flags).GetValue(h) as ButtonManager;
			if (manager != null && InputManager.getInstance().isEnable((int)h.GetType().GetField("typeLevel", flags).GetValue(h)))
			{
				manager.forEach(match);
			}
		}
		ButtonManager.getInstance().forEach(match);
		return target != null && target.clickButton(new AsPoint(0, 0));
	}

	public static string currentProcessName()
	{
		if (MainDriver.instance == null || MainDriver.instance.MainMc == null)
		{
			return null;
		}
		ProcessBase process = ProcessMain.getInstance().m_currentProcess;
		return (process != null) ? process.GetType().Name : null;
	}

	private static string _randomText(int length)
	{
		const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		char[] text = new char[length];
		for (int i = 0; i < length; i++)
		{
			text[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
		}
		return new string(text);
	}
}
