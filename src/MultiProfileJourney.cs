/*
 * Journey profile for multi play: it builds multi areas and skips monster verification.
 */
using System.Collections;

/// <summary>
/// マルチ用プロフィールジャーニークラス
/// </summary>
public class MultiProfileJourney : ProfileJourney
{
    public MultiProfileJourney()
        : base()
    { }

    protected override ProfileJourneyArea _createProfileJourneyArea()
    {
        return new MultiProfileJourneyArea();
    }

    /// <summary>
    /// Left empty, so multi monster lists pass without any checks.
    /// </summary>
    protected override void _verifyMonster(ArrayList aMonsterList)
    {
        // 特に何もしない
    }
}
