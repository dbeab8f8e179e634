/*
 * ATTACK_DAMAGE order saying whether an attack on a target hit or missed, with a parameter table
 * and the action order and creation time kept by the base.
 */
using System.Collections;

/// <summary>
/// 集中攻撃発動ダメージ受けたか情報
/// </summary>
public class MultiOrderAttackDamage : MultiOrderActionControlBase
{
    /// <summary>
    /// 攻撃結果
    /// </summary>
    public enum RESULT
    {
        /// <summary>
        /// The only two outcomes an order can carry.
        /// </summary>
        DAMAGE,
        MISS,
    }

    /// <summary>
    /// ターゲットId
    /// </summary>
    private int _targetId;
    /// <summary>
    /// 攻撃結果
    /// </summary>
    private RESULT _result;
    /// <summary>
    /// dictioary
    /// </summary>
    private Hashtable _param;


    /// <summary>
    /// 生成
    /// </summary>
    public MultiOrderAttackDamage(int uniqueId, int targetId, RESULT result, Hashtable param, int actionNum, int generateMiliSec)
        : base(ORDER_TYPE.ATTACK_DAMAGE, uniqueId, actionNum, generateMiliSec)
    {
        _uniqueId = uniqueId;
        _targetId = targetId;
        _result = result;
        // Stored by reference, not cloned, so later changes to the caller's table show through
        // m_param.
        _param = param;
    }

    public int m_targetId
    {
        get { return _targetId; }
    }

    public RESULT m_result
    {
        get { return _result; }
    }

    public Hashtable m_param
    {
        get { return _param; }
    }
}
