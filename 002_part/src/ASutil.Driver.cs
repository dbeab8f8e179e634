using System;
using UnityEngine;
using pumpkin.display;

/// <summary>
/// ASutil のうち、メインの部品 (MainDriver とそのビヘイビアー) を使うもの。
/// </summary>
public static partial class ASutil
{
	public static MainDriver GetMainDriver()
	{
		return MainDriver.instance;
	}

	public static InteractiveMovieClipBehaviour GetMainBehaviour()
	{
		return MainDriver.instance.GetMainBehaviour();
	}

	//! 今のフレームで進むフレーム数 (早送り中は倍率ぶん)
	public static int GetProgressFrame()
	{
		InteractiveMovieClipBehaviour behaviour = (MainDriver.instance != null) ? MainDriver.instance.GetMainBehaviour() : null;
		return (behaviour != null) ? Math.Max(1, (int)behaviour.accelerateFrame) : 1;
	}

	//! 外でガベージを集める
	public static void ReleaseMemory()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

}
