/*
 * Multi-parade version of the boss battle effect: it adds a mission-display callback, which it
 * hands to the boss entrance direction, and an end callback, which fires when the encounter wait
 * reaches END. It packs the player formation horizontally and moves it right of screen centre,
 * turns off the boss camera and top caption, and on stage-out plays a failure direction and, on a
 * clear, the boss caption's out animation. getSwfPathMulti and loadSeMulti are static helpers for
 * this mode's caption asset and sound effect.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// マルチボスバトル演出
/// </summary>
public class MultiBossBattleEffect : BossBattleEffect
{
    //セッター
    private Action<bool> _cbDispMission = null;
    /// <summary>
    /// Called from _controlEncountWait once the base phase reaches END.
    /// </summary>
    private Action _cbEnd = null;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MultiBossBattleEffect(int bossId, CreatureManager creatureManager, DirectManager directManager,
        BossBattleEffect.waitCallbackFunc cbWait, BossBattleEffect.calcBattleBgScaleOffset calcBgScaleOffset,
        System.Action<bool> cbDispMission, System.Action cbEnd
        )
        : base(bossId, creatureManager, directManager, cbWait, calcBgScaleOffset)
    {
        _cbDispMission = cbDispMission;
        _cbEnd = cbEnd;
    }
    /// <summary>
    /// スワップパス取得
    /// </summary>
    /// <returns></returns>
    public static ArrayList getSwfPathMulti()
    {
        // Returns a fresh list on each call, so callers may change it.
        ArrayList swfPath = new ArrayList(new string[]
        {
            "Caption/CaptionMultiParade.swf"
        });
        return swfPath;
    }
    /// <summary>
    /// SEロード
    /// </summary>
    public static void loadSeMulti()
    {
        AsSoundManager.getInstance().loadSeResource(117, false);
    }
    /// <summary>
    /// リリース
    /// </summary>
    public override void release()
    {
        // Only the mission callback is cleared here before the base cleanup.
        _cbDispMission = null;
        base.release();
    }

    /// <summary>
    /// 隊列作成
    /// </summary>
    protected override void _createFormation()
    {
        //モンスターリスト取得
        ArrayList mons = _manager.getCreatures(BattleConfig.DIVISION_PLAYER);

        //座標平均化係数
        float scaleOffset = 1.0f / _manager.m_battleParam.m_bgManager.m_scale;

        //背景スクロールオフセット
        float posOffset = _manager.m_battleParam.m_bgManager.m_offset + _manager.m_battleParam.m_bgInfo.m_scrollPos;
            
        //x方向の隊列を詰め、画面中央に配置
        //隊列の左端右端を算出
        float minPos = 999999f;
        // Scans every player monster for the leftmost and rightmost x; the formation's width is
        // maxPos - minPos.
        float maxPos = 0f;
        foreach (MultiBattleMonster mon in mons)
        {
            if (mon.m_posX < minPos) minPos = mon.m_posX;
            if (mon.m_posX > maxPos) maxPos = mon.m_posX;
        }

        //新たな中心座標を算出し
        float nextCenterPos = 512f * scaleOffset + (512f * scaleOffset - (maxPos - minPos)) / 2 + 80;

        //各モンスターの座標を移動
        foreach (MultiBattleMonster mon in mons)
        {
            // Subtracting minPos puts the leftmost monster at zero before the shift. For example,
            // with bg scale 1 and a width of 200, nextCenterPos = 512 + (512 - 200) / 2 + 80 =
            // 748, so the leftmost monster moves to 748 + posOffset and the others keep their
            // spacing.
            mon.m_posX = mon.m_posX - minPos + nextCenterPos + posOffset;
            // Writes the new spot back as the profile's formation position.
            mon.m_profMons.m_formationPos = new AsPoint(mon.m_posX, mon.m_posY);
            mon.resetFormationPos(false, 1.0f);
        }
    }
    /// <summary>
    /// 演出スケール
    /// </summary>
    protected override float m_directScale
    {
        // Effects in this mode play at scale 1.
        get { return 1f; }
    }
    /// <summary>
    /// ダイレクトボス演出生成
    /// </summary>
    /// <param name="aEnemy"></param>
    protected override void _createDirectBossEntrance(ArrayList aEnemy)
    {
        // The mission callback goes into the entrance direction so that direction decides when the
        // mission display is shown or hidden.
        _directEntrance = new DirectMultiBossEntrance(
            _bossId,
            aEnemy,
            _manager.m_effectManager,
            _manager.m_battleParam.getPrioritySpr(PRIORITY.MONSTER),
            m_directScale,
            _cbDispMission);
    }
    /// <summary>
    /// ボス登場カメラ生成
    /// </summary>
    protected override void _createBossEncountCamera()
    {
        //何もしない
    }
    /// <summary>
    /// 上部ボスキャプション生成
    /// </summary>
    protected override void _createTitleCapBoss()
    {
        //何もしない
    }
    /// <summary>
    /// ステージアウト切替え
    /// </summary>
    protected override void _changeStageOut()
    {
        //MISSION FAILED 演出再生
        if (_manager.m_battleParam.m_resultFlag != 0)
        {
            //演出発生
            _directManager.addDirect(new DirectQuestOutFailue(_manager));
        }
        //再度、STAGE OUT!!キャプション再生（クリア時のみ）
		if (_manager.m_battleParam.m_resultFlag == 2)
		{
			// resultFlag 2 means clear; any nonzero value has already queued the failure direction
			// above.
			if (_titleCapBoss != null)
			{
				_titleCapBoss.playOut();
			}
		}
    }
    /// <summary>
    /// ステージアウト制御
    /// </summary>
    protected override void _controlStageOut()
    {
        //ウェーブ終了キャプションが消えるのを待つ(VICTORY!!,MISSION FAILEDともに再生)
        if (_effectCapGameEnd != null && _effectCapGameEnd._PhaseOut()) { _effectCapBoss.countSttart(); }

        //差分演出終了したら遷移
        if (!_directManager.isPlaying()) { _setPhase(_PHASE.CLOSE); }
    }
    /// <summary>
    /// エンカウント待ち制御
    /// </summary>
    protected override void _controlEncountWait()
    {
        // The base runs first so the END check sees this frame's phase; the callback fires on
        // every call made while the phase is END.
        base._controlEncountWait();

        // 遷移する前に通知
        if (_phase == _PHASE.END)
        {
            if (_cbEnd != null)
            {
                _cbEnd();
            }
        }
    }
}
