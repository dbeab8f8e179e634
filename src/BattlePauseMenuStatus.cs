/*
 * Shows a battle monster's name, level, HP and MP, plus a rotating condition label, in a status
 * clip loaded from the gauge SWF. SetMonster records where the monster's clip sits in its parent
 * and then fills the fields through updateMonsParam. setMonsterParent moves that clip under
 * another container and, given null, puts it back at the recorded index. control is meant to run
 * each frame and cycles the condition text every 60 frames when more than one condition applies.
 * release drops the monster and parent references.
 */
using System;
using System.Collections;
using UnityEngine;
using pumpkin.display;
using pumpkin.text;

public class BattlePauseMenuStatus : MovieClip
{
    private const int STATUS_CHANGE_FRAME = 60;

    private int _showStatusIdx;

    private DisplayObjectContainer _monsOrgParent;

    private int _monsOrgChildIdx;

    private BattleMonster _mons;

    private MovieClip _mcStatus;

    private TextField _textName;

    private TextField _textLV;

    private TextField _textHP;

    private TextField _textMP;

    private TextField _textHPMax;

    private TextField _textMPMax;

    private ArrayList _aStatus;

    private TextField _textTrust;

    private int _countChange;

    /// <summary>
    /// Lists the SWF that the constructor loads "StatusMc" from, and index 0 is the only entry.
    /// </summary>
    public static ArrayList getRegistFileNameArray()
    {
        ArrayList arrayList = new ArrayList();
        arrayList.Add("main/UI_monster_gauge.swf");
        return arrayList;
    }

    public BattlePauseMenuStatus()
    {
    _mcStatus = ResourceManager.getInstance().createResource("StatusMc", (string)getRegistFileNameArray()[0]);
    // These child paths must exist in the "StatusMc" symbol, and the `as` casts yield null for a
    // child that is not a TextField.
    _textName = ((DisplayObjectContainer)_mcStatus).getChildByTree("MonsterNameMC.TextDt") as TextField;
    _textLV = ((DisplayObjectContainer)_mcStatus).getChildByTree("Lv.LvDt") as TextField;
    _textHP = ((DisplayObjectContainer)_mcStatus).getChildByTree("HP.HPDt") as TextField;
    _textHPMax = ((DisplayObjectContainer)_mcStatus).getChildByTree("HP.maxHPDt") as TextField;
    _textMP = ((DisplayObjectContainer)_mcStatus).getChildByTree("MP.MpDt") as TextField;
    _textMPMax = ((DisplayObjectContainer)_mcStatus).getChildByTree("MP.maxMpDt") as TextField;
    _aStatus = new ArrayList();
    addChild(_mcStatus);
    }

    public BattleMonster m_mons
    {
        get
        {
            return _mons;
        }
    }

    public void release()
    {
        _mons = null;
        _monsOrgParent = null;
    }

    /// <summary>
    /// Must run before updateMonsParam, control or a restoring setMonsterParent, and the monster's
    /// clip must already have a parent because its parent and index are read here.
    /// </summary>
    public void SetMonster(BattleMonster lpMonster)
    {
        _mons = lpMonster;
        _monsOrgParent = _mons.getMc().parent;
        _monsOrgChildIdx = _mons.getMc().parent.getChildIndex(_mons.getMc());
        updateMonsParam();
    }

