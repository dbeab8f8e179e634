/// <summary>
/// マルチ用プロフィールジャーニーグループクラス
/// </summary>
public class MultiProfileJourneyGroup : ProfileJourneyGroup
{
    public MultiProfileJourneyGroup()
        : base()
    { }

    /// <summary>
    /// Factory hook that makes groups create MultiProfileMonster entries.
    /// </summary>
    protected override ProfileMonster _createProfileMonster()
    {
        return new MultiProfileMonster();
    }
}
