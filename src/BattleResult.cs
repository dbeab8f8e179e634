/*
 * Runs the result sequence for a regular battle, adding one extra phase to the base result flow.
 * When the post-defeat step is reached, any finished Equest entries are flagged and the flow
 * detours into STEP_EQUEST_RESULT. There a QuestFinishTask is created and pumped each frame by
 * _controlAdd until it is done, then torn down before the normal post-defeat continuation runs. A
 * wanted-info panel is built alongside the kill display when the current course has wanted
 * entries, and it is driven every frame in any phase.
 */
using System.Collections;
using UnityEngine;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

// 通常バトルのリザルト
public class BattleResult : BattleResultBase{

    public BattleResult( BattleParam battleParam, ArrayList aFriendMonster, Sprite backSp ) : base( battleParam, aFriendMonster, backSp ){
    }

    public override void release(){
        if( _questFinishTask != null ){
            _questFinishTask.release();
            _questFinishTask = null;
        }
        if( wantedInfoUI != null ){
            wantedInfoUI.release();
        }
        wantedInfoUI = null;
        base.release();
    }

    /// <summary>
    /// Hook for phases the base flow passes down; only STEP_EQUEST_RESULT is recognised here and
    /// any other phase is ignored.
    /// </summary>
    protected override void _stepAdd( int phase ){
        switch( phase ){
        case STEP_EQUEST_RESULT:	_stepEQuestResult();				break;
        default: break;
        }
    }

    protected override void _controlAdd( int phase ){
        switch( phase ){
        case STEP_EQUEST_RESULT:		_controlEQuestResult();			break;
        default: break;
        }
        // Sits outside the switch so the wanted panel is driven in every phase, not only during
        // the Equest result.
        if( wantedInfoUI != null ){
            wantedInfoUI.control();
        }
    }

    /// <summary>
    /// Returns true after switching to STEP_EQUEST_RESULT when the manager reports at least one
    /// finished Equest, marking each one as cleared in battle first; with an empty list nothing
    /// changes and the caller carries on normally.
    /// </summary>
    protected bool _checkEquest(){
        ArrayList finished = EquestManager.getInstance().getFinishedEquestAry();
        if( finished.Count != 0 ){
            foreach( Equest e in finished ){
                e.m_clearBattleFlag = true;
            }
            _step( STEP_EQUEST_RESULT );
            return true;
        }
        return false;
    }

    // 絶対に次へ進めるステップ
    protected override void _stepDeadAft(){
        // イベント処理があるかチェックして、あったらそっちに移動する。
        if( _checkEquest() ){ return; }

        // Reached only when no finished Equest needs showing; otherwise _controlEQuestResult makes
        // this call once the task is done.
        _nextStepDeadAft();
    }

    protected void _stepEQuestResult(){
        _questFinishTask = new QuestFinishTask( this );
        _questFinishTask.m_bCheckEquestFinishDelivery = false;
        _questFinishTask.run();
    }

    protected void _controlEQuestResult(){
        if( _questFinishTask != null ){
            _questFinishTask.control();
            // Until the task reports done this phase keeps pumping it each frame; afterwards the
            // task is released and dropped and the manager's clear flag reset before the
            // post-defeat flow resumes.
            if( _questFinishTask.isDone() ){
                _questFinishTask.release();
                _questFinishTask.m_bCheckEquestFinishDelivery = true;
                _questFinishTask = null;
                EquestManager.getInstance().resetClearFlag();

                _nextStepDeadAft();
            }
        }
    }

    protected override void _initKillMc(){
        base._initKillMc();
        ArrayList wantedInfo = EquestManager.getInstance().getCurrentCourseWanted();
        // The panel exists only when the course lists wanted entries; release and _controlAdd both
        // allow it to be null.
        if( wantedInfo.Count > 0 ){
            wantedInfoUI = new BattleWantedInfoForResult( _resultBaseMc, wantedInfo );
        }
    }

    protected QuestFinishTask _questFinishTask;
    BattleWantedInfoForResult wantedInfoUI = null;
    /// <summary>
    /// Phase id handed to _step by _checkEquest and matched in both _stepAdd and _controlAdd.
    /// </summary>
    public const int STEP_EQUEST_RESULT = 101;
}
