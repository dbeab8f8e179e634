/*
 * Drives the auto-select dialog for monster synthesis. It opens the window with the saved
 * parameter and rebuilds a MonsterSynthesizeAutoSelector whenever the window reports a new
 * parameter. When the window closes, it saves the latest parameter and sets m_bEnd. setMonsterInfo
 * must run before the window raises events, because the selectors read its lists. start must run
 * before control. After release, _ui is null, so start and displayHighRankWarning must not be
 * called again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using System.Linq;

/// <summary>
/// 自動選択フロー制御部.
/// </summary>
public class MonsterSynthesizeAutoSelectController
{
    private MonsterSynthesizeAutoSelectMainWindow _ui;
    private List<ProfileMonster> _aDisplayMonster;
    private List<ProfileMonster> _aSelectedMonster;
    private ProfileMonster _baseMonster;
    private MonsterSynthesizeAutoSelector _selector;

    private MonsterSynthesizeAutoSelectParameter _parameter;
	/// <summary>
	/// Constructing the config reads the saved settings as soon as this controller is created.
	/// </summary>
	private MonsterSynthesizeAutoSelectConfig _config = new MonsterSynthesizeAutoSelectConfig();

    private ProfileMetalBonus _metalBonus;

    public MonsterSynthesizeAutoSelectController(DisplayObjectContainer parent)
    {
		_ui = new MonsterSynthesizeAutoSelectMainWindow(parent);
        _ui.m_parameterUpdated += _uiParameterUpdated;
        _ui.m_preChecked += _uiPreChecked;
        _ui.m_decided += _uiDecided;
        _ui.m_windowClosed += _uiClosed;

        _parameter = _config.createParameter();
    }

    public bool m_bEnd { get; private set; }
    public bool m_bDecide { get; private set; }

    /// <summary>
    /// Persists whichever parameter was last received, or the one loaded at construction if none
    /// was.
    /// </summary>
    private void _uiClosed()
    {
        _config.applyAutoSelectParameter(_parameter);
        m_bEnd = true;
    }

    /// <summary>
    /// Builds a throwaway selector without replacing _selector; returns true only when no candidate
    /// has m_rank above 5, so one rank-6 monster gives false.
    /// </summary>
    private bool _uiPreChecked(MonsterSynthesizeAutoSelectParameter parameter)
    {
        var selector = new MonsterSynthesizeAutoSelector(
                _aDisplayMonster, _baseMonster, _aSelectedMonster, parameter, _metalBonus);

        var highRankMonsters =
            selector.getAddMonster().Where(p => p.m_rank > 5).ToList();

        return highRankMonsters.Count == 0;
    }

    private void _uiDecided()
    {
        m_bDecide = true;
    }

    /// <summary>
    /// Replacing the selector is what makes getAddMonster reflect the latest parameter.
    /// </summary>
    private void _uiParameterUpdated(MonsterSynthesizeAutoSelectParameter decidedParameter)
    {
        _parameter = decidedParameter;

        _selector = new MonsterSynthesizeAutoSelector(
                _aDisplayMonster, _baseMonster, _aSelectedMonster, _parameter, _metalBonus);
    }

    /// <summary>
    /// データの解放
    /// </summary>
    public void release()
    {
        if (_ui != null)
        {
            _ui.m_parameterUpdated -= _uiParameterUpdated;
            _ui.m_preChecked -= _uiPreChecked;
            _ui.m_decided -= _uiDecided;
            _ui.m_windowClosed -= _uiClosed;

            _ui.release();
            _ui = null;
        }
    }

    /// <summary>
    /// 基礎データ指定.
    /// </summary>
    public void setMonsterInfo(
        System.Collections.ICollection aDisplayMonster, ProfileMonster baseMonster,
        System.Collections.ICollection aSelectedMonster, ProfileMetalBonus metalBonus)
    {
        // The typed foreach casts each element, so a non-ProfileMonster entry throws
        // InvalidCastException; the inputs are copied into new lists.
        _aDisplayMonster = new List<ProfileMonster>();
        foreach (ProfileMonster monster in aDisplayMonster)
        {
            _aDisplayMonster.Add(monster as ProfileMonster);
        }

        _baseMonster = baseMonster;

        _aSelectedMonster = new List<ProfileMonster>();
        foreach (ProfileMonster monster in aSelectedMonster)
        {
            _aSelectedMonster.Add(monster as ProfileMonster);
        }

        _metalBonus = metalBonus;
    }

    /// <summary>
    /// 画面を出す前に実行処理.
    /// </summary>
    public void start()
    {
        // Clearing _selector makes getAddMonster return an empty list until the window sends a
        // parameter.
        m_bEnd = false;
        _selector = null;
        m_bDecide = false;

        _ui.open(_parameter);
    }

    /// <summary>
    /// 合成対象モンスターの自動選択を制御する.
    /// </summary>
    public void control()
    {
        if (_ui != null)
        {
            _ui.control();
        }
    }

    /// <summary>
    /// 合成対象モンスターのリストを返す.
    /// </summary>
    /// <returns>合成対象モンスターリスト.</returns>
    public List<ProfileMonster> getAddMonster()
    {
        // Returns a new empty list rather than null when no parameter has arrived since start.
        return _selector != null ?
            _selector.getAddMonster() : new List<ProfileMonster>();
    }

    /// <summary>
    /// プレイヤーの希望ランクにより、子モンに含める図鑑ランクを警告する.
    /// </summary>
    /// <param name="bEnable">有効無効</param>
    public void displayHighRankWarning(bool bEnable)
    {
        _ui.m_bDisplayWarning = bEnable;
    }
}
