/*
 * Plays the animation that reveals a scouted monster. The constructor creates the ScoutGetMc clip,
 * or ScoutGetSSMc for rank 7, fills in stats, rank, sex and a MonsterIcon, and starts the "in"
 * label. control must be called every frame: it reacts to label changes with sounds and effects,
 * counts down the display time in "stay", runs the lucky icon sequence, and sets m_bEnd once the
 * clip reaches "end". skip and close send the clip to "out", and release frees the icon and
 * detaches the clip.
 */
using pumpkin.display;
using pumpkin.swf;

public class ExpeditionScoutGet
{
    private const string LVUP_EFFECT_MC = "LvupEffMc";
    private const string LUCKY_ICON_MC = "luckyIconMc";
    
    private bool _bEnd;
    private MovieClip _mc;
    private bool _bLucky;
    private MonsterIcon _monsIcon;
    private string _label;
    
    /// <summary>
    /// Set only for rank 7. It selects the SS clip and makes control start the level-up and lucky
    /// effects from the highRank labels instead of the stay-time countdown.
    /// </summary>
    bool _bDispRankSS = false;
    
    /// <summary>
    /// Frames left in "stay" before close is called, reduced each control call by
    /// ASutil.GetProgressFrame.
    /// </summary>
    int _dispCount = 90;
    /// <summary>
    /// Delay before the lucky effects start for non-SS monsters. When the effects start, the
    /// counter is set to int.MinValue, which the start condition excludes.
    /// </summary>
    int _restDispLuckyFrame = ASutil.Calc15FrameRateTo( 8 );

    public ExpeditionScoutGet( DisplayObjectContainer parent,
                               ExpeditionScoutData scoutMons, int expectation )
    {
        this._bLucky = scoutMons.m_bDispLucky;
        this._label = string.Empty;
        this._bEnd = false;
        
        string getMcName    = "ScoutGetMc";
        if( scoutMons.m_monster.m_rank == 7 )
        {
            getMcName       = "ScoutGetSSMc";
            this._bDispRankSS = true;
        }
        
        this._mc = ResourceManager.getInstance()
                                  .createResource( getMcName, "Expedition/UI_Expedition.swf" ) as MovieClip;
        parent.addChild( this._mc );

        string label = "rank_normal";
        // An expectation of 1 or 2 selects the S or SS background labels; any other value keeps
        // rank_normal.
        if( expectation == 1 )      label = "rank_s";
        if( expectation == 2 )      label = "rank_ss";
        ZnUtils.playLabel( this._mc.getChildByName( "scoutBgMc" ), label );
        ZnUtils.playLabel( this._mc.getChildByName( "monsNameBgMc" ), label );

        // _setStatus reads children of _mc, so it must run after the clip has been created.
        this._setStatus( scoutMons );

        ZnUtils.playLabel( this._mc, "in" );
    }
    
    public bool m_bEnd {
        get {
            return this._bEnd;
        }
    }

    public void release()
    {
        
        if( this._monsIcon != null )
        {
            this._monsIcon.release();
        }
        this._monsIcon = null;
        
        
        // control, close and skip read _mc, so they must not be called after release has cleared
        // it.
        if( this._mc != null ) {
            if( this._mc.parent != null )
            {
                this._mc.parent.removeChild( this._mc );
            }
        }
        this._mc = null;
    }
    
    private void _setStatus( ExpeditionScoutData scoutMons ) {
        // Both effect clips start stopped, so they appear only when control or skip starts them.
        ZnUtils.StopLabel( this._mc.getChildByTree( LVUP_EFFECT_MC ), "stop" );
        ZnUtils.StopLabel( this._mc.getChildByName( LUCKY_ICON_MC ), "stop" );

        int diffStatus = scoutMons.m_monster.compareDetailStatus();
        DisplayObject statusMc = this._mc.getChildByName( "bonusIconSet1Mc" );
        // The status-up icon animates only when compareDetailStatus returns a positive value; zero
        // or a negative value stops the icon set.
        if( 0 < diffStatus )
        {
            ZnUtils.StopLabel( statusMc.getChildByName( "bonusIconMc" ), "statusUp" );
            ZnUtils.playLabel( statusMc, "in" );
        } else {
            ZnUtils.StopLabel( statusMc, "stop" );
        }
        
        TextControl.setText( this._mc.getChildByTree( "costMc.textMc.textDt" ), scoutMons.m_monster.m_cost.ToString() );
        TextControl.setText( this._mc.getChildByTree( "levelMc.TextDt" ), scoutMons.m_monster.m_dispLevel );

        TextControl.setText( this._mc.getChildByTree( "MonsNameMc.TextDt" ), scoutMons.m_monster.m_nick );

        // レアリティを文字ではなく★画像で表示
        
        // ここ注意！ 『single_getMonster.swf』の A_LABEL_RANK 定数を流用
        ZnUtils.StopLabel( this._mc.getChildByName( "rankMc" ), MonsterCommon.A_LABEL_RANK[ scoutMons.m_monster.m_rank ] );

        // The sex clip is stopped at m_sex plus one, so a value of 0 selects 1.
        ZnUtils.StopLabel( this._mc.getChildByName( "sexMc" ), scoutMons.m_monster.m_sex + 1 );
        
        this._monsIcon = new MonsterIcon( scoutMons.m_monster.m_speciesId, false );
        this._monsIcon.m_bIcon = false;
        
        this._monsIcon.m_baseScale = 1.4f;
        
        this._monsIcon.setParent( this._mc.getChildByName( "monsIconMc" ) );
        this._monsIcon.setMotion( "stay", false, false );
        this._monsIcon.m_bFlipX = true;
    }

