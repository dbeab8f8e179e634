using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// Stands in for the missing home main view (HomeMenuProcess, HomeMonsterIcon): the home movie with
/// its information, mail and event buttons and the mission banner, and the party monsters that walk
/// in the home field, pushing apart where they overlap. A touch on a monster picks it up and drags
/// it; a long press (the long-tap meter) asks for its status window. A button sets m_mode, which
/// HomeMenuProcess reads.
/// </summary>
public class HomeMenuMain
{
	public const int MODE_NONE = 0;
	public const int MODE_INFORMATION = 1;
	public const int MODE_MAIL = 2;
	public const int MODE_EVENT_LIST = 20;
	public const int MODE_MISSION_LIST = 21;

	//! 移動可能範囲 (画面座標). 右端は HomeMonsterIcon の隅の制限 921.6 と同じ.
	private static readonly Rectangle _MOVE_RANGE = new Rectangle(102.4f, 230.0f, 819.2f, 220.0f);
	//! 近くのモンスターとみなす距離.
	private const float _NEAR_LENGTH = 80.0f;
	//! 重なったモンスターを押し離す最大の量 (1フレーム).
	private const float _REBOUND_POWER = 2.0f;

	private MovieClip _mc;
	private List<HomeMonsterIcon> _aMonster = new List<HomeMonsterIcon>();
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private MissionBannerBtn _missionBanner;
	private MonsterShortCutMenu _shortCutMenu;
	private HomeMonsterIcon _pickupMonster;
	private HomeMonsterIcon _statusMonster;
	private int _mode;
	private bool _bEnableButton = true;
	private bool _bPauseButton;
	private bool _bEnablePickup = true;

	public static ArrayList SWF_RESOURCE_PATH
	{
		get
		{
			ArrayList list = new ArrayList { "main/UI_Home.swf", MonsterShortCutMenu.SWF_FILE };
			list.AddRange(MCMonsterIconProf.getSwfPath());
			return list;
		}
	}

	public MovieClip m_mc { get { return _mc; } }
	public int m_mode { get { return _mode; } }
	public HomeMonsterIcon m_statusMonster { get { return _statusMonster; } }

	public HomeMenuMain(DisplayObjectContainer parent, List<ProfileMonster> aMonsterProf, DisplayObjectContainer missionInfoParent, bool bOtherHome)
	{
		_mc = ResourceManager.getInstance().createResource("HomeMc", "main/UI_Home.swf");
		parent.addChild(_mc);
		DisplayObjectContainer monsLayer = _mc.getChildByName("monsterNull") as DisplayObjectContainer;
		if (monsLayer == null)
		{
			monsLayer = _mc;
		}
		ZnRandom rand = ZnRandom.globalInstance();
		for (int i = 0; i < aMonsterProf.Count; i++)
		{
			// Monsters start spread from left to right across the field at a random height.
			HomeMonsterIcon icon = new HomeMonsterIcon(aMonsterProf[i], this);
			icon.setParent(monsLayer);
			icon.m_moveRange = _MOVE_RANGE;
			AsPoint pos = new AsPoint(_MOVE_RANGE.left + _MOVE_RANGE.width * (i + 0.5f) / aMonsterProf.Count,
				rand.getRange16((int)_MOVE_RANGE.top, (int)_MOVE_RANGE.bottom));
			icon.m_pos = pos;
			icon.m_moveEndPos = pos;
			_aMonster.Add(icon);
		}
		_shortCutMenu = new MonsterShortCutMenu();
		if (bOtherHome)
		{
			return;
		}
		_addButton("infoBtn", MODE_INFORMATION);
		_addButton("mailBtn", MODE_MAIL);
		_addButton("eventBtn", MODE_EVENT_LIST);
		if (missionInfoParent != null)
		{
			_missionBanner = new MissionBannerBtn(missionInfoParent, (ButtonBase b, AsPoint pt) => { _mode = MODE_MISSION_LIST; });
			ButtonManager.getInstance().addButton(_missionBanner);
			_aButton.Add(_missionBanner);
			if (ProfileSystem.getInstance().m_mission.getUnClearedMissionFirstOrDefault() != null)
			{
				_missionBanner.startIn();
			}
		}
		updateMailUnreadCount();
		updateInfoUnreadStatus();
	}

