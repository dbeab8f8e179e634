/*
 * Connects the auto-select window to the selector and the saved configuration. Call setMonsterInfo
 * before start: it sets the candidate list and excludes the base and instructor monsters. Each
 * parameter change from the window creates a new selector. On decide, the parameter is saved and
 * m_decided receives the selection; on close, the parameter is saved and m_closed is raised. The
 * pre-check runs a separate selection and passes only when no chosen monster's rank is above 5.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class SkillSynthesizeUIAutoSelectControl
{
    private SkillSynthesizeUIAutoSelectMainWindow _ui;

    // 除外対象以外の表示できるモンスター.
    private List<ProfileMonster> _aDisplayMonster;

    // 除外対象のモンスター.
    private List<ProfileMonster> _aIgnoreMonster;

    private SkillSynthesizeAutoSelector _selector;

    private MonsterSynthesizeAutoSelectConfig _config = new MonsterSynthesizeAutoSelectConfig();
    private MonsterSynthesizeAutoSelectParameter _parameter;

    /// <summary>
    /// Empty default handlers mean raising these events needs no null check while the object is
    /// alive.
    /// </summary>
    public event Action<List<ProfileMonster>> m_decided = (a) => { };
    public event Action m_closed = () => { };

    public SkillSynthesizeUIAutoSelectControl(DisplayObjectContainer parent)
    {
        _ui = new SkillSynthesizeUIAutoSelectMainWindow(parent);
        _ui.m_parameterUpdated += _uiParameterUpdated;
        _ui.m_preChecked += _uiPreChecked;
        _ui.m_decided += _uiDecided;
        _ui.m_windowClosed += _uiClosed;
        
        // The window opens with the parameter from the saved configuration until the user changes
        // it.
        _parameter = _config.createParameter();
    }

    private void _onDecided()
    {
        m_decided(getAddMonster());
    }

    private void _onClosed()
    {
        m_closed();
    }

    private bool _uiPreChecked(MonsterSynthesizeAutoSelectParameter parameter)
    {
        SkillSynthesizeAutoSelector selector = new SkillSynthesizeAutoSelector(_aDisplayMonster, _aIgnoreMonster, parameter);
        // Returns false as soon as any monster it would select has rank 6 or higher.
        return selector.getAddMonster().Where(p=>p.m_rank > 5).ToList().Count == 0;
    }

    private void _uiDecided()
    {
        // The parameter is saved before m_decided is raised, whether it was chosen in this session
        // or loaded earlier.
        _config.applyAutoSelectParameter(_parameter);
        _onDecided();
    }

    private void _uiParameterUpdated(MonsterSynthesizeAutoSelectParameter decidedParameter)
    {
        _parameter = decidedParameter;
        
        _selector = new SkillSynthesizeAutoSelector(_aDisplayMonster, _aIgnoreMonster, _parameter);
    }

    private void _uiClosed()
    {
        _config.applyAutoSelectParameter(_parameter);
        _onClosed();
    }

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

        // Clearing the events drops every subscriber after release.
        m_decided = null;
        m_closed = null;
    }

    /// <summary>
    /// データ引き渡し.
    /// </summary>
    public void setMonsterInfo(ICollection aMonsterRecv, ProfileMonster baseMonster, ProfileMonster instructorMonster)
    {
        _aDisplayMonster = new List<ProfileMonster>();
        foreach (ProfileMonster monster in aMonsterRecv)
        {
            _aDisplayMonster.Add(monster);
        }

        // These two are excluded from selection by unique id in SkillSynthesizeAutoSelector.
        _aIgnoreMonster = new List<ProfileMonster>() { baseMonster, instructorMonster };
    }

    public void start()
    {
        // Clearing the selector means a new session returns nothing until the window sends a
        // parameter again.
        _selector = null;
        _ui.open(_parameter);
    }

    public void control()
    {
        if (_ui != null) _ui.control();
    }

    //=========================================================================
    public List<ProfileMonster> getAddMonster()
    {
        // Returns an empty list when no parameter update has arrived since start.
        return (_selector != null) ? _selector.getAddMonster() : new List<ProfileMonster>();
    }
}
