/*
 * Main resets the static loading state, adds the loading layer and hands _onEnterFrame to
 * MainDriver as the per-frame function. Each frame, the first one with a stage sets up input and
 * ProcessMain, then the loading layer is hidden once m_bEndInitialLoading is set.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// ルートのムービークリップ。MainDriver が作ってステージに載せ、Main() でゲームを始める。
/// ステージに載った最初のフレームで ProcessMain を初期化し、初期ロードの表示を出しておく。
/// </summary>
public class AsMain : MovieClip
{
	//! 初期ロード (InitialLoadingProcess) が終わった
	public static bool m_bEndInitialLoading;
	//! 初期ロードの進み具合 (0～1)
	public static float m_initialLoadingProgress;
	//! 起動時に渡された設定 (Preference が既定値に上書きする)
	public static Hashtable m_loadParameters;
	//! 初期ロードの表示の親
	public static Sprite m_initialLoadingParent;

	private bool _bInitialized;

	public AsMain()
	{
	}

	public void Main()
	{
		m_bEndInitialLoading = false;
		m_initialLoadingProgress = 0;

		m_initialLoadingParent = new Sprite();
		addChild(m_initialLoadingParent);

		ASutil.m_mainBehaviour = MainDriver.instance.GetMainBehaviour();
		MainDriver.instance.SetMainFunc(_onEnterFrame);
	}

	private void _onEnterFrame(CEvent cevent)
	{
		// ProcessMain はステージを使うので、ステージに載ってから初期化する
		if (!_bInitialized && stage != null) {
			// Set first so initialization runs only once even though this method runs every frame.
			_bInitialized = true;
			MainDriver.instance.setInputManager();
			ProcessMain.getInstance().initialize(this);
			// 初期ロードの表示は処理の画面より手前に
			addChild(m_initialLoadingParent);
		}
		// Checking visible means the layer is hidden only once.
		if (m_bEndInitialLoading && m_initialLoadingParent.visible) {
			m_initialLoadingParent.visible = false;
		}
	}
}
