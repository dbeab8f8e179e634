/*
 * Wraps ReferenceBookMain as process 25, passing itself as the display parent with fading enabled
 * and forwarding every control call to it.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.tween;



public class ReferenceBookProcess : ProcessBase
{
    private ReferenceBookMain _referenceBookMain;
 
    public override int m_processId { get { return 25; } }
    public static ArrayList getRegistFileNameArray()
    {
        ArrayList aFiles = new ArrayList();
        return aFiles;
    }

    public ReferenceBookProcess()
    {
        _referenceBookMain = new ReferenceBookMain( this, true );
    }

    public override void release()
    {
        _referenceBookMain.release();
        _referenceBookMain = null;

        base.release();
    }

    public override bool control()
    {
        _referenceBookMain.control();
        // Returning false once the book reaches its destroy phase ends this process, and the next
        // process id comes from ProcessMain's return id.
        if( _referenceBookMain != null && _referenceBookMain.isDone() ) { return false; }
        return base.control();
    }

    public override int m_nextProcessId { get { return ProcessMain.getInstance().getReturnProecessId(); } }
}
