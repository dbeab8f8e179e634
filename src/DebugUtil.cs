/*
 * Logs values joined by spaces, writing null as "null". assert only logs an error and lets
 * execution continue.
 */
using UnityEngine;

/// <summary>
/// デバッグ出力と確認。出力は UnityEngine.Debug.Log へ流す。
/// </summary>
public static class DebugUtil
{
	public static void printf(params object[] args)
	{
		Debug.Log(string.Join(" ", System.Array.ConvertAll(args ?? new object[] { null }, (o) => o == null ? "null" : o.ToString())));
	}

	public static void assert(bool cond, string message = "")
	{
		if (!cond) {
			Debug.LogError("assert: " + message);
		}
	}
}
