/*
 * Runs the blacklist flow by chaining three dialogs kept in _map: open shows SELECT, and a
 * decision there stores the chosen players and opens CHECK. Cancelling CHECK returns to SELECT;
 * confirming it adds the players to the sent list, sends their user ids to the server and opens
 * RESULT once the reply arrives. Cancelling SELECT or finishing RESULT sets m_bEnd, which the
 * owner polls. The dialogs read shared state through delegates wired in _setup, so they see the
 * live lists kept here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;

/// <summary>
/// ブラックリストメイン制御
/// </summary>
public class BlackListMainControl : IBlackList
{
    private enum _MAP
    {
        NONE = 0,
        SELECT = 1,
        CHECK = 2,
        RESULT = 3,
    }
    /// <summary>
    /// Filled once in _setup; the indexer throws KeyNotFoundException for a missing key.
    /// </summary>
    private Dictionary<_MAP, IBlackList> _map = new Dictionary<_MAP, IBlackList>();
    private DisplayObjectContainer _parent = null;
    /// <summary>
    /// Set by either exit path and cleared by open, so one instance can be reopened.
    /// </summary>
    private bool _bEnd = false;
    private List<MultiBattleMonster> _playerMonsterList = new List<MultiBattleMonster>();
    /// <summary>
    /// Replaced by every selection; holds the list reference the select dialog passes in.
    /// </summary>
    private List<MultiRoomPlayer> _sendBlackList = new List<MultiRoomPlayer>();
    /// <summary>
    /// Players already reported: seeded from the profile in _setup and grown on each send; the
    /// select dialog reads this same list through a delegate.
    /// </summary>
    private List<MultiRoomPlayer> _sendedBlackList = new List<MultiRoomPlayer>();

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="parent">親</param>
    /// <param name="aPlayerMonster">プレイヤーモンスターリスト</param>
    public BlackListMainControl(DisplayObjectContainer parent, ArrayList aPlayerMonster)
    {
        _parent = parent;
        // ToArray(typeof(MultiBattleMonster)) throws InvalidCastException if any element is of
        // another type.
        _playerMonsterList = new List<MultiBattleMonster>(aPlayerMonster.ToArray(typeof(MultiBattleMonster)) as MultiBattleMonster[]);
        // Runs last because the dialogs it creates take _parent and _playerMonsterList.
        _setup();
    }

    /// <summary>
    /// 制御終了
    /// </summary>
    public bool m_bEnd { get { return _bEnd; } }
    /// <summary>
    /// 送信済みブラックリスト人数
    /// </summary>
    public int m_sendedBlackListCount { get { return _sendedBlackList.Count; } }
    /// <summary>
    /// ブラックリスト送信プレイヤーセレクト送信
    /// </summary>
    /// <param name="selectPlayer">セレクトプレイヤー</param>
    private void _blackListSelectDecide(List<MultiRoomPlayer> selectPlayer)
    {
        // Keeps the reference without copying, so CHECK and RESULT read this exact list.
        _sendBlackList = selectPlayer;
        _map[_MAP.CHECK].open();
    }

    /// <summary>
    /// ブラックリストセレクトプレイヤーキャンセル   
    /// </summary>
    private void _blackListSelectCancel()
    {
        _bEnd = true;
    }

    /// <summary>
    /// 送信済みブラックリストルームプレイヤー取得
    /// </summary>
    /// <returns></returns>
    private List<MultiRoomPlayer> _blackListSelectSendedRoomPlayerList()
    {
        // Returns the live list, so players added by a send are visible the next time SELECT
        // opens.
        return _sendedBlackList;
    }

    /// <summary>
    /// ブラックリスト送信確認送信
    /// </summary>
    private void _blackListCheckDecide()
    {
        _startBlackListNetTask();
    }

    /// <summary>
    /// ブラックリスト送信確認キャンセル
    /// </summary>
    private void _blackListCheckCancel()
    {
        // Cancelling confirmation goes back to selection, not to the end of the flow.
        _map[_MAP.SELECT].open();
    }

    /// <summary>
    /// ブラックリスト送信確認送信プレイヤー情報取得
    /// </summary>
    /// <returns>プレイヤー情報</returns>
    private List<MultiRoomPlayer> _blackListCheckGetSendBlackListPlayerInfo()
    {
        return _sendBlackList;
    }

    /// <summary>
    /// ブラックリスト送信結果終了
    /// </summary>
    private void _blackListResultEnded()
    {
        _bEnd = true;
    }

    private int _blackListResultSendBlackListPlayerCount()
    {
        // Counts the whole last selection, including players who had already been sent before.
        return _sendBlackList.Count;
    }

    /// <summary>
    /// 開放
    /// </summary>
    public void release()
    {
        // Handlers are removed before each dialog is released; because _map is cleared at the end,
        // a second release throws KeyNotFoundException on this lookup.
        BlackListSelect blackListSelect = _map[_MAP.SELECT] as BlackListSelect;
        if (blackListSelect != null)
        {
            blackListSelect.m_blackListSelectDecided -= _blackListSelectDecide;
            blackListSelect.m_blackListSelectCanceled -= _blackListSelectCancel;
            blackListSelect.m_blackListSelectSendedRoomPlayer -= _blackListSelectSendedRoomPlayerList;
        }
        BlackListCheck blackListCheck = _map[_MAP.CHECK] as BlackListCheck;
        if (blackListCheck != null)
        {
            blackListCheck.m_blackListCheckDecide -= _blackListCheckDecide;
            blackListCheck.m_blackListCheckCancel -= _blackListCheckCancel;
            blackListCheck.m_getBlackListPlayer -= _blackListCheckGetSendBlackListPlayerInfo;
        }
        BlackListResult blackListResult = _map[_MAP.RESULT] as BlackListResult;
        if (blackListResult != null)
        {
            blackListResult.m_blackListResultEnded -= _blackListResultEnded;
            blackListResult.m_getSendBlackListUserCount -= _blackListResultSendBlackListPlayerCount;
        }
        foreach (IBlackList blackList in _map.Values)
        {
            blackList.release();
        }
        _map.Clear();
    }

    /// <summary>
    /// 制御
    /// </summary>
    public void control()
    {
        // Every dialog is driven each frame, whether or not it is showing.
        foreach (IBlackList blackList in _map.Values)
        {
            blackList.control();
        }
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void open()
    {
        // Clears the end flag so a new pass starts at selection.
        _bEnd = false;
        _map[_MAP.SELECT].open();
    }

    private void _setup()
    {
        //セレクトダイアログの設定
        BlackListSelect select = new BlackListSelect(_parent, _playerMonsterList);
        select.m_blackListSelectDecided += _blackListSelectDecide;
        select.m_blackListSelectCanceled += _blackListSelectCancel;
        select.m_blackListSelectSendedRoomPlayer += _blackListSelectSendedRoomPlayerList;
        _map[_MAP.SELECT] = select;
        //確認ダイアログの設定
        BlackListCheck check = new BlackListCheck(_parent, _playerMonsterList);
        check.m_blackListCheckDecide += _blackListCheckDecide;
        check.m_blackListCheckCancel += _blackListCheckCancel;
        check.m_getBlackListPlayer += _blackListCheckGetSendBlackListPlayerInfo;
        _map[_MAP.CHECK] = check;
        //結果ダイアログの設定
        BlackListResult result = new BlackListResult(_parent);
        result.m_blackListResultEnded += _blackListResultEnded;
        result.m_getSendBlackListUserCount += _blackListResultSendBlackListPlayerCount;
        _map[_MAP.RESULT] = result;

        // Seeds the sent list with room players other than the local user whose ids the journey
        // profile reports as already blacklisted.
        MultiRoomData data = MultiNetworkManager.getInstance().m_roomData;
        IEnumerable<MultiRoomPlayer> roomPlayers = data.m_aPlayerData.Where(p => p.m_userId != ProfileSystem.m_profileUser.m_userId);
        ProfileMultiParadeResult profileMulti = ProfileSystem.m_profileJourneyResult as ProfileMultiParadeResult;
        foreach (var p in roomPlayers.ToList())
        {
            bool bBlackListSended = profileMulti.isBooleanBlackListSendedUser(p.m_userId);
            if (bBlackListSended)
            {
                _sendedBlackList.Add(p);
            }
        }
    }

    /// <summary>
    /// ブラックリストのタスクを開始
    /// </summary>
    private void _startBlackListNetTask()
    {
        // idList gets every selected id, even ones already sent; only _sendedBlackList skips
        // duplicates. For example, selecting A and B when A was already sent adds only B to the
        // sent list and sends the ids of both A and B.
        ArrayList idList = new ArrayList();
        foreach (MultiRoomPlayer p in _sendBlackList)
        {
            // Contains compares by the type's Equals, by reference unless MultiRoomPlayer
            // overrides it.
            if (!_sendedBlackList.Contains(p))
            {
                _sendedBlackList.Add(p);
            }
            idList.Add(p.m_userId);
        }
        NetMediator.getInstance().request(new NetTaskBlackListSend(_cbSendBlackListRecive, idList));
    }
    /// <summary>
    /// ブラックリストを送信した際のコールバック
    /// </summary>
    /// <param name="ret"></param>
    private void _cbSendBlackListRecive(NetResult ret)
    {
        // RESULT opens for any reply; ret is not inspected.
        _map[_MAP.RESULT].open();
    }
}
