using pumpkin.display;

/// <summary>
/// ステータスバーのユーザー名
/// Written from StatusBar and the parts beside it (StatusLvCounter): the player's name in the
/// status bar's name clip, redrawn when it changes.
/// </summary>
public class StatusUserName {
	private MovieClip _mc;
	private string _name;

	public StatusUserName(DisplayObjectContainer parent) {
		_mc = ResourceManager.getInstance().createResource("MyNameMc", StatusBar.m_swfPath);
		parent.addChild(_mc);
		update();
	}

	public void release() {
		if (_mc != null && _mc.parent != null) { _mc.parent.removeChild(_mc); }
		_mc = null;
	}

	public void update() {
		string name = ProfileSystem.m_profileUser.m_name;
		if (_name == name || name == null) return;
		_name = name;
		TextControl.setText(_mc.getChildByName("textDt"), _name, false);
	}
}
