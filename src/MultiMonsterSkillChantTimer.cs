/*
 * Controls a skill with a chant delay in multiplayer. The host counts _useDelay down from the
 * skill's m_enchantSec through subUseDelay, since decDelay is empty, and treats the skill as ready
 * at zero; a client waits until startChant delivers the host's order with its start result. The
 * skill core is chosen by _bHostUse: the host core runs the base checks and sends MP and skill-use
 * commands, while the slave core spends no MP and replays the host's start result. cancelBattleEnd
 * marks a slave core so the chant phases jump to phase 7.
 */
using System.Collections;
using pumpkin.display;

public class MultiMonsterSkillChantTimer : MonsterSkill
{
    private bool _bHostUse;

    //待機時間
    protected float _useDelay;

    //設定が終わったか
    protected bool _bConfiguredOrder;

    //同期を取って始まったか
    protected bool	_bStartChant;
    protected int	_startResult;

    //初期化
    public MultiMonsterSkillChantTimer(MultiBattleMonster mons, SkillBase skill, int targetId, bool bHostUse) : base(mons, skill, targetId)
    {
        // Starts unsynchronized; the flag is only stored here for other code to read and set.
        m_bSyncronized = false;
        _bHostUse = bHostUse;
    }

    //待機時間を取得
    public float m_useDelay
    {
        get { return _useDelay; }
    }

    //設定が終わったかセットする
    public bool m_bConfiguredOrder
    {
        set { _bConfiguredOrder = value; }
    }

    //追尾の為にターゲットポジションを返す
    public AsPoint getTaretPos()
    {
        return _targetPos;
    }

    //同期をとったか
    public bool m_bSyncronized { get; set; }

    //
    // ターゲットの変更
    //
    public void changeTarget(int targetId)
    {
        _targetId = targetId;
        updateEffectBound();
    }

    //
    // ホストからコマンドが来て開くモンスターでのスキル発動命令
    //
    public void startChant(MultiOrderSkillUse skillUse)
    {
        // Orders for a different skill id are ignored, leaving the chant unstarted.
        if (skillUse.m_skillId == _skill.m_skillParam.m_id)
        {
            _startResult = skillUse.m_startResult;
            _bStartChant = true;
            // Zeroing the delay also makes isWaitChant false and the timer display read 0.
            _useDelay = 0;
        }
    }

    //初期化
    protected override void _init()
    {
        base._init();

        // Both values are cleared after the base init has run.
        _useDelay = 0;
        _bConfiguredOrder = false;
    }

    //制御
    public override void control()
    {
        base.control();
        // Refreshes the chant message with the remaining delay on each control step; _effMsg is
        // the EffectMultiChantMessage created in _initEffectMonsMessage.
        if (_effMsg != null)
        {
            (_effMsg as EffectMultiChantMessage).updateChantTimeCount(_useDelay);
        }
    }

    //ディレイ時間を削る
    public override void decDelay()
    {
    }

    //ディレイ時間セット
    protected override void _setDelay()
    {
        _useDelay = _skill.m_skillParam.m_enchantSec;
    }

    //発動までの時間管理に関わる部分のみ、チェックと演出をサーバにやらせて、同期して始める
    protected override bool _isUseOk()
    {
        if (MultiNetworkManager.getInstance().m_bHost)
        {
            // Since subUseDelay clamps at 0, the host sees exactly 0 once the delay has run out.
            return _useDelay <= 0;
        }
        else
        {
            return _bStartChant;
        }
    }

    //減じる
    public void subUseDelay(float val)
    {
        // Example: 0.5 left minus 0.8 gives -0.3, which is clamped to 0.
        _useDelay -= val;

        if (_useDelay < 0)
        {
            _useDelay = 0;
        }
    }

    //スキルの終了
    protected override void _setSkillEnd()
    {
        base._setSkillEnd();

        //戦闘側のAIスクリプト遅延停止終わらせる
        _mons.m_manager.m_bStopAiDelay = false;
    }

    //詠唱時間中か
    public bool isWaitChant()
    {
        // True only when isPreChant holds and some delay remains.
        if (isPreChant() && _useDelay > 0)
        {
            return true;
        }
        return false;
    }

    //詠唱メッセージエフェクト表示生成
    protected override void _initEffectMonsMessage()
    {
        //ディバインモンスターへの対応
        bool bDivEnemy = (_skill is SkillHarmless2) == false && _mons.m_bDivEnemy;

        Sprite root = _mons.m_manager.m_battleParam.getPrioritySpr(106);
        _effMsg = new EffectMultiChantMessage(_mons as MultiBattleMonster, root, _skill.m_name, -80, -1, bDivEnemy);
        _mons.m_effectManager.addEffect(_effMsg);
    }

    //ディレイ時間をカットする（非発動にしたときに終了しなくてすむよう）
    public void noDelay()
    {
        // Only shortens a running wait; outside it, the delay is left as is.
        if (isWaitChant())
        {
            _useDelay = 0;
        }
    }

    //単体対象のスキルで、ターゲットの条件が変わったか確認（変わったら変更させる）
    public bool isSingleTargetChange()
    {
        if (m_skill.m_bNeedSingleTarget == false)
        {
            return false;
        }
        bool bRetarget = false;
        BattleMonster tagMons = _mons.m_manager.getMonster(_targetId);
        if (tagMons == null)
        {
            bRetarget = true;
        }
        else
        {
            // When isBoundRivivable holds, the target only needs m_bRevivable; otherwise it must
            // be m_bAlive. A missing target always triggers retargeting.
            if (m_skill.isBoundRivivable())
            {
                bRetarget = !tagMons.m_bRevivable;
            }
            else
            {
                bRetarget = !tagMons.m_bAlive;
            }
        }
        if (bRetarget)
        {
            // Unlike changeTarget, this sets the id directly without calling updateEffectBound.
            _targetId = (_mons as MultiBattleMonster).getSkillReTarget(m_skill);
            return true;
        }
        return false;
    }
    
