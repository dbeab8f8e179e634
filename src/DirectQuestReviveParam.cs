/// <summary>
/// Carries the inputs for DirectQuestRevive, which reads m_mons, m_healVal, m_roots and m_traitId.
/// The heal amount defaults to 1 and the other values to -1; an m_roots of -1 matches neither
/// revive type, so no trait is notified.
/// </summary>
public class DirectQuestReviveParam {

	public const int REVIVE_TYPE_CONDITION	= 0;	//条件
	public const int REVIVE_TYPE_TRAIT		= 1;	//特性

	public BattleMonster	m_mons;			//対象になるモンスター
	public int				m_healVal;		//回復量
	public int				m_roots;		//条件効果で出されたか特性効果で出されたか
	public int				m_conditionId;	//条件効果での復活のときの状態変化の種類(フロントエンドから登録)
	public int				m_traitId;		//特性効果での復活のときの特性のID(フロントエンドから登録)

	public DirectQuestReviveParam(BattleMonster mons, int healVal = 1, int roots = -1, int conditionId = -1, int traitId = -1) {
		m_mons		= mons;
		m_healVal	= healVal;

		m_roots			= roots;
		m_conditionId	= conditionId;
		m_traitId		= traitId;
	}

}