	private void _addButton(string name, int mode)
	{
		ButtonBase button = new ButtonBase(_mc.getChildByName(name), (ButtonBase b, AsPoint pt) => { _mode = mode; });
		ButtonManager.getInstance().addButton(button);
		_aButton.Add(button);
	}

	public void release()
	{
		foreach (ButtonBase button in _aButton)
		{
			ButtonManager.getInstance().delButton(button);
		}
		_aButton.Clear();
		_missionBanner = null;
		if (_shortCutMenu != null)
		{
			_shortCutMenu.release();
		}
		_shortCutMenu = null;
		foreach (HomeMonsterIcon icon in _aMonster)
		{
			icon.release();
		}
		_aMonster.Clear();
		_pickupMonster = null;
		_statusMonster = null;
		ZnUtils.removeParent(_mc);
		_mc = null;
	}

	public void control()
	{
		_updateRebound();
		foreach (HomeMonsterIcon icon in _aMonster)
		{
			icon.control();
		}
		if (_missionBanner != null)
		{
			_missionBanner.control();
		}
		if (_shortCutMenu != null)
		{
			_shortCutMenu.control();
		}
	}

	/// <summary>
	/// Monsters that overlap push each other apart, the more the closer they are; a held monster
	/// and one walking back into the field are not pushed.
	/// </summary>
	private void _updateRebound()
	{
		foreach (HomeMonsterIcon mons in _aMonster)
		{
			if (mons.m_bDrag || mons.isModPos())
			{
				continue;
			}
			AsPoint accel = new AsPoint();
			foreach (HomeMonsterIcon other in _aMonster)
			{
				if (other == mons)
				{
					continue;
				}
				AsPoint dist = mons.m_pos.subtract(other.m_pos);
				float length = dist.length;
				if (length > 0.0f && length < _NEAR_LENGTH)
				{
					dist.normalize(_REBOUND_POWER * (1.0f - length / _NEAR_LENGTH));
					accel = accel.add(dist);
				}
			}
			mons.m_reboundAccel = accel;
		}
	}

	public void resetMode()
	{
		_mode = MODE_NONE;
	}

	public void enableButton(bool b)
	{
		_bEnableButton = b;
		_updateButton();
	}

	public void pauseButton(bool b)
	{
		_bPauseButton = b;
		_updateButton();
	}

	private void _updateButton()
	{
		foreach (ButtonBase button in _aButton)
		{
			button.enable(_bEnableButton && !_bPauseButton);
		}
	}

	public void enablePickup(bool b)
	{
		_bEnablePickup = b;
	}

	public bool isPickup()
	{
		return _pickupMonster != null;
	}

	public bool isStatus()
	{
		return _statusMonster != null;
	}

	public void clearStatsu()
	{
		_statusMonster = null;
	}

	/// <summary>
	/// Picks up the front-most monster under the point (the lowest on screen), if pickup is enabled.
	/// </summary>
	public bool startPickupMonster(AsPoint pt)
	{
		if (!_bEnablePickup || _pickupMonster != null)
		{
			return false;
		}
		HomeMonsterIcon hit = null;
		foreach (HomeMonsterIcon icon in _aMonster)
		{
			Rectangle rect = icon.m_collisionGlobalRect;
			if (pt.x < rect.left || pt.x > rect.right || pt.y < rect.top || pt.y > rect.bottom)
			{
				continue;
			}
			if (hit == null || icon.m_pos.y > hit.m_pos.y)
			{
				hit = icon;
			}
		}
		if (hit == null)
		{
			return false;
		}
		_pickupMonster = hit;
		_statusMonster = null;
		hit.startDragPhase();
		_shortCutMenu.open(null, _cbMonsterMenu, true, 1);
		return true;
	}

	private void _cbMonsterMenu(int select)
	{
		// A completed long press asks for the status window of the held monster.
		if (select == MonsterShortCutMenu.SELECT_MENU && _pickupMonster != null)
		{
			_statusMonster = _pickupMonster;
		}
	}

