/*
 * Runs the skill-synthesis presentation. It loads the monster swfs, builds icons for the base
 * monster, the instructor and the supporters, and chains five sub-directions (fall, zoom, telop,
 * attack, new title) whose events start one another. The owner calls startMonsterIn, then
 * startDirect, and must call control repeatedly. control updates every direction, runs the current
 * phase's handler, ticks the icons, applies the shake and re-sorts icon depth. _step runs a
 * phase's entry work once, and the phase's control handler finishes it on a later call, usually by
 * returning to NONE. Progress is reported outward through the m_ events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;

public class SkillSynthesizeDirectBase
{
    /// <summary>
    /// Keys for the five sub-directions. _stepup registers one object per key, and every lookup in
    /// _directMap assumes all five are present.
    /// </summary>
    private enum _DIRECT
    {
        MONSTER_IN,
        ZOOM,
        TELOP,
        POWER_IN,
        ATTACK,
        NEW_TITLE,
    };

    /// <summary>
    /// Phases entered through _step. LOADING, MONSTER_SETUP and DIRECT_START have handlers in
    /// control. DIRECT_END only has its entry step. NONE is the idle state that lets a phase be
    /// entered again.
    /// </summary>
    private enum _PHASE {
        NONE,

        LOADING,
        MONSTER_SETUP,
        DIRECT_START,
        DIRECT_END
    }

    /// <summary>
    /// Upper bound for the shorter side of a monster's collision rect; _createMonster scales larger
    /// monsters down to it.
    /// </summary>
    private const int   LIMIT_MONS_SIZE = 120;
    private const int   ADD_MONS_DIST = 260;
    private const float ADD_MONS_SCALE_Y = 0.4f;
    private const float ADD_MONS_ORIGIN_X = 80F;
    /// <summary>
    /// Offsets added to the addCircleMc origin, expressed in bgTopMc space. Entry 0 places the
    /// instructor and entry i+1 places supporter i, so the table has slots for ten supporters.
    /// </summary>
    private static readonly List<AsPoint> SYNTHESIZE_ADD_MONS_POS = new List<AsPoint>() {
        new AsPoint(-154F,     0F),
        new AsPoint( -76F, -104F),
        new AsPoint(   2F,  -52F),
        new AsPoint(   2F,   52F),
        new AsPoint( -76F,  104F),

        new AsPoint( 106F, -104F),
        new AsPoint( 158F,     0F),
        new AsPoint( 106F,  104F),

        new AsPoint( 262F, -104F),
        new AsPoint( 314F,     0F),
        new AsPoint( 262F,  104F),
    };


    /// <summary>
    /// Each event starts with an empty handler, so it can be raised without a null check until
    /// release nulls it.
    /// </summary>
    public event Action m_monsterSetupEnded = ()=>{} ;
    public event Action m_endTelopStarted = ()=>{};
    /// <summary>
    /// A multicast Func returns only the last handler's value, so the most recently added
    /// subscriber decides whether the result-only branches run; with none added, the default
    /// returns true.
    /// </summary>
    public event Func<bool> m_reciveResult = ()=>{ return true; };
    public event Action m_directEnded = () => { };
    public event Action m_directCompleted = () => { };

    /// <summary>
    /// Layer the constructor creates inside the caller's container. It holds _effSpr and
    /// _captionSpr, while _monsSpr sits inside bgTopMc.monsterMc instead.
    /// </summary>
    private Sprite _parent;
    private Sprite _monsSpr;
    private Sprite _effSpr;
    private Sprite _captionSpr;

    private DisplayObjectContainer _baseMc;
    private _PHASE _phase;

    /// <summary>
    /// Filled once by _stepup. control, skip and release iterate over all of its entries.
    /// </summary>
    private Dictionary<_DIRECT, ISkillSynthesizeDirect> _directMap = new Dictionary<_DIRECT, ISkillSynthesizeDirect>();

    /// <summary>
    /// Current selection. startMonsterIn sets it and resetDirectData clears it, so icon creation
    /// must run between the two.
    /// </summary>
    private SkillSynthesizeSelectMonsterStatus _model;
    /// <summary>
    /// Species swf paths for the base, the instructor and each supporter. _stepLoading reuses this
    /// list when a load is needed.
    /// </summary>
    private List<string> _loadFileNameList = new List<string>();
    /// <summary>
    /// Every live icon. It drives per-frame icon control and depth sorting, and _removeIcon keeps
    /// it up to date.
    /// </summary>
    private List<SynthesizeIcon> _iconList = new List<SynthesizeIcon>();
    /// <summary>
    /// Icons created since the last monster setup. They are handed to the fall direction and then
    /// cleared, so icons kept from a previous selection do not fall again.
    /// </summary>
    private List<SynthesizeIcon> _fallIconList = new List<SynthesizeIcon>();
    /// <summary>
    /// Supporter icons in the model's supporter order; the instructor icon is held separately in
    /// _addMonsterIcon.
    /// </summary>
    private List<SynthesizeIcon> _supporterIconList = new List<SynthesizeIcon>();
    private SkillSynthesizeMonsterInfo _baseInfo;

    /// <summary>
    /// Position of bgTopMc captured at construction. The shake jitters around _nowPos and snaps
    /// back to _basePos.
    /// </summary>
    protected AsPoint _basePos;
    protected AsPoint _nowPos;
    protected bool _bShake;
    protected float _shakeSize;

    /// <summary>
    /// baseMc must contain bgTopMc, bgTopMc.monsterMc, bgTopMc.baseCircleMc, bgTopMc.addCircleMc,
    /// baseMonsterMc and addMonsterMc, because they are looked up by name.
    /// </summary>
    public SkillSynthesizeDirectBase( DisplayObjectContainer parent, DisplayObjectContainer baseMc )
    {
		_parent = new Sprite();
		parent.addChild( _parent );

        _baseMc = baseMc;
		_stepup();
	}

    /// <summary>
    /// Raised by the fall direction once every new icon has landed.
    /// </summary>
    private void _directMonsterFallEnded()
    {
        m_monsterSetupEnded();
    }

    /// <summary>
    /// When the zoom-in starts, the telop starts too; the telop's start-ended event then launches
    /// the attack.
    /// </summary>
    private void _directZoomStarted()
    {
        _directMap[ _DIRECT.TELOP ].start();
    }

    /// <summary>
    /// When the zoom ends, the new-title direction starts, and its window closing raises
    /// m_directCompleted.
    /// </summary>
    private void _directZoomEnded()
    {
        _directMap[_DIRECT.NEW_TITLE].start();
    }

    /// <summary>
    /// The base icon survives a whole presentation, whereas the attack or resetDirectData removes
    /// the instructor icon.
    /// </summary>
    private SynthesizeIcon _baseMonsterIcon;
    private SynthesizeIcon _addMonsterIcon;
    private void _startTelopEnded()
    {
        // The attack receives the same three icon references the zoom received in _stepStart.
        _directMap[ _DIRECT.ATTACK ].setIcon( _baseMonsterIcon, _addMonsterIcon, _supporterIconList );
        _directMap[ _DIRECT.ATTACK ].start();
    }

    /// <summary>
    /// Called as the closing telop starts. The owner hears m_endTelopStarted before m_directEnded,
    /// because _step(DIRECT_END) runs _stepEnd synchronously.
    /// </summary>
    private void _endTelopStarted()
    {
		if( m_reciveResult() )
		{	// 合成結果の場合だけ
			AsSoundManager.getInstance().playSe( 48, 1.0f, 2 );	// (vol:1), (プレーヤー:2)
		}
        m_endTelopStarted();
        _step( _PHASE.DIRECT_END );
    }

    private bool _getReciveData()
    {
        // Lets the telop query the result through this object's m_reciveResult.
        return m_reciveResult();
    }

    private void _jumpAllEnded()
    {
        _directMap[_DIRECT.TELOP].start();
    }

    private MovieClip _animeMc;
    /// <summary>
    /// With a result, the result animation is created once and reused: it is attached to the base
    /// icon, set to its "in" label, kept hidden and added to _baseMc. In either case the telop is
    /// then started a second time.
    /// </summary>
    private void _directAttackEnded()
    {
        if ( m_reciveResult() )
        {
            // 合成結果の演出
            if( _animeMc == null ) {
                _animeMc = ResourceManager.getInstance().createResource( "monsAnimMc", "SkillSynthesize/SkillSynthesize.swf" );
            }
            _baseMonsterIcon.setAnime( _animeMc );
            ZnUtils.playLabel( _animeMc, "in" );
            _animeMc.visible = false;
            _baseMc.addChild( _animeMc );
        }

        _directMap[_DIRECT.TELOP].start();
    }

    /// <summary>
    /// Drops the instructor and all supporters and unloads their swfs, leaving only the base icon
    /// on stage.
    /// </summary>
    private void _directAttackIconRemove()
    {
        if ( _addMonsterIcon != null )
        {
            _removeIcon( _addMonsterIcon );
        }
        _addMonsterIcon = null;

        for ( int i = _supporterIconList.Count - 1; i >= 0; --i )
        {
            SynthesizeIcon icon = _supporterIconList[i];
            _removeIcon( icon );
        }
        _supporterIconList.Clear();
    }

    private void _directShakeStart() {
        _bShake = true;
        // Amplitude read by _controlShake; see the worked example there.
        _shakeSize = 6F;
    }

    private void _directShakeEnd() {
        _bShake = false;
    }

    private void _directNewTitleWindowEnded() {
        m_directCompleted();
    }

    /// <summary>
    /// Tears down in this order: clear the selection and non-base icons, remove the base icon,
    /// detach the sprites, unhook this object's handlers from each direction, then release every
    /// direction. Afterwards the lists and events are null, so the object must not be driven again.
    /// </summary>
    public void release()
    {
        resetDirectData();

        if ( _baseMonsterIcon != null ) {
            _removeIcon( _baseMonsterIcon );
        }
        _baseMonsterIcon = null;
        _supporterIconList = null;  // ↑releaseに含まれている.

        _monsSpr    = ZnUtils.removeParent( _monsSpr );
        _effSpr     = ZnUtils.removeParent( _effSpr );
        _captionSpr = ZnUtils.removeParent( _captionSpr );

        _parent     = ZnUtils.removeParent( _parent );

        // The is checks only guard the casts; each key holds the type that _stepup stored there.
        if( _directMap[ _DIRECT.MONSTER_IN ] is SkillSynthesizeDirectFall ) {
            (_directMap[ _DIRECT.MONSTER_IN ] as SkillSynthesizeDirectFall).m_monsterFallEnded -= _directMonsterFallEnded;
        }

        if( _directMap[ _DIRECT.ZOOM ] is SkillSynthesizeDirectZoom ) {
            (_directMap[ _DIRECT.ZOOM ] as SkillSynthesizeDirectZoom).m_zoomStarted -= _directZoomStarted;
            (_directMap[ _DIRECT.ZOOM ] as SkillSynthesizeDirectZoom).m_zoomEnded -= _directZoomEnded;
        }

        if( _directMap[ _DIRECT.TELOP ] is SkillSynthesizeDirectTelop ) {
            (_directMap[ _DIRECT.TELOP ] as SkillSynthesizeDirectTelop).m_startTelopEnded   -= _startTelopEnded;
            (_directMap[ _DIRECT.TELOP ] as SkillSynthesizeDirectTelop).m_endTelopStarted   -= _endTelopStarted;
            (_directMap[ _DIRECT.TELOP ] as SkillSynthesizeDirectTelop).m_getReciveData     -= _getReciveData;
        }

        if( _directMap[ _DIRECT.ATTACK ] is SkillSynthesizeDirectAttack ) {
            (_directMap[ _DIRECT.ATTACK ] as SkillSynthesizeDirectAttack).m_directAttackEnded       -= _directAttackEnded;
            (_directMap[ _DIRECT.ATTACK ] as SkillSynthesizeDirectAttack).m_directAttackMonsterRemove -= _directAttackIconRemove;
            (_directMap[ _DIRECT.ATTACK ] as SkillSynthesizeDirectAttack).m_directShakeStart        -= _directShakeStart;
            (_directMap[ _DIRECT.ATTACK ] as SkillSynthesizeDirectAttack).m_directShakeEnd          -= _directShakeEnd;
        }

        if( _directMap[ _DIRECT.NEW_TITLE ] is SkillSynthesizeDirectNewTitle ) {
            (_directMap[ _DIRECT.NEW_TITLE ] as SkillSynthesizeDirectNewTitle).m_newTitleWindowEnded -= _directNewTitleWindowEnded;
        }

        // Directions are released only after their handlers have been unhooked above.
        foreach( ISkillSynthesizeDirect it in _directMap.Values ) {
            it.release();
        }

        _iconList = null;
        _supporterIconList = null;
        m_monsterSetupEnded = null;
        m_endTelopStarted   = null;
        m_reciveResult      = null;
        m_directEnded       = null;
        m_directCompleted   = null;
    }

    /// <summary>
    /// Removes the base, instructor and supporter icons without touching the model. A null base or
    /// instructor is accepted by _removeIcon.
    /// </summary>
    public void resetMonsterIcon()
    {
        _removeIcon( _baseMonsterIcon );
        _removeIcon( _addMonsterIcon );

        _supporterIconList.ForEach( ( icon )=>
        {
            _removeIcon( icon );
        } );

        _baseMonsterIcon = null;
        _addMonsterIcon = null;
        _supporterIconList.Clear();
    }

    /// <summary>
    /// A locked instructor takes itself and every supporter off the stage. Otherwise only locked
    /// supporters are removed, and the survivors keep their order. After the first branch the list
    /// is empty, so the loop below does nothing.
    /// </summary>
    public void lockMonsterRemoveIcon()
    {
        if ( _addMonsterIcon != null && _addMonsterIcon.m_profMons.m_bLock ) {
            _removeIcon( _addMonsterIcon );
            _addMonsterIcon = null;

            _supporterIconList.ForEach( (icon) => {
                _removeIcon( icon );
            } );
            _supporterIconList.Clear();
        }

        List<SynthesizeIcon> updateIconList = new List<SynthesizeIcon>();
        foreach ( SynthesizeIcon icon in _supporterIconList ) {
            if ( icon.m_profMons.m_bLock ) {
                _removeIcon( icon );
                continue;
            }
            updateIconList.Add( icon );
        }

        _supporterIconList = updateIconList;
    }

    /// <summary>
    /// Only removes supporter icons whose id is absent from aSupporter; new supporters get no icon
    /// here. ToDictionary throws on a duplicate m_uniqId. Example: icons for ids 1, 2 and 3 checked
    /// against ids 2 and 5 leave only the icon for 2.
    /// </summary>
    public void verifySupporters( List<ProfileMonster> aSupporter ) {
        Dictionary<int, ProfileMonster> newSupMap = aSupporter.ToDictionary( (p) => p.m_uniqId );

        List<SynthesizeIcon> removeList = _supporterIconList.Where( p => newSupMap.ContainsKey( p.m_profMons.m_uniqId ) == false ).ToList();
        List<SynthesizeIcon> remainList = _supporterIconList.Where( p => newSupMap.ContainsKey( p.m_profMons.m_uniqId ) == true ).ToList();

        removeList.ForEach( _removeIcon );

        _supporterIconList = remainList;
    }

    /// <summary>
    /// Paths are collected before stepping so that _stepLoading can load the same list. If every
    /// swf is already loaded, loading is skipped, the icons are built at once, and the next control
    /// call starts the fall.
    /// </summary>
    public void startMonsterIn( SkillSynthesizeSelectMonsterStatus model )
    {
        _model = model;

        _loadFileNameList.Clear();
        _loadFileNameList.Add( "Monster/" + _model.m_baseMonster.m_profSpecies.m_swfName );
        _loadFileNameList.Add( "Monster/" + _model.m_instructor.m_profSpecies.m_swfName );
        _model.m_aSupporter.ForEach( ( m )=>
        {
            _loadFileNameList.Add( "Monster/" + m.m_profSpecies.m_swfName );
        });

        if ( ResourceManager.getInstance().isLoadedArray( new ArrayList( _loadFileNameList ) ) )
        {
            _step( _PHASE.MONSTER_SETUP );
        }
        else
        {
            _step( _PHASE.LOADING );
        }
    }

    /// <summary>
    /// Expects icons from a finished monster setup. The zoom begins immediately, and the next
    /// control call returns the phase to NONE.
    /// </summary>
    public void startDirect()
    {
        _step( _PHASE.DIRECT_START );
    }

    /// <summary>
    /// Clears the model and removes the instructor and supporter icons but keeps the base icon, so
    /// a following startMonsterIn with the same base monster reuses it.
    /// </summary>
    public void resetDirectData()
    {
        _model = null;

        if ( _addMonsterIcon != null ) _removeIcon( _addMonsterIcon );
        _addMonsterIcon = null;

        _supporterIconList.ForEach( (icon)=>
        {
            _removeIcon( icon );
        });
        _supporterIconList.Clear();
    }

    public void skip()
    {
        // Forwards to every direction; the fall and new-title directions ignore the call.
        foreach ( ISkillSynthesizeDirect it in _directMap.Values ) {
            it.skip();
        }
    }

    /// <summary>
    /// Finishes the result animation at its "end" label, detaches it, gives the info panel back the
    /// base icon cleared in _stepStart, and closes the telop.
    /// </summary>
    public void closeEndTelop()
    {
        if ( _animeMc != null && _animeMc.currentLabel != "end" ) {
            ZnUtils.StopLabel( _animeMc, "end" );
        }

        ZnUtils.removeParent( _animeMc );

        _baseInfo.setMonster( _baseMonsterIcon );

        SkillSynthesizeDirectTelop telop = _directMap[ _DIRECT.TELOP ] as SkillSynthesizeDirectTelop;
        telop.close();
    }

    public void zoomOut()
    {
        SkillSynthesizeDirectZoom zoom = _directMap[ _DIRECT.ZOOM ] as SkillSynthesizeDirectZoom;
        zoom.close();
    }

    private void _step( _PHASE phase )
    {
        // Re-entering the current phase is ignored, so each entry step runs once. The control
        // handlers return to NONE so that a phase can be entered again later.
        if ( _phase == phase )
        {
            return;
        }
        _phase = phase;

        switch ( _phase ) {
        case _PHASE.LOADING:        _stepLoading();         break;
        case _PHASE.MONSTER_SETUP:  _stepMonsterSetup();    break;
        case _PHASE.DIRECT_START:   _stepStart();           break;
        case _PHASE.DIRECT_END:     _stepEnd();          break;
        default: break;
        }
    }

    public void control()
    {
        foreach ( ISkillSynthesizeDirect it in _directMap.Values )
        {
            it.control();
        }

        switch ( _phase )
        {
            case _PHASE.LOADING:        _controlLoading();       break;
            case _PHASE.MONSTER_SETUP:  _controlMonsterSetup();  break;
            case _PHASE.DIRECT_START:   _controlStart();         break;
            default: break;
        }

        // The null check covers calls made after release.
        if ( _iconList != null ) {
            _iconList.ForEach( (icon) =>{
                icon.control();
            });
        }

        if ( _baseInfo != null ) {
            _baseInfo.control();
        }

        _controlShake();

        // Depth sorting runs last so it sees icon positions after this frame's updates.
        _zsortMonster();
    }


    /// <summary>
    /// Example with _shakeSize 6: x adds getRange16(0, 6) minus 3, so it jitters on both sides of
    /// _nowPos.x, while y adds the unshifted 0 to 6 value and so moves only toward positive y. When
    /// the shake ends, bgTopMc returns to _basePos.
    /// </summary>
    protected virtual void _controlShake() {
        if ( _bShake ) {
            float x = _nowPos.x + ZnRandom.globalInstance().getRange16( 0, _shakeSize ) - _shakeSize / 2;
            float y = _nowPos.y + ZnRandom.globalInstance().getRange16( 0, _shakeSize );
            _baseMc.getChildByName( "bgTopMc" ).x = x;
            _baseMc.getChildByName( "bgTopMc" ).y = y;
        } else {
            _baseMc.getChildByName( "bgTopMc" ).x = _basePos.x;
            _baseMc.getChildByName( "bgTopMc" ).y = _basePos.y;
        }
    }

    private void _stepLoading()
    {
        ResourceManager.getInstance().loadArray( new ArrayList( _loadFileNameList ) );
    }

    private void _controlLoading()
    {
        // Polled on each control call until the loader reports ready.
        if ( ResourceManager.getInstance().isLoaded( string.Empty ) )
        {
            _step( _PHASE.MONSTER_SETUP );
        }
    }

    private void _stepMonsterSetup()
    {
        // Both calls add to _fallIconList only the icons they actually create.
        _createBaseMonsterIcon();
        _createAddMonsterIcon();
    }

    private void _controlMonsterSetup()
    {
        // The fall direction copies the list into its own list, which is why _fallIconList can be
        // cleared right after the hand-off.
        _directMap[ _DIRECT.MONSTER_IN ].setIcon( null, null, _fallIconList );
        _directMap[ _DIRECT.MONSTER_IN ].start();

        _baseInfo.setMonster( _baseMonsterIcon );

        _fallIconList.Clear();

        _step( _PHASE.NONE );
    }

    private void _stepStart()
    {
        AsSoundManager.getInstance().playSe( 60, 1.0f, 2 );	// (vol:1), (プレーヤー:2)

        // The info panel is cleared while the presentation shows the base monster; closeEndTelop
        // restores it.
        _baseInfo.setMonster( null );

        _directMap[ _DIRECT.ZOOM ].setIcon( _baseMonsterIcon, _addMonsterIcon, _supporterIconList );
        _directMap[ _DIRECT.ZOOM ].start();
    }

    private void _controlStart()
    {
        _step( _PHASE.NONE );
    }

    private void _stepEnd()
    {
        // Keeps only the base icon for the next selection.
        resetDirectData();

        m_directEnded();
    }

    private void _stepup()
    {
        // Builds the display layers and the five directions with their event wiring; release
        // undoes each subscription made here.
        _nowPos = _basePos = new AsPoint( _baseMc.getChildByName( "bgTopMc" ).x, _baseMc.getChildByName( "bgTopMc" ).y );
        _baseInfo = new SkillSynthesizeMonsterInfo( _baseMc.getChildByName( "baseMonsterMc" ) as MovieClip );
        _baseMc.getChildByName( "addMonsterMc" ).visible = false;
        _monsSpr = new Sprite();
        (_baseMc.getChildByTree( "bgTopMc.monsterMc" ) as MovieClip).addChild( _monsSpr );
        _effSpr     = new Sprite();
        _parent.addChild( _effSpr );
        _captionSpr = new Sprite();
        _parent.addChild( _captionSpr );

        {
            SkillSynthesizeDirectFall direct = new SkillSynthesizeDirectFall();
            direct.m_monsterFallEnded += _directMonsterFallEnded;
            _directMap[ _DIRECT.MONSTER_IN ] = direct;
        }
        {
            SkillSynthesizeDirectZoom direct = new SkillSynthesizeDirectZoom( _baseMc, _effSpr );
            direct.m_zoomStarted += _directZoomStarted;
            direct.m_zoomEnded   += _directZoomEnded;
            _directMap[ _DIRECT.ZOOM ] = direct;
        }
        {
            SkillSynthesizeDirectTelop direct = new SkillSynthesizeDirectTelop( _captionSpr );
            direct.m_startTelopEnded += _startTelopEnded;
            direct.m_endTelopStarted += _endTelopStarted;
            direct.m_getReciveData   += _getReciveData;
            _directMap[ _DIRECT.TELOP ] = direct;
        }
        {
            SkillSynthesizeDirectAttack direct = new SkillSynthesizeDirectAttack( _effSpr, _baseMc );
            direct.m_directAttackEnded += _directAttackEnded;
            direct.m_directAttackMonsterRemove += _directAttackIconRemove;
            direct.m_directShakeStart += _directShakeStart;
            direct.m_directShakeEnd += _directShakeEnd;
            _directMap[ _DIRECT.ATTACK ] = direct;
        }
        {
            SkillSynthesizeDirectNewTitle direct = new SkillSynthesizeDirectNewTitle( _captionSpr );
            direct.m_newTitleWindowEnded += _directNewTitleWindowEnded;
            _directMap[ _DIRECT.NEW_TITLE ] = direct;
        }

    }


    private void _createBaseMonsterIcon()
    {
        // The current base icon is kept when its id matches, so it neither falls again nor
        // reloads. Otherwise it is replaced and placed at baseCircleMc's origin mapped into the
        // icon's layer.
        if ( _baseMonsterIcon != null )
        {
            if ( _baseMonsterIcon.m_profMons.m_uniqId == _model.m_baseMonster.m_uniqId )
            {
                return;
            }
            _removeIcon( _baseMonsterIcon );
        }

        _baseMonsterIcon = _createMonster( _model.m_baseMonster );
        _baseMonsterIcon.m_pos = _baseMonsterIcon.globalToLayer( new AsPoint( _baseMc.getChildByTree( "bgTopMc.baseCircleMc" ).localToGlobal( new AsPoint().v ) ) );
    }


    private void _createAddMonsterIcon()
    {
        // Supporter icons are rebuilt unless the instructor plus supporters match the existing
        // supporter icons id for id. The instructor icon is rebuilt only when it is missing or its
        // id has changed.
        List<SynthesizeIcon> oldIconList = new List<SynthesizeIcon>();
        oldIconList.AddRange(_supporterIconList);

        List<ProfileMonster> newAddMonsterList = new List<ProfileMonster>();
        newAddMonsterList.Add( _model.m_instructor );
        newAddMonsterList.AddRange( _model.m_aSupporter );
        // ForEach walks a copy, so creatures that already have an icon can be removed from
        // newAddMonsterList while it runs.
        newAddMonsterList.ToList().ForEach( ( newProf ) => {
            for ( int i = _supporterIconList.Count - 1; i >= 0; --i ) {
                SynthesizeIcon icon = _supporterIconList[ i ];
                if ( icon.m_profMons.m_uniqId == newProf.m_uniqId ) {
                    newAddMonsterList.Remove( newProf );
                    oldIconList.Remove( icon );
                }
            }
        } );

        //新しい合成情報にパーティに含まれていないモンスターが存在(サポーター以外）
        if ( newAddMonsterList.Count == 0 && oldIconList.Count == 0 ) {
            return;
        }

        // 一旦全て消してから作りなおす.
        _supporterIconList.ForEach( ( icon )=>
        {
            _removeIcon( icon );
        });
        _supporterIconList.Clear();

        // 指導者モンスターを作る
        if ( _addMonsterIcon == null 
            || _addMonsterIcon.m_profMons.m_uniqId != _model.m_instructor.m_uniqId )
        {
            // _removeIcon accepts null, so a missing instructor needs no separate check.
            _removeIcon( _addMonsterIcon );
            _addMonsterIcon = _createMonster( _model.m_instructor );

            AsPoint relative = SYNTHESIZE_ADD_MONS_POS[ 0 ];
            // The layout point is the addCircleMc origin taken to global space and back into
            // bgTopMc space, plus a table offset; for the instructor that offset is (-154, 0).
            AsPoint pos = new AsPoint( _baseMc.getChildByName( "bgTopMc" ).globalToLocal( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).localToGlobal( new AsPoint().v ) ) );
            pos.x += relative.x;
            pos.y += relative.y;
            _addMonsterIcon.m_pos = pos;
            _addMonsterIcon.m_bFlipX = true;
        }

        // サポーターモンスターを作る
        for ( int i = 0; i < _model.m_aSupporter.Count; i++ )
        {
            ProfileMonster profile = _model.m_aSupporter[ i ];
            SynthesizeIcon svrIcon = _createMonster( profile );

            // Supporter i uses entry i+1, so the first supporter sits at (-76, -104) from the
            // circle; an eleventh supporter would index past the table and throw.
            AsPoint relative = SYNTHESIZE_ADD_MONS_POS[ i + 1];
            AsPoint pos = new AsPoint( _baseMc.getChildByName( "bgTopMc" ).globalToLocal( _baseMc.getChildByTree( "bgTopMc.addCircleMc" ).localToGlobal( new AsPoint().v ) ) );
            pos.x += relative.x;
            pos.y += relative.y;

            svrIcon.m_pos = pos;
            svrIcon.m_bFlipX = true;
            _supporterIconList.Add( svrIcon );
        }
    }


    private SynthesizeIcon _createMonster(ProfileMonster profile)
    {
        // New icons start hidden and idle until the fall direction makes them visible.
        SynthesizeIcon icon = new SynthesizeIcon( profile );
        icon.setParent( _monsSpr );
        icon.setMotion( "stay" );
        icon.m_landingMotion = "stay";

        icon.m_bIcon = false;
        icon.m_bEnableLockIcon = false;
        icon.m_bExtraTitleIcon = false;
        icon.m_bVisible = false;

        // Caps the shorter side of the collision rect at LIMIT_MONS_SIZE. A 300 by 200 view is
        // scaled by 120/200, and a 100 by 150 view keeps 1.
        float scale = 1;
        Rectangle view = icon.m_collisionGlobalRect;
        if (view.width > view.height)
        {
            if (view.height > LIMIT_MONS_SIZE)
            {
                scale = LIMIT_MONS_SIZE / view.height;
            }
        }
        else
        {
            if (view.width > LIMIT_MONS_SIZE)
            {
                scale = LIMIT_MONS_SIZE / view.width;
            }
        }

        icon.m_baseScale = scale;

        _iconList.Add( icon );
        _fallIconList.Add( icon );

        return icon;
    }

    private void _removeIcon( SynthesizeIcon icon )
    {
        // Unloads the species swf by the same Monster/ path used for loading, then frees the icon.
        // Null is accepted, and _iconList may already be null after release.
        if ( icon != null ) {
            string path = "Monster/" + icon.m_profMons.m_profSpecies.m_swfName;
            ResourceManager.getInstance().unload( path );

            icon.releaseEffect();
            icon.release();
        }

        if ( _iconList != null ) {
            _iconList.Remove( icon );
        }
    }

    private void _zsortMonster()
    {
        if ( _iconList == null || _iconList.Count == 0 ) {
            return;
        }
        // Icons are ordered by global y through Sort.CheckNUMERIC and given child indices 0, 1, 2
        // and so on in that order, so the y order sets the stacking. The base icon is then forced
        // to index 0.
        ArrayList sorter = new ArrayList();
        foreach ( SynthesizeIcon icon in _iconList ) {
            sorter.Add( new Hashtable() { { "y", icon.m_globalPos.y }, { "monster", icon } } );
        }

        AScomp.sort( sorter, delegate( object a, object b ) {
            return Sort.CheckNUMERIC( a, b, delegate( object x ) {
                return (x as Hashtable)[ "y" ];
            } ) > 0;
        } );

        int index = 0;
        foreach ( Hashtable t in sorter )
        {
            SynthesizeIcon icon = t[ "monster" ] as SynthesizeIcon;
            icon.m_mcMons.parent.setChildIndex( icon.m_mcMons, index );
            index += 1;
        }
        if ( _baseMonsterIcon != null && _baseMonsterIcon.m_mcMons != null )
        {
            _baseMonsterIcon.m_mcMons.parent.setChildIndex( _baseMonsterIcon.m_mcMons, 0 );
        }
	}
}
