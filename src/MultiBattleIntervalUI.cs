/*
 * Shows a countdown of the interval seconds, timed with real time since startup. countStart
 * records the start time, sets m_bInterval and plays the in animation. control is called each
 * frame; it draws the whole seconds left and clears m_bInterval once the interval has passed.
 * countStop plays the out animation and hides the container when it finishes. m_bCountStart
 * follows start and stop, while m_bInterval follows whether time remains.
 */
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class MultiBattleIntervalUI : DisplayObjectContainer
{
	public	bool	m_bCountStart{get; private set;}
	public	bool	m_bInterval{get; private set;}

	private	float	_interval;
	private float	_intervalCountStart;
	private	MovieClip	_mc;
	private	InStayOutClip	_iso;
	private	MCNumeric	_counter;

	public MultiBattleIntervalUI(DisplayObjectContainer parent, float intervalSec)
	{		
		m_bInterval = false;
		
		_mc = ResourceManager.getInstance().createResource("IntervalCountMc", "MultiBattle/UI_MultiParade.swf");
		_iso = new InStayOutClip(_mc, false);
		parent.addChild(_mc);
		
		_counter = new MCNumeric(_mc.getChildByTree("intervalTopMc.numCountMc.countMc"), 0);

		_interval = intervalSec;

		m_bCountStart = false;
	}

	public void release()
	{
		ZnUtils.removeParent(_mc);
		
		if(_iso != null){
			_iso.release();
		}
		_iso = null;

		_counter = null;
	}

	public void control()
	{
		if(m_bInterval){
			// Rounded up, so 2.1 seconds left shows 3. Once time runs out the negative value is
			// clamped to 0.
			int	num = AScomp.toInt(Mathf.Ceil(_getIntervalSec()));
			if(num < 0){
				num = 0;
			}

			string	digitLbale = null;
			// The label follows the digit count: 9 uses "1column" and 10 uses "2column".
			switch(num.ToString().Length){
			case 1:
				digitLbale = "1column";
				break;
				
			case 2:
				digitLbale = "2column";
				break;
			}

			string modeLabel = "normle";
			// Values of 3 and below switch the counter to the red label.
			if(num < 4){
				modeLabel = "red";
			}

			ZnUtils.StopLabel(_mc.getChildByTree("intervalTopMc.numCountMc"), modeLabel);

			_counter.SetNumeric(num, digitLbale);
			_counter.control();
			
			// realtimeSinceStartup ignores Time.timeScale, so a paused or slowed game still counts
			// down.
			if(UnityEngine.Time.realtimeSinceStartup - _intervalCountStart >= _interval){
				m_bInterval = false;
			}
		}
	}

	public void	countStart()
	{
		_intervalCountStart = UnityEngine.Time.realtimeSinceStartup;
		m_bInterval = true;

		base.visible = true;
		_iso.startIn(null);

		m_bCountStart = true;
	}
	
	public void	countStop()
	{
		_iso.startOut((InStayOutClip a) => {
			base.visible = false;
		});

		m_bCountStart = false;
	}
	
	private float	_getIntervalSec()
	{
		return _interval - (UnityEngine.Time.realtimeSinceStartup - _intervalCountStart);
	}
}
