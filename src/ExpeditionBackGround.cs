/*
 * Creates the expedition background clip from the expedition UI swf, attaches it to the given
 * parent and starts its entry animation, all during construction. m_bEnd becomes true once close
 * is called, and release detaches the clip from its parent.
 */
using UnityEngine;

using pumpkin.display;

public class ExpeditionBackGround
{
	private bool _bEnd;
	
	private MovieClip _mc;
    private InStayOutClip _isoMain;

	public ExpeditionBackGround(DisplayObjectContainer parent)
    {
		_mc = ResourceManager.getInstance().createResource("backMc", "Expedition/UI_Expedition.swf");
        parent.addChild(_mc);

        _isoMain = new InStayOutClip(_mc, false);
        _isoMain.startIn();
	}

	public bool m_bEnd
	{
		get
		{ 
			return _bEnd; 
		}
	}

    public InStayOutClip m_isoMain
    {
        get
        {
            return _isoMain;
        }
    }

	public void release()
	{
		if(_mc != null && _mc.parent != null)
		{
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}

	public void close()
	{
		_bEnd = true;
	}
	
	private void _cbOut(InStayOutClip wnd)
	{
		_bEnd = true;
	}
}
