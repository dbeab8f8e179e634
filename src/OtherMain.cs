using pumpkin.display;

/// <summary>
/// その他画面プロセス
/// Written from ProcessMain (OTHER_INFO): the other-information screen, shown under the grand menu, which leaves it.
/// Its two buttons open the backup registration page (OtherBackup) and the contact page (OtherContact); they
/// wait while either page is open.
/// </summary>
public class OtherMain : GrandmenuScreenProcess {
	public override int m_processId { get { return ProcessDefineList.OTHER_INFO; } }

	private MovieClip _mc;
	private OtherBackup _backup;
	private OtherContact _contact;
	private ButtonBase _backupBtn;
	private ButtonBase _contactBtn;

	public OtherMain() {
		_mc = ResourceManager.getInstance().createResource("otherMenuMc", "OtherMenu/UI_OtherMenu.swf");
		addChild(_mc);
		_backup = new OtherBackup(this);
		_contact = new OtherContact(this);
		_backupBtn = _addButton("backupBtn", (ButtonBase b, AsPoint pt) => { _backup.open(); });
		_contactBtn = _addButton("contactBtn", (ButtonBase b, AsPoint pt) => { _contact.open(); });
	}

	private ButtonBase _addButton(string name, ZnCallback.ButtonCallback cb) {
		ButtonBase button = new ButtonBase(_mc.getChildByName(name), cb);
		ButtonManager.getInstance().addButton(button);
		return button;
	}

	public override bool control() {
		bool bClose = _backup.m_bClose && _contact.m_bClose;
		_backupBtn.enable(bClose);
		_contactBtn.enable(bClose);
		return base.control();
	}

	public override void release() {
		ButtonManager.getInstance().delButton(_backupBtn);
		ButtonManager.getInstance().delButton(_contactBtn);
		_backup.release();
		_contact.release();
		base.release();
	}
}