    public void close()
    {
        // close does nothing once the clip is already at "out" or "end", so repeated calls do not
        // restart the exit.
        if(((MovieClipPlayer)this._mc).currentLabel != "out" && ((MovieClipPlayer)this._mc).currentLabel != "end")
        {
            ZnUtils.playLabel( this._mc, "out" );
        }
    }
    
    public void skip() {
        // skip acts only during "stay". The level-up effect is sent to "out" if it is still at
        // "in" or "stay", and the lucky icon jumps to "end" from any of its visible labels.
        if( ((MovieClipPlayer)this._mc).currentLabel == "stay" ) {
            ZnUtils.playLabel( this._mc, "out" );
            
            MovieClip effMc = this._mc.getChildByTree( LVUP_EFFECT_MC ) as MovieClip;
            if( ((MovieClipPlayer)effMc).currentLabel == "in" || ((MovieClipPlayer)effMc).currentLabel == "stay" )
            {
                ZnUtils.playLabel( this._mc.getChildByTree( LVUP_EFFECT_MC ), "out" );
            }
            
            MovieClip luckyIconMc = this._mc.getChildByTree( LUCKY_ICON_MC ) as MovieClip;
            if( ((MovieClipPlayer)luckyIconMc).currentLabel == "in" || ((MovieClipPlayer)luckyIconMc).currentLabel == "stay" || ((MovieClipPlayer)luckyIconMc).currentLabel == "out" )
            {
                ZnUtils.playLabel( this._mc.getChildByTree( LUCKY_ICON_MC ), "end" );
            }
        }
    }
    
    public void control() {
        string currentLabel = ((MovieClipPlayer)this._mc).currentLabel;

        // LvupEffMcのアニメーションを一回だけ動かしたいので、ここで制御する
        if( currentLabel != this._label )
        {
            switch( currentLabel )
            {
                case "highRankEffectIn":
                    AsSoundManager.getInstance().playSe( 36, 1f, 2, 0 );
                    break;
            }


            // ランクSSのみ新しいレアリティ表示演出を適用
            if( this._bDispRankSS )
            {
                switch( currentLabel )
                {
                    case "highRankEffectIn":
                        ZnUtils.playLabel( this._mc.getChildByTree( LVUP_EFFECT_MC ), "in" );
                        break;
                        
                    case "highRankTextIn":
                        ZnUtils.playLabel( this._mc.getChildByTree( LUCKY_ICON_MC ), "in" );
                        AsSoundManager.getInstance().playSe( 124, 1f, 2, 0 );
                    break;
                }
            }
            
            
            this._label = currentLabel;
        }

        if( currentLabel == "stay" ) {
            if( this._bLucky ) {
                
                if( ! this._bDispRankSS )
                {
                    // Once the countdown reaches zero, both effects and the sound start together.
                    if(    this._restDispLuckyFrame <= 0
                        && this._restDispLuckyFrame != int.MinValue ) {
                        ZnUtils.playLabel( this._mc.getChildByTree( LVUP_EFFECT_MC ), "in" );
                        ZnUtils.playLabel( this._mc.getChildByTree( LUCKY_ICON_MC ), "in" );
                        AsSoundManager.getInstance().playSe( 124, 1f, 2, 0 );
                        this._restDispLuckyFrame = int.MinValue;
                    } else {
                        this._restDispLuckyFrame -= ASutil.GetProgressFrame();
                    }
                }


                MovieClipPlayer luckyIconMc = (this._mc.getChildByTree( LUCKY_ICON_MC ) as MovieClip);
                // When the lucky icon reaches "stay", it is sent to "out" and _bLucky is cleared,
                // which lets the close check below proceed.
                if( luckyIconMc.currentLabel == "stay" ) {
                    ZnUtils.playLabel( this._mc.getChildByTree( LUCKY_ICON_MC ), "out" );
                    this._bLucky = false;
                }
            }
            this._dispCount -= ASutil.GetProgressFrame();
            // The display countdown keeps running while a lucky sequence is pending, but close
            // waits for _bLucky to clear. For example, at 1 frame per call, close comes after 90
            // stay calls if nothing lucky is pending.
            if( this._dispCount <= 0 && !this._bLucky ) {
                this.close();
            }
        }
        
        if( currentLabel == "end" ) {
            this._bEnd = true;
        }
        
        // The monster icon is animated every frame while it exists.
        if( this._monsIcon != null ) {
            this._monsIcon.control();
        }
    }
}
