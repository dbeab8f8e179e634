/*
 * Shows team board messages as a scrolling list and keeps the view steady when a new message list
 * arrives. setListItem reuses items by message index, builds new ones sized from template heights
 * measured in the constructor, releases items missing from the update, then sets the scroll
 * position by update type. Item buttons only record the selected item through callbacks, which the
 * owner acts on. Join buttons are then re-enabled or disabled from the shared ProfileTeamBBS set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.swf;

public class TeamMemberBoardScrollList : ScrollViewBase
{

	public const int UPDATE_TYPE_REQUEST = 1;
	public const int UPDATE_TYPE_MY_MESSAGE = 2;

	private TeamMemberBoardScrollItem _deleteSelectItem;
	private ArrayList _aMessageList;
	private float _dummyUserHeight;
	private ArrayList _aDummySystemHeight;
	private bool _bRequestOk;
	private int _requestType;
	private const int _SCROLL_REQUEST_LENGHT = 50;
	private bool _bBottomList;

	private const int _JOIN_BUTTON_DISABLE_BASE_TIME = 600;
	private const float _SCROLL_MARGIN = 20.0f;
	private bool _bScroll;

	/// <summary>
	/// 削除が決定されたアイテム.
	/// </summary>
	public TeamMemberBoardScrollItem m_deleteSelectItem { get { return _deleteSelectItem; } set { _deleteSelectItem = value; } }
	public TeamMemberBoardScrollItem m_joinSelectItem { get; set; }

	public int m_requestType { get { return _requestType; } }

	public bool m_bBottomList { set { _bBottomList = value; } }

	public bool m_bScroll { get { return _bScroll; } }

	/// <summary>
	/// Initializes a new instance of the <see cref="TeamMemberBoardScrollList"/> class.
	/// </summary>
	/// <param name="baseMc">The base mc.</param>
	/// <param name="inputLevel">入力レベル</param>
	public TeamMemberBoardScrollList(DisplayObjectContainer baseMc, int inputLevel)
		: base(baseMc, null, null, null, inputLevel)
	{
		MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
		maskMc.setMaskTextureFilterMode(UnityEngine.FilterMode.Bilinear);

		//大きさを取得しておく
		MovieClip item = ResourceManager.getInstance().createResource("BoardPlayerListBtnMc", "Team/UI_bulletinBoard.swf") as MovieClip;
		_dummyUserHeight = item.height;

		item = ResourceManager.getInstance().createResource("boardSystemMessageMc", "Team/UI_bulletinBoard.swf") as MovieClip;
		_aDummySystemHeight = new ArrayList();
		// One height per frame label of the system message clip; entry n-1 sizes a system message
		// of n lines, so a three-line notice uses the height at the third label.
		for (int i = 0; i < item.currentLabels.Length; i++)
		{
			ZnUtils.StopLabel(item, i + 1);
			_aDummySystemHeight.Add(item.height);
		}

		_requestType = 0;
		_bBottomList = true;
	}

	/// <summary>
	/// 開放
	/// </summary>
	public override void release()
	{
		base.release();
		_deleteSelectItem = null;
	}


	/// <summary>
	/// 毎回の制御.
	/// </summary>
	public override void control()
	{
		base.control();
		// スクロール上限を超えれば
		if (_calcTouchScroll.m_scrollSize - _SCROLL_MARGIN > -_calcTouchScroll.m_scrollPos)
		{
			_bScroll = true;
		}
		else
		{
			_bScroll = false;
		}
	}

	//----------------------------------------------------------------------------------
	// 基本処理
	//----------------------------------------------------------------------------------
	/// <summary>
	/// リセット.
	/// </summary>
	public override void reset()
	{
		_deleteSelectItem = null;
		_aMessageList = new ArrayList();
		base.reset();
	}

	/// <summary>
	/// リスト更新の必要があるかどうか
	/// </summary>
	/// <returns></returns>
	public bool isRequest()
	{
		if (_bRequestOk)
		{
			_bRequestOk = false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	public void updateList()
	{
	}

	public void disableCurrentJoin()
	{
		if (m_joinSelectItem != null)
		{
			// Recording the index keeps the button disabled in later refreshes; cancelCurrentJoin
			// re-enables without recording.
			ProfileSystem.m_profileUser.m_team.m_profTeamBBS.addDisableJoin(m_joinSelectItem.m_message.m_index);
			m_joinSelectItem.invokeEnableJoinButton(false);
			m_joinSelectItem = null;
		}
	}

	public void cancelCurrentJoin()
	{
		if (m_joinSelectItem != null)
		{
			m_joinSelectItem.invokeEnableJoinButton(true);
			m_joinSelectItem = null;
		}
	}

	/// <summary>
	/// アイテム数取得.
	/// </summary>
	public int m_itemCount
	{
		get
		{
			return _aItem.Count;
		}
	}

	/// <summary>
	/// アイテムリストをセットする
	/// </summary>
	/// <param name="messageList">The message list.</param>
	/// <param name="updateType">Type of the update.</param>
	public void setListItem(ArrayList messageList, int updateType)
	{
		TeamMessageIndex firstIndex;
		if (_aMessageList != null && _aMessageList.Count > 0)
		{
			// Messages whose index compares below the first index of the previous list count as
			// added above it and feed scrollUpHeight.
			firstIndex = (_aMessageList[0] as TeamBoardMessage).m_index;
		}
		else
		{
			firstIndex = new TeamMessageIndex(null);
		}

		float scrollUpHeight = 0f;
		float posY = 0f;
		float findYScroll = 0f;

		TeamMemberBoardScrollItem firstYItem = null;
		TeamMemberBoardScrollItem findLatestItem = null;

		//更新
		var aNowItem = new ArrayList();
		foreach (TeamBoardMessage message in messageList)
		{
			TeamMemberBoardScrollItem item = _getItem(message.m_index);
			if (item != null)
			{
				// Reused items leave _aItem, so only items absent from messageList remain there to
				// be released below.
				_aItem.Remove(item);

				// 新しい情報を入れる
				item.updateMessage(message);
				// 一番上にあるメッセージを取る
				if (firstYItem == null && item.m_sprite.y > 0)
				{
					firstYItem = item;
					findYScroll = posY;
				}
			}
			else
			{
				float dummyHeight = 0;
				// System types 0, 2 and 3 get the player row height; type 1 gets a height by its
				// line count; any other type gets 0.
				if (message.m_systemType == 0 ||
					message.m_systemType == 2 ||
					message.m_systemType == 3)
				{
					dummyHeight = _dummyUserHeight;
				}
				else if (message.m_systemType == 1)
				{
					var list = TeamUtils.checkMessageLine(message.m_message, TeamMemberBoardScrollItem.TEXT_LINE_MAX_SYSTEM);
					dummyHeight = AScomp.toFloat(_aDummySystemHeight[list.Count - 1]);
				}
				// ボタン複数個取得
				item = new TeamMemberBoardScrollItem(message, cbDeleteButton, _cbJoinButton, dummyHeight);
				// 最新のメッセージのロケーションが知りたい
				if (findLatestItem == null || (findLatestItem != null && findLatestItem.m_message.m_index < item.m_message.m_index))
				{
					findLatestItem = item;
				}
			}

			// スクロールアップ量調査
			if (firstIndex > message.m_index)
			{
				scrollUpHeight += item.m_height;
			}
			aNowItem.Add(item);

			// 座標出力
			posY += item.m_height + 2;
		}

		// ここで補正
		scrollUpHeight -= (_aItem.Count - 1) * 2;

		float deletePosY = 0;

		foreach (TeamMemberBoardScrollItem item in _aItem)
		{
			scrollUpHeight -= item.m_height;
			// deletePosY totals the height plus gap of every removed item; a request update shifts
			// the scroll position by it.
			deletePosY += item.m_height + 2;
			// 新しいデータに含まれていないメッセージは解放して消す
			item.release();
		}

		// ArrayList.Clone is a shallow copy: later adds or removes on messageList do not reach
		// _aMessageList, but the message objects are shared.
		_aMessageList = messageList.Clone() as ArrayList;
		_aItem = aNowItem;

		if (updateType == UPDATE_TYPE_REQUEST)
		{
			//リスト描画を行う
			_updateItemList();
			// The first request update after construction, or after m_bBottomList is set, jumps to
			// the bottom; later ones shift by deletePosY and clamp to 0, the top.
			if (_bBottomList)
			{
				_calcTouchScroll.m_scrollPos = -_calcTouchScroll.m_scrollSize;
			}
			else
			{
				_calcTouchScroll.m_scrollPos += deletePosY;
				if (_calcTouchScroll.m_scrollPos > 0)
				{
					_calcTouchScroll.m_scrollPos = 0;
				}
			}
			_bBottomList = false;
		}
		else if (updateType == UPDATE_TYPE_MY_MESSAGE)
		{
			//リスト描画を行う
			_updateItemList();
			if (findLatestItem != null)
			{
				// 自分の新しいメッセージに全部みせる
				_calcTouchScroll.m_scrollPos = -(findLatestItem.m_sprite.y + (_calcTouchScroll.m_scrollSize - findLatestItem.m_sprite.y));
			}
			else
			{
				_calcTouchScroll.m_scrollPos = -_calcTouchScroll.m_scrollSize;
			}
		}
		else
		{
			if (firstYItem != null)
			{
				// Keeps the anchor item's screen position; with no anchor, moves up by the height
				// of messages added above.
				_calcTouchScroll.m_scrollPos = firstYItem.m_sprite.y - findYScroll;
			}
			else
			{
				_calcTouchScroll.m_scrollPos -= scrollUpHeight;
			}
			if (_calcTouchScroll.m_scrollPos > 0)
			{
				_calcTouchScroll.m_scrollPos = 0;
			}
		}

		_updateItemList();

		_refreshJoinButton(_aItem);
	}

	/// <summary>
	/// 指定した番号のメッセージを取得する
	/// </summary>
	/// <param name="index">The index.</param>
	/// <returns></returns>
	private TeamMemberBoardScrollItem _getItem(TeamMessageIndex index)
	{
		foreach (TeamMemberBoardScrollItem item in _aItem)
		{
			if (item.m_message.m_index == index)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Joinボタンをリフレッシュする
	/// </summary>
	/// <param name="aItem">The a item.</param>
	private void _refreshJoinButton(ArrayList aItem)
	{
		//勧誘メッセージは上から順に並んでいるのでそれぞれ調べる
		var aMessageToItem = aItem.OfType<TeamMemberBoardScrollItem>().Where(p => p.m_bIsRecruitOthers).Reverse().ToList();

		var profBBS = ProfileSystem.m_profileUser.m_team.m_profTeamBBS;

		//一度でも押したことのある勧誘で、最新のメッセージにないものを削除
		profBBS.intersectUpdateDisableJoin(aMessageToItem.Select(p => p.m_message.m_index));

		//制限時間
		var baseTime = ProfileSystem.getInstance().getNowEpochTime() - _JOIN_BUTTON_DISABLE_BASE_TIME;

		// Recruits sent at or before now minus 600, in getNowEpochTime units, are recorded as
		// disabled, as are deleted ones and those whose room is not in m_aEnableRoom.
		aMessageToItem.Where(p => p.m_message.m_time <= baseTime).ToList().ForEach(p => { profBBS.addDisableJoin(p.m_message.m_index); });
		//削除済み
		aMessageToItem.Where(p => p.m_message.m_bDelete).ToList().ForEach(p => { profBBS.addDisableJoin(p.m_message.m_index); });

		//表示要件
		aMessageToItem.Where(p => !ProfileSystem.m_profileUser.m_team.m_aEnableRoom.Contains(p.m_message.m_roomId)).ToList().
			ForEach(p => { profBBS.addDisableJoin(p.m_message.m_index); });
		//同じ人が勧誘している場合最後だけ残す無効化する
		var setUser = aMessageToItem.GroupBy(p => p.m_message.m_inquiryId);

		// Older recruits from the same inquiryId are disabled and recorded at once; the kept one
		// is enabled only if its index is not recorded.
		setUser.Select(p => p.Skip(1)).SelectMany(p => p).ToList().ForEach(p =>
			{
				p.invokeEnableJoinButton(false);
				profBBS.addDisableJoin(p.m_message.m_index);
			});

		//通常制御
		setUser.Select(p => p.First()).
			Select(p => new { item = p, enable = !profBBS.isContainsDisableJoin(p.m_message.m_index) }).ToList().
				ForEach(p => p.item.invokeEnableJoinButton(p.enable));
	}

	/// <summary>
	/// アイテムリストに追加する
	/// </summary>
	/// <param name="message"></param>
	public void addListItem(TeamBoardMessage message)
	{
		// Always sized as a player row, whatever the message's systemType.
		TeamMemberBoardScrollItem item = new TeamMemberBoardScrollItem(message, cbDeleteButton, _cbJoinButton, _dummyUserHeight);
		_addItem(item);
	}

	/// <summary>
	/// 削除ボタンが押されたとき
	/// </summary>
	/// <param name="item">The item.</param>
	private void cbDeleteButton(TeamMemberBoardScrollItem item)
	{
		_deleteSelectItem = item;
	}

	/// <summary>
	/// 加入
	/// </summary>
	/// <param name="item">The item.</param>
	private void _cbJoinButton(TeamMemberBoardScrollItem item)
	{
		m_joinSelectItem = item;
	}

}
