using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// マルチパレードエンカウント演出管理
/// </summary>
public class MultiFieldManager : FieldManager
{
    public MultiFieldManager(BattleParam battleParam) : base(battleParam)
    {
    }

    /// <summary>
    /// エンカウントのチェック
    /// </summary>
    /// <returns> True: エンカウントが発生 False: エンカウント発生しない</returns>
    public override bool checkEncount()
    {
        // All four flags must hold; a negative next encounter position or an open menu pause
        // blocks the encounter.
        if (_bStartEncount && _bEnableEncount && _nextEncoutPos >= 0 && _battleParam.m_bMenuPause == false)
        {
            return true;
        }

        return false;
    }
}
