/// <summary>
/// Gold reward whose num reports the "gold" key instead of the base "num" value; its icon comes
/// from one fixed ItemSpec id.
/// </summary>
public class VipRankGiftGold : VipRankGift
{
	public VipRankGiftGold(System.Collections.Hashtable hashtable) : base(hashtable)
    {
		gold	= AScomp.toInt(hashtable["gold"]);
    }

	public int gold
	{
		get; private set;
	}

	public override int num
	{
		get {
			return gold;
		}
		protected set {
			base.num	= value;
		}
	}

    public override pumpkin.display.DisplayObject createIcon(int size)
    {
		ItemSpec spec 	= ItemSpec.getSpecFromId(589825);
		return new ItemIcon(spec, 0);
    }
}
