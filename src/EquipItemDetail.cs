/*
 * Shows a detail window for one equipment item: icon, rank, name with its plus value, category,
 * sex restriction, explanation, up to four base stat lines, a special skill line and up to three
 * augment lines. The constructor starts loading the SWF, and _cbLoaded builds the clips when it
 * arrives. open() stores the requested item, so an open that comes before loading finishes is
 * replayed by _cbLoaded. An InStayOutClip plays the in and out animations, and the buttons stay
 * disabled until the window is fully in. The caller polls m_bSelectId, m_bStay and m_bEnd to see
 * what the user did. release() must be called to remove the clip and its buttons.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.ui;

public class EquipItemDetail
{
	public const string RESOURCE_PATH = "UserInterface/UI_EquipItemDetail.swf";

    /// <summary>
    /// Values reported through m_bSelectId after a button press; -1 means no choice is pending.
    /// </summary>
    public static int SELECT_BUTTON_CLOSE = 1;
    public static int SELECT_BUTTON_BACK = 2;
    public static int SELECT_BUTTON_FITTING = 3;
    public static int SELECT_BUTTON_BUY = 4;

	// Frame path (after "_baseMc." part).
	protected virtual string RESOURCE_LABEL { get { return "equipItemDetailMc"; } }

	// Class variable------------------------------------------------
	DisplayObjectContainer		_parent				= null;
    /// <summary>
    /// Copied into _bDisplayEquipIcon when the clip is built; for owned items it decides whether
    /// the equipped marker may be shown at all.
    /// </summary>
    bool                        _bEquipIcon = false;
    /// <summary>
    /// Chooses the layout: false shows only the close button, true hides it and wires the try and
    /// buy buttons.
    /// </summary>
    bool                        _bFitting = false;

	// Flag
	bool		_bLoaded;				// Resource load completion flag.
	bool		_bOpen;					// For processing the case when "open" when not loading.

	// Parameter at the time of opening
	ProfileEquip _openProfEquip;

    // window
    List<MovieClip> _aNormalMc;
    /// <summary>
    /// Three augment slots; index i here lines up with index i in _aNewIconMc.
    /// </summary>
    List<MovieClip> _aSynthesisMc;
    List<MovieClip> _aNewIconMc;

    /// <summary>
    /// Root clip of the window, added to _parent in _createResource and removed in release.
    /// </summary>
    protected MovieClip         _baseMc;
    protected InStayOutClip     _isoMc;
    ItemIcon                    _icon;
    /// <summary>
    /// Item currently drawn, compared by reference in _open so reopening the same instance skips
    /// redrawing.
    /// </summary>
    ProfileEquip                _selectEquip;
    ButtonBase                  _closeBtn;
    ButtonBase                  _fittingBtn;
    ButtonBase                  _buyBtn;
    bool                        _bNewIcon;
    /// <summary>
    /// Last button choice; reset to -1 on every open and close.
    /// </summary>
    int                         _selectId;
    bool                        _bDisplayEquipIcon;
    /// <summary>
    /// Called only after the out animation started by the window's own close button has finished.
    /// </summary>
    ZnCallback.DefaultCallback  _cbClose;


	/*==========================================================================

		Create and Release control

	--------------------------------------------------------------------------*/
	public EquipItemDetail(DisplayObjectContainer parent, bool bNewIcon=false, bool bFitting=false, bool bEquipIcon=false, ZnCallback.DefaultCallback cbClose=null)
	{
        _bNewIcon = bNewIcon;
        _cbClose = cbClose;
        _bEquipIcon = bEquipIcon;
        _bFitting = bFitting;
		_parent		= parent;
		_bLoaded	= false;
        // Until _cbLoaded runs, _baseMc and the buttons are null and open() only records its
        // argument.
        ResourceManager.getInstance().load(RESOURCE_PATH, _cbLoaded);
	}
	
	//--------------------------------------------------------------
	// collback function
	void _cbLoaded(ResourceManager.IResourceLoader loader)
	{
		// May come after Release.
		if(_parent == null)
			return;

		// Loading
		_bLoaded = true;
		//--------------------------------
		// Resource store

		_createResource();
		// Subclass hook runs after the base clip exists but before a pending open is replayed, so
		// subclasses can prepare their parts first.
		_createResourceAfter();

		// At the time of opening.
		if(_bOpen == true)
			_open(_openProfEquip);
	}

	protected virtual void _createResourceAfter()
	{
		
	}

	// Resource store
	void _createResource()
	{
		// Creation of resources.
        _baseMc = ResourceManager.getInstance().createResource(RESOURCE_LABEL, RESOURCE_PATH);
		_parent.addChild(_baseMc);

		// Creating InOutclip management FOR DOOR OPEN CLOSE.
		_isoMc = new InStayOutClip(_baseMc);

        _bDisplayEquipIcon = _bEquipIcon;

        // Four base stat slots, filled in order by setEffectParameter with only the nonzero stats.
        _aNormalMc = new List<MovieClip>(){
            _baseMc.getChildByTree("windowSetMc.equipEffectText1Mc") as MovieClip,
			_baseMc.getChildByTree("windowSetMc.equipEffectText2Mc") as MovieClip, 
			_baseMc.getChildByTree("windowSetMc.equipEffectText3Mc") as MovieClip, 
			_baseMc.getChildByTree("windowSetMc.equipEffectText4Mc") as MovieClip
        };

        _aSynthesisMc = new List<MovieClip>() {
            _baseMc.getChildByTree("windowSetMc.synthesisEffectText1Mc") as MovieClip, 
			_baseMc.getChildByTree("windowSetMc.synthesisEffectText2Mc") as MovieClip, 
			_baseMc.getChildByTree("windowSetMc.synthesisEffectText3Mc") as MovieClip
        };

        _aNewIconMc = new List<MovieClip>(){
            _baseMc.getChildByTree("windowSetMc.newIcon1") as MovieClip,
            _baseMc.getChildByTree("windowSetMc.newIcon2") as MovieClip, 
			_baseMc.getChildByTree("windowSetMc.newIcon3") as MovieClip
        };

        // In the normal layout each button is looked up with a nullable check first; the fitting
        // layout expects closeBtn, TryBtn and BuyBtn all to exist.
        if ( !_bFitting )
        {
            // システムボタン初期化
            if (_baseMc.getChildByTreeNullable("windowSetMc.closeBtn") != null)
            {
                _closeBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.closeBtn"), cbSystemButton);
                TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.closeBtn.textMc.textDt"), 10);
            }
            if (_baseMc.getChildByTreeNullable("windowSetMc.TryBtn") != null)
            {
                _baseMc.getChildByTree("windowSetMc.TryBtn").visible = false;
            }
            if (_baseMc.getChildByTreeNullable("windowSetMc.BuyBtn") != null)
            {
                _baseMc.getChildByTree("windowSetMc.BuyBtn").visible = false;
            }
        }
        else
        {
            _baseMc.getChildByTree("windowSetMc.closeBtn").visible = false;

            _fittingBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.TryBtn"), cbSystemButton);
            TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.TryBtn.textMc.textDt"), 2006);
            _buyBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.BuyBtn"), cbSystemButton);
            TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.BuyBtn.textMc.textDt"), 565);
        }
        // Buttons start disabled and are enabled only by cbStartIn or by _open when the window is
        // already in.
        systemEnableButton(false);

        // Section titles do not depend on the item, so they are set once here rather than on each
        // open.
        setLabel();
	}

    public virtual void release()
	{
        ButtonManager.getInstance().delButton(_closeBtn, true);

        if (_aNormalMc != null) _aNormalMc.Clear();
        if (_aSynthesisMc != null) _aSynthesisMc.Clear();
        if (_aNewIconMc != null) _aNewIconMc.Clear();

        if (_icon != null) _icon.Release();
        _icon = null;

		// Releasing ISO-MC.
		if(_isoMc != null)
			_isoMc.release();
		// Setting fields to null lets release run again without acting on clips that are already
		// freed.
		_isoMc = null;
			
		if (_fittingBtn != null)
			ButtonManager.getInstance().delButton(_fittingBtn, true);
		_fittingBtn = null;
		if (_buyBtn != null)
			ButtonManager.getInstance().delButton(_buyBtn, true);
		_buyBtn = null;
        if (_baseMc != null && _baseMc.parent != null)
			_baseMc.parent.removeChild(_baseMc);
		_baseMc = null;
	
        // A null _parent makes a late _cbLoaded return at once, so nothing is rebuilt after
        // release.
        _parent = null;
        _openProfEquip = null;

	}

	/*==========================================================================

		PUBLIC FUNCTIONS

	--------------------------------------------------------------------------*/
	// 装備品詳細を開く
    public void open(ProfileEquip profEquip)
	{
		_openProfEquip = profEquip;
        // Setting _bOpen here lets _cbLoaded know that an open is pending; close clears it, which
        // cancels an open made before loading finished.
        _bOpen = true;
		if(_bLoaded == true)
			_open(_openProfEquip);
	}
    void _open(ProfileEquip profEquip)
	{
        // 最初の表示時に毎回する必要はない
        if (_selectEquip == null || _selectEquip != profEquip)
        {
            // The header and effect lines are redrawn only when a different item instance is
            // passed.
            _selectEquip = profEquip;
            setParameter();
            setEffectParameter();
        }

		_selectId = -1;
		// The close button is created again here because pressing it deletes it in cbSystemButton;
		// it stays disabled until the in animation ends.
		if (!_bFitting && _closeBtn == null && _baseMc.getChildByTreeNullable("windowSetMc.closeBtn") != null)
		{
			_closeBtn = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.closeBtn"), cbSystemButton);
			_closeBtn.enable(false);
		}
		// OUT状態からIN状態に移行する場合
        if (((MovieClipPlayer)_isoMc.m_mc).currentLabel == "stop" || ((MovieClipPlayer)_isoMc.m_mc).currentLabel == "end") 
		{
			// A current label of "stop" or "end" means the window is out, so the in animation is
			// played. Any other label means it is already showing, so only the buttons are
			// enabled.
			_isoMc.startIn(cbStartIn);
		}
		else	// すでに開いてる場合はボタンを有効化
		{
			systemEnableButton(true);
		}
	}

	// 装備品詳細を閉じる
    public void close(InStayOutClip.EndCallback cbClose = null)
	{
		// The out animation starts only when the window is fully in. Otherwise only the flags
		// below are cleared, and a window still animating in is not closed.
		if(_isoMc != null && _isoMc.m_bStay == true)
		{
			systemEnableButton(false);
			_selectId = -1;
			_isoMc.startOut(cbClose);
		}
        _openProfEquip = null;
		_bOpen = false;
	}

    /// <summary>
    /// Marks the window as left by a back action without animating; the caller reads
    /// SELECT_BUTTON_BACK from m_bSelectId and must close the window itself.
    /// </summary>
    public void backButton()
    {
        systemEnableButton(false);
        _selectId = SELECT_BUTTON_BACK;
    }


	/*==========================================================================

		ACCESSER

	--------------------------------------------------------------------------*/

	// Get End state.
	public bool	m_bEnd		{ get { return(_isoMc == null) ? false : _isoMc.m_bEnd; } }

	// Get in-state (window display).
	public bool	m_bStay		{ get { return(_isoMc == null) ? false : _isoMc.m_bStay; } }

	// Get in SELECT_ID
	public int	m_bSelectId	{ get { return _selectId; } }


    protected void setLabel()
    {
        MovieClip windowMc = _baseMc.getChildByTree("windowSetMc") as MovieClip;

        TextControl.setIdText(windowMc.getChildByTree("equipEffectTitleMc.textDt"), 2003);
        TextControl.setIdText(windowMc.getChildByTree("equipSkillTitleMc.textDt"), 2004);
        TextControl.setIdText(windowMc.getChildByTree("synthesisEffectTitleMc.textDt"), 2005);
    }

    /// <summary>
    /// Fills the item header: icon, sparkle, equipped marker, rank frames, name, category, sex
    /// restriction and explanation.
    /// </summary>
    protected void setParameter()
    {
        // bEquipped is always true, so for owned items the marker shows when the item is mounted
        // and _bDisplayEquipIcon is set. For items the user does not own it is always shown.
        bool bEquipped = true;

        MovieClip windowMc = _baseMc.getChildByTree("windowSetMc") as MovieClip;

        //---------------------------
        // アイコン生成
        (windowMc.getChildByTree("itemNull") as MovieClip).removeAllChildren();
        _icon = new ItemIcon(_selectEquip.m_equip.m_spec, ItemIcon.TPYE.WEAPON);
        (windowMc.getChildByTree("itemNull") as MovieClip).addChild(_icon);

        // Hidden first and shown only for items with a special type other than -1, so a previous
        // item's sparkle does not remain.
        windowMc.getChildByTree("itemKiraMc").visible = false;
        // スペシャル
        if (_selectEquip.m_equip.m_spType != -1)
        {
            windowMc.getChildByTree("itemKiraMc").visible = true;
        }
        // 装備アイコン
        if (_selectEquip.m_bOwner == true)
        {
            (windowMc.getChildByTree("equipIcon") as MovieClip).visible = (ProfileSystem.m_profileUser.equipMountCheck(_selectEquip.m_uniqueId) != null) && (_bDisplayEquipIcon == false ? false : bEquipped);

        }
        else
        {
            (windowMc.getChildByTree("equipIcon") as MovieClip).visible = true;
        }


        // The rank indexes EquipCommon.A_LABEL_RANK, and the same label stops both the background
        // and the frame clip.
        ZnUtils.StopLabel(windowMc.getChildByTree("itemBgRankMc"), EquipCommon.A_LABEL_RANK[_selectEquip.m_equip.m_rank]);
        ZnUtils.StopLabel(windowMc.getChildByTree("itemRankMc"), EquipCommon.A_LABEL_RANK[_selectEquip.m_equip.m_rank]);

        //---------------------------
        // 装備名称
        string plusParam = string.Empty;
        // For example, m_plus 3 gives "+3", passed through ZnUtils.str2zenkaku and appended to the
        // name. A value of 0 or less leaves the name as it is.
        if (_selectEquip.m_plus > 0)
            plusParam = ZnUtils.str2zenkaku(Printf.printf(new object[] { "+%d", _selectEquip.m_plus }));

        TextControl.setText(windowMc.getChildByTree("equipItemNameMc.textDt"), _selectEquip.m_equip.m_name + plusParam, false, true, null, false);

        //---------------------------
        // カテゴリ
        string strCategory = EquipCommon.equipTypeName(_selectEquip.m_equip.m_type);
        TextControl.setText(windowMc.getChildByTree("itemClassTextMc.textDt"), strCategory, false, true, null, false);

        //---------------------------
        // （装備制限）
        if (_selectEquip.m_equip.m_bEquipRuleSex == false)
        {
            (windowMc.getChildByTree("itemLimitMc.sexMc") as MovieClip).visible = false;
            // With no sex restriction the marker is hidden and the text is emptied. Otherwise
            // frame 1 is shown for male and frame 2 for female, together with text id 2008.
            TextControl.setText(windowMc.getChildByTree("itemLimitMc.textDt"), string.Empty, false, true, null, false);
        }
        else
        {
            (windowMc.getChildByTree("itemLimitMc.sexMc") as MovieClip).visible = true;
            (windowMc.getChildByTree("itemLimitMc.sexMc") as MovieClip).gotoAndStop(_selectEquip.m_equip.m_bEquipRuleSexIsMale ? 1 : 2);
            TextControl.setIdText(windowMc.getChildByTree("itemLimitMc.textDt"), 2008);
        }
            


        //---------------------------
        // 説明
        TextControl.setText(windowMc.getChildByTree("exTextMc.textDt"), _selectEquip.m_equip.m_explanation, false, true, null, false);
    }

    /// <summary>
    /// Fills the base stat, skill and augment lines after resetDetailText has cleared the previous
    /// item's values.
    /// </summary>
    private void setEffectParameter()
    {
        MovieClip windowMc = _baseMc.getChildByTree("windowSetMc") as MovieClip;

        int normalIndex = 0;

        // 表示文言一旦初期化
        resetDetailText();
        // 基本枠
        float[] paramArray = EquipCommon.getEquipParams(_selectEquip.m_equip);
        // Eight stat values are read, and each nonzero one is packed into the next free slot. For
        // example, nonzero values at indices 0 and 3 go to slot 0 and slot 1.
        for (int i = 0; i < 8; i++)
        {
            float reffect = (float)paramArray[i];

            if (reffect != 0.0f)
            {
                MovieClip normalMc = _aNormalMc[normalIndex];
                TextControl.setText(normalMc.getChildByName("textDt"), EquipCommon.statusNameAndParam(i, reffect), false, true, null, false);

                normalIndex++;
            }
        }
        // スキル
        if (_selectEquip.m_equip.m_spType != -1)
        {
            // The skill line is written only for a special item; otherwise it keeps text 2007 from
            // resetDetailText.
            TextControl.setText(windowMc.getChildByTree("equipSkillNameMc.textDt"), EquipCommon.statusNameAndParamForSP(_selectEquip.m_equip.m_spType, _selectEquip.m_equip.m_spValue), false, true, null, false);
        }

        // 合成
        normalIndex = 0;
        // Augments fill the synthesis slots in list order, sharing normalIndex with _aNewIconMc.
        foreach (ProfileEquipAugment merge in _selectEquip.m_aAugments)
        {
            MovieClip mergeMc = _aSynthesisMc[normalIndex];
            if (mergeMc != null)
            {
                TextControl.setText(mergeMc.getChildByName("textDt"), EquipCommon.statusNameAndParam(merge.m_type, merge.m_valaue), false, true, null, false);
                // Only the last augment gets the new marker; with two augments and _bNewIcon set,
                // newIcon2 (index 1) becomes visible.
                if (_bNewIcon == true && _selectEquip.m_aAugments.Count - 1 == normalIndex)
                {
                    MovieClip newIconmc = _aNewIconMc[normalIndex];
                    newIconmc.visible = true;
                }
            }

            normalIndex++;
        }
    }
    // 表示を初期化
    void resetDetailText()
    {
        // Base lines are emptied, the skill and augment lines get text id 2007, and the new
        // markers are hidden, so a shorter item never shows lines left over from the previous one.
        foreach (MovieClip normalMc in _aNormalMc)
        {
            TextControl.setText(normalMc.getChildByName("textDt"), string.Empty, false, true, null, false);
        }

        TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.equipSkillNameMc.textDt"), 2007);

        foreach (MovieClip mergeMc in _aSynthesisMc)
        {
            TextControl.setIdText(mergeMc.getChildByName("textDt"), 2007);
        }
        foreach (MovieClip newIconmc in _aNewIconMc)
        {
            newIconmc.visible = false;
        }
    }


	/*==========================================================================

		PRIVATE FUNCTIONS

	--------------------------------------------------------------------------*/
	// System-Button enable/disable
	void systemEnableButton(bool bEnable)
	{
		// Each button is checked for null because which buttons exist depends on the layout, and
		// the close button is deleted when pressed.
		if(_closeBtn != null)
			_closeBtn.enable(bEnable);
		if(_fittingBtn != null)
			_fittingBtn.enable(bEnable);
		if(_buyBtn != null)
			_buyBtn.enable(bEnable);
	}

	//--------------------------------------------------------------
	// summon callback function

	protected virtual void cbStartIn(InStayOutClip iso)
	{
		// (child class has no processing)
		systemEnableButton(true);
	}

	/// <summary>
	/// Passed to startOut only by the close button path; close() uses the caller's own callback
	/// instead.
	/// </summary>
	void cbWindowClose(InStayOutClip iso)
	{
		if(_cbClose != null)
			_cbClose();
	}

	/// <summary>
	/// All buttons are disabled first to block a second press. The close button is deleted and the
	/// window animates out. Try and buy only record their id, so the buttons stay disabled until a
	/// later open re-enables them.
	/// </summary>
	void cbSystemButton(ButtonBase btn, AsPoint pos)
	{
		systemEnableButton(false);

		if(btn == _closeBtn)
		{
			ButtonManager.getInstance().delButton(_closeBtn, true);
			_closeBtn = null;
			_selectId = -1;
			_isoMc.startOut(cbWindowClose);
		}
		else if(btn == _fittingBtn)
		{
			_selectId = SELECT_BUTTON_FITTING;
		}
		else if(btn == _buyBtn)
		{
			_selectId = SELECT_BUTTON_BUY;
		}
	}
}
