/*
 * A button for a mission banner clip that it creates under the given parent, driven by a phase
 * machine of none, in, stay and out. startIn and startOut only set state or flags; control, called
 * each frame, advances the phase from the clip's current label and those flags, and ticks the
 * telop. The telop shows the first uncleared mission and is rebuilt or updated when the profile's
 * mission event fires; when no mission is left, the banner plays out.
 */
using UnityEngine;
using pumpkin.display;

sealed public class MissionBannerBtn : ButtonBase
{
	private enum _PHASE
	{
		NONE,
		IN,
		STAY,
		OUT
	}

	private _PHASE			_phase;
	private MovieClip		_MissionInfoMc;
	private MissionBannerTelop	_telop;

	/// <summary>
	/// Requests held until the machine can act on them: startIn during OUT, and startOut until STAY
	/// is reached.
	/// </summary>
	private bool			_bOrderedStartIn;
	private bool			_bOrderedStartOut;

	private readonly string _RESOURCE_PATH = "UserInterface/UI_Function.swf";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">親ウィンドウ</param>
	public MissionBannerBtn (DisplayObjectContainer parent, ZnCallback.ButtonCallback cbClick)
	{
		_MissionInfoMc = ResourceManager.getInstance().createResource("MissionInfoMc", _RESOURCE_PATH);
		parent.addChild(_MissionInfoMc as DisplayObject);

		construct(_MissionInfoMc.getChildByTree("MissionInfoBtn"), cbClick);

		// Subscribes to mission updates; release unsubscribes, so it must be called to end the
		// link.
		ProfileSystem.getInstance().m_mission.m_eventUpdateMissionHandler += _updateMissionHandler;

		ProfileMissionData missionData = ProfileSystem.getInstance().m_mission.getUnClearedMissionFirstOrDefault();

		if (missionData != null)
		{
			_telop = new MissionBannerTelop (_MissionInfoMc, missionData);
		}
	}

	public bool	m_bEnable
	{
		get;
		private set;
	}

	public void _updateMissionHandler (ProfileMission profileMission)
	{
		// 未達成ミッションがある
		ProfileMissionData missionData = profileMission.getUnClearedMissionFirstOrDefault();

		if (missionData == null)
		{
			_step(_PHASE.OUT);
			return;
		}
		
		// A new telop is made after the banner has gone out or when none exists; otherwise the
		// current telop only receives the new data.
		if (_phase == _PHASE.OUT || _telop == null)
		{
			if (_telop != null)
			{
				_telop.release();
			}
			_telop = new MissionBannerTelop(_MissionInfoMc, missionData);
		}
		else
		{
			_telop.update(profileMission.getUnClearedMissionFirstOrDefault());
		}
	}

	public override void enable (bool bEnable)
	{
		m_bEnable = bEnable;
		base.enable (bEnable);
	}

	public void startIn()
	{
		// startIn during IN or STAY does nothing, and during OUT it is held for _controlOut.
		if (_phase == _PHASE.NONE)
		{
			_step(_PHASE.IN);
		}
		else if (_phase == _PHASE.OUT)
		{
			_bOrderedStartIn = true;
		}
	}

	public void startOut()
	{
		_bOrderedStartOut = true;
	}

	/// <summary>
	/// 開放
	/// </summary>
	public override void release()
	{
		base.release();

		if (_telop != null)
		{
			_telop.release();
			_telop = null;
		}

		ZnUtils.removeParent(_MissionInfoMc);
		_MissionInfoMc = null;

		ProfileSystem.getInstance().m_mission.m_eventUpdateMissionHandler -= _updateMissionHandler;
	}

	private void _step(_PHASE phase)
	{
		// Entering the current phase again does nothing, so the label is not replayed.
		if (_phase == phase)
		{
			return;
		}
		_phase = phase;
		
		switch (_phase)
		{
		case _PHASE.NONE:
			break;
			
		case _PHASE.IN:
			_stepIn();
			break;
			
		case _PHASE.STAY:
			_stepStay();
			break;
			
		case _PHASE.OUT:
			_stepOut();
			break;
		}
	}
	
	public void control()
	{
		switch (_phase)
		{
		case _PHASE.NONE:
			break;
			
		case _PHASE.IN:
			_controlIn();
			break;
			
		case _PHASE.STAY:
			_controlStay();
			break;
			
		case _PHASE.OUT:
			_controlOut();
			break;
		}

		if (_telop != null)
		{
			_telop.control();
		}
	}
	
	private void _stepStart()
	{
		_step(_PHASE.IN);
	}
	
	private void _controlStart()
	{
	}

	private void _stepIn()
	{
		ZnUtils.playLabel(_MissionInfoMc, "in");
	}
	
	private void _controlIn()
	{
		// IN ends when the clip's animation reaches the stay label.
		if (_MissionInfoMc.currentLabel == "stay")
		{
			_step(_PHASE.STAY);
		}
	}

	private void _stepStay()
	{
	}
	
	private void _controlStay()
	{
		if (_bOrderedStartOut)
		{
			_bOrderedStartOut = false;
			_step(_PHASE.OUT);
		}
	}

	private void _stepOut()
	{
		ZnUtils.playLabel(_MissionInfoMc, "out");
	}
	
	private void _controlOut()
	{
		// After a held startIn the banner plays in again; the flag is cleared here, so a later
		// OUT only returns to IN after a new startIn.
		if (_bOrderedStartIn)
		{
			_bOrderedStartIn = false;
			_step(_PHASE.IN);
		}
	}
}
