/*
 * Groups the DamageInfo entries received by one monster. The constructor's entry fixes m_monsId
 * through its defending monster id, and addDamage appends later entries and returns each entry's
 * value. createNetData sends that id together with each entry's hash data, in insertion order.
 */
using System.Collections;

public class BattleDamageInfo
{
	public BattleDamageInfo(DamageInfo damageInfo)
	{
		this._aDamageInfo = new ArrayList(new DamageInfo[]
		{
			damageInfo
		});
	}

	public int addDamage(DamageInfo damageInfo)
	{
		this._aDamageInfo.Add(damageInfo);
		return this.getDamagePoint(damageInfo);
	}

	public int getDamagePoint(DamageInfo damageInfo)
	{
		int value = damageInfo.m_value;
		return value;
	}

	public object createNetData()
	{
		ArrayList arrayList = new ArrayList();
		foreach (DamageInfo damageInfo in this.m_aDamageDetail)
		{
			arrayList.Add(damageInfo.getDamageInfoHashData());
		}
		return new Hashtable
		{
			{
				"monsId",
				this.m_monsId
			},
			{
				"aDamageDetail",
				arrayList
			}
		};
	}

	public int m_monsId
	{
		get
		{
			return (this._aDamageInfo[0] as DamageInfo).m_defenceMonsterId;
		}
	}

	public ArrayList m_aDamageDetail
	{
		get
		{
			return this._aDamageInfo;
		}
	}

	private ArrayList _aDamageInfo;
}
