/*
 * Measures elapsed time against the shared MultiBattleTimer count rather than wall time, so it
 * follows whatever that timer counts. start records the timer's current value, stop freezes the
 * end point, and the elapsed getters read either the live difference or the frozen one.
 */
using UnityEngine;
using pumpkin.display;

public class MultiBattleStopwatch{
    public MultiBattleStopwatch(){
    }

    public static MultiBattleStopwatch startNew(){
        var ret = new MultiBattleStopwatch();
        ret.start();
        return ret;
    }

    public void start(){
        _startMilisec = MultiBattleTimer.getInstance().m_elapsedMilisec;
        _stopMilisec = 0;
        m_started = true;
    }

    public void stop(){
        if( !m_started ){ return; }
        _stopMilisec = MultiBattleTimer.getInstance().m_elapsedMilisec;
        m_started = false;
    }

    /// <summary>
    /// A stop value of zero means still running, so the difference is taken against the live timer;
    /// after stop it is fixed. Example: start at 2500 ms and stop at 7900 ms give 5400.
    /// </summary>
    public int m_elapsedMillisec{
        get{
            if( _stopMilisec == 0 ){
                return (int)( MultiBattleTimer.getInstance().m_elapsedMilisec - _startMilisec );
            } else {
                return (int)( _stopMilisec - _startMilisec );
            }
        }
    }
    /// <summary>
    /// Whole seconds, truncated: 5400 ms gives 5.
    /// </summary>
    public int m_elapsedSec{
        get{
            return m_elapsedMillisec / 1000;
        }
    }
    public bool m_started{get;private set;}

    double _startMilisec;
    double _stopMilisec;
}
