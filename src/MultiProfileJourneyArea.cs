/// <summary>
/// マルチ用プロフィールジャーニーエリアクラス
/// </summary>
public class MultiProfileJourneyArea : ProfileJourneyArea
{
   public MultiProfileJourneyArea()
        : base()
    { }

    /// <summary>
    /// Factory hook that makes the area create multi groups.
    /// </summary>
    protected override ProfileJourneyGroup _createProfileJourneyGroup()
    {
        return new MultiProfileJourneyGroup();
    }
}
