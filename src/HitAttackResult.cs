/*
 * Holds the outcome of hit adjustment for one hit frame: normal, reflected, or added reflect. Its
 * result, frame and target ID go to and from a Hashtable for network transfer; the condition list
 * is not part of that data.
 */
using System.Collections;

/**
 * 命中調整結果
 */
public class HitAttackResult {
	public const int		HIT_ATTACK_RESULT_NORMAL		= 0;	//通常
	public const int		HIT_ATTACK_RESULT_REFLECT		= 1;	//反射
	public const int		HIT_ATTACK_RESULT_REFLECTADD	= 2;	//追加反射（追加物理、連鎖切り裂き）

	public int				m_result;			//HIT_ATTACK_RESULT_〜
	public int				m_frame;			//命中ID
	public ArrayList		m_aCondition;		//条変化リスト（順番対応ID）
	public int				m_targetId;			//反射時のターゲットモンスターID

	/**
	 * コンストラクタ
	 */
	public HitAttackResult( int ret = HIT_ATTACK_RESULT_NORMAL, int frame = 0 )
	{
		m_result		= ret;
		m_frame			= frame;
		m_aCondition	= new ArrayList();

		// -1 marks that no reflect target has been set.
		m_targetId		= -1;
	}

	/**
	 * ネットデータ設定
	 */
	public void setNetData( Hashtable param )
	{
		// Reads back the three keys written by getNetData.
		m_result		= AScomp.toInt( param[ "result" ] );	//INT1
		m_frame			= AScomp.toInt( param[ "frame" ] );	//INT1
		m_targetId		= AScomp.toInt( param[ "targetId" ] );	//INT1
	}

	/**
	 * ネットデータ作成
	 */
	public Hashtable getNetData()
	{
		Hashtable ht = new Hashtable();
		ht[ "result" ]			= m_result;
		ht[ "frame" ]			= m_frame;
		ht[ "targetId" ]		= m_targetId;

		return ht;
	}
}