    /// <summary>
    /// Rebuilds every field and the condition list from the monster's current values, so it can be
    /// called again whenever they change.
    /// </summary>
    public void updateMonsParam()
    {
        TextControl.setText(_textName, _mons.m_nick, false, true, null, false);
        TextControl.setText(_textLV, _mons.m_dispLevel, false, true, null, false);
        TextControl.setText(_textHP, AScomp.toString(_mons.m_hp), false, true, null, false);
        TextControl.setText(_textMP, AScomp.toString(_mons.m_mp), false, true, null, false);
        TextControl.setText(_textHPMax, AScomp.toString(_mons.m_hpMax), false, true, null, false);
        TextControl.setText(_textMPMax, AScomp.toString(_mons.m_mpMax), false, true, null, false);
        // Resets _aStatus before the ids are added again, so entries from an earlier call are not
        // carried over.
        AScomp.splice(_aStatus, 0, -1);
        // A dead monster gets only id 496, and no condition is checked. Otherwise the order of
        // checks sets the display order; conditions 1 and 4, for example, give [497, 501].
        if (!_mons.m_bAlive)
        {
            _aStatus.Add(496);
        }
        else
        {
            if (_mons.isCondition(1))
            {
                _aStatus.Add(497);
            }
            if (_mons.isCondition(2))
            {
                _aStatus.Add(498);
            }
            if (_mons.isCondition(3))
            {
                _aStatus.Add(499);
            }
            if (_mons.isCondition(5))
            {
                _aStatus.Add(500);
            }
            if (_mons.isCondition(4))
            {
                _aStatus.Add(501);
            }
        }
        // Restarts the rotation at the first id with a full 60-frame wait, so each refresh begins
        // the cycle again.
        if (_aStatus.Count > 0)
        {
            TextControl.setIdText(((DisplayObjectContainer)_mcStatus).getChildByTree("conditionMc.TextDt"), AScomp.toInt(_aStatus[0]), false, true);
            ((DisplayObjectContainer)_mcStatus).getChildByName("conditionMc").visible = true;
            _showStatusIdx = 0;
            _countChange = 60;
        }
        else
        {
            ((DisplayObjectContainer)_mcStatus).getChildByName("conditionMc").visible = false;
        }
        if (((DisplayObjectContainer)_mcStatus).getChildByNameNullable("onpuNumMc") != null)
        {
            ((DisplayObjectContainer)_mcStatus).getChildByName("onpuNumMc").visible = false;
        }
        // The branches are exclusive and tested in order: dead, then HP caution of 3 or more, then
        // condition 1 or 2. A living monster with caution 3 and condition 1 therefore stops at
        // "damage1".
        if (!_mons.m_bAlive)
        {
            ZnUtils.StopLabel(_mcStatus, "damage2");
        }
        else if (_mons.calcHpCautition() >= 3)
        {
            ZnUtils.StopLabel(_mcStatus, "damage1");
        }
        else if (_mons.isCondition(1) || _mons.isCondition(2))
        {
            ZnUtils.StopLabel(_mcStatus, "damage3");
        }
        else
        {
            ZnUtils.StopLabel(_mcStatus, "normal");
        }
    }

    /// <summary>
    /// A container reparents the monster's clip to it, while null returns the clip to its recorded
    /// parent unless it is already there. The method does nothing before SetMonster or after
    /// release.
    /// </summary>
    public void setMonsterParent(DisplayObjectContainer parent)
    {
        if (_mons == null)
        {
            return;
        }
        if (parent != null)
        {
            parent.addChild(_mons.getMc());
        }
        else if (_mons.getMc().parent != _monsOrgParent)
        {
            // The recorded index can exceed the parent's child count if children were removed in
            // the meantime, and the clip is then appended instead.
            if (_monsOrgChildIdx <= _monsOrgParent.numChildren)
            {
                _monsOrgParent.addChildAt(_mons.getMc(), _monsOrgChildIdx);
            }
            else
            {
                _monsOrgParent.addChild(_mons.getMc());
            }
        }
    }

    public void control()
    {
        // Rotation needs two or more ids, so a single id stays fixed. Elapsed frames are
        // subtracted, so with 2 frames per call the text changes every 30 calls.
        if (_aStatus.Count > 1)
        {
            _countChange -= ASutil.GetProgressFrame();
            if (_countChange <= 0)
            {
                _showStatusIdx++;
                // Wraps back to the first id, so three ids show in the order 0, 1, 2, 0.
                if (_showStatusIdx == _aStatus.Count)
                {
                    _showStatusIdx = 0;
                }
                TextControl.setIdText(((DisplayObjectContainer)_mcStatus).getChildByTree("conditionMc.TextDt"), AScomp.toInt(_aStatus[_showStatusIdx]), false, true);
                _countChange = 60;
            }
        }
    }
}
