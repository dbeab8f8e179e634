/*
 * A camp icon is placed at the map point named by getNullName, and visibility follows the
 * profile's condition. update is called with a fresh profile. It records the matching move profile
 * and, only for the camp the user stands on, makes one arrow clip and button per open road. Arrows
 * are kept in two tables keyed by destination id. Clicking the camp or an arrow sets the inherited
 * _command and reports through _cbClick. clearArrow and release undo the arrows.
 */
using System.Collections;
using pumpkin.display;
using UnityEngine;

/// <summary>
/// Stands in for the missing camp of the area map: the icon of a base (AreaCampProfile) at its
/// point of the map (m_nullName). The camp the party stands on shows an arrow for each open road;
/// an arrow sets the destination and sends command 4, the camp itself sends its own command.
/// </summary>
public class AreaCamp : AreaSymbol
{
	private const string _ICON_PATH = "map/AreaMap/icon/";

	protected AreaProfile _areaProfile;
	protected AreaCampProfile _profile;
	protected ClickCallback _cbClick;
	protected string _symbolFile;
	/// <summary>
	/// _aArrow and _aArrowButton always share the same keys. Entries are added together in update
	/// and cleared together in clearArrow.
	/// </summary>
	private Hashtable _aArrow = new Hashtable();		// 行き先ID -> 矢印
	private Hashtable _aArrowButton = new Hashtable();	// 行き先ID -> ボタン
	/// <summary>
	/// This flag only gates the camp icon's own click. Arrow clicks check the base class flags
	/// instead.
	/// </summary>
	private bool _bCampButton = true;
	/// <summary>
	/// Stays null until update finds a move profile with this camp's id. A camp click before that
	/// passes null to the callback.
	/// </summary>
	protected AreaMoveProfile _moveProfile;			// この拠点からのエリア移動
	private MovieClip _beforeMoveMc;

	public AreaCamp(AreaProfile areaProfile, AreaCampProfile profile, PriorityAreaMap priority, ClickCallback cbClick, ArrayList aRegistFileName)
		: base(profile, priority)
	{
		_areaProfile = areaProfile;
		_profile = profile;
		_cbClick = cbClick;
		// Entry 4 of the registered file list is the clip file used for both the name plate and
		// the arrows.
		_symbolFile = (string)aRegistFileName[4];
		m_id = profile.m_id;
		m_iconType = AreaIcon.ID_CAMP;
		// The position name must be set before m_orgPoint, which looks the point up by that name.
		m_nullName = getNullName(profile.m_id);
		m_orgPoint = MapManager.GetInstance().GetMapObjectPosition(m_nullName);
		_setIconMc(ResourceManager.getInstance().createResource("IconMc", _ICON_PATH + profile.m_iconFile));
		_setNameMc(ResourceManager.getInstance().createResource("campNameMc", _symbolFile), profile.m_name);
		// The child clip is optional. When it is absent, the arrival-animation methods fall back
		// as shown below.
		_beforeMoveMc = _iconMc.getChildByName("beforeMoveMc") as MovieClip;
		_setButton(_iconMc, _onClick);
		m_bVisible = (profile.m_condition != 0);
	}

	public AreaCampProfile m_profile { get { return _profile; } }
	public ArrayList m_aConnect { get { return _profile.m_aConnect; } }
	public bool m_bCamp { get { return _profile.m_bCamp; } }
	public int m_condition { get { return _profile.m_condition; } }
	public int m_type { get { return _profile.m_type; } }
	public string m_nullName { get; private set; }		//!< マップ上の位置の名前

	//! 今のエリアマップで拠点 baseId の位置の名前
	public static string getNullName(int baseId)
	{
		AreaMap map = ProcessMain.getInstance().m_currentProcess as AreaMap;
		// Joins the current AreaMap's m_areaNamePath with the camp number. When the current
		// process is not an AreaMap, the path part is empty and the name starts with ".iconMc".
		return Printf.printf("%s.iconMc.camp%03d", (map != null) ? map.m_areaNamePath : string.Empty, baseId);
	}
	public AreaCampInfo m_campInfo { get; protected set; }	//!< 拠点の情報板 (無ければ null)

