using UnityEngine;
using System.Collections;

/// <summary>
/// Trait base.
/// </summary>
public class TraitBase : AbilityBase
{
        public const int TRAIT_TYPE_BASE = 0;
        
        /** 連続攻撃スキル */
        public const int TRAIT_TYPE_COMBO = 1;
        
        /** レイドスキル */
        public const int TRAIT_TYPE_DOUBLE = 2;
        
        /** 分身特性 */
        public const int TRAIT_TYPE_SPLIT = 3;

	/** 金属化特性 */
	public const int TRAIT_TYPE_METALBODY = 4;

	/** 付加効果おまけ特性 */
	public const int TRAIT_TYPE_ATTACK_CONDITION = 5;

	/** ネガエリ */
	public const int TRAIT_TYPE_NEGAERI = 6;

	/** メタルボディのクラス(findTraitByClass 用) */
	public const int CLASS_METAL_BODY = TRAIT_TYPE_METALBODY;

	/** 行動完了で特性削除される */
	protected const int _EXECUTE_TYPE_ALIVE = 0;

	/** 死亡で特性削除される */
	protected const int _EXECUTE_TYPE_DEAD = 1;

	/** 戦闘終了で特性削除される */
	protected const int _EXECUTE_TYPE_ALL = 2;

	protected bool _bSuccess;
	protected int _classType;
	protected int _executeType;
    protected CalcDamageTrait _calcDmgObj;
    
    /// <summary>
    /// Initializes a new instance of the <see cref="TraitBase"/> class.
    /// </summary>
    /// <param name="skillId">Skill identifier.</param>
    /// <param name="mons">Mons.</param>
        public TraitBase( int skillId, BattleMonster mons ) : base( skillId, mons )
        {
                _classType = TRAIT_TYPE_BASE;
                _abilityType = 1;
	    	    _executeType = _EXECUTE_TYPE_ALIVE;
		        _bSuccess = true;
	    }

	/// <summary>
	/// パラメータ作成
	/// </summary>
	protected override void _createParam()
	{
		// _id must resolve to a trait param; the assert flags a missing entry, and later m_param
		// access would fail on null.
		_param = SkillManager.getInstance().getTraitParam( _id );
		DebugUtil.assert(_param != null,"特性パラメータ参照失敗 _id = "+ _id);

		// Subclasses override this to build their calculator; the base leaves it null.
		_createCalcDamageObj();
	}

    /// <summary>
    /// 特性計算オブジェクト作成
    /// </summary>
    protected virtual void _createCalcDamageObj()
    {
        // 計算クラスの設定がオーバーライドメソッドのため生成できない
        // 各先で必要
        _calcDmgObj = null;
    }

    /// <summary>
    /// Control this instance.
    /// </summary>
    public override void control()
    {
                base.control();
        }
    
    /// <summary>
    /// Release this instance.
    /// </summary>
    public override void release()
    {
        // Released before base.release so the calculator is freed while the trait is still intact.
        if(_calcDmgObj != null) _calcDmgObj.release();
        _calcDmgObj = null;

                base.release();
        }

	/// <summary>
	/// 実行するかどうかを判定
	/// </summary>
	protected bool _checkExecute()
	{
		bool bJudge = true;

		// Needs both the lifecycle state to match _executeType and the param to allow execution.
		return (_checkExecuteType() && m_param.isExecute() == bJudge);
	}

	/// <summary>
	/// execute this instance.
	/// </summary>
	/// <param name="bCreateHash"></param>
	public virtual Hashtable execute( bool bCreateHash = false )
    {
		// Callers that want a result table get an empty one; otherwise null, so they must
		// null-check.
		if (bCreateHash)
		{
			return new Hashtable();
		}

		return null;
    }

	/// <summary>
	/// パラメータを利用した実行
	/// </summary>
	/// <param name="info">Info.</param>
	public virtual void executeParam( Hashtable info )
	{
		// Hit timing is announced before start timing; each only shows when its timing value
		// matches.
		notifyHitTiming();
		notifyStartTiming();	// 任意発動特性にてスリープ＋威嚇行動に耐性付与特性が付いている
	}


