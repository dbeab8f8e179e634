using System.Collections;
using UnityEngine;

/// <summary>
/// Stands in for the missing boss of a road: the boss's monster stands halfway along the road
/// between two camps (setUpName); a click goes to the boss's click callback.
/// </summary>
public class AreaIconBoss : AreaIconMonster
{
	private ProfileRouteBossInfo _bossInfo;
	private ClickCallback _cbClick;
	private AreaIconBase _baseIcon;

	public AreaIconBoss(ProfileRouteBossInfo bossInfo, int routeId, PriorityAreaMap priority, ArrayList aRegistFileName, ClickCallback cbClick, AreaIconBase baseIcon)
		: base(priority, (string)aRegistFileName[4])
	{
		_bossInfo = bossInfo;
		_cbClick = cbClick;
		_baseIcon = baseIcon;
		m_id = bossInfo.m_bossId;
		m_routeId = routeId;
		m_iconType = AreaIcon.ID_BOSS;
		_setIconMc(ResourceManager.getInstance().createResource("IconMc", MonsterCommon.getMonsterSwfPathBySpeciesId(bossInfo.m_speciesId)));
		_setButton(_iconMc, delegate(ButtonBase b, AsPoint p) {
			if (_cbClick != null) _cbClick(this, _bossInfo);
		});
	}

	//! 道の両端の拠点から位置を決める
	public void setUpName(int fromId, int toId)
	{
		Vector3 from = MapManager.GetInstance().GetMapObjectPosition(AreaCamp.getNullName(fromId));
		Vector3 to = MapManager.GetInstance().GetMapObjectPosition(AreaCamp.getNullName(toId));
		m_orgPoint = (from + to) / 2f;
	}

	//! 今いる拠点が変わった
	public void changeBase(AreaIconBase baseIcon)
	{
		_baseIcon = baseIcon;
	}
}
