using pumpkin.display;

/// <summary>
/// Stands in for the missing monster shown on the area map: its clip, and an information board
/// that open shows until its close button calls back.
/// </summary>
public class AreaIconMonster : AreaIconBase
{
	protected string _symbolFile;
	private MovieClip _infoMc;
	private ButtonBase _closeButton;

	public AreaIconMonster(PriorityAreaMap priority, string symbolFile) : base(priority)
	{
		_symbolFile = symbolFile;
	}

	//! 情報板を開く
	public void open(ZnCallback.DefaultCallback cbClose)
	{
		close();
		_infoMc = ResourceManager.getInstance().createResource("monsterInfoMc", _symbolFile);
		_iconBaseMc.addChild(_infoMc);
		_closeButton = new ButtonBase(_infoMc.getChildByName("closeBtn"), delegate(ButtonBase b, AsPoint p) {
			if (cbClose != null) cbClose();
		});
		ButtonManager.getInstance().addButton(_closeButton);
	}

	public void close()
	{
		if (_closeButton != null) ButtonManager.getInstance().delButton(_closeButton, true);
		_closeButton = null;
		if (_infoMc != null && _infoMc.parent != null) _infoMc.parent.removeChild(_infoMc);
		_infoMc = null;
	}

	public override void release()
	{
		close();
		base.release();
	}
}
