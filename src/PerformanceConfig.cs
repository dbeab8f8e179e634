/*
 * A single instance is created on first use; initialize stores the stage and sets Unity's target
 * frame rate to ASutil.FRAME_RATE.
 */
using UnityEngine;
using pumpkin.display;

/// <summary>
/// 描画の負荷の設定。ステージを覚え、フレームレートを決める。
/// </summary>
public class PerformanceConfig
{
	private static PerformanceConfig _instance;

	public static PerformanceConfig getInstance()
	{
		if (_instance == null) {
			_instance = new PerformanceConfig();
		}
		return _instance;
	}

	public Stage m_stage { get; private set; }

	public void initialize(Stage stage)
	{
		m_stage = stage;
		Application.targetFrameRate = ASutil.FRAME_RATE;
	}
}
