/*
 * Drives the speed-clear panel, first a mission title showing the target time and then a running
 * clock. SpeedClearMissionInEvent fills the title and plays it in, and SpeedClearTimerInEvent
 * swaps the title for the clock. Each UpdateSpeedClearTimerEvent redraws the digits and, once the
 * time is over or at its maximum, switches the clock's colour label.
 */
using pumpkin.display;
using pumpkin.swf;

public class MultiUITimer : MultiUIContainer{

    public MultiUITimer( MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent ) : base ( trigger ){
        _speedConditionMc = ResourceManager.getInstance().createResource( "SpeedConditionMc", "MultiBattle/UI_MultiParade.swf" );
        parent.addChild( _speedConditionMc );
    }

    public override void release(){
        _speedConditionMc = _speedConditionMc.removeParent<MovieClip>();
        base.release();
    }

    public override void control(){
        base.control();
    }

    public override bool onEvent( MultiUIEvent.IMultiUIEvent e ){
        if( e is MultiUIEvent.SpeedClearMissionInEvent ){
            _startIn( (e as MultiUIEvent.SpeedClearMissionInEvent).m_timeStr );
        } else
        if( e is MultiUIEvent.SpeedClearTimerInEvent ){
            _startTimerIn();
        } else
        if( e is MultiUIEvent.UpdateSpeedClearTimerEvent ){
            _updateTime( (e as MultiUIEvent.UpdateSpeedClearTimerEvent).m_elapsedSec,
                         (e as MultiUIEvent.UpdateSpeedClearTimerEvent).m_bTimeOver,
                         (e as MultiUIEvent.UpdateSpeedClearTimerEvent).m_bMaxTime );
        }

        return base.onEvent( e );
    }

    void _updateTime( int elapsedTimeSec, bool bTimeOver, bool bMaxTime ){
        // Maximum time takes priority over time-over. A label is applied only when it differs from
        // the current one, so it is not restarted on every update, and with neither flag set the
        // label is left as it is.
        if( bMaxTime ){
            var label = "time_over";
            if( ( _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc" ) as MovieClip ).currentLabel != label ){
                _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc" ).StopLabel( label );
            }
        } else if( bTimeOver ){
            var label = "time_red";
            if( ( _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc" ) as MovieClip ).currentLabel != label ){
                _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc" ).StopLabel( label );
            }
        }

        // Splits the seconds into minutes and seconds, then into four digit clips; each digit d is
        // passed as d + 1, so a zero selects position 1. Example: 754 s gives 12 min 34 s, so n3
        // shows 1 and is visible, n2 shows 2, n1 shows 3 and n0 shows 4; below 10 minutes n3 is
        // hidden.
        int minSec = elapsedTimeSec;

        int minute = minSec / 60;
        int sec = minSec - minute * 60;

        int numMinute10 = minute / 10;
        _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc.timeNumMc.n3" ).visible = ( numMinute10 > 0 );
        _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc.timeNumMc.n3" ).StopLabel( numMinute10 + 1 );
        _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc.timeNumMc.n2" ).StopLabel( (minute % 10) + 1 );
        _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc.timeNumMc.n1" ).StopLabel( (sec / 10) + 1 );
        _speedConditionMc.getChildByTree( "timeLimitSetMc.timeLimitMc.timeNumMc.n0" ).StopLabel( (sec % 10) + 1 );
    }

    void _startIn( string timeStr ){
        // Message 2545 is used as a format string whose first placeholder receives timeStr.
        TextControl.setText( _speedConditionMc.getChildByTree( "bossTitleMc.textMc.textDt" ), string.Format( MessageManager.getInstance().getMessage( 2545 ), timeStr ), false, true );
        if( _speedConditionMc != null ){
            _speedConditionMc.playLabel( "in" );
        }
    }

    void _startTimerIn(){
        if( _speedConditionMc != null ){
            // 切り替え
            _speedConditionMc.playLabel( "out" );
            _speedConditionMc.getChildByTree( "timeLimitSetMc" ).playLabel( "start" );
        }
    }


    MovieClip _speedConditionMc = null;
}