	/// <summary>
	/// 特性が正常に発動したかどうか
	/// </summary>
	public bool m_bSuccess
	{
		get{ return _bSuccess; }
	}

	/** 特性クラスタイプ取得用 */
	public int m_classType
	{
		get { return _classType; }
	}

	public virtual TraitParam m_param
	{
		get { return _param as TraitParam; }
	}

        /// <summary>
        /// バトル開始時、ターン開始タイミングの前
        /// </summary>
        public virtual void battleStartOnFirst()
        {
        }

        /// <summary>
        /// 戦闘開始時
        /// </summary>
        public virtual void battleStart()
        {
        }

        /// <summary>
        /// 戦闘終了時
        /// </summary>
        public virtual void battleEnd()
        {
	}

	/// <summary>
	/// 行動開始時
	/// </summary>
	public virtual void actionStart()
	{
	}

        /// <summary>
        /// アクションの終了時
        /// </summary>
        public virtual void actionEnd()
        {
        }

        /// <summary>
        /// 命中判定時
        /// </summary>
        public virtual void doCheckHit( BattleMonster fromMons, SkillParam skill )
        {
        }

        /// <summary>
        /// 体力ダメージ発生時
        /// </summary>
        public virtual void doHitHpDamage( BattleMonster targetMons )
        {
        }

        /// <summary>
        /// 体力ダメージを受けた時
	/// ※ targetMons -> fromMons
        /// </summary>
        public virtual void haveHitHpDamage( BattleMonster fromMons, DamageInfo damageInfo, int overDamage )
        {
        }

        /// <summary>
        /// ダメージ処理終了した時
        /// </summary>
        public virtual void doDamageEnd( BattleMonster targetMons)
        {
        }

        /// <summary>
        /// ダメージ処理終了して、すべて受けた時
	/// ※ targetMons -> fromMons
        /// </summary>
        public virtual void haveDamageEnd( BattleMonster fromMons,DamageInfo damageInfo)
        {
        }

        /// <summary>
        /// 継続ダメージを受けた時
        /// </summary>
        public virtual void haveSlipDamageEnd( BattleMonster fromMons,DamageInfo damageInfo)
        {
        }

        /// <summary>
        /// 状態異常を受けた時
	/// ※ targetMons -> fromMons
        /// </summary>
        public virtual void addCondition( BattleMonster fromMons, ArrayList aConditionId)
        {
        }

        /// <summary>
        /// 抵抗属性の補正を受けたとき
        /// </summary>
        public virtual int calcTraitResist( AbilityParam param, int resist )
        {
                return resist;
        }

	/// 付与によく使うので作った
	public virtual int calcTraitResistTarget( AbilityParam param, int resist, bool bReflect )
	{
		return resist;
	}

    /// <summary>
    /// スキルセリフ表示
    /// </summary>
    /// <param name="param">Param.</param>
    public virtual void dispTraitResist( AbilityParam param )
    {
    }

        /// <summary>
        /// チャントセリフ表示
        /// </summary>
        public virtual void dispTraitPreChant( AbilityParam param )
        {
        }
    
    /// <summary>
    /// ダメージ補正の上昇値を返す
    /// </summary>
    /// <returns>The hierarchy damage magnifi.</returns>
    /// <param name="skillId">Skill identifier.</param>
    public virtual int calcHierarchyDamageMagnifi(DamageInfo dmg, AbilityParam param)
    {
	    return 0;
    }
    
    /// <summary>
    /// 常時当選系における倍率を返す
    /// </summary>
        /// <returns>The hierarchy damage magnifi.</returns>
    /// <param name="skill">Skill.</param>
    public virtual float calcAddLotTraitBonus(AbilityParam param)
    {
			return 1.0f;
    }

        /// <summary>
        /// ダメージ最終補正を取得
        /// </summary>
        /// <returns>The damage limit.</returns>
        /// <param name="skill">Skill.</param>
        public virtual DamageInfo calcDamageLimit(DamageInfo dmg, AbilityParam skill)
        {
		return dmg;
	}

