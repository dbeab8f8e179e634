/// <summary>
/// 戦闘演出の早さを調整したりできるようにする
/// </summary>
public class BattleSpeedParam
{
    protected float _attackDelayScale;								// 攻撃から攻撃終了までの時間補正値
    protected float _approachScale;									// モンスターが相手に近づく時の速度補正値
    protected float _chantWaitScale;								// チャント表示終了から実行するまでの待機時間補正値
    protected int _chantSpeed;                                      // チャントのゲージが進むスピード

    public BattleSpeedParam()
    {
        this._attackDelayScale = 1.0f;
        this._approachScale = 1.0f;
        this._chantWaitScale = 1.0f;
        this._chantSpeed = 0;
    }

    public void release(){}

    /// <summary>
    /// 戦闘速度を設定する。speedの値に合わせて、各種時間・速度係数を更新する
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void setSpeed(int speed)
    {
        this._chantSpeed = speed;

        if (speed == 1)
        {
            // 2倍速
            this._attackDelayScale = 0.27f;
            this._approachScale = 2.0f;
            this._chantWaitScale = 0.8f;
        }
        else
        {
            // 等倍
            this._attackDelayScale = 1.0f;
            this._approachScale = 1.0f;
            this._chantWaitScale = 1.0f;
        }
    }

    /// <summary>
    /// 攻撃補正値を返す
    /// </summary>
    /// <returns>The attack delay scale.</returns>
    public float getAttackDelayScale(bool bPvp)
    {
        // PvP battles ignore the user's setting and always use the fast values, which match speed
        // 1.
        if (bPvp)
        {
            return 0.27f;
        }
        else
        {
            return this._attackDelayScale;
        }
    }

    /// <summary>
    /// 近づき速度補正値を返す
    /// </summary>
    /// <returns>The approach scale.</returns>
    public float getApproachScale(bool bPvp)
    {
        if (bPvp)
        {
            return 2.0f;
        }
        else
        {
            return this._approachScale;
        }
    }

    /// <summary>
    /// チャントウェイト補正値を返す
    /// </summary>
    /// <returns>The chant wait scale.</returns>
    public float getChantWaitScale(bool bPvp)
    {
        if (bPvp)
        {
            return 0.8f;
        }
        else
        {
            return this._chantWaitScale;
        }
    }

    /// <summary>
    /// チャントの速度を返す
    /// </summary>
    public int getChantSpeed(bool bPvp)
    {
        if (bPvp)
        {
            return 1;
        }
        else
        {
            return this._chantSpeed;
        }
    }

}

/// <summary>
/// 戦闘などの情報物
/// </summary>
public class ProfileBattle
{
	// ProfileSystem.m_resumeType：中断からの再開の種類(0 は再開なし)
	public static class RESUME_TYPE {
		public const int NONE = 0;
	}

	protected bool _bPvp;						// 広域戦闘かどうか
	protected int _speed;						// 戦闘アニメーションの早さ設定
    protected BattleSpeedParam _speedParam;		// 戦闘速度パラメータ
	protected bool _bMpFull;					// バトル後に収集した魔力で回復するか
	protected bool _bBattleLog;					// バトルログの表示を行うかどうか
	protected int _paradeAccelerateScale;		// 行列の加速設定
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ProfileBattle()
	{
		this._bPvp = false;
		this._speed = 0;
		this._bMpFull = false;
		this._bBattleLog = false;
		this._speedParam = new BattleSpeedParam();
		this._paradeAccelerateScale = 1;
        this.m_bNextParadeAccelerateForceOff = false;
	}
	
	/// <summary>
	/// 戦闘アニメーションの速度を設定
	/// </summary>
	/// <param name='speed'>
	/// Speed.
	/// </param>
	public void setSpeed(int speed) {
		this._speed = speed;
		this._speedParam.setSpeed(speed);
	}
	
	/// <summary>
	/// 戦闘終了後のＭＰ回復設定を切り替える
	/// </summary>
	/// <param name='bHeal'>
	/// バトル終了時にＭＰを全回復するならtrue.
	/// </param>
	public void setMpFull(bool bHeal) {
		this._bMpFull = bHeal;
	}
	
	public void setBattleLog(bool bDisp) {
		this._bBattleLog = bDisp;
	}
	
	/// <summary>
	/// 行列移動加速を切り替える
	/// </summary>
	/// <param name="accel">加速倍率</param>
	public void setParadeAccelerate(int accel) {
		this._paradeAccelerateScale = accel;
	}

	/// <summary>
	/// 広域戦闘か、のセットゲット
	/// </summary>
	public bool m_bPvp {
		get {
			return this._bPvp;
		}
		set {
			this._bPvp = value;
		}
	}
	
	/// <summary>
	/// 戦闘の早さ設定
	/// </summary>
	public int m_speed {
		get {
			return this._speed;
		}
	}

	/// <summary>
	/// 戦闘のダメージ演出の早さ
	/// </summary>
	public float m_attackDelayScale {
		get {
			return this._speedParam.getAttackDelayScale(m_bPvp);
		}
	}

	/// <summary>
	/// 戦闘の突っ込み演出の早さ
	/// </summary>
	public float m_approachScale {
		get {
			return this._speedParam.getApproachScale(m_bPvp);
		}
	}

	/// <summary>
	/// 戦闘のチャント演出の早さ
	/// </summary>
	public float m_chantWaitScale {
		get {
			return this._speedParam.getChantWaitScale(m_bPvp);
		}
	}
	
	/// <summary>
	/// チャントの実行速度をとる
	/// </summary>
	public int m_chantSpeed {
		get {
			return this._speedParam.getChantSpeed(m_bPvp);
		}
	}
	
	/// <summary>
	/// 戦闘の終了時のＭＰ自動最大回復かを状態を取得
	/// </summary>
	public bool m_bMpFull {
		get {
			return this._bMpFull;
		}
	}
	
	public bool m_bBattleLog {
		get { return this._bBattleLog; }
	}
	
	/// <summary>
	/// 行列加速設定値を取得
	/// </summary>
	public int m_paradeAccelerateScale {
		get { return this._paradeAccelerateScale; }
	}
    
    /// <summary>
	/// 次の行列のみ加速を無効化する
	/// </summary>
    public bool m_bNextParadeAccelerateForceOff { get; set; }
}
