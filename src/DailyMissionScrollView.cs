/*
 * Fills a scroll view with one row per daily mission, in the order of the profile's list, and
 * gives each row the same detail-button callback. Row height is read once from a locally created
 * copy of the list board symbol, so every row uses that height.
 */
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.ui.tween;

/// <summary>
/// 日替りミッションスクロールビュー.
/// </summary>
public class DailyMissionScrollView : ScrollViewBase
{
	//==============================================================================================
	// Member functions.
	//==============================================================================================
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="listMc">呼出し側が配置したMC.</param>
	/// <param name="profileDailyMission">日替りミッション情報.</param>
	public DailyMissionScrollView(DisplayObject listMc, ProfileDailyMission profileDailyMission, System.Action<DailyMission> cbOnClickDetailButton) : base( listMc, null, null, null, 0 )
	{
		//========================================================================================
		// BaseMcはloader.load( listMc )時に構築されている.
		//========================================================================================
		MovieClip mask				= _baseMc.getChildByName("maskMc") as MovieClip;
		// Bilinear filtering on the mask texture smooths the clipped edges.
		mask.setMaskTextureFilterMode(FilterMode.Bilinear);
		
		//========================================================================================
		// ローカルにロードして、複数描画を回避する.
		//========================================================================================
		MovieClip listBordContents		= ResourceManager.getInstance().createResource("ListBordContents", "UserInterface/UI_DailyMissionList.swf");

		//========================================================================================
		// ミッションごとにアイテムを追加する.
		//========================================================================================
		foreach( var x in profileDailyMission.dailyMissionList ) {
			// Rows only keep the mission, height and callback here; their display content is built
			// later, when they scroll into view.
			_addItem( new DailyMissionScrollViewItem( x, listBordContents.height, cbOnClickDetailButton ) );
		}
		// Runs once after every row has been added, so the base class sees the full list.
		_updateItemList();
	}
	
	/// <summary>
	/// 開放.
	/// </summary>
	public override void release()
	{// virtual.
		base.release();
	}
	
	/// <summary>
	/// 制御.
	/// </summary>
	public override void control()
	{// virtual.
		base.control();
	}
}
