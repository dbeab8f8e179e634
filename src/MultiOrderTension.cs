/// <summary>
/// TENSION order holding the amount to add, passed unchanged from the constructor to the getter.
/// </summary>
public class MultiOrderTension : MultiOrderBase
{
    private int _addTension;

    public MultiOrderTension(int uniqueId, int addTension)
        : base(ORDER_TYPE.TENSION, uniqueId)
    {
        _addTension = addTension;
    }

    public int m_addTension
    {
        get { return _addTension; }
    }
}
