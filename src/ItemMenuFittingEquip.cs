/*
 * Shows a try-on window where the player picks a party monster and previews how wearing a chosen
 * piece of gear would change that monster's stats. The constructor fills two tables indexed by
 * phase number. The first holds an entry callback that setPhase runs once on each change. The
 * second holds a per-frame callback that control runs. Phases advance from loading to setting
 * (which builds the window, buttons, party list and first preview), then open (plays "in" until
 * "stay"), main (enables the decide button and monster clicks), close (plays "out" until "end")
 * and end (fires the close callback). The owner polls m_ClickEnd, m_bCancel and m_SelectMons, and
 * calls close to leave the main phase.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using System.Collections;
using System.Collections.Generic;

public class ItemMenuFittingEquip
{
    /// <summary>
    /// Phase numbers double as indices into _aPhaseList and _aControlList, so their values must
    /// match the order of the Add calls in the constructor.
    /// </summary>
    private const int	_PHASE_NONE		= 0;
	private const int	_PHASE_LODING	= 1;
	private const int	_PHASE_SETTING	= 2;
	private const int	_PHASE_OPEN		= 3;
	private const int	_PHASE_MAIN		= 4;
	private const int	_PHASE_CLOSE	= 5;
	private const int	_PHASE_END		= 6;

	private Sprite					_parent			= null;
	/// <summary>
	/// Starts at _PHASE_NONE (0) so that the constructor's setPhase(_PHASE_LODING) is not skipped
	/// by the same-phase check.
	/// </summary>
	private int						_phase			= 0;
	/// <summary>
	/// Index into _aMonster and _aMonsterMc of the monster being previewed; 0 is the first party
	/// slot.
	/// </summary>
	private int						_selectIdx		= 0;
	private List<ZnCallback.DefaultCallback> _aPhaseList		= null;
	private List<ZnCallback.DefaultCallback> _aControlList		= null;
	private ZnCallback.DefaultCallback		_cbCloseEnd		= null;									//閉じ終わったときのコールバック。

	/// <summary>
	/// Party slot clips in slot order, including hidden empty slots, so that entry i lines up with
	/// _aMonster[i].
	/// </summary>
	private ArrayList				_aMonsterMc			= null;
	private ArrayList				_aMonster			= null;
	/// <summary>
	/// Icons are created only for filled slots and are kept here so release can free them.
	/// </summary>
	private ArrayList				_aIcon				= null;
	
	/// <summary>
	/// Chooses the decide button label: false uses conversation message 5, true uses text id 565.
	/// </summary>
	private bool					_bFitting			= false;
	/// <summary>
	/// Stays true unless the decide button was pressed, so any other way of ending counts as a
	/// cancel.
	/// </summary>
	private bool					_bCancel			= false;
	/// <summary>
	/// Set by a system button press or by backButton, and cleared by resetFlag.
	/// </summary>
	private bool					_bEnd				= false;
	
	private MovieClip				_baseMc				= null;

	private ButtonBase				_cancelBtn			= null;
	private ButtonBase				_decideBtn			= null;
	
	protected AreaCampFacilitiesConversation	_commonMessage	= null;
	private	ProfileEquip			_selectEquip		= null;
	
	public ItemMenuFittingEquip(Sprite parent, ProfileEquip selectEquip, AreaCampFacilitiesConversation commonMessage, bool bFitting)
	{
		_parent = parent;
		_commonMessage = commonMessage;
		
		_aPhaseList = new List<ZnCallback.DefaultCallback>();
        // Index 0 is a null placeholder for _PHASE_NONE so that list positions line up with the
        // phase constants.
        _aPhaseList.Add(null);
        _aPhaseList.Add(phaseLoding);
        _aPhaseList.Add(phaseSetting);
        _aPhaseList.Add(phaseOpen);
        _aPhaseList.Add(phaseMain);
        _aPhaseList.Add(phaseClose);
        _aPhaseList.Add(phaseEnd);
        _aControlList = new List<ZnCallback.DefaultCallback>();
        _aControlList.Add(null);
        _aControlList.Add(controlLoding);
        _aControlList.Add(controlSetting);
        _aControlList.Add(controlOpen);
        _aControlList.Add(controlMain);
        _aControlList.Add(controlClose);
        // The end phase has no per-frame work; a null entry makes control do nothing there.
        _aControlList.Add(null);

        _aMonster = ProfileSystem.m_profileUser.getPartyMonsterAry();
        _selectEquip = selectEquip;
        _bFitting = bFitting;
        
        //初期化
        _selectIdx = 0;
        _bCancel = true;
        _bEnd = false;
        // Only phaseLoding runs here and it is empty, so nothing is built until control is called.
        setPhase(_PHASE_LODING);
	}
	
	//解放
    public void release()
    {
        //アイコン開放
        foreach (MonsterImageIcon icon in _aIcon)
        {
            icon.release();
        }
        _aIcon = null;
        
        // Each button is unregistered and its field cleared, so the null checks stop a second
        // release from deleting it again.
        if (_decideBtn != null)
        {
            ButtonManager.getInstance().delButton(_decideBtn, true);
        }
        _decideBtn = null;
        if (_cancelBtn != null)
        {
            ButtonManager.getInstance().delButton(_cancelBtn, true);
        }
        _cancelBtn = null;
        
        // Skipped when the window clip was never created or is already detached; otherwise the
        // list's mouse callback is removed before the clip leaves its parent.
        if(_baseMc != null && _baseMc.parent != null)
        {
            InputManager.getInstance().delMouseCallback((_baseMc).getChildByNameNullable("TryWinMc.MonsterListMc") as DisplayObject);
            _baseMc.parent.removeChild(_baseMc);
        }
        _baseMc = null;
        
        // With the tables cleared, control and setPhase do nothing afterwards.
        _aPhaseList = null;
        _aControlList = null;
    }

    //毎フレーム制御
    public void control()
    {
        // Runs the current phase's per-frame handler; cleared tables after release, or a null
        // entry for the none and end phases, do nothing.
        if (_aControlList != null && _aControlList[_phase] != null)
        {
            _aControlList[_phase]();
        }
    }

    public void close(ZnCallback.DefaultCallback cbClose = null)
    {
        // Needs the setting phase to have run, since _decideBtn is used directly. The callback is
        // stored even outside the main phase, but only the main phase starts the close animation
        // here.
        _decideBtn.enable(false);
        _cbCloseEnd = cbClose;
        if(_phase == _PHASE_MAIN)
        {
            setPhase(_PHASE_CLOSE);
        }
    }
    
    //外部から戻るボタンの信号がきた時
    public void backButton() {
        // Lets an outside back signal end the selection as a cancel without touching the display;
        // the owner then sees both m_ClickEnd and m_bCancel as true.
        _bEnd = true;
        _bCancel = true;
    }

    //フラグのリセット
    public void resetFlag()
    {
        // Undoes cbSystemButton so selection can go on: clears the end flag, restores the cancel
        // default, re-enables decide and re-registers the list mouse callback that cbSystemButton
        // removed.
        _bEnd = false;
        _bCancel = true;
        if(_decideBtn != null)
        {
            _decideBtn.enable(true);
        }
        //マウスイベント再有効化
        if(_baseMc != null)
        {
            InputManager.getInstance().addMouseCallback((_baseMc).getChildByNameNullable("TryWinMc.MonsterListMc") as DisplayObject,0,null,cbMouseMonsterListClick,null,null);
        }
    }

    //どのボタンを押されたのか
    public bool m_ClickEnd
    {
        get { return _bEnd; }
    }
    
    public bool m_End
    {
        // True only once the close animation has reached "end".
        get { return _phase == _PHASE_END; }
    }

    public bool m_bCancel
    {
        // False only after the decide button was pressed; read it together with m_ClickEnd.
        get { return _bCancel; }
    }
    
    public ProfileMonster m_SelectMons
    {
        // Returns the party entry at _selectIdx through an "as" cast, so a non-ProfileMonster
        // entry gives null.
        get { return _aMonster[_selectIdx] as ProfileMonster; }
    }

	//フェイズの変更
	private void setPhase(int nextPhase)
	{
        // Repeated requests for the same phase are ignored. The entry callback runs inside this
        // call, so phases can chain: controlLoding leads straight into phaseSetting.
        if(_phase == nextPhase){ return; }
        _phase = nextPhase;

        if(_aPhaseList != null && _aPhaseList[nextPhase] != null)
        {
            _aPhaseList[nextPhase]();
        }
	}
	
    //ローディングフェイズ
    private void phaseLoding()
    {
    }
    private void controlLoding()
    {
        // Waits for resources before any clip is created; once they are loaded, the whole window
        // is built within this same call.
        if (ResourceManager.getInstance().isLoaded(""))
        {
            setPhase(_PHASE_SETTING);
        }
    }

    //セッティングフェイズ
    private void phaseSetting()
    {
        _baseMc = ResourceManager.getInstance().createResource("ItemTryWinMc", ItemShopMenu.getFileName);

        _parent.addChild(_baseMc);

        // Order matters. The base clip must be attached before any child lookup by path, and
        // partyMonsterSetting must fill _aMonsterMc before setSelectMonsterCheckIcon walks it.
        setLabel();
        
        //システムボタン初期化
        systemButtonSetting();

        //仲間モンスターのセッティング
        partyMonsterSetting();

        //モンスターにつけているアイテムのセッティング
        setSelectMonsterCheckIcon();
        // These refreshes show slot 0 as selected; the click callbacks repeat them after changing
        // _selectIdx.
        setSelectMonsterEquip();
        setSelectMonsterStatus();
    }
    private void controlSetting()
    {
        // Setting finishes in one frame; the next control call starts the open animation.
        setPhase(_PHASE_OPEN);
    }

    //渡されたボタンをボタン押すと渡されたコールバックが呼ばれる
    private void systemButtonSetting()
    {
        _decideBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("TryWinMc.BuyBtn"), cbSystemButton);
        // Kept disabled through the open animation; phaseMain enables it.
        _decideBtn.enable(false);
        if (!_bFitting)
        {
            TextControl.setText(_decideBtn.movie.getChildByTree("textMc.textDt"), _commonMessage.getMessage(5));
        }
        else
        {
            TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 565);
        }
    }

    private void partyMonsterSetting()
    {
        _aIcon = new ArrayList();
        _aMonsterMc = new ArrayList();
        MovieClip listMc = _baseMc.getChildByTreeNullable("TryWinMc.MonsterListMc") as MovieClip;

        // Fills slots from 0 up to m_entryMax−1 and stops at the first missing slot clip. For
        // example, clips monster1Mc to monster3Mc with m_entryMax 4 give three entries.
        for(int entryNo = 0; ProfileSystem.m_profileUser.m_entryMax > entryNo; entryNo++)
        {
            // Clip names are 1-based: slot 0 maps to "monster1Mc".
            string monsMcName = "monster" + (entryNo + 1) + "Mc";
            MovieClip monsMc = listMc.getChildByNameNullable(monsMcName) as MovieClip;
            if (monsMc == null) { break; }

            // A slot without a party monster is hidden but still added to _aMonsterMc, which keeps
            // indices aligned with _aMonster.
            if (_aMonster.Count > entryNo && _aMonster[entryNo] != null)
            {
                ProfileMonster mons = _aMonster[entryNo] as ProfileMonster;

                //モンスターアイコン設置
                MonsterImageIcon icon = new MonsterImageIcon(mons.m_speciesId);
                // The icon takes the mask clip's width as its size, and the mask itself is then
                // hidden.
                icon.setIconSize(AScomp.toInt(monsMc.getChildByTree("monsters.monstersMask").width));
                icon.setParent(monsMc.getChildByTree("monsters") as DisplayObjectContainer);
                monsMc.getChildByTree("monsters.monstersMask").visible = false;
                _aIcon.Add(icon);

                //テキストほか設置
                TextControl.setText(monsMc.getChildByTree("MonsLvMc.TextMc"), Printf.printf("%s：%d", MessageManager.getInstance().getMessage(32), mons.m_level));
                TextControl.setText(monsMc.getChildByTree("MonsNameMc.TextMc"), mons.m_nick);
                // The rank clip stops on the label for the monster's m_rank.
                ZnUtils.StopLabel(monsMc.getChildByTree("rankMc"), MonsterCommon.A_LABEL_RANK[mons.m_rank]);

                //表示状態にする
                monsMc.visible = true;
            }
            else
            {
                monsMc.visible = false;
            }
            _aMonsterMc.Add(monsMc);
        }
    }
    
    /// <summary>
    /// Fills the fixed labels once. It writes the list headings, then the chosen gear's name and
    /// its price followed by message 110. The effect line shows the special effect, or text 2007.
    /// Status rows 1 to 8 are then named from messages 35 to 40, then 42, then 41.
    /// </summary>
    private void setLabel()
    {
        MovieClip itemName = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemNameTextMc") as MovieClip;
        MovieClip itemEffect = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemEffectTextMc") as MovieClip;
        TextControl.setIdText(itemName.getChildByTree("textDt"), 57);
        TextControl.setIdText(itemEffect.getChildByTree("textDt"), 2004);
        TextControl.setText(itemName.getChildByTree("colonDt"), ":");
        TextControl.setText(itemEffect.getChildByTree("colonDt"), ":");
        
        MovieClip equipment = _baseMc.getChildByTree("TryWinMc.EquipmentStatusMc") as MovieClip;
        TextControl.setText(equipment.getChildByTree("ItemNameMc.textDt"), _selectEquip.m_equip.m_name);
        TextControl.setText(equipment.getChildByTree("ItemNameMc.priceDt"), ZnUtils.str2zenkaku(_selectEquip.m_equip.m_buy.ToString() + MessageManager.getInstance().getMessage(110)));
        TextControl.setIdText(equipment.getChildByTree("ItemEffectMc.textDt"), 2004);
        TextControl.setText(equipment.getChildByTree("ItemEffectMc.colonDt"), ZnUtils.str2zenkaku(":"));
        // Any m_spType of -1 or below shows text 2007 instead of a special-effect description.
        if (_selectEquip.m_equip.m_spType > -1)
        {
            TextControl.setText(equipment.getChildByTree("ItemEffectMc.prevDt"), EquipCommon.statusNameAndParamForSP(_selectEquip.m_equip.m_spType, _selectEquip.m_equip.m_spValue));
        }
        else
        {
            TextControl.setIdText(equipment.getChildByTree("ItemEffectMc.prevDt"), 2007);
        }

        //パラメータ名前
        ArrayList statusLabelAry = new ArrayList(new string[] { MessageManager.getInstance().getMessage(35), 
        MessageManager.getInstance().getMessage(36), 
        MessageManager.getInstance().getMessage(37), 
        MessageManager.getInstance().getMessage(38), 
        MessageManager.getInstance().getMessage(39), 
        MessageManager.getInstance().getMessage(40), 
        MessageManager.getInstance().getMessage(42), 
        MessageManager.getInstance().getMessage(41) });
        // The eight names must stay in the same order as the eight values in
        // setSelectMonsterStatus, since both map index i to "status(i+1)Mc".
        for (int i = 0; i < statusLabelAry.Count; i++)
        {
            string statusMcName = "status" + (i + 1) + "Mc";
            MovieClip statusMc = equipment.getChildByTree(statusMcName) as MovieClip;
            TextControl.setText(statusMc.getChildByTree("textDt"), statusLabelAry[i] as string);
        }
    }

    private void phaseOpen()
    {
        // controlOpen polls each frame until the timeline reaches "stay".
        ZnUtils.playLabel(_baseMc, "in");
    }
    private void controlOpen()
    {
        // If the clip never reaches "stay", the window stays in the open phase with decide
        // disabled.
        if (_baseMc.currentLabel == "stay")
        {
            setPhase(_PHASE_MAIN);
        }
    }
    private void phaseMain()
    {
        // Input is enabled only once the window is fully open.
        _decideBtn.enable(true);
        //マウスのイベントを取得し
        InputManager.getInstance().addMouseCallback((_baseMc).getChildByNameNullable("TryWinMc.MonsterListMc") as DisplayObject, 0, null, cbMouseMonsterListClick, null, null);
    }
    private void controlMain()
    {
    }

    private void phaseClose()
    {
        // controlClose polls each frame until the timeline reaches "end".
        ZnUtils.playLabel(_baseMc, "out");
    }
    private void controlClose()
    {
        if (_baseMc.currentLabel == "end")
        {
            setPhase(_PHASE_END);
        }
    }
    private void phaseEnd()
    {
        // Runs once when the end phase is entered; the callback is whatever close stored, possibly
        // null.
        if (_cbCloseEnd != null)
        {
            _cbCloseEnd();
        }
    }

    //選択されたモンスターがわかるように
    private void setSelectMonsterCheckIcon()
    {
        // Shows ChoiceNumberMc only on the clip at _selectIdx and hides it on every other slot.
        for (int i = 0; i < _aMonsterMc.Count; i++)
        {
            MovieClip mons = _aMonsterMc[i] as MovieClip;
            if (mons != null)
            {
                if (_selectIdx == i)
                {
                    mons.getChildByTree("ChoiceNumberMc").visible = true;
                }
                else
                {
                    mons.getChildByTree("ChoiceNumberMc").visible = false;
                }
            }
        }
    }

    //選択されたモンスターのアイテムがわかるように
    private void setSelectMonsterEquip()
    {
        MovieClip monsterName = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemNameTextMc") as MovieClip;
        MovieClip monsterEffect = _baseMc.getChildByTree("TryWinMc.MonsterListMc.ItemEffectTextMc") as MovieClip;
        // Reads the party array again rather than _aMonster, indexed by _selectIdx.
        ProfileMonster mons = ProfileSystem.m_profileUser.getPartyMonsterAry()[_selectIdx] as ProfileMonster;
        // An m_equipUniqueId of -1 shows text 2007 in both fields; any other id is looked up in
        // the profile.
        if (mons.m_equipUniqueId != -1)
        {
            ProfileEquip equip = ProfileSystem.m_profileUser.getProfileEquip(mons.m_equipUniqueId);
            TextControl.setText(monsterName.getChildByTree("prevDt"), equip.m_dispPlusName);
            if (equip.m_equip.m_spType > -1)
            {
                TextControl.setText(monsterEffect.getChildByTree("prevDt"), EquipCommon.statusNameAndParamForSP(equip.m_equip.m_spType, equip.m_equip.m_spValue));
            }
            else
            {
                TextControl.setIdText(monsterEffect.getChildByTree("prevDt"), 2007);
            }
        }
        else
        {
            TextControl.setIdText(monsterName.getChildByTree("prevDt"), 2007);
            TextControl.setIdText(monsterEffect.getChildByTree("prevDt"), 2007);
        }
    }
    
    //ステータスのセッティング
    private void setSelectMonsterStatus()
    {
        // For each of eight stats, compares the monster's current total with its total if it wore
        // _selectEquip instead of its current gear. For example, HP 120 with current gear giving
        // 20 and selected gear giving 35 gives 120 − 20 + 35 = 135.
        ProfileMonster mons = _aMonster[_selectIdx] as ProfileMonster;
        //今の装備の状態
        MovieClip equipment = _baseMc.getChildByTree("TryWinMc.EquipmentStatusMc") as MovieClip;
        //パラメータで出力そる値たち
        ArrayList nowParam = new ArrayList();
        // Fixed order: HP, MP, ATK, DEF, AGL, INT, CRT, DDG, mapping to status1Mc through
        // status8Mc.
        nowParam.Add(mons.m_totalHp);
        nowParam.Add(mons.m_totalMp);
        nowParam.Add(mons.m_totalAtk);
        nowParam.Add(mons.m_totalDef);
        nowParam.Add(mons.m_totalAgl);
        nowParam.Add(mons.m_totalInt);
        nowParam.Add(mons.m_totalCrt);
        nowParam.Add(mons.m_totalDdg);
        //今の装備の色が変わるかどうか
        ArrayList nowParamState = new ArrayList(new bool[8] { false, false, false, false, false, false, false, false});
        ProfileEquip beforeEquip = null;
        //仲間モンスターの変化するであろうパラメータたち
        ArrayList beforeParam = new ArrayList();
        // With gear whose id is above 0, that gear's share is taken out before the selected gear's
        // share is added.
        if (mons.m_equipUniqueId > 0)
        {
            beforeEquip = ProfileSystem.m_profileUser.getProfileEquip(mons.m_equipUniqueId);
            beforeParam.Add(mons.m_totalHp - beforeEquip.m_totalHp + _selectEquip.m_totalHp);
            beforeParam.Add(mons.m_totalMp - beforeEquip.m_totalMp + _selectEquip.m_totalMp);
            beforeParam.Add(mons.m_totalAtk - beforeEquip.m_totalAtk + _selectEquip.m_totalAtk);
            beforeParam.Add(mons.m_totalDef - beforeEquip.m_totalDef + _selectEquip.m_totalDef);
            beforeParam.Add(mons.m_totalAgl - beforeEquip.m_totalAgl + _selectEquip.m_totalAgl);
            beforeParam.Add(mons.m_totalInt - beforeEquip.m_totalInt + _selectEquip.m_totalInt);
            beforeParam.Add(mons.m_totalCrt - beforeEquip.m_totalCrt + _selectEquip.m_totalCrt);
            beforeParam.Add(mons.m_totalDdg - beforeEquip.m_totalDdg + _selectEquip.m_totalDdg);

            nowParamState[0] = (beforeEquip.m_totalHp > 0);
            nowParamState[1] = (beforeEquip.m_totalMp > 0);
            nowParamState[2] = (beforeEquip.m_totalAtk > 0);
            nowParamState[3] = (beforeEquip.m_totalDef > 0);
            nowParamState[4] = (beforeEquip.m_totalAgl > 0);
            nowParamState[5] = (beforeEquip.m_totalInt > 0);
            nowParamState[6] = (beforeEquip.m_totalCrt > 0f);
            nowParamState[7] = (beforeEquip.m_totalDdg > 0f);
        }
        else
        {
            // With no gear, the selected gear's values are simply added, e.g. ATK 50 plus 8 gives
            // 58.
            beforeParam.Add(mons.m_totalHp + _selectEquip.m_totalHp);
            beforeParam.Add(mons.m_totalMp + _selectEquip.m_totalMp);
            beforeParam.Add(mons.m_totalAtk + _selectEquip.m_totalAtk);
            beforeParam.Add(mons.m_totalDef + _selectEquip.m_totalDef);
            beforeParam.Add(mons.m_totalAgl + _selectEquip.m_totalAgl);
            beforeParam.Add(mons.m_totalInt + _selectEquip.m_totalInt);
            beforeParam.Add(mons.m_totalCrt + _selectEquip.m_totalCrt);
            beforeParam.Add(mons.m_totalDdg + _selectEquip.m_totalDdg);
        }

        for (int i = 0; i < nowParam.Count; i++)
        {
            float now = AScomp.toFloat(nowParam[i]);
            float result = AScomp.toFloat(beforeParam[i]);
            string nowColon = "status" + (i + 1) + "Mc";

            string beforeText = ZnUtils.str2zenkaku(now.ToString());
            string resultText = ZnUtils.str2zenkaku(result.ToString());
            
            // CRT and DDG use two decimals, e.g. 0.1 is shown as "0.10".
            if (i == 6 || i == 7)
            {
                beforeText = ZnUtils.str2zenkaku(now.ToString("F2"));
                resultText = ZnUtils.str2zenkaku(result.ToString("F2"));
            }

            MovieClip nowC = equipment.getChildByTree(nowColon) as MovieClip;
            // When the worn gear has the same equipInfoId as the selected gear and adds to this
            // stat, the current column shows "E". In that case the arrow and the new value are
            // written even when unchanged.
            if (beforeEquip != null && beforeEquip.m_equipInfoId == _selectEquip.m_equipInfoId && (bool)nowParamState[i] == true)
            {
                TextControl.setText(nowC.getChildByTree("prevDt"), ZnUtils.str2zenkaku("E"));
                // A colour tag is put before the new value: one colour when it rises, another when
                // it falls, and none when it is equal.
                if (result > now)
                {
                    resultText = TextControl.createColorTag(6750156) + resultText;
                }else if(result < now)
                {
                    resultText = TextControl.createColorTag(11823605) + resultText;
                }
                TextControl.setText(nowC.getChildByTree("plusDt"), resultText);
                TextControl.setText(nowC.getChildByTree("arrowDt"), "→");
            }
            else
            {
                TextControl.setText(nowC.getChildByTree("prevDt"), ZnUtils.str2zenkaku(beforeText));
                // Otherwise the arrow and new value appear only when the value changes; equal
                // values clear both fields.
                if (result != now)
                {
                    if (result > now)
                    {
                        resultText = TextControl.createColorTag(6750156) + resultText;
                    }else if(result < now)
                    {
                        resultText = TextControl.createColorTag(11823605) + resultText;
                    }
                    TextControl.setText(nowC.getChildByTree("plusDt"), resultText);
                    TextControl.setText(nowC.getChildByTree("arrowDt"), "→");
                }
                else
                {
                    TextControl.setText(nowC.getChildByTree("plusDt"), "");
                    TextControl.setText(nowC.getChildByTree("arrowDt"), "");
                }
            }
        }
    }

    //以下コールバック

    //モンスターリストタッチ処理
    private void cbMonsterListClick(CEvent e)
    {
        // Hit-tests the current input point against every slot clip except the selected one, so
        // clicking the selected slot does nothing. The first hit plays sound 17 and refreshes the
        // marker, equipment and stats. This expects _aMonsterMc to hold a clip for each index of
        // _aMonster.
        for (int i = 0; i < _aMonster.Count; i++)
        {
            //もし選ばれているモンスターをクリックしていたらコードを実行しない
            if (_selectIdx == i) { continue; }
            //押されたクリップがどれか判別
            MovieClip mons = _aMonsterMc[i] as MovieClip;
            AsPoint p = InputManager.getInstance().getPoint();
            if (AScomp.hitTestPoint(mons, p.x, p.y) == true)
            {
                AsSoundManager.getInstance().playSe(17);
                _selectIdx = i;
                setSelectMonsterCheckIcon();
                setSelectMonsterEquip();
                setSelectMonsterStatus();
                break;
            }
        }
    }
    //モンスターリストマウス処理（マウスで押した時も効くように作られている）
    private bool cbMouseMonsterListClick(CEvent e)
    {
        // Same selection logic as cbMonsterListClick, registered with InputManager in phaseMain
        // and resetFlag; it always returns true.
        for (int i = 0; i < _aMonster.Count; i++)
        {
            //もし選ばれているモンスターをクリックしていたらコードを実行しない
            if (_selectIdx == i) { continue; }
            //押されたクリップがどれか判別
            MovieClip mons = _aMonsterMc[i] as MovieClip;
            AsPoint p = InputManager.getInstance().getPoint();
            if (AScomp.hitTestPoint(mons, p.x, p.y) == true)
            {
                AsSoundManager.getInstance().playSe(17);
                _selectIdx = i;
                setSelectMonsterCheckIcon();
                setSelectMonsterEquip();
                setSelectMonsterStatus();
                break;
            }
        }
        return true;
    }

    //システムボタンのコールバック
    private void cbSystemButton(ButtonBase btn, AsPoint pos)
    {
        // Disabling decide and removing the list callback freezes the selection until resetFlag
        // restores both.
        _bEnd = true;   //これを元に外部から抜ける
        _decideBtn.enable(false);
        //マウスイベント無効化
        InputManager.getInstance().delMouseCallback((_baseMc).getChildByNameNullable("TryWinMc.MonsterListMc") as DisplayObject);
        // Only the decide button clears the cancel flag; any other button leaves _bCancel as it
        // was.
        if (btn == _decideBtn) { _bCancel = false; }
        if (btn == _cancelBtn) { _bCancel = true; }
    }
}