    //クリティカルのチェック
    protected override bool _checkCritical()
    {
        return _skill.getCritical();
    }

    //バトル終了要求を送るようにキャンセルする
    public void cancelBattleEnd()
    {
        // Only a slave core carries the flag, so on the host this call does nothing.
        if ((_core != null) && (_core is SlaveMultiMonsterSkillCore))
        {
            (_core as SlaveMultiMonsterSkillCore).m_bCancelBattleEnd = true;
        }
    }

    //バトル終了要求を送るようになってるか確認する
    bool _isCancelBattleEnd()
    {
        if ((_core == null) || (!(_core is SlaveMultiMonsterSkillCore)) ||
            ((_core as SlaveMultiMonsterSkillCore).m_bCancelBattleEnd == false))
        {
            return false;
        }
        return true;
    }

    //
    // 詠唱開始を受けた
    //
    protected override void _setChant()
    {
        // With the flag set, the bound effect is released and the skill jumps to phase 7 instead
        // of starting the chant.
        if (_isCancelBattleEnd())
        {
            _releaseEffectBound();
            _setPhase(7);
            return;
        }
        base._setChant();
    }

    //
    // 詠唱中の制御
    //
    protected override void _controlChant()
    {
        if (_isCancelBattleEnd())
        {
            // The chant effect is released and cleared before jumping to phase 7, so no effect is
            // left behind.
            if (_effectChant != null)
            {
                _mons.m_effectManager.releaseEffect(_effectChant);
            }
            _effectChant = null;
            _setPhase(7);
            return;
        }
        base._controlChant();
    }

    protected override EmissionSkillBullet _createEmissionSkillBullet(BattleMonster mons, int tension, SkillBase skill, int targetId, ArrayList aTarget)
    {
        return new MultiEmissionSkillBullet(mons, tension, skill, targetId, aTarget);
    }

    protected override EmissionSkillAction _createMultiEmissionSkillAction(BattleMonster mons, int tension, SkillBase skill, int targetId, AsPoint targetPos, ArrayList aTarget)
    {
        return new MultiEmissionSkillAction(mons, tension, skill, targetId, targetPos, aTarget);
    }

    // MonsterSkillCoreの生成は派生先で切り替える
    protected override MonsterSkillCore _createMonsterSkillCore(BattleMonster mons, SkillBase skill, int targetId, AsPoint targetPos, MonsterSkillCore.setTargetFunc changeTargetFunc)
    {
        // Builds the core from this object's own fields, not from the parameters.
        if (_bHostUse)
        {
            return new HostMultiMonsterSkillCore(_mons, _skill, _targetId, _targetPos, _setTarget);
        }
        else
        {
            // _startResult is the value from the last matching startChant, or 0 if none has
            // arrived when the core is created.
            return new SlaveMultiMonsterSkillCore(_mons, _skill, _targetId, _targetPos, _setTarget, _startResult);
        }
    }

    private class HostMultiMonsterSkillCore : MonsterSkillCore
    {
        //初期化
        public HostMultiMonsterSkillCore(BattleMonster mons, SkillBase skill, int targetId, AsPoint targetPos,
            setTargetFunc changeTargetFunc) :
            base(mons, skill, targetId, targetPos, changeTargetFunc)
        {
        }

        //MP消費処理(実装)
        protected override void _useMp()
        {
            // After the base spends MP, the monster's current MP is sent, keyed by its profile's
            // unique id.
            base._useMp();

            // モンスターの現在値の送信
            MultiNetworkManager.getInstance().sendCommand(new MultiComUseMp(_mons.m_profMons.m_uniqId, _mons.m_mp));
        }

        //スキル開始チェック
        protected override int _checkStart()
        {
            // The base check decides the start result on the host; that result and the action
            // number are then sent in a MultiComRequestSkillUse.
            int start = base._checkStart();

            MultiBattleMonster mons = _mons as MultiBattleMonster;
            mons.setActionNum(mons.m_actionNum);

            // スキル使用要求
            MultiNetworkManager.getInstance().sendCommand(new MultiComRequestSkillUse(_mons.m_uniqId, _skill.m_skillParam.m_id, start, mons.m_actionNum));

            return start;
        }
    }

    private class SlaveMultiMonsterSkillCore : MonsterSkillCore
    {
        protected int _startResult;

        //初期化
        public SlaveMultiMonsterSkillCore(BattleMonster mons, SkillBase skill, int targetId, AsPoint targetPos,
            setTargetFunc changeTargetFunc, int startResult) :
            base(mons, skill, targetId, targetPos, changeTargetFunc)
        {
            _startResult = startResult;
        }

        //MP消費処理(実装)
        protected override void _useMp()
        {
        }

        //スキル開始チェック
        protected override int _checkStart()
        {
            // Returns the host's result instead of checking locally, so host and client start the
            // same way.
            return _startResult;
        }

        //詠唱直前スキル状態をチェック
        protected override bool _checkPreChantSkillStatus(int start)
        {
            bool ans = true;
            if (m_bCancelBattleEnd)
            {
                // When the battle-end cancel flag is set, start values 1, 3 and 4 pass without the
                // base check.
                if ((start == 1) || (start == 3) || (start == 4))
                {
                    return ans;
                }
            }
            return base._checkPreChantSkillStatus(start);
        }

        public bool m_bCancelBattleEnd { get; set; }
    }
}
