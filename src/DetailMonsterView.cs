/*
 * Shows one monster entry of a reference catalog in detail and lets the user page to the previous
 * or next entry with flicks or the arrow buttons, sliding the monster icons sideways. Paging runs
 * through the phase tables inherited from DetailBaseView. _loadMonster starts loading the species'
 * SWF and enters the load phase, whose control polls ResourceManager and then steps to the phase
 * it was handed. The slide phases call iconMove every frame, which moves the current and incoming
 * icons together and, at the end, swaps them, unloads the old species' SWF, redraws the text and
 * returns to phase 3. _speciesId has to match the species behind _monsterMc, because release and
 * iconMove unload by it.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

public class DetailMonsterView : DetailBaseView
{
	/// <summary>
	/// Length of the sideways icon slide in frames; iconMove ends the slide once _animFrame reaches
	/// it.
	/// </summary>
	protected static readonly int _MOVE_FRAME = ASutil.Calc15FrameRateTo(8);
	protected const int _MONS_ICON_SIZE = 170;
	/// <summary>
	/// Distance of the slide; _beforeMonster uses it as is and _nextMonster negates it, so the sign
	/// sets the direction.
	/// </summary>
	protected const float _MOVE_X = 300.0f;

	/// <summary>
	/// Extra phase ids registered in the constructor alongside the phases DetailBaseView already
	/// handles.
	/// </summary>
	protected const int _PHASE_MONSTER_LOAD = 29;
	protected const int _PHASE_INIT_UPDATE = 30;

	/// <summary>
	/// Phase to enter once the species SWF has loaded; set by _loadMonster and read by
	/// _controlMonsterLoad.
	/// </summary>
	private int		_nextPhase = -1;

	/// <summary>
	/// Icon currently on screen. _speciesId holds the species whose SWF backs it, which release and
	/// iconMove use to build the unload path.
	/// </summary>
	private MonsterIcon _monsterMc = null;
	private int			_speciesId = -1;

	/// <summary>
	/// Incoming icon during a slide; it is null outside the left-in and right-in phases.
	/// </summary>
	private MonsterIcon _moveMc = null;
	/// <summary>
	/// Signed end position of the outgoing icon: +_MOVE_X when paging back, -_MOVE_X when paging
	/// forward.
	/// </summary>
	private float		_moveEndX = 0;

	public DetailMonsterView( ReferenceBookCatalog catalog, int currentIndex ) : base()
	{
		_catalog = catalog;
		_catalogIndex = currentIndex; 
		_currentInfo = _catalog.selectByIndex( _catalogIndex );

		_baseMc = ResourceManager.getInstance().createResource( "MonsterReference", ReferenceBookMain._SWF_FILE_NAME );
		addChild((DisplayObject)_baseMc );

		initializeButton(((DisplayObjectContainer)_baseMc).getChildByTree("deitleBarMc.backBtn") as MovieClip,
						 ((DisplayObjectContainer)_baseMc).getChildByTree("monsterReferenceMc.nextbutton_l") as MovieClip,
						 ((DisplayObjectContainer)_baseMc).getChildByTree("monsterReferenceMc.nextbutton_r") as MovieClip );

		// Buttons stay disabled until _controlIn sees the intro animation reach "stay".
		ButtonManager.getInstance().enable( false );

		// The icons are parented under monsterNull (see createNextMonster), so masking it clips
		// them while they slide past the panel edge.
		MovieClip mcMonsterReferenceMc = ((DisplayObjectContainer)_baseMc).getChildByTree("monsterReferenceMc") as MovieClip;

		((DisplayObjectContainer)mcMonsterReferenceMc).getChildByName("monsterNull").setMask(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByName("maskMonster"));

		// Each phase has a step callback, run on entry, and a control callback, run each frame.
		_aPhaseSteps[  _PHASE_MONSTER_LOAD ] = new ZnCallback.DefaultCallback( _stepMonsterLoad );
		_aPhaseControls[_PHASE_MONSTER_LOAD] = new ZnCallback.DefaultCallback( _controlMonsterLoad );

		_aPhaseSteps[  _PHASE_INIT_UPDATE ] = new ZnCallback.DefaultCallback( _stepInitUpdate );
		_aPhaseControls[_PHASE_INIT_UPDATE] = new ZnCallback.DefaultCallback( _controlInitUpdate );

		// The first load continues to _PHASE_INIT_UPDATE, which draws the page and then steps to
		// phase 2.
		_loadMonster(((ReferenceBookInfoMonster)_catalog.selectByIndex(_catalogIndex)).m_id, _PHASE_INIT_UPDATE );
	}

	public override void release()
	{
		// The unload path is built from _speciesId before the icon is released, so _speciesId must
		// still name the shown species here.
		if( _monsterMc != null )
		{
			ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_speciesId);
			string				  swfPath     = "Monster/" + speciesData.m_swfName;

			_monsterMc.release();
			ResourceManager.getInstance().unload( swfPath );
		}
		_monsterMc = null;

		base.release();
	}
	
	protected override void _controlIn()
	{
		// Once the intro reaches "stay", enters phase 3, the phase the flick handlers require, and
		// re-enables the input that the constructor disabled.
		if( AScomp.currentFrameLabel(_baseMc) == "stay" )
		{
			_step( 3 );
			ButtonManager.getInstance().enable( true );
			_bFlick = true;
		}
	}
	public override bool control()
	{
		// Both icons are ticked each frame before the base phase logic, so a slide updates the
		// outgoing and incoming icons together.
		if( _monsterMc != null )
		{
			_monsterMc.control();
		}
		if( _moveMc != null )
		{
			_moveMc.control();
		}
		return base.control();
	}

	protected override void _stepIn()
	{
		base._stepIn();
	}
	protected override void _stepLeftOut       () {}
	protected override void _controlLeftOut    () {}
	protected override void _stepLeftOutEnd    () {}
	protected override void _controlLeftOutEnd () {}
	protected override void _stepLeftIn()
	{
		// Input stays off for the whole slide; iconMove turns it back on when the slide ends.
		// _animFrame restarts at 0 so the interpolation starts from the beginning.
		InputManager.getInstance().inputEnable( false, 0 );
		_animFrame = 0;
	}
	protected override void _controlLeftIn()
	{
		// Both slide directions share iconMove; the direction comes from the sign of _moveEndX.
		iconMove();
	}
	protected override void _stepLeftInEnd() {}
	protected override void _controlLeftInEnd() {}
	protected override void _stepRightOut() {}
	protected override void _controlRightOut() {}
	protected override void _stepRightOutEnd() {}
	protected override void _controlRightOutEnd(){}
	protected override void _stepRightIn()
	{
		InputManager.getInstance().inputEnable( false, 0 );
		_animFrame = 0;
	}
	protected override void _controlRightIn()
	{
		iconMove();
	}

	protected void _loadMonster( int speciesId, int nextPhase )
	{
		// The target phase is stored because loading finishes on a later frame, in
		// _controlMonsterLoad.
		_nextPhase = nextPhase;

		string swfDirPath = "Monster/";

		ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( speciesId );
		ResourceManager.getInstance().load( swfDirPath + speciesData.m_swfName, null, null, false);
		
		_step( _PHASE_MONSTER_LOAD );
	}
	protected void _stepMonsterLoad()
	{}
	protected void _controlMonsterLoad()
	{
		// Polled every frame while in the load phase; the view waits here until ResourceManager
		// reports loading done.
		if( ResourceManager.getInstance().isLoaded( "" ) )
		{
			_step( _nextPhase );
		}
	}

	protected void _stepInitUpdate()
	{
		// update redraws from _catalogIndex; on the first pass _updateDisplay also creates
		// _monsterMc.
		update( _catalog, _catalogIndex );
	}
	protected void _controlInitUpdate()
	{
		_step( 2 );
	}

	protected void _updateDisplaySkill()
	{
		_updateDsplayInfoPage2();
	}
	
	public override void update(ReferenceBookCatalog catalog, int currentIndex)
	{
		_catalogIndex = currentIndex;
		_currentInfo = _catalog.selectByIndex( _catalogIndex );

		_updateDisplay();

		_updatePageButton();
	}
	
	protected override void _updateDisplay()
	{
		// _monsterMc is created here only on the first draw; after that iconMove replaces it by
		// swapping in _moveMc.
		if( _monsterMc == null )
		{
			ReferenceBookInfoBase nextInfo = _catalog.selectByIndex(_catalogIndex);

			_monsterMc = createNextMonster(nextInfo);
			_speciesId = nextInfo.m_id;
		}

		MovieClip mcMonsterReferenceMc = ((DisplayObjectContainer)_baseMc).getChildByName("monsterReferenceMc") as MovieClip;
		ReferenceBookInfoMonster infoMonster = _currentInfo as ReferenceBookInfoMonster;

		((DisplayObjectContainer)mcMonsterReferenceMc).getChildByName("sdcoutIcon").visible = infoMonster.m_bIsScout;
		((DisplayObjectContainer)_baseMc).getChildByTree("deitleBarMc.newIconMc").visible = infoMonster.m_bIsNew;

		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("deitleBarMc.detailNumberMc.textDt") as TextField,
			infoMonster.m_number.ToString(), "", false, true );

		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("deitleBarMc.detailNameTextMc.textDt") as TextField,
			infoMonster.m_name, "", false, true );

		_setZenText(((DisplayObjectContainer)_baseMc).getChildByTree("deitleBarMc.monsSystemNameMc.textDt") as TextField,
			MonsterCommon.getTribeName(infoMonster.m_tribe) + MessageManager.getInstance().getMessage(1159), "", false, true );


		ZnUtils.StopLabel(((DisplayObjectContainer)_baseMc).getChildByTree("deitleBarMc.rankMc"), MonsterCommon.A_LABEL_RANK[infoMonster.m_rank]);


		_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("commentTitleMc.textDt") as TextField,
			MessageManager.getInstance().getMessage(1187), "", false, true );

		// The trivia text unlocks only after at least one kill; otherwise the lock mark shows
		// message 1164 with "%d" replaced by 1.
		if (infoMonster.m_killNum > 0)
		{
			((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("LockMarkMc1").visible = false;

			_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("commentTextMc.textDt") as TextField,
				AScomp.replace(infoMonster.m_trivia, "[br]","\n"), "", false, true );
		}
		else 
		{
			((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("LockMarkMc1").visible = true;

			_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("commentTextMc.textDt") as TextField,
				"", "", false, true );

			string message = MessageManager.getInstance().getMessage(1164);
			_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("LockMarkMc1.textMc.textDt") as TextField,
				message.Replace("%d", AScomp.toString(1)), "", false, true );
		}

		_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("statusTitleMc.textDt") as TextField,
			MessageManager.getInstance().getMessage(1185), "", false, true );

		_updateDisplaySkill(); 
	}


	private void iconMove()
	{
		 // _animFrame advances by the frame progress reported by ASutil, not by a fixed 1 per
		 // call.
		 _animFrame += ASutil.GetProgressFrame();
        if ((object)this._moveMc == null)
        {
            this._moveMc = this.createNextMonster(this._catalog.selectByIndex(this._catalogIndex));
        }
        // The outgoing icon follows num from 0 toward _moveEndX.
        float num = Interpolate.GetF(0, _MOVE_FRAME, 0f, this._moveEndX, this._moveEndX / 4f, this._animFrame);
        this._monsterMc.m_posX = num;
        // The incoming icon keeps an offset of -_moveEndX from the outgoing one. Paging forward
        // gives _moveEndX = -300, so the pair sits at num and num + 300, and the incoming icon
        // lands at 0 when num reaches -300.
        this._moveMc.m_posX = num - this._moveEndX;
        // End of slide: release the old icon, promote the incoming one, then unload the old SWF.
        // _speciesId still names the old species, so the unload has to run before it is
        // reassigned.
        if (this._animFrame >= _MOVE_FRAME)
        {
            this._monsterMc.release();
            this._monsterMc = this._moveMc;
            this._moveMc = null;
			ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(this._speciesId);
			string str = "Monster/" + speciesData.m_swfName;
            ResourceManager.getInstance().unload(str);
            ReferenceBookInfoBase nextInfo = this._catalog.selectByIndex(this._catalogIndex);
            this._speciesId = nextInfo.m_id;
            this.update(this._catalog, this._catalogIndex);
            // Undoes the input lock from _stepLeftIn/_stepRightIn and the toPopupPause call made
            // by the flick or click handler.
            InputManager.getInstance().inputEnable(true, 0);
            this.fromPopupRestart();
            this._step(3);
        }
	}

	protected override bool _isProfileOpened()
	{
		// Treated as open only while the base clip rests on its "stay" label.
		if( AScomp.currentFrameLabel(_baseMc) == "stay" )
		{
			return true;
		}
		return false;
	}

	protected override TextField _getPageNumTextField()
	{
		return ((DisplayObjectContainer)_baseMc).getChildByTree("monsterReferenceMc.pageNumMc.textDt") as TextField;
	}

	private void _updateDsplayInfoPage2()
	{
		MovieClip mcMonsterReferenceMc = ((DisplayObjectContainer)_baseMc).getChildByName("monsterReferenceMc") as MovieClip;
		ReferenceBookInfoMonster infoMonster = _currentInfo as ReferenceBookInfoMonster;
		SkillManager skillManager = SkillManager.getInstance();

		// clear parameter
		_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("noSkillMc.textDt") as TextField,
			"", "", false, true );

		List<HelperSkillSlot.ISkillSlotContainer> containers = ReferenceBookSkillSlotContainer.createContainers( mcMonsterReferenceMc );
    	HelperSkillSlot.reset( containers );
		HelperSkillSlot.setupSeatColor( containers );

		// idx is i + 1 and names the 1-based clips "skill1Mc", "skill2Mc" and so on, for
		// m_skillSlotNum slots.
		for( int i = 0, idx = 1; i < infoMonster.m_skillSlotNum; ++i, ++idx )
		{
			int defaultId = -1;
			int defaultLv = -1;
			// Slots beyond the default skill list keep id -1 and show the grey "none" text;
			// m_aDefaultSkillLv is read with the same index.
			if( infoMonster.m_aDefaultSkillId.Count > i )
			{
				defaultId = AScomp.toInt(infoMonster.m_aDefaultSkillId[i]);
				defaultLv = AScomp.toInt(infoMonster.m_aDefaultSkillLv[i]);
			}

			MovieClip mcSkillName = ((DisplayObjectContainer)mcMonsterReferenceMc).getChildByName("skillName" + idx + "Mc") as MovieClip;
			ZnUtils.StopLabel(mcSkillName, "skill" + idx );
			// With m_bIsHatena set, every slot shows message 1163 instead of real skill data.
			if( infoMonster.m_bIsHatena )
			{
				_setZenText(((DisplayObjectContainer)mcSkillName).getChildByTree("textDt") as TextField,
					MessageManager.getInstance().getMessage(1163), "", false, true );
			}else
			{
				// The skill line is message 217, the level padded to width 2 by "%2d", two spaces
				// and the skill name.
				AbilityParam abilityParam = defaultId != -1 ? skillManager.getSkillParam(defaultId) : null;

				if( abilityParam != null )
				{
					_setZenText(((DisplayObjectContainer)mcSkillName).getChildByTree("textDt") as TextField,
						MessageManager.getInstance().getMessage(217) +
						Printf.printf("%2d", defaultLv) + "  " + abilityParam.m_name, "", false, true );
				}
				else
				{
					_setZenText(((DisplayObjectContainer)mcSkillName).getChildByTree("noTextDt") as TextField,
						MessageManager.getInstance().getMessage(64), TextControl.createColorTag(0x808080u), false, true );

					((DisplayObjectContainer)mcSkillName).getChildByTree("noTextDt").visible = true;
				}
			}
		}
		// Slot containers from m_skillSlotNum up to index 3 have their seats hidden; with 2 slots,
		// containers 2 and 3 are hidden.
		for( int i = infoMonster.m_skillSlotNum; i < 4; ++i )
		{
			ReferenceBookSkillSlotContainer container = containers[i] as ReferenceBookSkillSlotContainer;
			if( container != null )
			{
				container.changeVisibleSeat( false );
			}
		}

		// Kill count line: message 1139, then " " plus the count passed through
		// ZnUtils.str2zenkaku, then message 111.
		string strCatchNum = MessageManager.getInstance().getMessage(1139) + ZnUtils.str2zenkaku(" " + infoMonster.m_killNum) + MessageManager.getInstance().getMessage(111);
		TextControl.setText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("subdueNumMc.textDt"), strCatchNum);

		// Set to true when a latent trait fills characteristicName1Mc, so the loop below skips
		// that row.
		bool bNoneSuperTrait = false;
		if( 0 < infoMonster.m_latentTraitId )
		{
			AbilityParam abilityParam = skillManager.getTraitParam( infoMonster.m_latentTraitId );
			_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("characteristicName1Mc.textDt") as TextField,
				abilityParam.m_name, "", false, true );

			bNoneSuperTrait = true;
		}

		int max = 4;
		// i picks the row clip (characteristicName(i+1)Mc) and no picks the entry in m_aTraitId.
		// With a latent trait, rows 2 to 4 show traits 0 to 2; without one, rows 1 to 4 show
		// traits 0 to 3.
		for( int i = 0, no = 0; i < max; ++i )
		{
			// Runs only on the first pass; the extra ++i moves the first regular trait to row 2.
			if( bNoneSuperTrait == true )
			{
				++i;
				bNoneSuperTrait = false;
			}
			// Stops at the first row clip the layout lacks, so the number of rows shown follows
			// the layout.
			if( ((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTreeNullable("characteristicName" + (i+1) + "Mc" ) == null )
			{
				break;
			}

			string strColorTag = "";
			string strText = "";
			int latentID = AScomp.toInt(infoMonster.m_aTraitId[no]);

			if( infoMonster.m_bIsHatena == true )
			{
				strText += MessageManager.getInstance().getMessage(1163);
			}else
			{
				// Trait ids of 0 or below show message 65 in grey.
				if( 0 < latentID )
				{
					AbilityParam abilityParam = skillManager.getTraitParam( latentID );
					strText += abilityParam.m_name;
				}else
				{
					strText = MessageManager.getInstance().getMessage(65);
					strColorTag = TextControl.createColorTag(0x808080u); // none
				}
			}

			_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("characteristicName"+(i+1)+"Mc.textDt") as TextField,
				strText, strColorTag, false, true );

			++no;
		}

		// resist
		infoMonster.m_resistsInfo.setTitleLabel( ((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("resistSetMc") as MovieClip );
		// Resistances are listed only for scouted monsters; otherwise the list is hidden and a
		// lock mark shows message 1165 with "%d" replaced by 1.
		if( infoMonster.m_bIsScout )
		{
			((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("LockMarkMc2").visible = false;
			((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("resistSetMc.resistListMc").visible = true;

			infoMonster.m_resistsInfo.updateResistMc( ((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("resistSetMc.resistListMc") as MovieClip );
		}else
		{
			((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("LockMarkMc2").visible = true;
			((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("resistSetMc.resistListMc").visible = false;

			string message = MessageManager.getInstance().getMessage(1165);
			_setZenText(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByTree("LockMarkMc2.textMc.textDt") as TextField,
				message.Replace("%d", AScomp.toString(1)), "", false, true );
		}
	}


	private void _beforeMonster()
	{
		// Paging back wraps around: from index 0 of a 10-entry catalog it goes to index 9.
		_catalogIndex = (_catalogIndex-1 < 0 ? _catalog.calcSize() - 1 : _catalogIndex-1);
		_moveEndX = _MOVE_X;
		_loadMonster(((ReferenceBookInfoMonster)_catalog.selectByIndex(_catalogIndex)).m_id, 25);
	}
	private void _nextMonster()
	{
		// Paging forward wraps around: from index 9 of a 10-entry catalog it goes back to 0.
		_catalogIndex = (_catalog.calcSize() <=_catalogIndex+1 ? 0 : _catalogIndex+1);
		_moveEndX = -_MOVE_X;
		_loadMonster(((ReferenceBookInfoMonster)_catalog.selectByIndex(_catalogIndex)).m_id, 21);
	}

	private MonsterIcon createNextMonster(ReferenceBookInfoBase info)
	{
		MovieClip mcMonsterReferenceMc = ((DisplayObjectContainer)_baseMc).getChildByName("monsterReferenceMc") as MovieClip;
		ReferenceBookInfoMonster infoMonster = info as ReferenceBookInfoMonster;
		MonsterIcon monsterIcon = new MonsterIcon( infoMonster.m_id );
		monsterIcon.m_iconSize = _MONS_ICON_SIZE;
		monsterIcon.m_bIcon = true;
		monsterIcon.m_bIconCenter = true;
		monsterIcon.setMotion( "stay", false, false );

		monsterIcon.setParent(((DisplayObjectContainer)mcMonsterReferenceMc).getChildByName("monsterNull") as DisplayObjectContainer );
		// New icons start at -_moveEndX, off to the side the slide moves toward, matching the
		// offset iconMove keeps.
		monsterIcon.m_posX = -_moveEndX;
		monsterIcon.m_posY = 0;
		// One control call right away applies the size, motion and position before the first frame
		// is drawn.
		monsterIcon.control();

		return monsterIcon;
	}

	protected override void _stepIdle()
	{
		_bFlick = true;
	}

	protected override bool _cbFlickR( CEvent cevent )
	{
		// _bFlick is cleared on a flick and set again by _stepIdle or _controlIn, so a second
		// flick during paging is ignored.
		if( _bFlick == false )
		{
			return false;
		}

		// Flicks count only in phase 3; a right flick pages back and a left flick pages forward.
		// Both handlers return false in every case.
		if( _phase == 3 )
		{
			_bFlick = false;
			toPopupPause();
			_beforeMonster();
		}
		return false;
	}
	protected override bool _cbFlickL( CEvent cevent )
	{
		if( _bFlick == false )
		{
			return false;
		}

		if( _phase == 3 )
		{
			_bFlick = false;
			toPopupPause();
			_nextMonster();
		}
		return false;
	}

	/// <summary>
	/// The arrow buttons page without the _bFlick or phase check the flick handlers make.
	/// </summary>
	protected override void _cbClickLeft( ButtonBase buttonMc, AsPoint pt )
	{
		toPopupPause();
		_beforeMonster();
	}
	protected override void _cbClickRight( ButtonBase buttonMc, AsPoint pt )
	{
		toPopupPause();
		_nextMonster();
	}
}
