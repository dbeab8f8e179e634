using System.Collections;
using pumpkin.display;

/// <summary>
/// A treasure box put on the field by the quest's treasure event (ProfileTreasureBox). Opening it
/// either gives the box as an item or lets a treasure monster out (BattleParadeBase takes the
/// monster and releases the box).
/// </summary>
public class ItemFieldBox : ItemBase
{
	public ItemFieldBox(ItemInfo info, AsPoint pos, DisplayObjectContainer parent)
		: base(info, pos, ResourceManager.getInstance().createResource("TreasureBoxMc", getSwfPath()[0] as string), parent)
	{
	}

	public void requestReleaseBox()
	{
		requestRelease();
	}

	public static ArrayList getSwfPath()
	{
		return new ArrayList(new string[] { "main/UI_OpenTreasureBox.swf", "Caption/CaptionTreasureBoxIcon.swf" });
	}
}
