/*
 * Shows a paged tutorial window in which each page is an image clip plus an optional banner clip
 * from an swf under Event/, inside a frame from howToWindow.swf. The constructor loads every page
 * and builds the hidden window. openWindow shows it, raises input to level 9 and wires the close
 * button. Each press either plays the exit animation on the last page or advances _pageIndex, puts
 * the next page in image2Mc and plays the in label. control, called every frame, reacts to the
 * change and end labels of that timeline and returns false once the exit animation finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;

public class TutorialGuideWindow
{
    #region PageView
    /// <summary>
    /// Banner view for the swipeable banner frames of one page, enabled as soon as it is built.
    /// </summary>
    class PageView : BannerViewBase
    {
        public PageView(DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch, ScrollViewBase.CallbackFunc cbLongTouch
            ,MovieClip leftButtonMc, MovieClip rightButtonMc)
            : base(baseMc, cbTouch, cbLongTouch)
        {
            _bEnable = true;
        }

        protected override void _initialize(DisplayObject baseMc
                                             , ScrollViewBase.CallbackFunc cbTouch
                                             , ScrollViewBase.CallbackFunc cbLongTouch
                                             , MovieClip BannerMask
                                             , MovieClip BannerMoveMc
                                             , MovieClip nextbutton_r
                                             , MovieClip nextbutton_l)
        {
            // The arrow buttons are found by name on the parent of the base clip, and null is
            // passed to the base initialiser as the move clip.
            MovieClip rightButtonMc = baseMc.parent.getChildByName("nextbutton_r") as MovieClip;
            MovieClip leftButtonMc  = baseMc.parent.getChildByName("nextbutton_l") as MovieClip;

            base._initialize(baseMc, cbTouch, cbLongTouch
                             , BannerMask
                             , null
                             , rightButtonMc
                             , leftButtonMc);
        }

        /// <summary>
        /// Matches the window's _inputLevel, so the page view responds while the window holds input
        /// level 9.
        /// </summary>
        protected override int m_inputLevel { get { return 9; } }
    }
    #endregion

    #region PageViewItem
    class PageViewItem : BannerViewItemBase
    {
        public PageViewItem(MovieClip mc)
        {
            // Each item is sized by the width of its own clip.
            construct(mc, (float)mc.width);
        }
    }
    #endregion

    private string[]  _aTitle;
    private MovieClip _windowMc = null;
    private ButtonManager _buttonManager = null;
    private ButtonBase _button = null;
    private InStayOutClip _inStayOutHelper = null;

    private PageView  _pageView = null;

    /// <summary>
    /// Parallel lists indexed by page: entry i holds page i's image and banner, and either can be
    /// null, because loading stops only when both are missing.
    /// </summary>
    private List<MovieClip> _imageMcList  = new List<MovieClip>();
    private List<MovieClip> _bannerMcList = new List<MovieClip>();
    private string _swfFileName           = null;
    private bool   _bEnd                  = false;
    
    private int _pageIndex = 0;
    private int _inputLevel = 9;


    public TutorialGuideWindow( DisplayObjectContainer parent, string swfFileName, string[] aTitle, bool bOpened )
    {
        _aTitle = aTitle;
        
        _swfFileName = "Event/" + swfFileName;

        McManager.NoErrorCheck();
        MovieClip image = ResourceManager.getInstance().createResource("howToImageMc",_swfFileName);
        _imageMcList.Add(image);

        McManager.NoErrorCheck();
        MovieClip banner = ResourceManager.getInstance().createResource("howToBannerImageMc", _swfFileName);
        _bannerMcList.Add(banner);
        
        // Page 1 uses the unnumbered names, so numbering starts at 2: if clips numbered 2 and 3
        // exist but neither clip numbered 4 does, the loop stops with three pages.
        int ndx = 2;
        for(;;){
            McManager.NoErrorCheck();
            image = ResourceManager.getInstance().createResource( string.Format("howToImage{0}Mc",ndx),_swfFileName);

            McManager.NoErrorCheck();
            banner = ResourceManager.getInstance().createResource(string.Format("howToBannerImage{0}Mc", ndx), _swfFileName);
            if( image == null && banner == null ) break;
            _imageMcList.Add(image);
            _bannerMcList.Add(banner);

            ++ndx;
        }


        _windowMc = ResourceManager.getInstance().createResource("howToWindowMc", "Event/howToWindow.swf");

        // マスク用
        ((MovieClip)_windowMc.getChildByTree("windowSetMc.image1Mc.BannerMoveMc")).setMask((DisplayObject)(_windowMc.getChildByTree("windowSetMc.image1Mc.BannerMask") as MovieClip));
        
        // 本体のマスク
        _windowMc.getChildByTree("windowSetMc.image1Mc").setMask(_windowMc.getChildByTree("windowSetMc.maskMc"));
        // Both page slots are clipped by the same maskMc; image1Mc shows the current page and
        // image2Mc shows the incoming one during a transition.
        _windowMc.getChildByTree("windowSetMc.image2Mc").setMask(_windowMc.getChildByTree("windowSetMc.maskMc"));


        parent.addChild(_windowMc);
        // Stays hidden until openWindow runs, either right here when bOpened is true or later from
        // the owner.
        _windowMc.visible = false;
        
        if (bOpened)
        {
            openWindow();
        }
    }

    /// <summary>
    /// Tears down in this order: page view, then the close button (removed from the global
    /// ButtonManager and released), then the local button manager, the animation helper, and
    /// finally the window clip, detached from its parent.
    /// </summary>
    public void release()
    {
        if (_pageView != null) {
            _pageView.release();
        }
        _pageView = null;

        if( _button != null )
        {
            ButtonManager.getInstance().delButton(_button, true);
            _button.release();
            _button = null;
        }
        if( _buttonManager != null )
        {
            _buttonManager.finalize();
        }
        _buttonManager = null;
        
        if( _inStayOutHelper != null )
        {
            _inStayOutHelper.release();
        }
        _inStayOutHelper = null;

        if (_windowMc != null && _windowMc.parent != null)
        {
			_windowMc.parent.removeChild(_windowMc);
        }
        _windowMc = null;
    }


    /////////////////////////////////
    // 制御関数
    public void openWindow()
    {
        _windowMc.visible = true;

        _updateTitle();

        // アニメ追加
        _inStayOutHelper = new InStayOutClip(_windowMc, false);

        // ウィンドウ登場アニメ
        _inStayOutHelper.startIn(delegate(InStayOutClip a)
        {   // アニメ終了で、クローズボタンが押せるようにする
            // Runs when the entry animation ends and reads _button and _buttonManager, which are
            // assigned further down in this method; only then does the close button become
            // pressable.
            _buttonManager.addButton(_button);
        }, false);
        
        // インプットレベル変更
	    InputManager.getInstance().startTypeLevel(_inputLevel);

        // A local manager on the same input level holds the close button, which is removed on each
        // press and added again when a transition ends.
        _buttonManager = new ButtonManager();
        _buttonManager.initialize(_inputLevel);
        _buttonManager.enable(true);
                
        // 次進むボタンの設定
        _updateNextButtonTitle();

        // ボタン設定
        _button = new ButtonBase(_windowMc.getChildByTree("windowSetMc.closeBtn") as MovieClip, delegate(ButtonBase buttonMc, AsPoint pt )
        {
            // クローズ
            _buttonManager.delButton(_button, true);
            
            // The button was just removed so it cannot be pressed again mid-animation; on the last
            // page the exit animation runs, otherwise the next page is staged and the transition
            // starts.
            if( ! _canNextPage() )
            {
                // 終わり
                _inStayOutHelper.startOut(delegate(InStayOutClip a)
                {   // アニメ終了でウィンドウを閉じる
                    // ウィンドウを消す
                    InputManager.getInstance().endTypeLevel(_inputLevel);
                    // From here on control returns false, which tells the owner to stop calling it
                    // and release the window; input level 9 has already been ended.
                    _bEnd = true;
                });
            }else{
                // アニメ
                ZnUtils.playLabel(_windowMc.getChildByTree("windowSetMc"), "in");
                
                // インデックス更新
                _pageIndex++;
                
                // 次へボタンの更新
                _updateMoveFromPage(_pageIndex);
            }
        });

        // 初期状態を画像にセットする
        _updateCurrentPage(_pageIndex);
    }

    /// <summary>
    /// Must be called every frame after openWindow; returns true while the window is active.
    /// </summary>
    public bool control()
    {
        // ページめくり操作を有効にします
        if( _pageView != null ) {
            _pageView.control();
        }

        // ウィンドウ部のアニメ処理

        // ラベルが文字列切り替わりのframeに来たら、タイトルのテキストを切り替える
        if( (_windowMc.getChildByTree("windowSetMc") as MovieClip).currentLabel == "change" )
        {
            // At the change frame _pageIndex already points to the new page, so the title switches
            // midway through the transition.
            _updateTitle();
        }

        // 終了マーカー
        if ( (_windowMc.getChildByTree("windowSetMc") as MovieClip).currentLabel == "end" )
        {
            // 表示をとめる
            ZnUtils.StopLabel(_windowMc.getChildByTree("windowSetMc") as MovieClip, "stop");
            // After the transition the masks are set again, image1Mc is rebuilt with the current
            // page, and the button label is refreshed before the button becomes pressable again.
            _windowMc.getChildByTree("windowSetMc.image1Mc").setMask(_windowMc.getChildByTree("windowSetMc.maskMc"));
            _windowMc.getChildByTree("windowSetMc.image2Mc").setMask(_windowMc.getChildByTree("windowSetMc.maskMc"));


            _updateCurrentPage(_pageIndex);

            // 次へボタンの設定
            _updateNextButtonTitle();

            // ボタンの読み込み
            _buttonManager.addButton(_button);
        }

        return (!_bEnd);
    }

    /// <summary>
    /// Clears image1Mc's image and banner holders and adds the page's image. When the page has a
    /// banner, it releases the previous page view, resets the page indicator to its first dot and
    /// builds a new PageView with one item per banner frame.
    /// </summary>
    private void _updateCurrentPage(int pageIndex )
    {

        ZnUtils.removeMcAllChild((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image1Mc.imageNull"));
        ZnUtils.removeMcAllChild((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image1Mc.BannerMoveMc"));

        MovieClip image = _imageMcList[pageIndex];
        ((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image1Mc.imageNull")).addChild(image);
                    
        // バナー情報
        MovieClip banner = _bannerMcList[pageIndex];
        if (banner != null) {

            if( _pageView != null ) {
                _pageView.release();
            }
            ZnUtils.StopLabel(_windowMc.getChildByTree("windowSetMc.image1Mc.BannerPageMc"), 0);
            // The dot turned on is BannerPageMc1, because the index is fixed at 1.
            ZnUtils.StopLabel(_windowMc.getChildByTree("windowSetMc.image1Mc.BannerPageMc.BannerPageMc" + AScomp.toString(1)),"on");
            ((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image1Mc.BannerMoveMc")).addChild(new Sprite());
            _pageView = new PageView(_windowMc.getChildByTree("windowSetMc.image1Mc") as MovieClip, null, null
                        , _windowMc.getChildByTree("windowSetMc.nextbutton_l") as MovieClip
                        , _windowMc.getChildByTree("windowSetMc.nextbutton_r") as MovieClip);

            // チュートリアル情報が複数ある場合
            int totalBanner = banner.totalFrames;
            // Example: a banner with 3 frames yields items stopped at page01, page02 and page03.
            for( int ndx = 0; ndx < totalBanner; ++ndx )
            {
                // The first item uses the stored clip; banner is nulled at the end of each pass,
                // so later passes take a fresh copy from newInstance.
                if (banner == null) {
                    // ２つ目以降	
                    banner = _bannerMcList[pageIndex].newInstance();
                }

                ZnUtils.StopLabel(banner, "page" + string.Format("{0:D2}", ndx + 1));

                PageViewItem pageViewItem = new PageViewItem(banner);
                _pageView.addItem(pageViewItem);
                banner = null;
            }

            // bannerの操作を有効にします
            _pageView.enable(true);

            // 右左ボタンを非表示にします
            _pageView.safeHideLRButton();
        }
    }


    /// <summary>
    /// Fills image2Mc with the incoming page for the transition; its banner is added as a plain
    /// clip, and the page view is built later by _updateCurrentPage.
    /// </summary>
    private void _updateMoveFromPage(int pageIndex)
    {

        ZnUtils.removeMcAllChild((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image2Mc.imageNull"));
        ZnUtils.removeMcAllChild((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image2Mc.BannerMoveMc"));

        MovieClip image = _imageMcList[pageIndex];
        MovieClip banner = _bannerMcList[pageIndex];

        ((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image2Mc.imageNull")).addChild(image);

        if (banner!=null) {
            ((DisplayObjectContainer)_windowMc.getChildByTree("windowSetMc.image2Mc.BannerMoveMc")).addChild(banner);
        }
    }


    private void _updateNextButtonTitle()
    {
        // Shows text id 14 while another page follows and 10 on the last page.
        TextControl.setIdText(_windowMc.getChildByTree("windowSetMc.closeBtn.textMc.textDt"), (_canNextPage() ? 14 : 10), false, true);
    }

    private void _updateTitle()
    {
        // _aTitle needs an entry for every page, indexed in the same way as the page lists.
        TextControl.setText(_windowMc.getChildByTree("windowSetMc.titleMc.textDt"), _aTitle[_pageIndex], false, true);
    }

    private bool _canNextPage()
    {
        // Example: with 3 pages, index 1 gives 2 < 3 and can advance, while index 2 gives 3 >= 3
        // and cannot.
        return (_pageIndex + 1 >= _imageMcList.Count ? false : true );
    }
}
