using pumpkin.display;

public class ExpeditionScoutPngImage
{

    public const string PREFIX = "expedition/";
    
    protected bool _bLoaded;
    protected PngImageLoader _loader;
    protected DisplayObjectContainer _parent;
    private bool _bFlipX;
    private bool _bNeedPrefix;

    protected string _fileName;
    
    public ExpeditionScoutPngImage( string fileName, bool bNeedPrefix=true ) {
    
        this._bLoaded = false;
        this._bNeedPrefix = bNeedPrefix;
        this._bFlipX = false;
        
        this._fileName = fileName;

        if( !_isUrl( this._fileName ) )
        {
            if( !fileName.Contains(".png") )
            {
                this._fileName += ".png";
            }
        }
    }

    public bool m_bLoaded
    {
        get
        {
            return this._bLoaded;
        }
    }

    public virtual bool m_bFlipX {
        
        get { return this._bFlipX; }
        
        // Setting the flag before a loader exists only stores it, and _cbLoaded applies it later.
        set {
            this._bFlipX = value;
            
            this._updateFlipX();
        }
    }
    
    protected void _cbLoaded( PngImageLoader loader )
    {
        this._loader = loader;
        this._bLoaded = true;
        this._loader = loader;
        this._updateFlipX();
    }
    
    public void release()
    {
        this._releaseImage();
        
        this._parent = null;
    }


    public void setParent( DisplayObjectContainer parent )
    {
        // A null parent releases the loader but keeps _parent, so a later non-null setParent loads
        // the image again.
        if( parent == null )
        {
            this._releaseImage();
        }
        else
        {
            this._parent = parent;

            if( this._loader != null ) {
                parent.addChild( this._loader );
            } else {
                this._loadImage();
            }
        }
        
    }
    
    protected virtual void _loadImage() {

        if( this._loader == null ) {
            
            if( this._isUrl( this._fileName ) )
            {
                this._loader = new PngImageLoader( this._fileName, new PngImageLoader.CallbackFunc( this._cbLoaded ), null );
            }
            else
            {
                if( this._bNeedPrefix )
                   this._loader = new PngImageLoader( PREFIX + this._fileName, new PngImageLoader.CallbackFunc( this._cbLoaded ), null );
                else
                   this._loader = new PngImageLoader(          this._fileName, new PngImageLoader.CallbackFunc( this._cbLoaded ), null );
            }
            // Relies on _parent already being set, which setParent does before calling this.
            this._parent.addChild( this._loader );
        }
    }

    protected virtual void _releaseImage() {
        if( this._loader != null ) {
            this._loader.release();
        }
        this._loader = null;
    }
    
    public void setMask( DisplayObject mask )
    {
        // setMask and setPosition use the loader directly, so they need setParent to have created
        // it first.
        this._loader.setMask( mask );
    }
    
    public void setPosition( float ix, float iy )
    {
        this._loader.x = ix;
        this._loader.y = iy;
    }
    
    private void _updateFlipX()
    {
        if( this._loader == null )
        {
            return;
        }

        // Only the sign of scaleX changes and its size is kept. Checking the sign first makes
        // repeated calls stable: a scaleX of 1 becomes -1 and stays -1 on the next call with the
        // flag set.
        if( this._bFlipX )
        {
            // X開始位置から反転
            if( 0 < this._loader.scaleX )
            {
                this._loader.scaleX *= -1;
            }
        }
        else if( this._loader.scaleX < 0 )
        {
            this._loader.scaleX *= -1;
        }
    }

    private bool _isUrl( string url )
    {
        return ( url.Contains( "http://" ) );
    }
}