	public void movePickupMonster(AsPoint pt)
	{
		if (_pickupMonster == null)
		{
			return;
		}
		_pickupMonster.m_pos = _pickupMonster.globalToLayer(pt);
	}

	/// <summary>
	/// Drops the held monster. A drop outside the field leaves the nearest point inside it as the
	/// place the monster walks back to. A null point only ends the drag.
	/// </summary>
	public void endPickupMonster(AsPoint pt)
	{
		if (_pickupMonster == null)
		{
			return;
		}
		if (pt != null)
		{
			AsPoint pos = _pickupMonster.m_pos;
			_pickupMonster.m_moveEndPos = new AsPoint(
				UnityEngine.Mathf.Clamp(pos.x, _MOVE_RANGE.left, _MOVE_RANGE.right),
				UnityEngine.Mathf.Clamp(pos.y, _MOVE_RANGE.top, _MOVE_RANGE.bottom));
		}
		_pickupMonster.endDragPhase();
		_pickupMonster = null;
	}

	public void updateMailUnreadCount()
	{
		if (_mc == null)
		{
			return;
		}
		int count = ProfileSystem.m_profileUser.m_mailBoxUnreadCount;
		DisplayObject badge = _mc.getChildByTree("mailBtn.badgeMc");
		badge.visible = (count > 0);
		TextControl.setText(_mc.getChildByTree("mailBtn.badgeMc.textDt"), count.ToString(), false, true);
	}

	public void updateInfoUnreadStatus()
	{
		if (_mc == null)
		{
			return;
		}
		_mc.getChildByTree("infoBtn.newMc").visible = (ProfileSystem.m_profileUser.m_informationUnreadCount > 0);
	}

	/// <summary>
	/// The name label is drawn from the profile whenever it is shown (on pickup), so a changed name
	/// appears on the next pickup; the labels showing now are refreshed here.
	/// </summary>
	public void updateMonsterName()
	{
		foreach (HomeMonsterIcon icon in _aMonster)
		{
			if (icon.m_bDispNameLv)
			{
				icon.m_bDispNameLv = false;
				icon.m_bDispNameLv = true;
			}
		}
	}

	public Rectangle getMoveRange(AsPoint pos)
	{
		if (pos.x < _MOVE_RANGE.left || pos.x > _MOVE_RANGE.right || pos.y < _MOVE_RANGE.top || pos.y > _MOVE_RANGE.bottom)
		{
			return null;
		}
		return _MOVE_RANGE;
	}

	public bool checkMoveInRange(AsPoint pos)
	{
		return getMoveRange(pos) != null;
	}

	/// <summary>
	/// Keeps the candidate points that lie in the field and away from the other monsters and
	/// their walk targets.
	/// </summary>
	public ArrayList checkMonsMovePos(HomeMonsterIcon mons, ArrayList aPos)
	{
		ArrayList result = new ArrayList();
		foreach (AsPoint pos in aPos)
		{
			if (!checkMoveInRange(pos))
			{
				continue;
			}
			bool bNear = false;
			foreach (HomeMonsterIcon other in _aMonster)
			{
				if (other != mons && (AsPoint.distance(other.m_pos, pos) < _NEAR_LENGTH || AsPoint.distance(other.m_moveEndPos, pos) < _NEAR_LENGTH))
				{
					bNear = true;
					break;
				}
			}
			if (!bNear)
			{
				result.Add(pos);
			}
		}
		return result;
	}

	/// <summary>
	/// The offsets from the monster's next position to each other monster near it.
	/// </summary>
	public List<AsPoint> checkNearMons(HomeMonsterIcon mons, AsPoint vec)
	{
		List<AsPoint> result = new List<AsPoint>();
		AsPoint next = mons.m_pos.add(vec);
		foreach (HomeMonsterIcon other in _aMonster)
		{
			if (other == mons || other == _pickupMonster)
			{
				continue;
			}
			AsPoint dist = other.m_pos.subtract(next);
			if (dist.length < _NEAR_LENGTH)
			{
				result.Add(dist);
			}
		}
		return result;
	}
}
