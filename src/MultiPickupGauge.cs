/// <summary>
/// Pickup gauge that does nothing: updates are empty and the power ratio is always 1.
/// </summary>
public class MultiPickupGauge
{
	public MultiPickupGauge (MultiCreatureManager creatureManager) {}

	public virtual void release() {}
	public virtual void updatePickupProcess(float progressSec) {}
	public virtual float m_pickupPowRatio { get { return 1f; } }
}