	//! 拠点そのものを押したときのコマンド
	protected virtual int _getCommand()
	{
		// Subclasses override this to send a different command when the camp itself is pressed.
		return 14;
	}

	private void _onClick(ButtonBase button, AsPoint pt)
	{
		// While the camp button is disabled, a click neither sets _command nor calls back.
		if (!_bCampButton) return;
		_command = _getCommand();
		if (_cbClick != null) _cbClick(this, _moveProfile);
	}

	public void enableCampButton(bool bEnable)
	{
		_bCampButton = bEnable;
	}

	//==============================================================================
	// 道の矢印
	//------------------------------------------------------------------------------
	/// <summary>
	/// Refreshes the camp from its profile: hidden while its condition is 0, and when the party
	/// stands on it an arrow toward each connected camp whose road and camp are open.
	/// </summary>
	public void update(AreaCampProfile profile, ArrayList aRegistFileName, ArrayList aCurrentCamp, ArrayList aMove, string currentNullName)
	{
		_profile = profile;
		m_bVisible = (profile.m_condition != 0);
		foreach (AreaMoveProfile move in aMove) {
			// If several moves match, the last one wins. If none matches, the previous
			// _moveProfile is kept.
			if (move.m_id == profile.m_id) _moveProfile = move;
		}
		// Only the camp at the user's current base gets arrows. Every other camp returns after
		// refreshing its profile and visibility.
		if (profile.m_id != ProfileSystem.m_profileUser.m_baseId) return;
		foreach (AreaCampConnectProfile connect in profile.m_aConnect) {
			// Closed roads are skipped, and so are destinations that already have an arrow, so
			// calling update again does not stack duplicate arrows.
			if (connect.m_condition == 0 || _aArrow.ContainsKey(connect.m_id)) continue;
			AreaCampProfile to = _areaProfile.findCampProfile(connect.m_id);
			if (to == null || to.m_condition == 0) continue;
			MovieClip arrowMc = ResourceManager.getInstance().createResource("arrowMc", (string)aRegistFileName[4]);
			TextControl.setText(arrowMc.getChildByTree("textMc.textDt"), to.m_name);
			_iconBaseMc.addChild(arrowMc);
			// The destination id is copied into a local so each arrow's handler keeps its own id.
			int toId = connect.m_id;
			ButtonBase button = new ButtonBase(arrowMc, delegate(ButtonBase b, AsPoint p) {
				// The arrow checks the AreaSymbol enable flags, not _bCampButton.
				if (!_bEnable || !_bBtnEnable) return;
				ProfileSystem.m_profileUser.m_toBaseId = toId;
				_command = 4;
				// It stores the destination as m_toBaseId and sets command 4 before calling back
				// with the connection rather than the move profile.
				if (_cbClick != null) _cbClick(this, connect);
			});
			ButtonManager.getInstance().addButton(button, AreaMap.BUTTON_PRIO_ARROW);
			_aArrow[toId] = arrowMc;
			_aArrowButton[toId] = button;
		}
	}

	public void clearArrow()
	{
		foreach (ButtonBase button in _aArrowButton.Values) {
			// Buttons are taken out of ButtonManager and clips out of their parents, then both
			// tables are emptied so the next update can create fresh arrows.
			ButtonManager.getInstance().delButton(button, true);
		}
		foreach (MovieClip arrowMc in _aArrow.Values) {
			if (arrowMc.parent != null) arrowMc.parent.removeChild(arrowMc);
		}
		_aArrow.Clear();
		_aArrowButton.Clear();
	}

