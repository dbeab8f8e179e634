/// <summary>
/// Input meaning the monster takes no action, with target id -1.
/// </summary>
public class MultiMonsterInputDoNothing : MultiMonsterInputBase
{
	public MultiMonsterInputDoNothing(int uniqueId) : base(TYPE.DO_NOTHING, uniqueId, -1) {}
}
