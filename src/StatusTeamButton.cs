using pumpkin.display;

/// <summary>
/// ステータスバーのパレード (チーム) ボタン
/// Written from StatusBar and the button beside it (StatusCampaignInformationButton): the
/// status bar's team button clip as a button that calls the callback StatusBar gives it.
/// </summary>
public class StatusTeamButton {
	private ButtonBase _button;
	private ZnCallback.DefaultCallback _cbTeamBtn;

	public StatusTeamButton(MovieClip mc) {
		_button = ButtonManager.getInstance().createButton(mc, _onClick);
	}

	public void setTeamBtnCallBack(ZnCallback.DefaultCallback cbTeamBtn) {
		_cbTeamBtn = cbTeamBtn;
	}

	public void enable(bool bEnable) {
		_button.enable(bEnable);
	}

	public void visible(bool bVisible) {
		_button.visible(bVisible);
	}

	public void pauseButton(bool bPause) {
		if (bPause) ButtonManager.getInstance().delButton(_button, false);
		else ButtonManager.getInstance().addButton(_button);
	}

	public void release() {
		if (_button != null) ButtonManager.getInstance().delButton(_button);
		_button = null;
		_cbTeamBtn = null;
	}

	private void _onClick(ButtonBase button, AsPoint pt) {
		if (_cbTeamBtn != null) _cbTeamBtn();
	}
}
