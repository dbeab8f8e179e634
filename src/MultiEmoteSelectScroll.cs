/*
 * Shows emotes as a scrolling grid of six-slot rows and lets the player pick them into numbered
 * slots. setEmoteList rebuilds every row from a resource clip. It creates one ButtonBase per
 * emote, hands each to the row item that draws it, and removes the buttons from ButtonManager on
 * rebuild or release. Button taps run _cbListBtn, which toggles the emote in a private copy of the
 * selection list and passes that list to the stored callback.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class MultiEmoteSelectScroll : ScrollViewBase
{
#region ローカル変数
	/// <summary>
	/// Emote slots per row; must match the row clip's children stamp1Mc to stamp6Mc.
	/// </summary>
	private const int			_ITEM_MAX		= 6;

	private List<MultiEmoteInfo>	_aEmoteList;
	/// <summary>
	/// Selection slots by position: -1 marks an empty slot, and the slot index plus one is the
	/// number shown on a chosen emote.
	/// </summary>
	private List<int>				_aSelectIdList;
	private List<ButtonBase>		_aBtnList;
	private CallBackUpdateList		_cbUpdateList;
#endregion
#region creat&release
	public MultiEmoteSelectScroll(MovieClip baseMc)
	{
		_aEmoteList	= new List<MultiEmoteInfo>();
		_aSelectIdList = new List<int>();
		_aBtnList = new List<ButtonBase>();
		construct(baseMc, _cbTouchItem, null, null, 0);
	}

	public override void release()
	{
		_cbUpdateList = null;
		_aBtnList.ForEach(btn => ButtonManager.getInstance().delButton(btn));
		_aBtnList.Clear();
		base.release();
	}
#endregion
#region public
	public override void control()
	{
		base.control();
	}

	public void setEmoteList( List<MultiEmoteInfo> aEmoteList, List<int> aSelectIdList, uint lastOpenTime, CallBackUpdateList cbUpdateList )
	{
		CommonIndicator.getInstance().show();
		_aEmoteList		= aEmoteList;
		// Copied so that taps edit this list rather than the caller's; the copy is what the
		// callback receives.
		_aSelectIdList	= new List<int>(aSelectIdList);
		_cbUpdateList	= cbUpdateList;
		removeListItem();
		
		// Row count is the ceiling of Count / 6: 13 emotes give 2 + 1 = 3 rows, and the last row
		// holds one emote with its other five slots hidden.
		int itemNum = _aEmoteList.Count / _ITEM_MAX;
		if ((_aEmoteList.Count % _ITEM_MAX) > 0)
		{
			itemNum ++;
		}

		for(int ii=0; ii<itemNum; ii++)
		{
			MovieClip sub = ResourceManager.getInstance().createResource( "ListPartsStamp", MultiEmoteSelect.m_swfName) as MovieClip;
			List<MultiEmoteInfo> aInfo = new List<MultiEmoteInfo>();
			float itemHeight = sub.height;
			// This row's buttons start at this index, because _aBtnList keeps growing across rows.
			int btnStart = _aBtnList.Count;

			for( int nn=0; nn<_ITEM_MAX; nn++ )
			{
				MovieClip itemSubMc = sub.getChildByName( string.Format("stamp{0}Mc", nn + 1) ) as MovieClip;
				int dataNo = ii * _ITEM_MAX + nn;
				MultiEmoteInfo info = (dataNo < _aEmoteList.Count) ? _aEmoteList[dataNo] : null;

				itemSubMc.getChildByName("choiceMc").visible = false;
				itemSubMc.getChildByName("choiceNumberMc").visible = false;
				itemSubMc.getChildByName("newMc").visible = false;

				if ( null != info )
				{
					aInfo.Add( info );
					ButtonBase btn = new ButtonBase( itemSubMc, new ZnCallback.ButtonCallback(_cbListBtn));
					btn.setId(info.m_id);
					_aBtnList.Add(btn);
				}
				else
				{
					itemSubMc.visible = false;
				}
			}
			MultiEmoteSelectScrollItem item = new MultiEmoteSelectScrollItem( sub, aInfo, _aSelectIdList, lastOpenTime );
			item.m_height = itemHeight;
			// Only the buttons built for this row are passed to this row.
			_aBtnList.GetRange(btnStart, _aBtnList.Count - btnStart).ForEach(btn => item.addItemButton(btn));
			_addItem( item );
		}
		CommonIndicator.getInstance().hide();
	}

	public void updateEmoteButton( bool bEnough )
	{
		_aBtnList.ForEach(delegate (ButtonBase btn) {
			bool bEnable = !bEnough;
			// When bEnough is true, only emotes already selected stay enabled, so they can still
			// be removed; otherwise every button is enabled.
			bEnable |= (_aSelectIdList.IndexOf(btn.m_id) >= 0);
			btn.enable( bEnable );
			btn.movie.getChildByName("impossibleMc").visible = !bEnable;
		});
	}
#endregion
#region private
	/// <summary>
	/// Releases the current rows and drops their buttons from ButtonManager before setEmoteList
	/// builds new ones.
	/// </summary>
	private void removeListItem()
	{
		int num = _aItem.Count;
		for( int ii=0; ii<num; ii++ )
		{
			ScrollViewItemBase item = _aItem[ii] as ScrollViewItemBase;
			item.release();
		}
		_aItem = new System.Collections.ArrayList();
		_aBtnList.ForEach(btn => ButtonManager.getInstance().delButton(btn));
		_aBtnList.Clear();
	}

	private void _updateListItem( MovieClip selectMc, MultiEmoteInfo selectEmote )
	{
		int selectNo = _aSelectIdList.IndexOf(selectEmote.m_id);

		// すでに設定されているスタンプのため外す
		if ( selectNo >= 0 )
		{
			selectMc.getChildByName("choiceMc").visible = false;
			selectMc.getChildByName("choiceNumberMc").visible = false;
			// Writing -1 instead of removing the entry keeps every other emote at its slot number.
			_aSelectIdList[selectNo] = -1;
			_cbUpdateList(_aSelectIdList);
		}
		// 空いてるとこに突っ込む
		else
		{
			// Fills the first empty slot: with the selection [5,-1,7], tapping emote 9 stores it
			// at index 1 and shows 2. If no slot is -1, the tap changes nothing and the callback
			// is not run.
			int freeNo = _aSelectIdList.IndexOf(-1);
			if (freeNo >= 0)
			{
				_aSelectIdList[freeNo] = selectEmote.m_id;
				selectMc.getChildByName("choiceMc").visible = true;
				selectMc.getChildByName("choiceNumberMc").visible = true;
				TextControl.setText( selectMc.getChildByTree("choiceNumberMc.NumberMc.textDt"), ZnUtils.int2zen(freeNo + 1) );
				_cbUpdateList(_aSelectIdList);
			}
		}
	}
#endregion
#region callback
	private void _cbTouchItem( ScrollViewItemBase item )
	{
		MultiEmoteSelectScrollItem emoteItem = item as MultiEmoteSelectScrollItem;
		emoteItem.closeItem();
	}

	public void enableButton( bool bEnable )
	{
		_aBtnList.ForEach(btn => btn.enable(bEnable));
		enable(bEnable);
	}
	private void _cbListBtn( ButtonBase btn, AsPoint pos )
	{
		// Resets the button, then ignores any press whose position falls outside the maskMc clip,
		// so such presses select nothing.
		btn.reset();

		//	ボタンの上にマウスカーソルがあったか判定
		if (AScomp.hitTestPoint( _baseMc.getChildByName("maskMc"), pos.x, pos.y ) == false)
		{
			return;
		}
		MultiEmoteInfo info = _aEmoteList.Find( delegate( MultiEmoteInfo emote ) {
			return (emote.m_id == btn.m_id);
		});
		if (null != info)
		{
			_updateListItem(btn.movie, info );
		}
	}
#endregion
#region delegateDeclaration
	public delegate void CallBackUpdateList( List<int> aIdList );
#endregion
}
