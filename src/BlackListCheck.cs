/*
 * Confirmation dialog for sending a blacklist: on open it builds its movie clip once, asks its
 * owner for the chosen players through m_getBlackListPlayer, and fills up to three player slots
 * with name, player number and the icon of that player's monster. It then shows the clip inside a
 * yes/no window whose closed callback raises m_blackListCheckDecide on yes and
 * m_blackListCheckCancel otherwise. The owner must call control every frame so the window can run,
 * and release once at the end. The events start with empty handlers, so they can be raised even
 * when nobody has subscribed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

/// <summary>
/// ブラックリスト確認ダイアログ
/// </summary>
public class BlackListCheck : IBlackList
{
    // 確認の文のメッセージID (選ぶ窓は 2540、送った結果は 2542)
    private enum TEXT { BLACKLIST_CONFIRMATION = 2541 }
    /// <summary>
    /// 送信ボタン押下時に発生
    /// </summary>
    public event Action m_blackListCheckDecide = () =>
    {
    };
    /// <summary>
    /// キャンセルボタン押下時に発生
    /// </summary>
    public event Action m_blackListCheckCancel = () =>
    {
    };
    /// <summary>
    /// 送信プレイヤー取得
    /// </summary>
    public event Func<List<MultiRoomPlayer>> m_getBlackListPlayer = () => { return new List<MultiRoomPlayer>(); };

    /// <summary>
    /// Created anew on every open; control forwards to it only while it is set.
    /// </summary>
    private WindowYesNoWindow _ynWindow = null;
    private DisplayObjectContainer _parent = null;
    /// <summary>
    /// Built on the first open and reused by later opens, then handed to the window as its image.
    /// </summary>
    private MovieClip _checkMc = null;
    /// <summary>
    /// Icons added by _setPlayerData; release releases each one.
    /// </summary>
    private List<MonsterImageIcon> _monsterImageList = new List<MonsterImageIcon>();
    /// <summary>
    /// Same list reference the constructor receives, searched for each player's last battle
    /// monster.
    /// </summary>
    private List<MultiBattleMonster> _playerMonsterList = new List<MultiBattleMonster>();

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="parent">親</param>
    /// <param name="playerMonsterList">プレイヤーのモンスターリスト</param>
    public BlackListCheck(DisplayObjectContainer parent, List<MultiBattleMonster> playerMonsterList)
    {
        _parent = parent;
        _playerMonsterList = playerMonsterList;
    }

    /// <summary>
    /// 開放
    /// </summary>
    public void release()
    {
        // The events lose their empty default handlers here, so raising them after release throws
        // NullReferenceException; release must be the last call.
        m_blackListCheckDecide = null;
        m_blackListCheckCancel = null;
        m_getBlackListPlayer = null;
        if (_monsterImageList != null)
        {
            _monsterImageList.ForEach(image => 
            {
                image.release();
            });
        }
        _monsterImageList = null;
        if (_ynWindow != null) { _ynWindow.release(); }
        _ynWindow = null;
    }

    /// <summary>
    /// 制御
    /// </summary>
    public void control()
    {
        if (_ynWindow != null) { _ynWindow.control(); }
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void open()
    {
        // Only the first open loads the clip and sets its text; later opens only refresh the
        // player slots.
        if (_checkMc == null)
        {
            _init();
        }
        // Slots are filled before the window is built, because the window receives the finished
        // clip as its image.
        _setPlayerData();
        _ynWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
              .addParent(_parent)
              .addAutoClose(true)
              .addButtonPush(false)
              .addImage(_checkMc)
              .addYesNoButton(1, 2)
              .addClosedCallback(new WindowYesNoWindowConfig.CallbackFunc(_cbYesNoWindowClosed))
              );
    }

    private void _init()
    {
        _checkMc = ResourceManager.getInstance().createResource("BlackListConfirmationMc", MultiBattleResult.m_swfPath) as MovieClip;
        TextControl.setIdText(_checkMc.getChildByTree("textMc.textDt"), (int)TEXT.BLACKLIST_CONFIRMATION, false, true);
    }

    private void _setPlayerData()
    {
        List<MultiRoomPlayer> sendBlackList = m_getBlackListPlayer();
        // Three fixed slots named player1Mc to player3Mc; entries past the third are ignored. For
        // example, with two players, player1Mc and player2Mc are shown and player3Mc is hidden.
        for (int i = 0; i < 3; i++)
        {
            MovieClip playerMc = _checkMc.getChildByName("player" + (i + 1) + "Mc") as MovieClip;
            if (sendBlackList.Count <= i)
            {
                playerMc.visible = false;
            }
            else
            {
                playerMc.visible = true;
                MultiRoomPlayer player = sendBlackList[i];
                // A null entry leaves its slot visible with whatever it last showed.
                if (player == null) { continue; }
                // Matches the player's m_battleUniqueId against each monster's m_uniqId and takes
                // the first hit or null.
                MultiBattleMonster lastBattleMon = _playerMonsterList.Where(p => p.m_uniqId == player.m_battleUniqueId).FirstOrDefault();
                // m_playerId counts from zero, so 0 gives the label "1p" and 2 gives "3p".
                string playerIndex = string.Format("{0}p", (player.m_playerId + 1));
                MonsterImageIcon monImage = new MonsterImageIcon(lastBattleMon.m_profMons.m_speciesId);
                // The icon is sized to the height of the slot's monsters container and masked by
                // monstersMask.
                monImage.setIconSize((int)playerMc.getChildByName("monsters").height);
                monImage.setPosition(0f, 0f);
                monImage.setParent(playerMc.getChildByName("monsters") as MovieClip, -1);
                monImage.setMask(playerMc.getChildByTree("monsters.monstersMask"));
                _monsterImageList.Add(monImage);
                TextControl.setText(playerMc.getChildByTree("playerNameMc.textDt"), player.m_name);
                ZnUtils.StopLabel(playerMc.getChildByName("playerNumIconMc"), playerIndex);
            }
        }
    }

    private void _cbYesNoWindowClosed(WindowYesNoWindow ynWindow)
    {
        // m_bWasYes chooses which event fires; every close raises exactly one of the two events.
        if (ynWindow.m_bWasYes) { m_blackListCheckDecide(); }
        else { m_blackListCheckCancel(); }
    }

    private enum _BUTTON
    {
        DECIDE = 0,
        CANCEL = 1,
    }
}
