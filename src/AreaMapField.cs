/*
 * Keeps a look point in map coordinates and places each registered icon on screen around it, with
 * offsets doubled while zoomed. Moves of the look point are straight-line interpolations counted
 * in frames. Zoom and effect timers count down in frames too, and all of them advance in control,
 * which then runs each icon's control and places the icons again. setup must run before addIcon,
 * since icons are attached to the map sprite. Clicks are accepted only between start and stop
 * while no move, zoom or effect runs, and isWait is true once stopped and idle.
 */
using System.Collections;
using pumpkin.display;
using UnityEngine;

/// <summary>
/// Stands in for the missing field of the area map: the camera's look point over the map
/// (m_look), which moves and zooms to icons and points over some frames, and the icons, placed on
/// the screen from their map points around the look point. While started (start) the field takes
/// clicks on its icons; stopped and with nothing moving it waits (isWait).
/// </summary>
public class AreaMapField
{
	/// <summary>
	/// Default length of a move in frames; startMoveToPoint divides it by the speed unless an
	/// explicit frame count is given.
	/// </summary>
	private static readonly int _MOVE_FRAME = ASutil.Calc15FrameRateTo(10);
	private static readonly int _ZOOM_FRAME = ASutil.Calc15FrameRateTo(10);
	private static readonly int _ANIME_FRAME = ASutil.Calc15FrameRateTo(20);
	/// <summary>
	/// Screen point where the look point is drawn; an icon at the look point sits exactly here.
	/// </summary>
	private const float _SCREEN_CX = 512f;
	private const float _SCREEN_CY = 288f;
	/// <summary>
	/// Multiplies map offsets from the look point while m_bZoom is true.
	/// </summary>
	private const float _ZOOM_SCALE = 2f;

	protected AreaProfile _areaProfile;
	private Sprite _mapSpr;
	private MovieClip _dragHelpMc;
	/// <summary>
	/// Registered icons; addIcon keeps it free of duplicates.
	/// </summary>
	private ArrayList _aIcon = new ArrayList();
	/// <summary>
	/// True between start and stop; click handling and isWait both depend on it.
	/// </summary>
	private bool _bExec = false;

	private Vector3 _moveFrom;
	private Vector3 _moveTo;
	/// <summary>
	/// The move runs while _moveCount &lt; _moveFrame; a fresh instance has both at 0, so no move
	/// is active.
	/// </summary>
	private int _moveFrame;
	private int _moveCount;
	/// <summary>
	/// Called once when the current move reaches its end; a new move replaces it without calling
	/// it.
	/// </summary>
	private ZnCallback.DefaultCallback _cbMoveEnd;

	private int _zoomDir;			// 1:寄る -1:離れる 0:止まっている
	private int _zoomCount;
	private int _animeCount;		// 新しい道・ギミックの演出

	public Vector3 m_look;
	public bool m_bDraw = true;
	/// <summary>
	/// Only changes when a zoom finishes in control or when endZoomAnime is immediate, so the scale
	/// jumps from 1 to 2 at the end of a zoom-in.
	/// </summary>
	public bool m_bZoom { get; private set; }

	public AreaMapField(AreaProfile areaProfile, ZnCallback.BoolCallback cbEnableUI)
	{
		_areaProfile = areaProfile;
	}

	public void setup(Sprite mapSpr, ArrayList aIcon, PriorityAreaMap priority, MovieClip dragHelpMc, string mapFile)
	{
		_mapSpr = mapSpr;
		// The map sprite goes on the icon layer and the drag help on the UI layer, hidden until
		// start.
		priority.getPriorityMc(PriorityAreaMap.PRIO_ICON).addChild(_mapSpr);
		_dragHelpMc = dragHelpMc;
		_dragHelpMc.visible = false;
		priority.getPriorityMc(PriorityAreaMap.PRIO_UI).addChild(_dragHelpMc);
		foreach (AreaIconBase icon in aIcon) {
			if (icon != null) addIcon(icon);
		}
	}

	public void addIcon(AreaIconBase icon)
	{
		// Adding an icon that is already registered does nothing.
		if (_aIcon.Contains(icon)) return;
		_aIcon.Add(icon);
		_mapSpr.addChild(icon.getIconBaseMc());
	}

