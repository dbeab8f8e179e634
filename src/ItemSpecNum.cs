/// <summary>
/// Stands in for the missing pair of an item spec and a count (PresentItemInfo, ProfileUser,
/// ProfileMultiParadeResult).
/// </summary>
public class ItemSpecNum
{
	public ItemSpec item;
	public int num;

	public ItemSpecNum(ItemSpec item, int num)
	{
		this.item = item;
		this.num = num;
	}
}
