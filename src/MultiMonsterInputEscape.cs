/// <summary>
/// Escape input for a monster, stored with target id -1.
/// </summary>
public class MultiMonsterInputEscape : MultiMonsterInputBase
{
	public MultiMonsterInputEscape (int uniqueId) : base(TYPE.ESCAPE, uniqueId, -1) {}
}