	//! フィールドから外す (解放はしない)
	public void delIcon(AreaIconBase icon)
	{
		_aIcon.Remove(icon);
		// Detaches the clip only if it is still under the map sprite; the icon itself is not
		// released.
		if (icon.getIconBaseMc().parent == _mapSpr) _mapSpr.removeChild(icon.getIconBaseMc());
	}

	//! アイコンの画面上の位置
	public Vector3 calcIconPoint(AreaIconBase icon)
	{
		// With look (100,50) and icon at (130,40), unzoomed gives (542, 298) and zoomed gives
		// (572, 308); y is subtracted because map y grows upward while screen y grows downward.
		float scale = m_bZoom ? _ZOOM_SCALE : 1f;
		return new Vector3(_SCREEN_CX + (icon.m_orgPoint.x - m_look.x) * scale, _SCREEN_CY - (icon.m_orgPoint.y - m_look.y) * scale, 0f);
	}

	//==============================================================================
	// 注視点
	//------------------------------------------------------------------------------
	//! 今いる拠点を見る
	public void initLookPoint()
	{
		foreach (AreaIconBase icon in _aIcon) {
			// If no camp matches the user's base id, m_look is left as it was.
			if (icon.m_iconType == AreaIcon.ID_CAMP && icon.m_id == ProfileSystem.m_profileUser.m_baseId) {
				m_look = icon.m_orgPoint;
				return;
			}
		}
	}

	public void setIconPosition(AreaIconBase icon)
	{
		if (icon != null) m_look = icon.m_orgPoint;
	}

	public void setPosition(Vector3 pos)
	{
		m_look = pos;
	}

	public void startMoveToIcon(AreaIconBase icon, ZnCallback.DefaultCallback cbEnd = null, float speed = 1f, int frame = -1, int mode = 0)
	{
		// A null icon gives a zero-length move to the current look point, which still runs its
		// frames and calls cbEnd at the end.
		startMoveToPoint((icon != null) ? icon.m_orgPoint : m_look, cbEnd, speed, frame);
	}

	public void startMoveToPoint(Vector3 pt, ZnCallback.DefaultCallback cbEnd = null, float speed = 1f, int frame = -1)
	{
		_moveFrom = m_look;
		_moveTo = pt;
		// An explicit frame count wins; otherwise _MOVE_FRAME / speed, with speed floored at 0.01
		// and the result at least 1 (with _MOVE_FRAME 20 and speed 2, 10 frames).
		_moveFrame = Mathf.Max(1, (frame > 0) ? frame : (int)(_MOVE_FRAME / Mathf.Max(speed, 0.01f)));
		_moveCount = 0;
		_cbMoveEnd = cbEnd;
	}

	public bool isMove()
	{
		return _moveCount < _moveFrame;
	}

	//==============================================================================
	// ズーム
	//------------------------------------------------------------------------------
	public void startZoomAnimeToIcon(AreaIconBase icon)
	{
		startZoomAnimeToPoint((icon != null) ? icon.m_orgPoint : m_look);
	}

	public void startZoomAnimeToPoint(Vector3 pt)
	{
		// The move and the zoom countdown both last _ZOOM_FRAME calls of control, so the look
		// point arrives on the same frame the zoom completes.
		startMoveToPoint(pt, null, 1f, _ZOOM_FRAME);
		_zoomDir = 1;
		_zoomCount = _ZOOM_FRAME;
	}

	//! 寄っている途中
	public bool isZoomIn()
	{
		return _zoomDir == 1;
	}

	//! 離れている途中
	public bool isZoomOut()
	{
		return _zoomDir == -1;
	}

	//! 離れる (bImmediate ならすぐ)
	public void endZoomAnime(bool bImmediate)
	{
		if (bImmediate) {
			_zoomDir = 0;
			m_bZoom = false;
			return;
		}
		// m_bZoom stays true until the countdown ends in control.
		_zoomDir = -1;
		_zoomCount = _ZOOM_FRAME;
	}

	//==============================================================================
	// シンボルの演出
	//------------------------------------------------------------------------------
	public void moveSymbol(AreaSymbol symbol, ZnCallback.DefaultCallback cbEnd)
	{
		startMoveToIcon(symbol, cbEnd);
	}

	//! 寄って、見えるようにしてから呼び返す
	public void openSymbol(AreaSymbol symbol, ZnCallback.DefaultCallback cbEnd)
	{
		// The symbol becomes visible only after the camera has arrived.
		startMoveToIcon(symbol, delegate() {
			if (symbol != null) symbol.m_bVisible = true;
			if (cbEnd != null) cbEnd();
		});
	}

