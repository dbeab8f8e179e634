/// <summary>
/// ESCAPE order carrying only the unique id held by the base.
/// </summary>
public class MultiOrderEscape : MultiOrderBase
{
    public MultiOrderEscape(int uniqueId)
        : base(ORDER_TYPE.ESCAPE, uniqueId)
    { }
}