        /// <summary>
        /// 技命令が着弾
        /// </summary>
        /// <param name="param">Param.</param>
        public virtual void doSkillHit(AbilityParam param)
        {
	}

        /// <summary>
        /// 攻撃が着弾したとき
        /// </summary>
        /// <returns>The attack hit.</returns>
        public virtual void doAttackHit()
        {
        }

        /// <summary>
        /// 特性使用タイミング 発動時表示
        /// </summary>
        public virtual void notifyStartTiming(BattleMonster enemy = null, bool bDispAll = false)
        {
		bool bStart = false;

		// Multi battles read m_multiTiming and others m_timing; 1 marks start timing and 2 hit
		// timing, so one trait shows at most one of the two.
		if (_mons.m_manager.m_battleParam.m_bMulti)
		{
			if (m_param.m_multiTiming == 1)
			{
				bStart = true;
            }
        }
		else
		{
			if (m_param.m_timing == 1)
			{
				bStart = true;
			}
		}

		if (bStart)
		{
			_notifyDisp(enemy, bDispAll);
		}
	}

        /// <summary>
        /// 攻撃が当たった時などの特性通知用。
        /// </summary>
        public virtual void notifyHitTiming(BattleMonster enemy = null, bool bDispAll = false)
        {
		bool bHit = false;

		if (_mons.m_manager.m_battleParam.m_bMulti)
		{
			if (m_param.m_multiTiming == 2)
			{
				bHit = true;
            }
        }
		else
		{
			if (m_param.m_timing == 2)
			{
				bHit = true;
			}
		}

		if (bHit)
		{
			_notifyDisp(enemy, bDispAll);
		}
    }

        /// <summary>
        /// 表示処理
        /// </summary>
        protected virtual void _notifyDisp(BattleMonster enemy, bool bDispAll)
        {
		_mons.dispTraitName(m_param.getEffDispName());

		// With bDispAll false only one effect plays: the target's if an enemy is given, else the
		// caster's.
		if (!bDispAll)
		{
			// 自分のみ
			if (enemy == null)
			{
				_mons.dispTraitEffect(m_param.m_effectMine);
			}
			else
			{
				enemy.dispTraitEffect(m_param.m_effectTarget);
			}
		}
		// 全体上昇だとエフェクトが二重で表示される
		else
		{
			// With bDispAll the caster's effect always plays, plus the target's when an enemy is
			// given.
			_mons.dispTraitEffect(m_param.m_effectMine);

			if (enemy != null)
			{
				enemy.dispTraitEffect(m_param.m_effectTarget);
			}
		}
	}
    
    /// <summary>
    /// 耐性から判断して状態異常付与率を変化させる
    /// </summary>
    /// <returns>The add condition bonus by resist identifier.</returns>
    /// <param name="resistId">耐性ID、実属性ではない</param>
    public virtual float calcAddConditionBonusByResistId(int resistId)
    {
	    return 0.0f;
    }

    /// <summary>
    /// 状態異常による技ガードを無視するかどうかを判定する
    /// </summary>
    /// <returns>The dec condtion guard by trait.</returns>
    /// <param name="aResistId">Resist identifier.</param>
    public virtual float calcDecConditionGuardByResistIds(ArrayList aResistId)
    {
	    return 0.0f;
    }
    
    /// <summary>
    /// MP消費量の補正を返す
    /// </summary>
    /// <returns>The need mp.</returns>
    /// <param name="param">Param.</param>
    public virtual int calcNeedMp(int needMp, SkillBase skill)
    {
	    return needMp;
    }
    
    /// <summary>
    /// 特性により消費MP変化
    /// </summary>
    /// <returns>The expend mp.</returns>
    /// <param name="param">Param.</param>
    public virtual int calcExpendMp(int expendMp, SkillBase skill)
    {
	    return expendMp;
    }
    
    /// <summary>
    /// 状態異常では無い場合はfalse
    /// </summary>
    /// <returns>The bad temper.</returns>
    public virtual bool checkBadTemper()
    {
	    return false;
    }


