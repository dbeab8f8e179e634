/*
 * Works out on each refresh whether a scout event is before, during or after its period and shows
 * the matching text, updating at most once per second of epoch time. A start or end of -1 means
 * there is no bound on that side. While the event is held, a non-empty m_replaceHeldDateText
 * replaces the countdown text.
 */
using pumpkin.display;
using pumpkin.text;

internal class ExpeditionScoutEventDispTime : ParadeEventDispTime {
    public enum STATE
    {
        NONE = 0,
        BEFORE_HOLDING = 1,
        HELD = 2,
        AFTER_HOLDING = 3,
    }

    public STATE    m_state { get; private set; }

    public string   m_replaceHeldDateText { get; set; }


    protected const int _UPDATE_INTERVAL_SEC = 1;
    protected int   _lastUpdateTimeSec;

    public ExpeditionScoutEventDispTime( int startTime, int  endTime, MovieClip mc )
                                                                        : base( startTime, endTime, mc )
    {
        this.m_state = STATE.NONE;
        this.m_replaceHeldDateText = null;
    }

    public override void updateTime()
    {
        int nowTimeSec = ProfileSystem.getInstance().getNowEpochTime();
        // A current time of 0 bypasses the throttle; otherwise a call within one second of the
        // last update returns early, e.g. last 100 and now 100 returns, while now 101 proceeds.
        if ( nowTimeSec != 0 && nowTimeSec < this._lastUpdateTimeSec + _UPDATE_INTERVAL_SEC )
        {
            return;
        }
        this._lastUpdateTimeSec = nowTimeSec;


        MessageManager mm = MessageManager.getInstance();

        // 開催前
        if ( this._startTime != -1  && nowTimeSec <= this._startTime )
        {
            this.m_state = STATE.BEFORE_HOLDING;
            this._setRestTimeText_Wrap( this._beforeHoldingDate( mm ), _DISP_TYPE.LINE2 );
            return;
        }

        // 開催後
        if ( this._endTime != -1  && nowTimeSec >= this._endTime )
        {
            this.m_state = STATE.AFTER_HOLDING;
            this._setRestTimeText_Wrap( this._afterHoldingDate( mm ), _DISP_TYPE.LINE1 );
            return;
        }

        // 開催中
        this.m_state = STATE.HELD;
        if ( _endTime != -1 )
        {
            this._time = this._endTime - nowTimeSec;
            this._setRestTimeText_Wrap( this._holdingDate( mm, this._time ), _DISP_TYPE.LINE1 );
        }
        else
        {
            this._setRestTimeText_Wrap( this._endlessText( mm, 0 ), _DISP_TYPE.ENDLESS );
        }
    }

    protected override string _beforeHoldingDate( MessageManager mm )
    {
        // With no end time, the start date is shown instead: the epoch seconds are multiplied by
        // 1000 for AsDate, and the month is passed with 1 added.
        if ( this._endTime == -1 )
        {
            // 開始時だけ指定の場合は開始固定文言を使う
            AsDate d = new AsDate( AScomp.toDouble( this._startTime ) * 1000 );
            return Printf.printf( mm.getMessage( 1904 ), d.fullYear, d.month + 1, d.date, d.hours, d.minutes );
        }

        return base._beforeHoldingDate( mm );
    }

    protected override string _endlessText( MessageManager mm, int time )
    {
        return Printf.printf( mm.getMessage( 1478 ), this._restDay( time ) );
    }

    protected void _setRestTimeText_Wrap( string restText, _DISP_TYPE type )
    {
        // m_state must already be set before this call, as updateTime does. Only in the HELD state
        // does the override text win, and it is then always shown with the ENDLESS type, whatever
        // type was passed.
        if( this.m_state == STATE.HELD && !string.IsNullOrEmpty( this.m_replaceHeldDateText ) )
        {
            this._setRestTimeText( this.m_replaceHeldDateText, _DISP_TYPE.ENDLESS );
            return;
        }

        this._setRestTimeText( restText, type );
    }

}
