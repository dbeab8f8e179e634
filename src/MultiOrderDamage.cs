/// <summary>
/// SLIP_DAMAGE order holding a DamageInfo that only the constructor sets.
/// </summary>
public class MultiOrderDamage : MultiOrderBase
{
    public MultiOrderDamage(int uniqueId,DamageInfo damageInfo)
        : base(ORDER_TYPE.SLIP_DAMAGE, uniqueId)
    {
        m_damageInfo = damageInfo;
    }

    public DamageInfo m_damageInfo { get; private set; }
}
