/// <summary>
/// バトル中のモンスターステータス (マルチ版)
/// </summary>
public class MultiMonsterStatus : MonsterStatus {
	// データ検証用
	private int _hpOld;
	private int _mpOld;
	public int m_verifyHp { get { return _hpOld; } }
	public int m_verifyMp { get { return _mpOld; } }

	//============================================================
	//  メソッド
	//============================================================
	public MultiMonsterStatus(BattleMonster mons) : base(mons)
	{
		// Takes the first snapshot of hp and mp, so isVerify starts false.
		resetVerify();
	}

	public bool isVerify() {
		// True when hp or mp has changed since the last resetVerify.
		return _hpOld != m_hp || _mpOld != m_mp;
	}

	public void verify(MultiOrderVerify order) {
		DebugUtil.printf("orderVerify no." + order.m_actionNum + ": hp %d <- %d, mp %d <- %d",
			m_hp, order.m_hp, m_mp, order.m_mp);
		// The snapshot is left as is, so isVerify stays true after this until resetVerify runs.
		m_hp = order.m_hp;
		m_mp = order.m_mp;
	}

	public void resetVerify() {
		DebugUtil.printf("resetVerify hp %d = %d, mp %d = %d", m_hp, _hpOld, m_mp, _mpOld);
		_hpOld = m_hp;
		_mpOld = m_mp;
	}
}
