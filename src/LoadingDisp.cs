/*
 * Layer 15's loading screen, made once as a singleton. initialize loads the art asynchronously and
 * adds the clip hidden. Until then, show and showWait only record state, and the clip starts
 * hidden when it arrives. The clip stays visible while show is active or any wait is counted.
 */
using pumpkin.display;

/// <summary>
/// 読み込み中の表示 (レイヤー 15)。show で一言 (LoadingTipsManager) と回るしるしを出し、hide で消す。
/// 通信待ちのしるし (showWait) は別に数える。
/// </summary>
public class LoadingDisp
{
	private const string _SWF_PATH = "systemGlobal.swf";

	private static LoadingDisp _instance;

	public static LoadingDisp getInstance()
	{
		if (_instance == null) {
			_instance = new LoadingDisp();
		}
		return _instance;
	}

	private Sprite _layer;
	private MovieClip _mc;
	private int _waitCount;

	public bool m_bLoaded { get; private set; }
	public bool m_bShow { get; private set; }
	public string m_tips { get; private set; }

	public void initialize()
	{
		_layer = ProcessMain.getInstance().getPriority(15);
		ResourceManager.getInstance().load(_SWF_PATH, (loader) => {
			_mc = ResourceManager.getInstance().createResource("loadingMc", _SWF_PATH);
			_mc.visible = false;
			_layer.addChild(_mc);
			m_bLoaded = true;
		}, null, false);
	}

	//! bTips で一言も出す。bIndicator で回るしるしを出す
	public void show(bool bTips, bool bIndicator = true, int type = 0)
	{
		m_bShow = true;
		m_tips = bTips ? LoadingTipsManager.getInstance().getTips() : string.Empty;
		if (_mc != null) {
			_mc.visible = true;
			TextControl.setText(_mc.getChildByTree("tipsMc.textDt"), m_tips);
			// The indicator also stays on while a wait is pending, even when the caller asked for
			// none.
			_mc.getChildByName("indicatorMc").visible = bIndicator || _waitCount > 0;
		}
	}

	public void hide()
	{
		m_bShow = false;
		// hide leaves the clip up when waits are still counted.
		if (_mc != null) _mc.visible = _waitCount > 0;
	}

	public void showWait()
	{
		_waitCount++;
		if (_mc != null) {
			_mc.visible = true;
			_mc.getChildByName("indicatorMc").visible = true;
		}
	}

	public void hideWait()
	{
		if (_waitCount > 0) _waitCount--;
		// The clip hides only once every wait has ended and show is off.
		if (_mc != null && _waitCount == 0 && !m_bShow) _mc.visible = false;
	}

	public void control()
	{
	}
}
