/*
 * Displays a small map for one world and area as a sprite and places markers on it at city and
 * dungeon icon positions. setWorldAndArea loads the base clip for the pair, shows or hides flag
 * icons from flag data, and shows the route of each road the user's profile lists for that area.
 * Markers go into four dictionaries, split into camp and dungeon: replaceable ones are keyed by
 * base id and appended ones by insertion order. clearAllSymbol empties all of them on every call
 * to setWorldAndArea. Markers of the attention type also become buttons whose click, hover and
 * leave events reach the callbacks set by setRulaMarkCallback, with the base id and icon type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.ui.tween;
using pumpkin.swf;

// MiniAreaMap
public class MiniAreaMap : Sprite
{
	//=========================================================================
	//	Constant
	//=========================================================================
	public const string		RESOURCE_PATH	= "map/miniAreaMap/minimapBase.swf";
	/// <summary>
	/// Symbol types choose which clip marker creation builds from the minimap base resource; 0 is
	/// not a valid type.
	/// </summary>
	public const int		SYMBOL_TYPE_INVALID		= 0;
	public const int		SYMBOL_TYPE_FLAG		= 1;	// flag (!).
	public const int		SYMBOL_TYPE_FLAG_ORDER	= 2;	// flag order (2^n order, ex. 2,4,8).
	public const int		SYMBOL_TYPE_AREA		= 3;	// area movie.
	public const int		SYMBOL_TYPE_MARK		= 4;	// mark (×).
	public const int		SYMBOL_TYPE_RULA_MARK	= 5;	// RULA Attention mark.

	//=========================================================================
	//	Member Variables / Properties
	//=========================================================================
	private int						_worldId	= -1;
	private int						_areaId		= -1;
	private MovieClip				_baseMc		= null;
	public MovieClip				m_baseMc {
		get { return _baseMc; }
	}
	/// <summary>
	/// Set symbols for camps, one per base id; setSymbol replaces an existing entry, and
	/// clearSymbol leaves a null value behind.
	/// </summary>
	private Dictionary<int, MovieClip>	_aSetSymbolMc		= new Dictionary<int, MovieClip>();
	/// <summary>
	/// Added symbols for camps, keyed 0, 1, 2 and so on in the order addSymbolByPoint creates them.
	/// </summary>
	private Dictionary<int, MovieClip>	_aAddSymbolMc		= new Dictionary<int, MovieClip>();
	private Dictionary<int, MovieClip>	_aSetDungeonMc		= new Dictionary<int, MovieClip>();
	private Dictionary<int, MovieClip>	_aAddDungeonMc		= new Dictionary<int, MovieClip>();
	/// <summary>
	/// Buttons made for attention marks on camps, keyed by base id; the dungeon dictionary below
	/// does the same for dungeons.
	/// </summary>
	private Dictionary<int, ButtonBase>	_aCampSymbolButton	= new Dictionary<int, ButtonBase>();
	private Dictionary<int, ButtonBase>	_aDungeonSymbolButton	= new Dictionary<int, ButtonBase>();
	/// <summary>
	/// Shared clip for the plain flag symbol, created once and reused for every flag marker; each
	/// flag request sets its x and y, so the latest position wins.
	/// </summary>
	private MovieClip				_pointMc;

	//=========================================================================
	//	Member Functions
	//=========================================================================
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="worldId">ワールドID.</param>
	/// <param name="areaId">エリアID.</param>
	public MiniAreaMap(int worldId, int areaId)
	{
		// ベースMCを設定.
		setWorldAndArea(worldId, areaId);
	}
	/// <summary>
	/// リリース.
	/// </summary>
	public void release()
	{
		// Event Release.
		_cbRulaMarkClick = null;
		_cbRulaMarkOver = null;
		_cbRulaMarkOut = null;

		// すべてのシンボルを消去.
		clearAllSymbol();

		// シンボル点生成MCを消去.
		if (_pointMc != null && _pointMc.parent != null) {
			_pointMc.parent.removeChild(_pointMc);
		}

		// ベースMCを消去.
		base.removeChild(_baseMc);
		_baseMc			= null;
		_pointMc		= null;
		// Symbols were cleared above while these dictionaries still existed; once they are null,
		// symbol methods would fail, so the map is not used after release.
		_aSetSymbolMc	= null;
		_aAddSymbolMc	= null;
		_aSetDungeonMc	= null;
		_aAddDungeonMc	= null;
		if (_aCampSymbolButton != null) {
			foreach (ButtonBase buttonBase in _aCampSymbolButton.Values) {
				ButtonManager.getInstance().delButton(buttonBase, true);
			}
			_aCampSymbolButton = null;
		}
		if (_aDungeonSymbolButton != null) {
			foreach (ButtonBase buttonBase in _aDungeonSymbolButton.Values) {
				ButtonManager.getInstance().delButton(buttonBase, true);
			}
			_aDungeonSymbolButton = null;
		}
	}
	/// <summary>
	/// ベースを変更.
	/// </summary>
	/// <param name="worldId">ワールドID.</param>
	/// <param name="areaId">エリアID.</param>
	public void setWorldAndArea(int worldId, int areaId)
	{
		// Loading happens only when the pair changes; for the same pair, only the symbols are
		// cleared at the end.
		if (_worldId != worldId || _areaId != areaId) {
			var worldAreaInfo = AreaMapFlagManager.getInstance().getWorldAreaInfo( worldId, areaId );
			DebugUtil.assert( worldAreaInfo != null, "MiniAreaMap.as:93" );
			var uniqueName = worldAreaInfo.m_uniqueName;
			DebugUtil.assert( uniqueName != null, "MiniAreaMap.as:95" );
			DebugUtil.assert( uniqueName != String.Empty, "MiniAreaMap.as:96" );
	
			_worldId = worldId;
			_areaId = areaId;
	
			// 前回のベースMCを削除.
			if (_baseMc != null) {
				base.removeChild(_baseMc);
				_baseMc = null;
			}
	
			// シンボル生成組込用MCを生成.
			string resName = "miniAreaMap/w01_minimap.swf";
			if( uniqueName == "w99_slimeMc" ) {
				resName = "miniAreaMap/w99_slime.swf";
			} else if ( uniqueName == "w99_turtleMc" ) {
				resName = "miniAreaMap/w99_turtle.swf";
			}
			_baseMc = ResourceManager.getInstance().createResource(uniqueName, "map/"+resName);
			DebugUtil.assert(_baseMc != null, "MiniAreaMap.as:110");
			DebugUtil.assert(_baseMc.getChildByName("iconMc") != null, "MiniAreaMap.as:111");
			base.addChild(_baseMc);
	
			// Each flag maps to an icon named obj plus its three-digit id, so flag 7 maps to
			// obj007. The icon is shown when the flag's value is non-zero and hidden when it is
			// zero, and flags without such an icon are skipped.
			ArrayList aData = AreaMapFlagManager.getInstance().getFlagDataArrayByArea(_worldId, _areaId);
			foreach (AreaMapFlagData x in aData) {
				var name = Printf.printf("obj%03d", x.m_flagId);
				var mc = _baseMc.getChildByTree("iconMc").getChildByName(name) as MovieClip;
				if( mc != null ) {
					if( x.m_value != 0 )	mc.visible	= true;
					else					mc.visible	= false;
				}
			}
	
			// 常未経路をすべてdisableにする.
			MovieClip moveRootMc = _baseMc.getChildByNameNullable("moveMc") as MovieClip;
			// 子供のMC一覧を取得.
			ArrayList aMovieClipMc = ASutil.getChildList(moveRootMc);
			// First every route is reset: its parts clip is made visible and its route clip
			// hidden.
			foreach (MovieClip moveMc in aMovieClipMc) {
				if (moveMc.getChildByNameNullable("partsMc") != null) {
					moveMc.getChildByName("partsMc").visible = true;
				}
				if (moveMc.getChildByNameNullable("routeMc") != null) {
					moveMc.getChildByName("routeMc").visible = false;
				}
			}
	
			// 経路のEnable化を行う.
			ProfileMiniMapRoad profileMiniMapData = ProfileSystem.m_profileUser.m_miniMap.getRoadData(_worldId, _areaId);
			// Then, for each road the user has recorded in this area, the pair is swapped so the
			// route shows and the parts clip hides. A road whose clip is missing is skipped, and
			// with no record every route stays reset.
			if (profileMiniMapData != null) {
				foreach (int roadId in profileMiniMapData.m_aRoadId) {
					AreaRoiuteListParam roiuteParam = ProfileSystem.getInstance().m_areaCampList.getRoadParam(roadId);
					MovieClip rootMc = _baseMc.getChildByTreeNullable("moveMc." + roiuteParam.m_name) as MovieClip;
					if (rootMc != null) {
						if (rootMc.getChildByNameNullable("partsMc") != null) {
							rootMc.getChildByName("partsMc").visible = false;
						}
						if (rootMc.getChildByNameNullable("routeMc") != null) {
							rootMc.getChildByName("routeMc").visible = true;
						}
					}
				}
			}
		}
		clearAllSymbol();
	}
	/// <summary>
	/// BaseIDに合うベース用MCを取得関数.
	/// </summary>
	private MovieClip _getBaseMovieClipByBaseId(int baseId, int type = AreaMapFlagData.AreaMapFlagType.CAMP)
	{
		// Dungeons are looked up as dungeon plus three digits and any other type as city plus
		// three digits; dungeon id 12 gives iconMc.dungeon012.
		string format;
		switch (type) {
		case AreaMapFlagData.AreaMapFlagType.DUNGEON:
			format = "dungeon%03d";
			break;
		case AreaMapFlagData.AreaMapFlagType.CAMP:
		default:
			format = "city%03d";
			break;
		}
		string mcName = Printf.printf(format, baseId);
		MovieClip mc = _baseMc.getChildByTree("iconMc."+mcName) as MovieClip;
		return (mc);
	}
	/// <summary>
	/// シンボル生成関数.
	/// </summary>
	private MovieClip _createSymbolMovieClipByPoint(AsPoint point, int symbolType)
	{
		// シンボル点生成用MCを生成.
		if (_pointMc == null) {
			// Created lazily on the first symbol request of any type, even when that request is
			// not for a flag.
			_pointMc = ResourceManager.getInstance().createResource("pointMc", RESOURCE_PATH);
		}
		MovieClip mc = null;
		switch (symbolType) {
		case SYMBOL_TYPE_FLAG:
			mc = _pointMc;
			break;
		case SYMBOL_TYPE_FLAG_ORDER:
			mc = ResourceManager.getInstance().createResource("orderMc", RESOURCE_PATH);
			break;
		case SYMBOL_TYPE_AREA:
			mc = ResourceManager.getInstance().createResource("areaMc", RESOURCE_PATH);
			break;
		case SYMBOL_TYPE_MARK:
			mc = ResourceManager.getInstance().createResource("markMc", RESOURCE_PATH);
			break;
		case SYMBOL_TYPE_RULA_MARK:
			mc = ResourceManager.getInstance().createResource("rulaMarkMc", RESOURCE_PATH);
			break;
		default:
			DebugUtil.assert(false, "MiniAreaMap.as:185");
			break;
		}
		DebugUtil.assert(mc != null, "MiniAreaMap.as:186");
		// The point is in base clip coordinates, so the marker is added directly to the base clip.
		mc.x = point.x;
		mc.y = point.y;
		_baseMc.addChild(mc);
	
		return (mc);
	}
	private MovieClip _createSymbolMovieClip(int baseId, int symbolType, int type = 0)
	{
		// ベースIDからベースのスクリーン上の座標を取得.
		AsPoint point = getBasePoint(baseId, type);
		if (point != null) {
			return (_createSymbolMovieClipByPoint(point, symbolType));
		}
		// Null when the base icon does not exist, in which case no marker is made.
		return (null);
	}
	/// <summary>
	/// シンボルMovieClip配列の削除関数.
	/// </summary>
	private void _removeSymbolMovieClipArray(Dictionary<int, MovieClip> aSymbolMc)
	{
		DebugUtil.assert(aSymbolMc != null, "MiniAreaMap.as:203");
		foreach (MovieClip mc in aSymbolMc.Values) {
			// Null entries left by clearSymbol and markers already detached are skipped.
			if (mc != null && mc.parent != null) {
				mc.parent.removeChild(mc);
			}
		}
	}
	/// <summary>
	/// 指定されたIDのベースのスクリーン上の座標を取得.
	/// </summary>
	/// <param name="baseId">対象ベースID.</param>
	/// <param name="type">ベースのタイプ.</param>
    /// <returns></returns>
	public AsPoint getBasePoint(int baseId, int type = 0)
	{
		MovieClip mc = _getBaseMovieClipByBaseId(baseId, type);
		if (mc != null) {
			var point = new AsPoint();
			// Converts the icon's position inside iconMc to base clip coordinates by scaling and
			// then offsetting; an icon at 100,50 inside an iconMc scaled 0.5 and placed at 20,10
			// gives 70,35.
			point.x = _baseMc.getChildByName("iconMc").scaleX * mc.x;
			point.y = _baseMc.getChildByName("iconMc").scaleY * mc.y;
			point.x += _baseMc.getChildByName("iconMc").x;
			point.y += _baseMc.getChildByName("iconMc").y;
			return (point);
		}
		return (null);
	}
	/// <summary>
	/// シンボルを配置関数.
	/// </summary>
	/// <param name="baseId">対象ベースID.</param>
	/// <param name="symbolType">シンボルタイプ.</param>
	/// <param name="type">ベースのタイプ.</param>
    public void setSymbol(int baseId, int symbolType = SYMBOL_TYPE_FLAG, int type = 0)
    {
		// Any set symbol for this base id and type is cleared first, so at most one exists for
		// each pair.
		DebugUtil.assert(_baseMc != null, "MiniAreaMap.as:223");

		// 設定前に設定済みのシンボルを削除.
		clearSymbol(baseId, type);

		// シンボル生存用MC作成.
		MovieClip mc = _createSymbolMovieClip(baseId, symbolType, type);
		if (mc != null) {
			// 配列に配置.
			if (type == AreaMapFlagData.AreaMapFlagType.CAMP) {
				// Any type other than CAMP is stored on the dungeon side.
				_aSetSymbolMc[baseId] = mc;
				if (symbolType == SYMBOL_TYPE_RULA_MARK) {
					// Only attention marks become buttons; their handlers find the button again in
					// this dictionary to report the base id.
					_aCampSymbolButton[baseId] = new ButtonBase(mc, _cbMarkSymbolClick, _cbMarkSymbolOver, _cbMarkSymbolOut, null);
					ButtonManager.getInstance().addButton(_aCampSymbolButton[baseId], 0, false);
				}
			} else {
				_aSetDungeonMc[baseId] = mc;
				if (symbolType == SYMBOL_TYPE_RULA_MARK) {
					_aDungeonSymbolButton[baseId] = new ButtonBase(mc, _cbMarkSymbolClick, _cbMarkSymbolOver, _cbMarkSymbolOut, null);
					ButtonManager.getInstance().addButton(_aDungeonSymbolButton[baseId], 0, false);
				}
			}
		}

	}
	/// <summary>
	/// シンボルを消去関数.
	/// </summary>
	/// <param name="baseId">対象ベースID.</param>
	/// <param name="type">ベースのタイプ.</param>
    public void clearSymbol(int baseId, int type = 0) {
		// 配列内のシンボルを削除.
		MovieClip mc = null;
		// The dictionary entry is kept with a null value rather than removed.
		if (type == AreaMapFlagData.AreaMapFlagType.CAMP) {
			if (_aSetSymbolMc.ContainsKey(baseId)) {
				mc = _aSetSymbolMc[baseId];
				_aSetSymbolMc[baseId] = null;
			}
			if (_aCampSymbolButton.ContainsKey(baseId)) {
				ButtonManager.getInstance().delButton(_aCampSymbolButton[baseId], true);
			}
		} else {
			if (_aSetDungeonMc.ContainsKey(baseId)) {
				mc = _aSetDungeonMc[baseId];
				_aSetDungeonMc[baseId] = null;
			}
			if (_aDungeonSymbolButton.ContainsKey(baseId)) {
				ButtonManager.getInstance().delButton(_aDungeonSymbolButton[baseId], true);
			}
		}
		// Detaches the clip only if it is still on the display list.
		if (mc != null && mc.parent != null) {
			mc.parent.removeChild(mc);
		}

	}
	/// <summary>
	/// シンボルを追加関数.
	/// </summary>
	/// <param name="baseId">対象ベースID.</param>
	/// <param name="symbolType">シンボルタイプ.</param>
	public void addSymbol(int baseId, int symbolType = SYMBOL_TYPE_FLAG, int type = AreaMapFlagData.AreaMapFlagType.CAMP) {
		DebugUtil.assert(_baseMc != null, "MiniAreaMap.as:258");

		// ベースIDからベースのスクリーン上の座標を取得.
		AsPoint point = getBasePoint(baseId, type);
		addSymbolByPoint(point, symbolType, type);
	}
	public void addSymbolByPoint(AsPoint point, int symbolType = SYMBOL_TYPE_FLAG, int type = AreaMapFlagData.AreaMapFlagType.CAMP) {

		// シンボル生存用MC作成.
		MovieClip mc = _createSymbolMovieClipByPoint(point, symbolType);
		if (mc != null) {
			// 配列に配置.
			if (type == AreaMapFlagData.AreaMapFlagType.CAMP) {
				// Keys come from the current count, so each appended marker gets the next index
				// and never replaces another.
				_aAddSymbolMc.Add(_aAddSymbolMc.Count, mc);
			} else {
				_aAddDungeonMc.Add(_aAddDungeonMc.Count, mc);
			}
		}
	}
	/// <summary>
	/// 配列に登録されたシンボルを削除関数.
	/// </summary>
	public void clearAllSymbol() {
		// SetSymbolMovieClipを削除.
		_removeSymbolMovieClipArray(_aSetSymbolMc);
		// Each dictionary is replaced by a new empty one after its clips are detached, so old
		// entries, including nulls, are dropped.
		_aSetSymbolMc = null;
		_aSetSymbolMc = new Dictionary<int, MovieClip>();

		// AddSymbolMovieClipを削除.
		_removeSymbolMovieClipArray(_aAddSymbolMc);
		_aAddSymbolMc = null;
		_aAddSymbolMc = new Dictionary<int, MovieClip>();

		// SetDungeonMovieClipを削除.
		_removeSymbolMovieClipArray(_aSetDungeonMc);
		_aSetDungeonMc = new Dictionary<int, MovieClip>();

		// AddDungeonMovieClipを削除.
		_removeSymbolMovieClipArray(_aAddDungeonMc);
		_aAddDungeonMc = new Dictionary<int, MovieClip>();

		// Buttons are deleted from the button manager before their dictionaries are replaced.
		foreach (var x in _aCampSymbolButton.Values) {
			ButtonManager.getInstance().delButton( x, true );
		}
		_aCampSymbolButton = new Dictionary<int, ButtonBase>();

		foreach (var x in _aDungeonSymbolButton.Values) {
			ButtonManager.getInstance().delButton( x, true );
		}
		_aDungeonSymbolButton = new Dictionary<int, ButtonBase>();
	}
	/// <summary>
	/// Tells whether the map currently shows the given world and area pair.
	/// </summary>
	public bool isWorld(int worldId, int areaId) {
		return (_worldId == worldId && _areaId == areaId);
	}

	//========================================================================
	//	event
	//========================================================================
    public delegate void setRulaMarkCallbackCallback(int worldId, int areaId, int baseId, int iconType);
	private setRulaMarkCallbackCallback _cbRulaMarkClick;
	private setRulaMarkCallbackCallback _cbRulaMarkOver;
	private setRulaMarkCallbackCallback _cbRulaMarkOut;
	/// <summary>
	/// The three callbacks are replaced together; passing null for one turns that event off.
	/// </summary>
	public void setRulaMarkCallback(setRulaMarkCallbackCallback click, setRulaMarkCallbackCallback over, setRulaMarkCallbackCallback sout) {
		_cbRulaMarkClick = click;
		_cbRulaMarkOver = over;
		_cbRulaMarkOut = sout;
	}
	/// <summary>
	/// The clicked button is searched among camps (icon type 0), then dungeons (icon type 1); the
	/// callback runs once per map on a match and is skipped when unset.
	/// </summary>
	private void _notifyMarkSymbolClick(ButtonBase buttonMc, AsPoint pt, setRulaMarkCallbackCallback cbFunction) {
		if (cbFunction == null) {
			return;
		}
		foreach (int key in _aCampSymbolButton.Keys) {
			var anotherMc = (ButtonBase)_aCampSymbolButton[key];
			if( buttonMc == anotherMc ) {
				cbFunction(_worldId, _areaId, key, 0);
				break;
			}
		}
		foreach (int key in _aDungeonSymbolButton.Keys) {
			var anotherMc = (ButtonBase)_aDungeonSymbolButton[key];
			if( buttonMc == anotherMc ) {
				cbFunction(_worldId, _areaId, key, 1);
				break;
			}
		}
	}
	/// <summary>
	/// Click, hover and leave share one search and differ only in which callback receives the
	/// result.
	/// </summary>
	private void _cbMarkSymbolClick(ButtonBase buttonMc, AsPoint pt) {
		_notifyMarkSymbolClick(buttonMc, pt, _cbRulaMarkClick);
	}
	private void _cbMarkSymbolOver(ButtonBase buttonMc, AsPoint pt) {
		_notifyMarkSymbolClick(buttonMc, pt, _cbRulaMarkOver);
	}
	private void _cbMarkSymbolOut(ButtonBase buttonMc, AsPoint pt) {
		_notifyMarkSymbolClick(buttonMc, pt, _cbRulaMarkOut);
	}
}