	//! 行き先 baseId への矢印を押せるか
	public void enableArrowButton(bool bEnable, int baseId)
	{
		// Hashtable returns null for a missing key, so an unknown baseId changes nothing.
		// Disabling hides the clip and unregisters the button but keeps both in the tables, so
		// re-enabling adds back the same button.
		MovieClip arrowMc = _aArrow[baseId] as MovieClip;
		if (arrowMc != null) arrowMc.visible = bEnable;
		ButtonBase button = _aArrowButton[baseId] as ButtonBase;
		if (button == null) return;
		if (bEnable) {
			ButtonManager.getInstance().addButton(button, AreaMap.BUTTON_PRIO_ARROW);
		} else {
			ButtonManager.getInstance().delButton(button, false);
		}
	}

	public void changeArrowName(int baseId, string name)
	{
		MovieClip arrowMc = _aArrow[baseId] as MovieClip;
		if (arrowMc != null) TextControl.setText(arrowMc.getChildByTree("textMc.textDt"), name);
	}

	//! シナリオで変わった状態を表示に反映する
	public void changeDataFromScript()
	{
		m_bVisible = (_profile.m_condition != 0);
		// The name plate is shown or hidden together with the icon.
		visibleName(_profile.m_condition != 0);
	}

	public override void verifyProfile(AreaProfile areaProfile, ArrayList aRegistFileName)
	{
		_areaProfile = areaProfile;
		AreaCampProfile profile = areaProfile.findCampProfile(m_id);
		// If the area no longer has a profile for this id, the old profile is kept.
		if (profile != null) _profile = profile;
		m_bVisible = (_profile.m_condition != 0);
	}

	//==============================================================================
	// 到着の演出
	//------------------------------------------------------------------------------
	public void animeBeforeMove(string label)
	{
		if (_beforeMoveMc != null) ZnUtils.playLabel(_beforeMoveMc, label);
	}

	//! 到着の演出が終わった
	public bool isAnimeBeforeMove()
	{
		// Counts as finished when there is no arrival clip, when the clip has stopped, or when it
		// has reached the "end" label.
		return _beforeMoveMc == null || !_beforeMoveMc.isPlaying || _beforeMoveMc.currentLabel == "end";
	}

	//! 馬車が来る位置 (画面)
	public Vector2 getBeforePos()
	{
		// Uses the arrival clip's origin, or the icon base when there is none, converted to global
		// screen coordinates.
		DisplayObject mc = (_beforeMoveMc != null) ? (DisplayObject)_beforeMoveMc : _iconBaseMc;
		return mc.localToGlobal(new Vector2());
	}

	//! この拠点から toBaseId への道の作戦会議
	public ProfileBriefing getProfileBriefing(int toBaseId)
	{
		// Returns null when no route joins this camp to toBaseId.
		AreaRouteProfile route = _areaProfile.getRouteProfileFormToBaseId(m_id, toBaseId);
		if (route == null) return null;
		// 受注中の討伐クエストがこの道なら指名手配
		BriefingHuntData hunt = null;
		// Each accepted hunt quest at the current place is resolved to its route. When that is the
		// same route object, hunt data is built from the quest's monster, progress and count, and
		// the last match wins.
		foreach (Equest equest in EquestManager.getInstance().getAcceptHuntQuest(ProfileSystem.m_profileUser.m_placeSpec)) {
			EquestAttainHuntData attain = (EquestAttainHuntData)equest.m_currentPhaseData.m_attainData;
			if (_areaProfile.getRouteProfileFormToBaseId(attain.m_fieldSpec.fromBase, attain.m_fieldSpec.toBase) == route)
				hunt = new BriefingHuntData { m_monsId = attain.m_monsId, m_huntCount = equest.m_phaseProgressNow, m_huntMax = attain.m_numMons };
		}
		// The remaining briefing arguments are fixed as 0, false or null.
		return new ProfileBriefing(0, route.m_name, route.m_level, route.m_needPoint, false, route.m_averageLv, route.m_waveNum, 0, null, hunt, null, null, null);
	}

	public override void release()
	{
		// Arrows are removed before the base class releases the icon and name clips.
		clearArrow();
		base.release();
	}
}
