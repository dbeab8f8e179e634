/*
 * Loads the status bar's device-state clip and attaches it to one of ProcessMain's priority
 * layers. control does nothing, and release detaches the clip.
 */
using pumpkin.display;

/// <summary>
/// ステータスバーの端末の状態の表示。通常はレイヤー 12、優先を上げると 16 に載る。
/// </summary>
public class DeviceState
{
	private MovieClip _mc;

	public DeviceState()
	{
		_mc = ResourceManager.getInstance().createResource("deviceStateMc", "UserInterface/UI_Status.swf");
		changePrioHigh(false);
	}

	public void release()
	{
		_mc = ZnUtils.removeParent(_mc);
	}

	public void setVisible(bool b)
	{
		_mc.visible = b;
	}

	public void changePrioHigh(bool bHigh)
	{
		// Calling this again adds the same clip to the chosen layer, 16 when high and 12
		// otherwise.
		ProcessMain.getInstance().getPriority(bHigh ? 16 : 12).addChild(_mc);
	}

	public void control()
	{
	}
}
