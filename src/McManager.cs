/// <summary>
/// ムービークリップの扱いの設定。NoErrorCheck で、子が見つからないときのエラー確認をやめる。
/// </summary>
public static class McManager
{
	/// <summary>
	/// Starts true; only NoErrorCheck changes it, and only to false.
	/// </summary>
	public static bool m_bErrorCheck = true;

	public static void NoErrorCheck()
	{
		m_bErrorCheck = false;
	}
}
