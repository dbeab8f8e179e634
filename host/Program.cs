// The start (host): plays the engine's part (Unity) for the game and no more. It starts the server
// stand-in (stubs/GameServer) on 127.0.0.1 and hands its address and key to the game as launch
// settings, loads the boot scene (ModeMenu), and when that asks for the main scene ("ModeA") makes
// the game object that carries the display library's behaviour and MainDriver. Then it advances the
// engine's time at 30 frames a second, running Start, Update and coroutines (EngineLoop), until
// Application.Quit or the frame count given on the command line. It prints what the game logs and
// each change of ProcessMain's current process.
//
// Usage: dotnet run --project host -- [frames (0 = until the game quits)]
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Security.Cryptography;
using UnityEngine;
using pumpkin.display;
using GameServerStandIn;

public static class Program
{
	public const float FRAME_TIME = 1f / 30f;

	public static int Main(string[] args)
	{
		int maxFrames = (args.Length > 0) ? int.Parse(args[0]) : 0;
		string key = Environment.GetEnvironmentVariable("GAME_AES_KEY") ?? _randomText(32);
		string iv = Environment.GetEnvironmentVariable("GAME_AES_IV") ?? _randomText(16);

		using (GameServer server = new GameServer(0, key, iv))
		{
			Console.WriteLine("server stand-in: " + server.BaseUrl);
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
