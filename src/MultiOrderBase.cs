/// <summary>
/// 送るデータの葉クラス
/// </summary>
public class MultiOrderBase 
{
    /// <summary>
    /// Values are fixed explicitly from 0 to 21; each subclass passes one to the base constructor.
    /// </summary>
    public enum ORDER_TYPE
    {
        ATTACK = 0,
        SKILL_START = 1,
        SKILL_USE = 2,
        SKILL_CANCEL = 3,
        SKILL_DECIDE = 4,
        ESCAPE = 5,
        DO_NOTHING = 6,
        PICKUP = 7,
        SLIP_DAMAGE = 8,
        ATTACK_DAMAGE = 9,
        REFLECT_EFFECT = 10,
        EFFECT_HIT = 11,
        EFFECT_ABSORB_MISS = 12,
        EFFECT_REVIVE_MISS = 13,
        TRAIT = 14,
        TRAIT_EX = 15,
        DEAD = 16,
        REVIVE = 17,
        VERIFY = 18,
        TENSION = 19,
        FIXED_MP = 20,
        CONDITION = 21,
	}

    /// <summary>
    /// コントロールのタイプ
    /// </summary>
    protected ORDER_TYPE _type;

    /// <summary>
    /// 固有id
    /// </summary>
    protected int _uniqueId;

    /// <summary>
    /// このオーダーが作られたときの自分のフレームカウント
    /// </summary>
    protected uint _frameCounter;

    public MultiOrderBase(ORDER_TYPE type,int uniqueId)
    {
        _type = type;
        _uniqueId = uniqueId;
        // Stays 0 until setFrameCounter is called.
        _frameCounter = 0;
    }

    /// <summary>
    /// データ体のタイプ
    /// </summary>
    public ORDER_TYPE m_type
    {
        get { return _type; } 
    }

    /// <summary>
    /// 固有id
    /// </summary>
    public int m_uniqueId 
    {
        get { return _uniqueId; }
    }

    /// <summary>
    /// 指示が来た際の処理
    /// </summary>
    public virtual void funcOrder(CreatureManager creatureManager){}

    /// <summary>
    /// このオーダーが作られたときの自分のフレームカウント
    /// </summary>
    public uint m_frameCounter
    {
        get { return _frameCounter; }
    }

    /// <summary>
    /// フレームカウントセット
    /// </summary>
    public void setFrameCounter(uint val)
    {
        // The only way to change the counter after construction; type and unique id never change.
        _frameCounter = val;
    }
}
