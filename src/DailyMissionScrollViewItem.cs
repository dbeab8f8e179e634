/*
 * One row of the daily mission list. It starts as an empty placeholder clip and builds its real
 * content the first time it scrolls into view. That content shows the mission title, the reward
 * name, count and icon, and the clear state. Its detail button, like a tap on the row, hands the
 * mission to the callback given by the scroll view. The row's scroll size is the fixed height
 * passed in, so layout works before any content exists, and release frees the icon loader that the
 * first _inRange created.
 */
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.ui.tween;

/// <summary>
/// DailyMissionScrollViewで使用するアイテム.
/// </summary>
public class DailyMissionScrollViewItem : ScrollViewItemBase
{
	//==============================================================================================
	// Constant.
	//==============================================================================================
	private const int					_ICON_SIZE			= 64;

	//==============================================================================================
	// Member variables.
	//==============================================================================================
	private DailyMission				_mission;
	/// <summary>
	/// Height of one row in the scroll direction; supplied by the scroll view and used both as the
	/// scroll size and to extend the hit rectangle.
	/// </summary>
	private float						_contentsHeight;
	/// <summary>
	/// Stays null until the first _inRange; once it is non-null, the content has already been
	/// built.
	/// </summary>
	private MovieClip					_listBordContentsMc;
	private MovieClip					_missionDetailWindowMc;
	private PngImageLoader				_iconLoader;
	private ButtonBase					_detailButton;
	private Action<DailyMission>		_cbOnClickDetailButton;

	//==============================================================================================
	// Member functions.
	//==============================================================================================
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public DailyMissionScrollViewItem(DailyMission mission, float contentsHeight, Action<DailyMission> cbOnClickDetailButton)
	{
		_mission				= mission;
		_contentsHeight			= contentsHeight;
		_cbOnClickDetailButton	= cbOnClickDetailButton;
		
		// An empty clip stands in until the row enters range, so off-screen rows cause no resource
		// loads.
		construct( new MovieClip() );
	}
	
	/// <summary>
	/// 開放.
	/// </summary>
	public override void release()
	{// virtual.
		base.release();

		// The loader exists only once content has been built, hence the null check.
		if( _iconLoader != null ) { _iconLoader.release(); }
		_iconLoader				= null;
	}

	//==============================================================================================
	// ScrollViewItemBase.
	//==============================================================================================
	/// <summary>
	/// スクロールビュー内に入ってきたときのハンドラ.
	/// </summary>
	protected override void _inRange()
	{// virtual.
		base._inRange();
		
		// Content is built once; later returns into range reuse it instead of loading it again.
		if( _listBordContentsMc != null ) { return; }
		
		// The placeholder's graphics and children are cleared before the loaded board replaces it
		// through construct.
		_mc.graphics.clear();
		m_sprite.removeAllChildren();

		_listBordContentsMc				= ResourceManager.getInstance().createResource("ListBordContents", "UserInterface/UI_DailyMissionList.swf");
		construct(_listBordContentsMc);
		
		//----------------------------------------------------------------------------------------
		// ミッション説明
		//----------------------------------------------------------------------------------------
		TextControl.setText( _mc.getChildByTree("missionTextMc.textDt"), _mission.title, false, true, null, false );
		
		//----------------------------------------------------------------------------------------
		// ミッションボタン.
		//----------------------------------------------------------------------------------------
		_detailButton					= new ButtonBase( _mc.getChildByTree("detailBtn"), _OnClickDetailButton );
		_addButton( _detailButton );

		//----------------------------------------------------------------------------------------
		// 報酬名詳細.
		//----------------------------------------------------------------------------------------
		var itemName					= string.Empty;
		
		//----------------------------------------------------------------------------------------
		// アイテム画像.
		//----------------------------------------------------------------------------------------
		_iconLoader						= _mission.item.createPng(_ICON_SIZE);
		// The reward name is filled in only for item types 1 and 5; for any other type the name
		// field gets the empty string, while the icon and count are still shown.
		if( _mission.item.m_type == 1 || _mission.item.m_type == 5 ) {
			itemName					= _mission.item.getName(true);
		}
		
		//----------------------------------------------------------------------------------------
		// 報酬名.
		//----------------------------------------------------------------------------------------
		TextControl.setText( _mc.getChildByTree("itemTextMc.textDt"), itemName, false, true, null, false );
		
		//----------------------------------------------------------------------------------------
		// 報酬数.
		//----------------------------------------------------------------------------------------
		TextControl.setText( _mc.getChildByTree("itemNumMc.textDt"), _mission.item.getNumName(), false, true, null, false );

		//----------------------------------------------------------------------------------------
		// アイテム画像.
		//----------------------------------------------------------------------------------------
		(_mc.getChildByName("itemNull") as MovieClip).addChild(_iconLoader);

		//----------------------------------------------------------------------------------------
		// ミッションクリア状態
		//----------------------------------------------------------------------------------------
		ZnUtils.StopLabel(_listBordContentsMc.getChildByTree("selectBase.listSeatMc") as MovieClip, (_mission.bClear ? "clear" : "normal"));

		//----------------------------------------------------------------------------------------
		//  ［ミッション報酬］
		//----------------------------------------------------------------------------------------
		TextControl.setIdText(_mc.getChildByTree("rewardTitleMc.textDt"), 2414);

	}
	/// <summary>
	/// スクロールビュー内から出ていくときのハンドラ.
	/// </summary>
	protected override void _outOfRange()
	{// virtual.
		base._outOfRange();
	}
	
	/// <summary>
	/// スクロール方向のサイズを取得.
	/// </summary>
	/// <returns>スクロール方向のサイズ.</returns>
	protected override float _getScrollSize()
	{// override.
		// Returns the fixed height whether or not content has been built.
		return _contentsHeight;
	}
	
	/// <summary>
	/// ミッションボタン押下時のハンドラ.
	/// </summary>
	private void _OnClickDetailButton(ButtonBase btn, AsPoint pos )
	{
		// The detail button and a tap on the row both hand the same mission to the callback.
		_cbOnClickDetailButton(_mission);
	}

	/// <summary>
	/// 領域を返す.
	/// </summary>
	/// <returns>領域.</returns>
	protected override Rectangle _getRect()
	{
		Rectangle ret	= AScomp.getRect( _baseSpr, ProcessMain.getInstance().getPriority(1) );
		// The height of the base sprite's rectangle is extended by one row height; a sprite
		// rectangle 10 high with rows of 120 yields a rectangle 130 high.
		ret.height		+= _contentsHeight;
		
		return ret;
	}
	/// <summary>
	/// タッチで呼ばれるイベント.
	/// </summary>
	/// <returns>true=タッチが有効となる.</returns>
	protected override bool _touch()
	{// override.
		_cbOnClickDetailButton(_mission);
		// Returning true marks the tap as handled after the callback runs.
		return true;
	}
	/// <summary>
	/// ロングタッチで呼ばれるイベント.
	/// </summary>
	/// <returns>true=タッチが有効となる.</returns>
	protected override bool _longTouch()
	{// virtual.
		// Long touches and bare touch-downs are not handled by this row.
		return false;
	}
	/// <summary>
	/// タッチ(ダウン)のみで呼ばれるイベント.
	/// </summary>
	/// <returns>true=タッチが有効となる.</returns>
	protected override bool _touchDown()
	{// virtual.
		return false;
	}

}
