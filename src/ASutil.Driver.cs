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
}
