/*
 * Shows and hides the target-selection title by playing in and out animations on one clip in
 * response to UI events. _bOpened tracks the visible state so repeated open or close events do not
 * replay the same animation. An OpenActionSkillMenuCommandEvent hides the caption as well.
 */
using pumpkin.display;
using pumpkin.swf;

public class MultiUITargetSelectCaption : MultiUIContainer{
    public MultiUITargetSelectCaption( MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent ) : base ( trigger ){
        _isoClip = new InStayOutClip( ResourceManager.getInstance().createResource( "TargetSelectTitleMc", "MultiBattle/UI_MultiParade.swf" ), true );
        TextControl.setIdText( (_isoClip.m_mc as DisplayObjectContainer).getChildByTree( "selectTitleMc.textMc.textDt" ), 2559 );
        parent.addChild( _isoClip.m_mc );
        // Done before any event arrives; _bOpened starts false, so the first open event plays the
        // in animation.
        _isoClip.moveEnd();
    }

    public override void release(){
        if( _isoClip != null ){
            _isoClip.release();
        }
        _isoClip = null;
        base.release();
    }

    public override bool onEvent( MultiUIEvent.IMultiUIEvent e ){
        if( e is MultiUIEvent.OpenActionSkillMenuCommandEvent ){
            _startOut();
        }
        if( e is MultiUIEvent.OpenTargetSelectCaptionEvent ){
            MultiUIEvent.OpenTargetSelectCaptionEvent eOpenTargetSelectCaption = e as MultiUIEvent.OpenTargetSelectCaptionEvent;
            if( eOpenTargetSelectCaption.m_bOpen ){
                _startIn();
            }
            if( !eOpenTargetSelectCaption.m_bOpen ){
                _startOut();
            }
        }
        return base.onEvent( e );
    }

    /// <summary>
    /// No-op when already open; the flag is still set when the clip is null.
    /// </summary>
    void _startIn(){
        if( _bOpened ){
            return;
        }
        if( _isoClip != null ){
            _isoClip.startIn();
        }
        _bOpened = true;
    }

    void _startOut(){
        if( !_bOpened ){
            return;
        }
        if( _isoClip != null ){
            _isoClip.startOut();
        }
        _bOpened = false;
    }

    InStayOutClip _isoClip = null;
    bool _bOpened = false;
}
