/// <summary>
/// Monster reward that reads monsterSpeciesId; createIcon builds a MonsterIconSprite for that
/// species at the requested size.
/// </summary>
public class VipRankGiftMonster : VipRankGift
{
    public VipRankGiftMonster(System.Collections.Hashtable hashtable) : base(hashtable)
    {
        monsterSpeciesId    = AScomp.toInt(hashtable["monsterSpeciesId"]);
    }

    public int monsterSpeciesId
    {
        get; private set;
    }

    public override pumpkin.display.DisplayObject createIcon(int size)
    {
        return new MonsterIconSprite(monsterSpeciesId, size);
    }
}
