/*
 * Runs a news window as a small phase machine driven by its caller: open() enters OPEN, and
 * control() is called repeatedly to advance the phase by watching the window clip's current label.
 * Entries are queued with addNews before opening, and subclasses supply the capacity and build the
 * clip in _setup. Reaching the end label moves to CLOSE, which fires the closed callback once;
 * release() drops the callback and removes the clip.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.swf;

/// <summary>
/// お知らせウィンドウ
/// </summary>
public abstract class NewsWindowBase : INewsWindow
{
    //--------------------------------------
    #region 定数
    //--------------------------------------
    private const float _DISPLAY_MIN_SECOND = 2.5f;
    #endregion

    //--------------------------------------
    #region 変数
    //--------------------------------------
    private _PHASE _phase;
    protected MovieClip _wndMc;
    protected Sprite _parent;
    protected ZnCallback.DefaultCallback _cbClosed;
    protected DateTime _newsOpenTime;
    #endregion

    //--------------------------------------
    #region プロパティ
    //--------------------------------------
    protected abstract int m_dispCapacity { get; }
    #endregion

    //--------------------------------------
    #region メソッド
    //--------------------------------------
    protected NewsWindowBase()
    {

    }

    protected abstract void _setup();

    /// <summary>
    /// フェーズ設定
    /// </summary>
    private void _step(_PHASE phase)
    {
        // The phase is stored before the entry action runs, so an action that steps again, such as
        // OPEN with no news going straight to CLOSE, leaves the later phase in place.
        _phase = phase;

        switch (_phase)
        {
            case _PHASE.NONE:
            { } break;
            case _PHASE.OPEN:
            { _stepOpen(); } break;
            case _PHASE.OUT_START:
            { _stepOutStart(); } break;
            case _PHASE.OUT:
            { _stepOut(); } break;
            case _PHASE.CLOSE:
            { _stepClose(); } break;
        }
    }

    public void control()
    {
        switch (_phase)
        {
            case _PHASE.NONE:
            { } break;
            case _PHASE.OPEN:
            { _controlOpen(); } break;
            case _PHASE.OUT_START:
            { _controlOutStart(); } break;
            case _PHASE.OUT:
            { _controlOut(); } break;
            case _PHASE.CLOSE:
            { _controlClose(); } break;
        }
    }

    private void _stepOpen()
    {
        // With nothing queued, _setup is skipped and the window closes at once, still firing the
        // closed callback.
        if (!m_bHaveNews)
        {
            _step(_PHASE.CLOSE);
            return;
        }

        _setup();

        _wndMc.play();

        // The open time starts the minimum display timer checked in _controlOpen.
        _newsOpenTime = DateTime.Now;
        AsSoundManager.getInstance().playSe(SoundFileInGame.SE_IN_GAME_028);
    }

    private void _controlOpen()
    {
        if (_wndMc.currentLabel == "out")
        {
            // The clip plays on once 2.5 seconds have passed; for example, reaching out 1 second
            // after opening keeps it stopped for about 1.5 more seconds, re-checked on each
            // control() call.
            if ((DateTime.Now - _newsOpenTime).TotalSeconds < 2.5)
            {
                // 表示時間が2.5秒に満たない間はOUTの手前で止めておく
                _wndMc.stop();
            }
            else
            {
                _wndMc.play();
            }
        }

        if (_wndMc.currentLabel == "end")
        {
            _step(_PHASE.CLOSE);
        }
    }

    private void _stepOutStart()
    {

    }

    private void _controlOutStart()
    {
        // After startOut, the window waits for the clip to show the stay label before playing out.
        if (_wndMc.currentLabel == "stay")
        {
            _step(_PHASE.OUT);
        }
        else if (_wndMc.currentLabel == "end")
        {
            // ここに来る事は無いのでスルー
            _step(_PHASE.CLOSE);
        }
    }

    private void _stepOut()
    {
        ZnUtils.playLabel(_wndMc, "out");
    }

    private void _controlOut()
    {
        if (_wndMc.currentLabel == "end")
        {
            _step(_PHASE.CLOSE);
        }
    }

    private void _stepClose()
    {
        if (_cbClosed != null)
        {
            _cbClosed();
            // Clearing the callback makes it fire at most once, even if CLOSE is entered again.
            _cbClosed = null;
        }
    }

    private void _controlClose()
    {

    }

    /// <summary>
    /// 開始
    /// </summary>
    public void open()
    {
        _step(_PHASE.OPEN);
    }

    /// <summary>
    /// ウィンドウ破棄
    /// </summary>
    public void release()
    {
        _cbClosed = null;

        if (_wndMc != null)
        {
            ZnUtils.removeParent(_wndMc);
            _wndMc = null;
        }

        _parent = null;
    }

    /// <summary>
    /// 退散開始
    /// </summary>
    public void startOut()
    {
        // startOut is ignored before open() and after closing, since m_bOpen is false in NONE and
        // CLOSE.
        if (!m_bOpen)
        {
            return;
        }

        _step(_PHASE.OUT_START);
    }

    /// <summary>
    /// 表示可能状態か
    /// </summary>
    public bool m_bOpen
    {
        get
        {
            return !(_phase == _PHASE.CLOSE || _phase == _PHASE.NONE);
        }
    }

    public void addNews(NewsInfo news)
    {
        m_aNewsInfo.Add(news);
    }

    public bool m_bHaveNews
    {
        get
        {
            return m_aNewsInfo.Count > 0;
        }
    }

    public bool m_bCap
    {
        get
        {
            // The queue is full once it reaches m_dispCapacity; addNews itself does not check
            // this.
            return m_aNewsInfo.Count >= m_dispCapacity;
        }
    }

    public List<NewsInfo> m_aNewsInfo
    {
        get
        {
            return _aNews;
        }
    }

    private List<NewsInfo> _aNews = new List<NewsInfo>();
    #endregion

    //--------------------------------------
    #region 内部クラス
    //--------------------------------------
    private enum _PHASE
    {
        NONE,
        OPEN,
        OUT_START,
        OUT,
        CLOSE
    }
    #endregion
}