    /// <summary>
    /// 受けたダメージがギャンブラーか
    /// </summary>
    /// <param name="attackPosId">攻撃者の站位置ID</param>
    public virtual bool checkGambleBody( int attackMonsterId )
    {
        return false;
    }

    /// <summary>
    /// 受けたダメージ加工
    /// </summary>
    public virtual DamageInfo calcGambleBodyDamage( DamageInfo damageInfo )
    {
        return damageInfo;
    }

	/// <summary>
	/// 金属化ギャンブラー判定
	/// </summary>
	/// <param name="dmgInfo">Dmg info.</param>
	/// <param name="tagetMonster">Taget monster.</param>
	public virtual bool checkMetalKiller(DamageInfo dmgInfo, BattleMonster tagetMonster)
	{
		return false;
	}

	/// <summary>
	/// 受けたダメージ加工 金属化以降を追加した
	/// </summary>
	public virtual DamageInfo calcMetalBodyDamage(DamageInfo damageInfo, bool bMetalGiri, bool bKougekihicchu)
	{
		return damageInfo;
	}

	/// <summary>
	/// ダメージ幅計算
	/// </summary>
	/// <returns>The damage range.</returns>
	protected virtual int _calcDamageRange()
	{
		// Damage is drawn between m_damage and m_damageMax.
		return ZnRandom.globalInstance().getRange16(m_param.m_damage, m_param.m_damageMax);
    }
    
    /// <summary>
    /// 状態異常により回復値短縮
    /// </summary>
    /// <returns>The bad condition heal frame scale.</returns>
    /// <param name="scale">回復量</param>
    public virtual float calcBadConditionHealFrameScale(float scale)
    {
	    return scale;
    }

    /// <summary>
    /// ステータスアップ特性
    /// </summary>
	public virtual int calcStatusHp( int hp, ArrayList aAlivePartyProfMons )
	{
		return hp;
	}

	public virtual int calcStatusMp( int mp, ArrayList aAlivePartyProfMons )
	{
		return mp;
	}

	public virtual int calcStatusAtk( int atk, ArrayList aAlivePartyProfMons )
    {
        return atk;
    }

	public virtual int calcStatusDef( int def, ArrayList aAlivePartyProfMons )
	{
		return def;
	}

	public virtual int calcStatusAgl( int agl, ArrayList aAlivePartyProfMons )
    {
        return agl;
    }

	public virtual int calcStatusInt( int inte, ArrayList aAlivePartyProfMons )
    {
        return inte;
    }

	public virtual float calcStatusCrt( float crt, ArrayList aAlivePartyProfMons )
	{
		return crt;
	}

	public virtual float calcStatusDdg( float ddg, ArrayList aAlivePartyProfMons )
	{
		return ddg;
	}


	/// <summary>
	/// ゲーム終了
	/// </summary>
	public virtual void gameEnd()
	{
	}



	/// <summary>
	/// 実行タイプを判定
	/// </summary>
	protected bool _checkExecuteType()
	{
		switch(_executeType)
		{
		// Alive-type traits act only while the owner lives, dead-type only after death; any other
		// type always acts.
		case _EXECUTE_TYPE_ALIVE: return _mons.m_bAlive;
		case _EXECUTE_TYPE_DEAD: return (! _mons.m_bAlive);
		default: return true;
		}
	}

	/// <summary>
	/// 補正後倍率計算
	/// </summary>
	/// <returns>The ratio number.</returns>
	/// <param name="baseNum">Base number.</param>
	protected virtual int _calcRatioNumber(int baseNum)
	{
		// Ratios are percentages of baseNum; e.g. m_damageNumber 1.5, max 2 and baseNum 100 give a
		// draw in 150 to 200, then /100 and rounded up gives 2.
		int min = AScomp.toInt(_param.m_damageNumber * baseNum);
		int max = AScomp.toInt(_param.m_damageMaxNumber * baseNum);
		
		int damageRatio = AScomp.toInt(Mathf.Ceil(ZnRandom.globalInstance().getRange16(min, max) / 100f));

		return damageRatio;
	}
}
