using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing mission list window (HomeMenuProcess, PlayerProfileControl): it asks the
/// server for the missions, shows each one's title, help, reward and whether it is cleared, and ends
/// (m_bEnd) when its close button is pressed. The owner calls control() each frame and release().
/// </summary>
public class MissionList
{
	private const string _RESOURCE_PATH = "UserInterface/UI_Function.swf";
	//! 表示する行数.
	private const int _ROW_MAX = 5;

	private MovieClip _mc;
	private ButtonBase _closeButton;
	private AndroidBackKey _backkey;
	private bool _bEnd;

	public bool m_bEnd { get { return _bEnd; } }

	public MissionList(DisplayObjectContainer parent)
	{
		_mc = ResourceManager.getInstance().createResource("MissionListMc", _RESOURCE_PATH);
		parent.addChild(_mc);
		_closeButton = new ButtonBase(_mc.getChildByName("closeBtn"), _cbClose);
		TextControl.setIdText(_mc.getChildByTree("closeBtn.textMc.textDt"), 10, false, true);
		ButtonManager.getInstance().addButton(_closeButton);
		_backkey = new AndroidBackKey(this, 1);
		_backkey.addBackKeyButton(_closeButton);
		_updateList();
		NetMediator.getInstance().request(new NetTaskMission(_cbReceiveMission));
	}

	public void release()
	{
		if (_closeButton != null)
		{
			ButtonManager.getInstance().delButton(_closeButton);
		}
		_closeButton = null;
		if (_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;
		ZnUtils.removeParent(_mc);
		_mc = null;
	}

	public void control()
	{
	}

	private void _cbReceiveMission(NetResult res)
	{
		if (_mc != null)
		{
			_updateList();
		}
	}

	private void _updateList()
	{
		List<ProfileMissionData> aMission = ProfileSystem.getInstance().m_mission.m_aMissionData;
		for (int i = 0; i < _ROW_MAX; i++)
		{
			MovieClip rowMc = _mc.getChildByName("mission" + (i + 1) + "Mc") as MovieClip;
			ProfileMissionData data = (aMission != null && i < aMission.Count) ? aMission[i] : null;
			rowMc.visible = (data != null);
			if (data == null)
			{
				continue;
			}
			TextControl.setText(rowMc.getChildByTree("titleMc.textDt"), data.m_title, false, true);
			TextControl.setText(rowMc.getChildByTree("helpMc.textDt"), data.m_help, false, true);
			TextControl.setText(rowMc.getChildByTree("rewardMc.textDt"), data.m_item.getName(true), false, true);
			rowMc.getChildByName("clearMc").visible = data.m_bClear;
		}
	}

	private void _cbClose(ButtonBase button, AsPoint pt)
	{
		_bEnd = true;
	}
}
