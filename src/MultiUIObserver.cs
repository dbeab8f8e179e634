/*
 * Turns combat state into UI events by polling each frame and reporting only what changed since
 * the previous poll. Each player monster gets a BattleMonsterObserver that keeps the last-seen HP,
 * MP, conditions and disconnect state, and, for the local player's own monster only, the action
 * gauge, command availability and skill lists. nextEvents compares the current state against these
 * snapshots and returns events for the differences. control first forwards every observer's events
 * to the UI, then checks the battle-wide speed-clear timer and the target-select flag.
 * m_bCanAction and m_bTargetSelect are set from outside and only take effect on the next control
 * call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// 共闘　ＵＩオブザーバー
public class MultiUIObserver{

    // 表示対象情報
    public class MultiUIObserverInfo{
        /// <summary>
        /// Bundles the creature manager and the pickup gauge; release only drops these references.
        /// </summary>
        public MultiUIObserverInfo( MultiCreatureManager cm, MultiPickupGauge gauge ){
            m_manager = cm;
            m_gauge = gauge;
        }
        public void release(){
            m_manager = null;
            m_gauge = null;
        }
        public MultiCreatureManager m_manager{get;private set;}
        public MultiPickupGauge m_gauge{get;private set;}
    }
    IMultiUI _ui;
    MultiUIObserverInfo _info;
    /// <summary>
    /// Last second count sent; starting at 0 means no timer event fires until the elapsed time
    /// first becomes nonzero.
    /// </summary>
    int _lastElapsedSec = 0;
    bool _bLastTargetSelect = false;

    class BattleMonsterObserver{
        public BattleMonsterObserver( BattleMonster monster, bool myself ){
            _monster = monster as MultiBattleMonster;
            _myself = myself;
        }

        /// <summary>
        /// Returns the one reused list, cleared on entry, so callers must consume it before the
        /// next call. The snapshots start at 0, so the first call reports HP and MP unless both the
        /// current and max values are 0.
        /// </summary>
        public List<MultiUIEvent.IMultiUIEvent> nextEvents(){
            events.Clear();

            // ＨＰ　更新
            if( ( _lastHp != _monster.m_hp ) || ( _lastMaxHp != _monster.m_hpMax ) ){
                events.Add( new MultiUIEvent.UpdateHpEvent( _monster.m_uniqId, _monster.m_hp, _monster.m_hpMax ) );
            }
            // ＭＰ　更新
            if( ( _lastMp != _monster.m_mp ) || ( _lastMaxMp != _monster.m_mpMax ) ){
                events.Add( new MultiUIEvent.UpdateMpEvent( _monster.m_uniqId, _monster.m_mp, _monster.m_mpMax ) );
            }
            // 状態異常
            bool bChanged = false;
            List<ConditionInfo> conditionInfo = _monster.m_conditionManager.m_availableConditionInfo;
            // Counted as changed when the counts differ or some old entry has no isEqual match in
            // the new list; for example, old [A, B] against new [A, C] flags a change because B is
            // unmatched.
            if( _lastConditionInfo.Count == conditionInfo.Count ){
                bChanged = _lastConditionInfo.Any( p => !conditionInfo.Any( q => p.isEqual( q ) ) );
            } else {
                bChanged = true;
            }
            if( bChanged ){
                events.Add( new MultiUIEvent.UpdateConditionEvent( _myself, _monster.m_uniqId, conditionInfo ) );
                _lastConditionInfo = conditionInfo;
            }

            // 再接続
            if( _bLastDisconnect != _monster.m_bDisconnect ){
                // Fires on any flip of the disconnect flag, in either direction.
                events.Add( new MultiUIEvent.UpdateDisconnectEvent( _monster.m_uniqId ) );
            }
            _bLastDisconnect = _monster.m_bDisconnect;

            // ＭＤＳ主限定での処理
            if( _myself ){

                // 行動ゲージ
                MultiProfileMonster pMons = _monster.m_profMons as MultiProfileMonster;
                // A delay of 0 gives a full gauge of 1 and a delay equal to its maximum gives 0;
                // the Min cap keeps a negative delay from pushing the ratio above 1.
                float ratio = 1f - ( pMons.m_actionDelay / pMons.getActionDelayMax() );
                ratio = Mathf.Min( ratio, 1f );
                if( ( _actionGaugeRatio != ratio ) || ( m_bCanAction != _bLastCanAction ) ){
                    // The second argument marks the gauge as blocked while the monster cannot act.
                    events.Add( new MultiUIEvent.UpdateActionGaugeEvent( ratio, !m_bCanAction ) );
                }
                
                // スキルコマンド開く
                bool bConfusion = _monster.m_conditionManager.isCondition( ConditionId.CONFUSION );
                // Any change in action permission, stocked commands, confusion or move delay
                // clears the chosen target and sends the skill-menu event, enabled only with at
                // least one stocked command, permission to act and no confusion.
                if( ( m_bCanAction != _bLastCanAction )
                 || ( _lastStockCommand != pMons.m_stockCommand )
                 || ( bConfusion != _bLastConditionConfusion )
                 || ( _bLastMoveDelay != _monster.m_bMoveDelay ) ){
                    _monster.m_attackTargetUniqId = -1; // ターゲットリセット
                    events.Add( new MultiUIEvent.OpenActionSkillMenuCommandEvent( (pMons.m_stockCommand >= 1) && m_bCanAction && !bConfusion ) );
                }
                _bLastCanAction = m_bCanAction;
                _actionGaugeRatio = ratio;
                _lastStockCommand = pMons.m_stockCommand;
                _bLastMoveDelay = _monster.m_bMoveDelay;

                // ターゲット選択終了
                bool bCommandSelect = m_bCanAction
                                && _monster.m_bAlive
                                && !_monster.isExclude()
                                && _monster.m_bDraggable
                                && !_monster.isCondition( ConditionId.SLEEP )
                                && !_monster.isCondition( ConditionId.PARALYZE )
                                && !_monster.m_conditionManager.isMind()
                                && !_monster.isCondition( ConditionId.CONFUSION )
                                && !_monster.isAction()
                                && ( pMons.m_stockCommand >= 1 )
                                && ( _monster.m_bEnableInput == true );
                // Input is possible only when every condition above holds. _bCommandSelect starts
                // true, so the first poll where input is impossible cancels target selection and
                // disables the palette; each later flip sends the same pair of events.
                if( _bCommandSelect != bCommandSelect ){
                    _bCommandSelect = bCommandSelect;
                    events.Add( new MultiUIEvent.TargetSelectCancelEvent() );
                    // ターゲット選択中ならパレットを使用可能に
                    events.Add( new MultiUIEvent.EnableCommandPaletteEvent( bCommandSelect ) );
                }

                // 無属性ボタン
                bool bCanPhysicalAttack = false;
                // Becomes true as soon as one living rival is both a valid normal-attack target
                // and passes the tactical-form check; with no living rivals it stays false.
                foreach( MultiBattleMonster enemy in _monster.m_manager.getAliveMonsters( _monster.m_rivalDivision ) ){
                    if( _monster.isValidNormalAttackAsTarget( enemy, true ) && _monster.isAttackableTacticalForm( enemy ) ){
                        bCanPhysicalAttack = true;
                        break;
                    }
                }
                if( bCanPhysicalAttack != _bLastCanPhysicalAttack ){
                    events.Add( new MultiUIEvent.UpdateCanPhysicalAttackEvent( bCanPhysicalAttack ) );
                }
                _bLastCanPhysicalAttack = bCanPhysicalAttack;

                // 使用可能スキル系(個数、順位、使用可否）
                bool bChangedCanUseSkill = false;
                ArrayList aSkill = _monster.m_aSkill;
                // Drops skills that are switched off or whose required level exceeds the monster's
                // level; i is stepped back after Remove so the element shifted into slot i is
                // examined too.
                for( int i = 0; i < aSkill.Count; i++ ){
                    SkillBase work = aSkill[ i ] as SkillBase;
                    if( !work.m_useFlag
                     || ((work.m_profMonsSkill != null) && (_monster.m_level < work.m_profMonsSkill.m_level)) ){
                        aSkill.Remove( work );
                        i--;
                    }
                }
                // The first poll seeds the snapshot from the pruned list, so the order check below
                // cannot flag a change on its own that time.
                if( _lastSkillIdList == null ){
                    _lastSkillIdList = new List<SkillBase>();
                    foreach( SkillBase sb in aSkill ){
                        _lastSkillIdList.Add( sb );
                    }
                }
                // Order matters here: the same ids in a different order count as a change.
                if( _lastSkillIdList.Count == aSkill.Count ){
                    for( int i = 0; i < _lastSkillIdList.Count; i++ ){
                        if( _lastSkillIdList[ i ].m_id != (aSkill[ i ] as SkillBase).m_id ){
                            bChangedCanUseSkill = true;
                            break;
                        }
                    }
                } else {
                    bChangedCanUseSkill = true;
                }
                ArrayList aAvailableSkill = _monster.getAvailableSkillAry();
                List<int> decideSkillId = new List<int>();
                ArrayList aCreatureTeam = _monster.m_manager.getCreatures( BattleConfig.DIVISION_PLAYER );
                aCreatureTeam.AddRange( _monster.m_manager.getCreatures( BattleConfig.DIVISION_ENEMY ) );
                // Skills that need no target always count as decided; the others count only if
                // some creature in either division is a valid target for them.
                foreach( SkillBase sb in aSkill ){
                    if( !sb.m_bNeedTarget ){
                        decideSkillId.Add( sb.m_skillParam.m_id );
                        continue;
                    }
                    bool bDecided = false;
                    foreach( MultiBattleMonster enemy in aCreatureTeam ){
                        if( _monster.isValidSkillAsTarget( enemy, sb.m_skillParam.m_id ) ){
                            bDecided = true;
                            break;
                        }
                    }
                    if( bDecided ){
                        decideSkillId.Add( sb.m_skillParam.m_id );
                    }
                }
                // This check and the two after it compare by count and membership, so a reordering
                // alone does not flag a change.
                if( decideSkillId.Count == _lastDecideSkill.Count ){
                    decideSkillId.ForEach( a => { if( !_lastDecideSkill.Contains( a ) ) bChangedCanUseSkill = true; } );
                } else {
                    bChangedCanUseSkill = true;
                }
                if( aAvailableSkill.Count == _lastCanUseSkill.Count ){
                    foreach( SkillBase sb in aAvailableSkill ){
                        if( !_lastCanUseSkill.Contains( sb.m_id ) ){
                            bChangedCanUseSkill = true;
                            break;
                        }
                    }
                } else {
                    bChangedCanUseSkill = true;
                }
                List<int> sealSkillId = new List<int>();
                foreach( SkillBase sb in aSkill ){
                    if( _monster.isSealSkillHierarchy( sb.m_skillParam.m_hierarchy ) ){
                        sealSkillId.Add( sb.m_skillParam.m_id );
                    }
                }
                if( _lastSealSkill.Count == sealSkillId.Count ){
                    _lastSealSkill.ForEach( a => { if( !sealSkillId.Contains( a ) ){ bChangedCanUseSkill = true; } } );
                } else {
                    bChangedCanUseSkill = true;
                }
                // The seal snapshot is replaced on every poll, whereas the other skill snapshots
                // are replaced only when something changed.
                _lastSealSkill = sealSkillId;
                // The event is handed the observer's own snapshot list objects; a later change
                // clears and refills those same objects.
                if( bChangedCanUseSkill ){
                    _lastCanUseSkill.Clear();
                    foreach( SkillBase sb in aAvailableSkill ){
                        _lastCanUseSkill.Add( sb.m_id );
                    }
                    _lastSkillIdList.Clear();
                    foreach( SkillBase sb in aSkill ){
                        _lastSkillIdList.Add( sb );
                    }
                    _lastDecideSkill = decideSkillId;
                    events.Add( new MultiUIEvent.UpdateCanUseSkillEvent( _lastSkillIdList, _lastCanUseSkill, _lastSealSkill, _lastDecideSkill ) );
                }
                _bLastConditionConfusion = bConfusion;
            }

            // HP and MP snapshots are updated for every monster, after all comparisons.
            _lastHp = _monster.m_hp;
            _lastMaxHp = _monster.m_hpMax;
            _lastMp = _monster.m_mp;
            _lastMaxMp = _monster.m_mpMax;

            return events;
        }

        public bool m_bCanAction{get;set;}

        MultiBattleMonster _monster;
        float _actionGaugeRatio = -1f;
        int _lastHp = 0;
        int _lastMaxHp = 0;
        int _lastMp = 0;
        int _lastMaxMp = 0;
        bool _bLastConditionConfusion = false;
        bool _bCommandSelect = true;
        List<MultiUIEvent.IMultiUIEvent> events = new List<MultiUIEvent.IMultiUIEvent>();
        bool _bEnableInputCommand = false;
        bool _bLastCanAction = false;
        int _lastStockCommand = 0;
        bool _bLastDisconnect = false;
        List<SkillBase> _lastSkillIdList;
        List<int> _lastCanUseSkill = new List<int>();
        List<int> _lastSealSkill = new List<int>();
        List<int> _lastDecideSkill = new List<int>();
        List<ConditionInfo> _lastConditionInfo = new List<ConditionInfo>();
        bool _bLastCanPhysicalAttack = false;
        bool _myself;
        bool _bLastMoveDelay = false;
    }

    List<BattleMonsterObserver> _battleMonsterObserverList = new List<BattleMonsterObserver>();




    /// <summary>
    /// One observer per player monster; only those the manager reports as the local player's own
    /// get the action and skill checks.
    /// </summary>
    public MultiUIObserver( IMultiUI ui, MultiUIObserverInfo info, MultiBattleMonster[] aPlayerMonster ){
        _ui = ui;
        _info = info;
        foreach( MultiBattleMonster player in aPlayerMonster ){
            _battleMonsterObserverList.Add( new BattleMonsterObserver( player, _info.m_manager.isMyMonster( player.m_uniqId ) ) );
        }
    }

    public static MultiUIObserverInfo createMultiUIObserverInfo( MultiCreatureManager cm, MultiPickupGauge gauge ){
        return new MultiUIObserverInfo( cm, gauge );
    }

    public void release(){
        _info.release();
    }

    /// <summary>
    /// Monster events go out before the timer and caption events in each call.
    /// </summary>
    public void control(){

        execEvent();

        MultiBattleParam mbp = _info.m_manager.m_battleParam as MultiBattleParam;

        // タイマー更新
        if( _lastElapsedSec != mbp.m_regulation.m_elapsedTimeSec ){
            _lastElapsedSec = mbp.m_regulation.m_elapsedTimeSec;
            _ui.fireEvent( new MultiUIEvent.UpdateSpeedClearTimerEvent( _lastElapsedSec, (mbp.m_regulation.m_speedClearTimeSec < mbp.m_regulation.m_elapsedTimeSec), mbp.m_regulation.m_bElapsedTimeIsMax ) );
        }

        // ターゲットセレクト
        if( m_bTargetSelect != _bLastTargetSelect ){
            _bLastTargetSelect = m_bTargetSelect;
            _ui.fireEvent( new MultiUIEvent.OpenTargetSelectCaptionEvent( _bLastTargetSelect ) );
        }
    }

    public void execEvent(){
        _battleMonsterObserverList.ForEach( a => {
            a.nextEvents().ForEach( e => {
                _ui.fireEvent( e );
            } );
        } );
    }

    /// <summary>
    /// Write-only; passes the same permission to every observer, which read it on their next poll.
    /// </summary>
    public bool m_bCanAction{
        set{
            _battleMonsterObserverList.ForEach( a => a.m_bCanAction = value );
        }
    }

    public bool m_bTargetSelect{get;set;}
}
