using System.Collections;

/// <summary>
/// Stands in for the missing quest ("equest") of the map: its id, its fixed data, its state and
/// the phase it is in, as the server reports them (EquestManager.updateAcceptEquest).
/// </summary>
public class Equest
{
	public enum STATE
	{
		eSTATE_BEFORE_START = 0,	//!< 受注前
		eSTATE_UNDER_PROGRESS,		//!< 進行中
		eSTATE_FINISHED,			//!< 完了
		eSTATE_EXPIRED,				//!< 期限切れ
	}

	public enum QUEST_TYPE
	{
		eFriendly = 0,				//!< 依頼
		ePaid,						//!< 有料
	}

	//! フェイズのメッセージの種類(0以上はフェイズの進行度)
	public enum MESGTYPE
	{
		/// <summary>
		/// Negative values are message kinds. Values of 0 and up are the phase progress.
		/// </summary>
		eMESGTYPE_BEFORE_START = -1,
		eMESGTYPE_AFTER_CLEAR = -2,
		eMESGTYPE_EXPIRED = -3,
	}

	public enum ACCEPT_TERM
	{
		eNONE = 0,
	}

	public Equest(Hashtable o)
	{
		m_id = AScomp.toInt(o["id"]);
		// A missing "data" table becomes an empty one, so m_data is never null.
		m_data = new EquestData(o["data"] as Hashtable ?? new Hashtable());
		// -1 means no date until the server's table supplies one.
		m_startDate = -1;
		m_endDate = -1;
		// Must run after m_data is set, because setProfile reads the phases from it.
		setProfile(o);
	}

	public int m_id { get; private set; }
	public EquestData m_data { get; private set; }
	public int m_state { get; set; }
	public EquestPhaseData m_currentPhaseData { get; private set; }
	public EquestPhaseData m_previousPhaseData { get; private set; }
	public int m_phaseProgress { get; private set; }		//!< 進行中のフェイズ番号
	public int m_phaseProgressNow { get; set; }				//!< フェイズの達成数
	public bool m_clearFlag { get; set; }					//!< 今回クリアした
	public bool m_clearBattleFlag { get; set; }				//!< 戦闘の条件を満たした
	public long m_startDate { get; private set; }
	public long m_endDate { get; private set; }

	//! サーバーの状態で更新する(無い項目はそのまま)
	public void setProfile(Hashtable o)
	{
		if (o.ContainsKey("state")) m_state = AScomp.toInt(o["state"]);
		if (o.ContainsKey("phase")) m_phaseProgress = AScomp.toInt(o["phase"]);
		if (o.ContainsKey("progress")) m_phaseProgressNow = AScomp.toInt(o["progress"]);
		if (o.ContainsKey("clearBattle")) m_clearBattleFlag = AScomp.toInt(o["clearBattle"]) != 0;
		// Both dates go through toInt, so they hold int range even though they are stored as long.
		if (o.ContainsKey("startDate")) m_startDate = AScomp.toInt(o["startDate"]);
		if (o.ContainsKey("endDate")) m_endDate = AScomp.toInt(o["endDate"]);
		m_currentPhaseData = m_data.getPhase(m_phaseProgress);
		// When there is no previous phase, as on the first phase, the previous phase equals the
		// current one.
		m_previousPhaseData = m_data.getPhase(m_phaseProgress - 1) ?? m_currentPhaseData;
	}
}
