/*
 * A single shared clock, in milliseconds, advanced only by control using Unity's frame delta time.
 */
using UnityEngine;

/// <summary>
/// 協力対戦の経過時間 (ミリ秒)。対戦の毎フレーム control で進む
/// </summary>
public class MultiBattleTimer
{
	private static MultiBattleTimer _instance = null;
	public static MultiBattleTimer getInstance()
	{
		if( _instance == null )
		{
			_instance = new MultiBattleTimer();
		}
		return _instance;
	}

	public long m_elapsedMilisec { get; private set; }

	public void control()
	{
		// The cast truncates each frame's share, so a frame of 0.0167 seconds adds 16, not 17.
		m_elapsedMilisec += (long)( Time.deltaTime * 1000 );
	}
}
