using pumpkin.display;

/// <summary>
/// Stands in for the missing treasure box on the area map: a click hands the box's event (its
/// hash) to the map, which runs that event's script; the script opens the box, which plays its
/// opening and reports the item found, and opended leaves it open.
/// </summary>
public class AreaIconTreasureBox : AreaIconExtra
{
	public delegate void OpenedCallback(AreaIconTreasureBox icon, int itemId, int num);

	private int _hash;
	private bool _bOpened = false;

	public AreaIconTreasureBox(int id, int count, PriorityAreaMap priority, AreaMapField field, AreaIconBase baseIcon, float offsetX, float offsetY, int hash, ZnCallback.IntCallback cbOpen, ZnCallback.DefaultCallback cbReady)
		: base("treasureBoxMc", id, priority, field, baseIcon, offsetX, offsetY, cbReady)
	{
		_hash = hash;
		_setButton(_iconMc, delegate(ButtonBase b, AsPoint p) {
			if (!_bOpened && cbOpen != null) cbOpen(_hash);
		});
	}

	//! 開ける: 開いたら cbOpened(この箱, itemId, num)
	public void open(int itemId, int num, OpenedCallback cbOpened)
	{
		ZnUtils.playLabel(_iconMc, "open");
		_bOpened = true;
		if (cbOpened != null) cbOpened(this, itemId, num);
	}

	//! 開いた状態にする
	public void opended()
	{
		_bOpened = true;
		ZnUtils.StopLabel(_iconMc, "opened");
	}
}