	public void setDispCamp(int campId, bool bDisp)
	{
		foreach (AreaIconBase icon in _aIcon) {
			if (icon.m_iconType == AreaIcon.ID_CAMP && icon.m_id == campId) icon.m_bVisible = bDisp;
		}
	}

	//! 拠点から出る新しい道 (発見フラグ 4 の付いた道のルートID)
	public ArrayList getNewRoadIds(int campId)
	{
		ArrayList aId = new ArrayList();
		AreaCampProfile camp = _areaProfile.findCampProfile(campId);
		if (camp == null) return aId;
		foreach (AreaCampConnectProfile connect in camp.m_aConnect) {
			if ((connect.m_condition & 4) != 0) aId.Add(connect.m_routeId);
		}
		return aId;
	}

	public void dispNewRoadCamp(bool bCamera, ArrayList aRoad)
	{
		// Only starts the effect countdown, which blocks clicks and isWait until it reaches 0.
		_animeCount = _ANIME_FRAME;
	}

	public bool isNewRoad()
	{
		return _animeCount > 0;
	}

	public void dispGimikAnime(string areaNamePath, string name, int moveType)
	{
		_animeCount = _ANIME_FRAME;
	}

	//! カメラの移動範囲 (ここでは範囲を付けない)
	public void changeLimit(string limitName)
	{
	}

	//! アイコンの表示を今の状態に合わせる
	public void iconUpdate(string symbolFile)
	{
		// Places the icons for the current look point without advancing any timer.
		_placeIcons();
	}

	//==============================================================================
	// 状態
	//------------------------------------------------------------------------------
	public void start()
	{
		_bExec = true;
		if (_dragHelpMc != null) _dragHelpMc.visible = true;
	}

	public void stop()
	{
		_bExec = false;
		if (_dragHelpMc != null) _dragHelpMc.visible = false;
	}

	public bool isExec()
	{
		return _bExec;
	}

	private bool _isAnime()
	{
		// A move, a zoom in either direction or an effect countdown each count as animating.
		return isMove() || _zoomDir != 0 || _animeCount > 0;
	}

	public bool isWait()
	{
		return !_bExec && !_isAnime();
	}

	public bool isEnableClick()
	{
		return _bExec && !_isAnime();
	}

	public void control()
	{
		if (isMove()) {
			_moveCount++;
			// Linear step: from (0,0) to (100,0) over 10 frames gives (10,0) after the first call
			// and exactly (100,0) after the tenth, since the ratio then reaches 1.
			m_look = _moveFrom + (_moveTo - _moveFrom) * ((float)_moveCount / _moveFrame);
			if (!isMove() && _cbMoveEnd != null) {
				// The field is cleared before the call so the callback can start another move with
				// its own callback.
				ZnCallback.DefaultCallback cb = _cbMoveEnd;
				_cbMoveEnd = null;
				cb();
			}
		}
		// When the countdown ends, a zoom-in leaves m_bZoom true and a zoom-out leaves it false.
		if (_zoomDir != 0 && --_zoomCount <= 0) {
			m_bZoom = (_zoomDir == 1);
			_zoomDir = 0;
		}
		if (_animeCount > 0) _animeCount--;
		// Iterates a copy so icon.control can add or remove icons during the loop.
		foreach (AreaIconBase icon in _aIcon.ToArray()) {
			icon.control();
		}
		_placeIcons();
	}

	private void _placeIcons()
	{
		// m_bDraw hides the whole map sprite; icon positions are still updated.
		if (_mapSpr != null) _mapSpr.visible = m_bDraw;
		foreach (AreaIconBase icon in _aIcon) {
			icon.m_baseVec = calcIconPoint(icon);
			icon.getIconBaseMc().x = icon.m_baseVec.x;
			icon.getIconBaseMc().y = icon.m_baseVec.y;
		}
	}

	public void release()
	{
		stop();
		// A copy is needed because delIcon removes from _aIcon.
		foreach (AreaIconBase icon in _aIcon.ToArray()) {
			delIcon(icon);
		}
		if (_dragHelpMc != null && _dragHelpMc.parent != null) _dragHelpMc.parent.removeChild(_dragHelpMc);
		if (_mapSpr != null && _mapSpr.parent != null) _mapSpr.parent.removeChild(_mapSpr);
	}
}
