/*
 * Replaces a TextField with rendered bitmap text lines and scrolls those lines upward. The
 * constructor reads the field's format and hides the field. startMessage or setText then build a
 * container sprite, named after the field plus _trc, inside the field's parent. nextMessage splits
 * the stored text on newlines and renders each line through _setText at a fixed embed size, scaled
 * down to the field's size. Line sprites are kept in _aTextLine from top to bottom; when a line
 * limit is reached, _setScroll enters the scroll phase and each control call advances _scroll by
 * one frame until the top lines are dropped. Static helpers wrap this for one-off labels, and a
 * hidden TextHolder child remembers the last text so unchanged text is not rebuilt.
 */
using System;
using System.Collections;

using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

/// <summary>
/// An instance is built around one TextField and holds all layout and scroll state for that field.
/// </summary>
public class TextControl
{
    // align
    public const int LEFT = 0;
    public const int CENTER = 1;
    public const int RIGHT = 2;
    // 基本設定
    private const float RUBI_SIZE = 1.0f / 3.0f;
    private const float SPACING = 2;
    // スクロール切り替え
    private const int PHASE_NORMAL = 0;
    private const int PHASE_SCROLL = 1;
    // スクロール速度
    private const int SCROLL_FRAME = 3;
    // 埋め込みに使用するフォント
    public const string EMBED_FONT = "華康儷圓 Std W7";
    /// <summary>
    /// Every line is laid out at this size and then scaled by _size / EMBED_FONT_SIZE, so a
    /// 16-point field renders at 32 and is drawn at half scale.
    /// </summary>
    public const float EMBED_FONT_SIZE = 32.0f;
    /// <summary>
    /// Line advance at the embed size; the constructor scales it by the same ratio to get _retSize.
    /// </summary>
    public const float EMBED_RET_SIZE = 55.0f;
    /// <summary>
    /// Y of the first line inside the container; _scroll also removes shifted lines whose y ends up
    /// below this value.
    /// </summary>
    public const float EMBED_FONT_POS_Y_ADJUST = 8.0f;
    public const float RUBI_POS_Y_ADJUST_RATE = 1.2f;
    // 調整値
    protected const float _ADJUST_ORG_SCALE_LEFT = -6.0f;
    /// <summary>
    /// Margin used when autosize squeezes a line: it is subtracted from the field width and also
    /// used as the line's x.
    /// </summary>
    protected const float _ADJUST_AUTOSIZE_SPACING = -4.0f;
    // 現在設定テキスト
    protected string _text;
    // ベースmc
    protected DisplayObjectContainer _baseMc;
    // テキストフィールド
    protected Sprite _textSpr;
    protected TextField _textField;
    protected TextFormat _textFormat;
    // テキストデータ
    protected float _x;
    protected float _y;
    protected float _size; // 今のテキストサイズ
    protected float _top;
    protected int _index;
    protected int _align;
    protected bool _bAutoReturn;
    protected bool _bAutoSize;
    protected float _maxWidth;
    protected bool _bRubi;
    // 生成用
    private Sprite _trcSprite = null;
    /// <summary>
    /// Line sprites in display order, top line first; a finished scroll removes the first entries.
    /// </summary>
    private ArrayList _aTextLine;
    // 埋め込み時の大きさ
    private float _retSize;      // 改行サイズ
    private int _textWidth;
    /// <summary>
    /// nextMessage resets this to 0, and it then grows to the widest rendered line unless autosize
    /// is on.
    /// </summary>
    private float _innerWidth;   // 一行内のテキスト幅
    /// <summary>
    /// A value of 0 or less, such as the -1 the static helpers pass, turns off automatic scrolling
    /// in _returnText.
    /// </summary>
    private int _lineSize;       // 一度に表示する行数
    private ColorTransform _ct;
    // スクロール関連
    private int _phase;
    /// <summary>
    /// Frames elapsed in the current scroll, counted up to SCROLL_FRAME * _scrolLineSize.
    /// </summary>
    private int _countFrame;
    /// <summary>
    /// Container y captured on the first scroll frame; each frame's offset is subtracted from this
    /// base.
    /// </summary>
    private int _scrollPrevPos;
    private int _scrollPos;
    private int _scrolLineSize;
    private int _printLine;      // 現在表示している行数
    /// <summary>
    /// startMessage and addMessage set _messageLine to 1, and adjustScroll compares it with
    /// _printLine.
    /// </summary>
    private int _messageLine;    // メッセージの行数
    private bool _bScroll;
    /// <summary>
    /// Distance the line sprites move up when a scroll ends: the scrolled line count times
    /// _retSize.
    /// </summary>
    private float _nextPos;

    // 最下段の行を埋まらないものとする
    protected bool _bAlineLineMode = false;

    /// <summary>
    /// textMc must be a TextField with a parent, and that parent becomes the container for every
    /// sprite this instance adds. With size 16 and leading 2, the line advance is 2 + 55 * 16 / 32
    /// = 29.5.
    /// </summary>
    public TextControl(DisplayObject textMc, bool bRubi = true, int lineSize = -1, ColorTransform ct = null)
    {
        _textField = textMc as TextField;
        _baseMc = textMc.parent;

        DebugUtil.assert(_baseMc != null, "親のいないTextFieldは設定できません");

        _bRubi = bRubi;
        _lineSize = lineSize;
        _ct = ct;

        _scrollPos = 0;
        _printLine = 0;
        _phase = PHASE_NORMAL;
        _countFrame = 0;

        // Working on a clone means m_color and later layout changes never alter the original
        // field's format.
        _textFormat = _textField.textFormat.clone();
        _size = _textFormat.size;

        // 描画サイズを設定する
        TextFormat tf = _textFormat;

        ASutil.SetTextFieldSize(new TextField(){textFormat = tf, text="　"});

        _innerWidth = _textWidth = (int)_textField.width;
        // サイズを求める
        _retSize = _textFormat.leading + EMBED_RET_SIZE * (_size / EMBED_FONT_SIZE);
        _align = _textFormat.align;
        // 元を消す
        textMc.visible = false;
        // 自動リサイズフラグ
        _bAutoSize = false;
        _bScroll = false;
        // 行データ
        _aTextLine = new ArrayList();
    }

    // テキスト配置用スプライト
    public Sprite m_textSpr
    {
        get
        {
            return _textSpr;
        }
    }

    /// <summary>
    /// Current write position: x of the last rendered line, and y of the next line plus _scrollPos.
    /// </summary>
    public AsPoint m_textPos
    {
        get
        {
            return new AsPoint(_x, _y + _scrollPos);
        }
    }

    public int m_textWidth
    {
        get
        {
            return _textWidth;
        }
    }

    public int m_textHeight
    {
        get
        {
            return (int)_size;
        }
    }

    /// <summary>
    /// Counts the line sprites still tracked; lines dropped by a finished scroll are no longer
    /// counted.
    /// </summary>
    public int m_maxTextLine
    {
        get
        {
            return _aTextLine.Count;
        }
    }

    public int m_align
    {
        set
        {
            _align = value;
        }
    }

    public bool m_bAlignLineMode
    {
        set
        {
            _bAlineLineMode = value;
        }
    }

    // テキストの色
    public UInt32 m_color
    {
        get
        {
            return AScomp.toUint(_textFormat.color);
        }
        set
        {
            _textFormat.color = new Color(((float)((value >> 16) & 0xff))/0xff,((float)((value >> 8) & 0xff))/0xff,((float)(value & 0xff))/0xff);
        }
    }

    //-----------------------------------------------------------------
    /**
	* コンストラクタ
	* @param textMc テキストのムービークリップ
	* @param bRubi ルビを使用するか
	* @param lineSize 一行に表示する行数
	*/
    //-----------------------------------------------------------------

    //-----------------------------------------------------------------
    /**
	* 終了処理
	*/
    //-----------------------------------------------------------------
    public void release()
    {
        // The container is removed only while it is attached, and the reference is then dropped;
        // the talk sound is stopped in either case.
        if (_textSpr != null && _textSpr.parent != null)
        {
            _textSpr.parent.removeChild(_textSpr);
            _textSpr = null;
        }

        AsSoundManager.getInstance().stopTalkSe();
    }
    //-----------------------------------------------------------------
    /**
	* スクロール制御
	*/
    //-----------------------------------------------------------------
    public void control()
    {
        // Each call advances a running scroll by one frame; in the normal phase it does nothing.
        switch (_phase)
        {
            case PHASE_NORMAL:
                break;
            case PHASE_SCROLL:
                _scroll();
                break;
        }
    }

    //-----------------------------------------------------------------
    /**
	* スクロール中の位置の設定
	*/
    //-----------------------------------------------------------------
    private void _scroll()
    {
        // The container is looked up by name on every frame instead of being taken from _textSpr.
        // If it is missing, the method returns without counting a frame and the phase stays
        // unchanged.
        string spriteName = _textField.name + "_trc";
        Sprite trSprite = _baseMc.getChildByNameNullable(spriteName) as Sprite;

        if (trSprite == null)
        {
            return;
        }

        if (_countFrame == 0)
        {
            _scrollPrevPos = (int)trSprite.y;
        }

        if (_countFrame < SCROLL_FRAME * _scrolLineSize)
        {
            _countFrame++;
        }

        // スクロールさせる位置を設定
        trSprite.y = _scrollPrevPos - (_retSize / SCROLL_FRAME) * _countFrame;

        // スクロールが終わったら次のスクロールを用意して情報を消す
        if (_countFrame == SCROLL_FRAME * _scrolLineSize)
        {
            _scrollPrevPos = (int)trSprite.y;

            foreach (Sprite spr in _aTextLine)
            {
                spr.y -= _nextPos;
            }

            // The first _scrolLineSize entries leave the list, and those now above the top margin
            // are also removed from the container.
            for (int i = 0; i < _scrolLineSize; i++)
            {
                Sprite spr = AScomp.shift(_aTextLine) as Sprite;

                if (spr.y < EMBED_FONT_POS_Y_ADJUST)
                {
                    trSprite.removeChild(spr);
                }
            }

            trSprite.y = 0;

            _scrollPos = 0;
            // Recomputed from _printLine, which _setScroll has already lowered, so the next line
            // lands directly under the last visible one.
            _y = _printLine * _retSize + EMBED_FONT_POS_Y_ADJUST;
            _bScroll = false;
            _phase = PHASE_NORMAL;

            // テキストの差し替え
            TextHolder holder = _baseMc.getChildByNameNullable(_textField.name + "orgText") as TextHolder;

            if (holder != null)
            {
                holder.parent.removeChild(holder);
            }
        }
    }

    //-----------------------------------------------------------------
    /**
	* 表示中の文章がスクロール中か
	*/
    //-----------------------------------------------------------------
    public bool isScroll()
    {
        return _phase == PHASE_SCROLL;
    }

    //-----------------------------------------------------------------
    /**
	* テキストメッセージの設定
	* @param id メッセージのID
	*/
    //-----------------------------------------------------------------
    public void setMessage(int id)
    {
        // Loads the message by id, resets the layout through startMessage, and then renders the
        // whole message at once.
        startMessage(MessageManager.getInstance().getMessage(id));
        _setMessage();
    }

    //-----------------------------------------------------------------
    /**
	* テキストメッセージ
	*/
    //-----------------------------------------------------------------
    protected void _setMessage()
    {
        nextMessage();
        _textSpr.scaleX = 1.0f;
    }

    //-----------------------------------------------------------------
    /**
	* 文章幅を求める
	*/
    //-----------------------------------------------------------------
    private int _getTextLineWidth(ArrayList aText)
    {
        // Measures from the first line sprite's x to the last one's x plus one font size; with
        // both at x 0 and size 16 the result is 16. An empty list gives 0.
        if (aText.Count > 0)
        {
            Sprite last = aText[aText.Count - 1] as Sprite;
            return (int)((last.x + _size) - (aText[0] as Sprite).x);
        }

        return 0;
    }

    //-----------------------------------------------------------------
    /**
	* テキスト開始
	* @param text
	*/
    //-----------------------------------------------------------------
    public void startMessage(string text)
    {
        // Finishing a running scroll first keeps its shift from landing on the new text's lines.
        exitScroll(); // スクロール強制終了

        _startMessage(text);
        _messageLine = 1;
        _printLine = 0;
    }

    //-----------------------------------------------------------------
    /**
	* テキスト追加
	* @param text
	*/
    //-----------------------------------------------------------------
    public void addMessage(string text)
    {
        // Moves down one line and appends the text to _text, scrolling once if the line counter
        // passes 3; the counter is then reset to 1.
        exitScroll(); // スクロール強制終了
        _addMessage(text);
        _messageLine = 1;
    }

    //-----------------------------------------------------------------
    /**
	* テキスト再生
	* @param text
	*/
    //-----------------------------------------------------------------
    protected void _startMessage(string text)
    {
        // Placeholders are replaced before the text is stored.
        text = _replaceText(text);

        // オフセットを無くす
        _index = 0;
        // Any old container is detached and the line list is cleared, so each message starts with
        // an empty container named after the field plus _trc, placed at the field's position.
        string spriteName = _textField.name + "_trc";
        Sprite trSprite = _baseMc.getChildByNameNullable(spriteName) as Sprite;

        // 作られていたら消す
        if (trSprite != null && trSprite.parent != null)
        {
            trSprite.parent.removeChild(trSprite);
        }

        // 行の設定を解除
        AScomp.splice(_aTextLine, 0, -1, null);
        _textSpr = new Sprite();

        // The color transform goes on the container, so every line added to it shares that
        // transform.
        if (_ct != null)
        {
            ASutil.TransformColor(_textSpr, _ct);
        }

        // 自分自身にスプライトを貼り付ける
        _baseMc.addChild(_textSpr);
        _textSpr.name = spriteName;

        // 位置設定
        _textSpr.x = _textField.x;
        _textSpr.y = _textField.y;

        // 行の最大幅を保持
        _maxWidth = _textField.width;

        // 個別設定
        _y = EMBED_FONT_POS_Y_ADJUST;
        // Only stores the text; nothing is drawn until nextMessage runs.
        _text = text;
    }

    //-----------------------------------------------------------------
    /**
	* 追加テキスト
	* @param text
	*/
    //-----------------------------------------------------------------
    protected void _addMessage(string text)
    {
        nextLine();

        // The check runs after nextLine has raised _messageLine, so a scroll starts when the
        // counter was already 3 or more.
        if (_messageLine > 3)
        {
            _setScroll();
        }

        text = _replaceText(text);
        _text += text;
    }

    //-----------------------------------------------------------------
    /**
	* テキストの文章置き換え
	*/
    //-----------------------------------------------------------------
    protected string _replaceText(string text)
    {
        // Without a profile user no substitution happens, and tags such as <return> stay in the
        // text.
        if (ProfileSystem.m_profileUser != null)
        {
            text = AScomp.replace(text, new RegexPack("（主人公の名前）", "g"), ProfileSystem.m_profileUser.m_name);
            text = AScomp.replace(text, new RegexPack("<name>", "g"), ProfileSystem.m_profileUser.m_name);
            text = AScomp.replace(text, new RegexPack("<gold>", "g"), ProfileSystem.m_profileUser.m_gold.ToString());
            text = AScomp.replace(text, new RegexPack("<end>", "g"), "");
            // The tag followed by a newline is replaced first, so that pair yields one line break
            // instead of two.
            text = AScomp.replace(text, new RegexPack("<return>\n", "g"), "\n");
            text = AScomp.replace(text, new RegexPack("<return>", "g"), "\n");
            text = AScomp.replace(text, new RegexPack("<noKeyWait>", "g"), "");
            
            // サロゲートペア対策のため、
            // JSファイルのエンコーディング(Shift-JIS)上、～が入らなかったので。
            text = AScomp.replace(text, new RegexPack(@"\u9c80e3", "g"), "～");
        }

        return text;
    }

    //-----------------------------------------------
    /**
	* 次のメッセージを表示
	* @return スクロール中ならtrue
	*/
    //-----------------------------------------------
    public bool nextMessage()
    {
        // Returns false with nothing drawn when no text has been set, and true without drawing
        // while a scroll runs, so callers can wait for it to finish.
        if (_text == null)
        {
            return false;
        }

        if (_phase != PHASE_NORMAL)
        {
            return true;
        }

        // Each newline-separated segment becomes one line sprite: for a\nb it renders a, moves
        // down a line through _returnText, then renders b.
        _innerWidth = 0.0f;

        // 今回表示する行数
        string[] aRet = _text.Split(new char[]{'\n'});
        for (int i = 0; i < aRet.Length; i++)
        {
            if (i != 0)
            {
                _returnText();
            }

            _setText((string)aRet[i]);
        }

        return false;
    }

    //-----------------------------------------------------------------
    /**
	* テキスト表示
	* @param text
	*/
    //-----------------------------------------------------------------
    protected void _setText(String text)
    {
        // 埋め込み設定
        var embedRate = _size / EMBED_FONT_SIZE;
        // 埋め込みフォントの設定
        TextFormat orgTextFormat = _textFormat.clone();
        // 実際のテキストサイズ(比率)
        var embedAdjust = 1.0f / embedRate;

        // 埋め込み設定
        var tf = orgTextFormat.clone();
        // 決められたサイズで表示
        tf.size = EMBED_FONT_SIZE;
        tf.leading = tf.leading / embedAdjust;
        // スペースの調整
        tf.letterSpacing = tf.letterSpacing * embedAdjust;
        tf.font = EMBED_FONT;
        tf.fontClassName = "";

        // Lines are laid out at EMBED_FONT_SIZE and the line sprite is scaled by embedRate. For
        // _size 16, embedRate is 0.5 and embedAdjust is 2; ten visible characters with no letter
        // spacing give linePixel (32 + 0) * 10 + 1 = 321 and a drawn width of 160.5.
        float linePixel = (EMBED_FONT_SIZE + tf.letterSpacing) * _getStringLength(text) + 1;
        float pixel = linePixel * embedRate;

        // _innerWidth keeps the widest line since the last nextMessage; with autosize on it stays
        // 0.
        if (pixel > _innerWidth && _bAutoSize == false)
        {
            _innerWidth = pixel;
        }

        BitmapTextField tfOrg = new BitmapTextField(tf);
        tfOrg.width = linePixel;
        tfOrg.displayAsPassword = _textField.displayAsPassword;
        tfOrg.height = _textField.height;
        tfOrg.text = text;

        Rectangle bounds = tfOrg.getBounds(tfOrg);

        // 中央ならボタンの位置から正確な位置を求める
        if (_align == CENTER)
        {
            tfOrg.x = (_textField.width * embedAdjust - bounds.width) / 2 - bounds.left + tfOrg.m_offsetAlign;
        }
        else
        {
            tfOrg.x = _ADJUST_ORG_SCALE_LEFT;
        }

        if (_align == RIGHT)
        {
            tfOrg.x += _textField.width * embedAdjust - linePixel + _ADJUST_ORG_SCALE_LEFT;
        }

        // 矩形を大きくして中の文章を縮小させる
        if (_bAutoSize && _textField.width < (linePixel * embedRate))
        {
            float rate = (_textField.width + _ADJUST_AUTOSIZE_SPACING) / (linePixel * embedRate);
            tfOrg.scaleX = rate;
            tfOrg.x = _ADJUST_AUTOSIZE_SPACING;
        }

        Sprite textSpr = new Sprite();
        textSpr.addChild(tfOrg);

        textSpr.scaleX = embedRate;
        textSpr.scaleY = embedRate;
        // Each line starts at x 0 in the container; its vertical position comes from the running
        // _y.
        _x = 0;

        textSpr.x = _x;
        textSpr.y = _y;

        _textSpr.addChild(textSpr);

        // 行のデータを保持
        _aTextLine.Add(textSpr);
    }

    //-----------------------------------------------------------------
    /**
	* 改行を入れる
	*/
    //-----------------------------------------------------------------
    private void _returnText()
    {
        // With _lineSize 3, the third line break raises _printLine to 3 and starts a one-line
        // scroll, which sets it back to 2.
        nextLine();
        if (_printLine >= _lineSize && _lineSize > 0)
        {
            _setScroll();
        }
    }

    //-----------------------------------------------------------------
    /**
	* 次の行に移る
	*/
    //-----------------------------------------------------------------
    public void nextLine()
    {
        _y += _retSize;
        _printLine++;
        _messageLine++;
    }

    //-----------------------------------------------------------------
    /**
	* タグを除いた文字列の長さを返す
	*/
    //-----------------------------------------------------------------
    protected int _getStringLength(String str)
    {
        // Counts characters outside angle-bracket tags, with the brackets themselves skipped as
        // well: ab<color 0xff0000>cd gives 4. A < with no closing > hides the rest of the string.
        int len = 0;
        int max = str.Length;
        bool skip = false;

        for (int i = 0; i < max; ++i)
        {
            if (AScomp.charAt(str, i) == "<")
            {
                skip = true;
            }

            if (!skip)
            {
                ++len;
            }

            if (AScomp.charAt(str, i) == ">")
            {
                skip = false;
            }
        }

        return len;
    }

    //-----------------------------------------------------------------
    /**
	* スクロールを調整する
	*/
    //-----------------------------------------------------------------
    public void adjustScroll()
    {
        // 今までスクロールしてきた表示しているの位置を比べてスクロールしているかを判定
        if (_printLine >= _messageLine)
        {
            // Simplifies to _printLine + 1 - _messageLine; for example, _printLine 3 and
            // _messageLine 2 scroll two lines.
            int num = _lineSize - _messageLine - (_lineSize - (_printLine + 1));
            _setScroll(num);
        }
    }

    //-----------------------------------------------------------------
    /**
	* スクロールを終了する
	*/
    //-----------------------------------------------------------------
    public void exitScroll()
    {
        // Jumps the counter to the last frame and runs one step, so the shift and line cleanup
        // finish at once; nothing happens when no scroll is active.
        if (_bScroll)
        {
            _countFrame = SCROLL_FRAME * _scrolLineSize;
            _scroll();
        }
    }

    //-----------------------------------------------------------------
    /**
	* @brief 画面スクロール
	* @param num スクロールする行数
	*/
    //-----------------------------------------------------------------
    private void _setScroll(int num = 1)
    {
        _x = 0;

        // A scroll still running is finished first so that two shifts never overlap. _printLine
        // drops by num at once, but the lines only move when _scroll completes.
        if (_bScroll)
        {
            exitScroll(); // スクロール強制終了
        }

        _nextPos = num * _retSize;
        _scrolLineSize = num;

        _printLine -= num;

        _countFrame = 0;
        _phase = PHASE_SCROLL;
        _bScroll = true;

        // スクロール中はしゃべらないように
        AsSoundManager.getInstance().stopSe(56);
        AsSoundManager.getInstance().stopSe(57);
        AsSoundManager.getInstance().stopSe(58);
    }

    //-----------------------------------------------------------------
    /**
	* テキスト内容を直接設定する
	* @param text
	* @return 文章が変わっていたらtrue
	*/
    //-----------------------------------------------------------------
    public bool setText(string text)
    {
        // テキストの差し替え
        TextHolder holder = _baseMc.getChildByNameNullable(_textField.name + "orgText") as TextHolder;

        if (holder == null || holder.text != text)
        {
            _startMessage(text);
            _setMessage();

            if (holder == null)
            {
                holder = new TextHolder();
                holder.name = _textField.name + "orgText";
                _baseMc.addChild(holder);
            }

            holder.text = text;

            return true;
        }

        // テキスト格納スプライトの参照
        string spriteName = _textField.name + "_trc";
        _textSpr = _baseMc.getChildByNameNullable(spriteName) as Sprite;

        return false;
    }

    //-----------------------------------------------------------------
    /**
	* @brief 改行幅を設定する
	* @param bFlag 改行幅を自動で設定するならtrue
	*/
    //-----------------------------------------------------------------
    public void setAutoReturn(bool bFlag)
    {
        _bAutoReturn = bFlag;
    }

    //-----------------------------------------------------------------
    /**
	* @brief 大きさを自動調整する
	* @param bFlag 大きさを自動調整するならtrue
	*/
    //-----------------------------------------------------------------
    public void setAutoSize(bool bFlag)
    {
        // Applies to lines rendered afterwards: _setText then squeezes overlong lines, and
        // _innerWidth stops growing.
        _bAutoSize = bFlag;
    }

    //-----------------------------------------------------------------
    /**
	* @brief 設定テキストの内部の幅を返す
	*/
    //-----------------------------------------------------------------
    public float getWidth()
    {
        return _innerWidth;
    }

    //-----------------------------------------------------------------
    /**
	* @brief 設定テキストの内部の高さを返す
	*/
    //-----------------------------------------------------------------
    public float getHeight()
    {
        // Each line counts _retSize, plus one third of the font size when ruby is on: with
        // _retSize 29.5, size 16 and two lines, that is (29.5 + 5.33) * 2, about 69.7.
        float add = _retSize;

        if (_bRubi == true)
        {
            add += _size * RUBI_SIZE;
        }

        return add * _aTextLine.Count;
    }

    public int getLeading()
    {
        return (int)_retSize;
    }

    public Sprite getTextSpr()
    {
        return _textSpr;
    }

    //-----------------------------------------------------------------
    /**
	* テキストのスキン生成
	* @param textObj テキストの元になるオブジェクト
	* @param text 埋め込むテキスト
	* @param bRubi ルビの使用
	* @param bAutoSize 大きさの自動調整
	* @return 生成したスキン
	*/
    //-----------------------------------------------------------------
    public static TextControl setText(DisplayObject textObj, string text, bool bRubi = false, bool bAutoSize = true, ColorTransform ct = null, bool bPassword = false)
    {
        // Wraps a field in a new instance with no line limit, so its text never scrolls, and
        // returns the instance for later updates.
        TextField normalText = textObj as TextField;
        normalText.displayAsPassword = bPassword;

        TextControl baseText = new TextControl(normalText, bRubi, -1, ct);
        baseText.setAutoSize(bAutoSize);
        baseText.setText(text);

        return baseText;
    }

    public static TextControl setIdText(DisplayObject textObj, int id, bool bRubi = false, bool bAutoSize = true)
    {
        TextField normalText = textObj as TextField;
        string text = MessageManager.getInstance().getMessage(id);

        return setText(normalText, text, bRubi, bAutoSize);
    }

    public static void setTextGradation(DisplayObject dispObj, string text, bool bRubi = false, bool bAutoSize = true)
    {
        // dispObj must be a MovieClip with textMc.textDt and gradationMc children and, optionally,
        // a captureMc child; the field is cleared before text is rendered into it.
        MovieClip mc = dispObj as MovieClip;
        (mc.getChildByTree("textMc.textDt") as TextField).text = "";
        setText((TextField)mc.getChildByTree("textMc.textDt"), text, bRubi, bAutoSize);

        MovieClip captureMc = (MovieClip)mc.getChildByNameNullable("captureMc");

        if (captureMc == null)
        {
            captureMc = new MovieClip();
            mc.addChild(captureMc);
            captureMc.name = "captureMc";
        }

        // captureMc is emptied before it is passed with the whole clip to ZnUtils.changeMcBmp, so
        // each call starts from an empty capture clip; gradationMc is hidden afterwards.
        ZnUtils.removeMcAllChild(captureMc);
        ZnUtils.changeMcBmp(captureMc, mc);

        mc.getChildByName("gradationMc").visible = false;
    }

    public static void setIdTextGradation(MovieClip baseMc, int messageId, bool bRubi = false, bool bAutoSize = true)
    {
        string text = MessageManager.getInstance().getMessage(messageId);
        setTextGradation(baseMc, text, bRubi, bAutoSize);
    }

    //-----------------------------------------------------------------
    /**
	* 指定したムービークリップ内のフォントを変更する
	* @param mc テキストが内包されたムービークリップ
	*/
    //-----------------------------------------------------------------
    public static void setFontAll(MovieClip mc)
    {
        if (mc != null)
        {
            // The child count is read once, so children appended during the loop are not visited;
            // these include the container sprites and holders that setText adds to this clip.
            int max = mc.numChildren;
            for (int i = 0; i < max; i++)
            {
                DisplayObject dispObj = mc.getChildAt(i);

                if (dispObj is TextField)
                {
                    TextField normalText = dispObj as TextField;
                    // Each field found is re-rendered with its current text and the default
                    // options.
                    setText(normalText, normalText.text);
                }

                if (dispObj is MovieClip)
                {
                    setFontAll(dispObj as MovieClip);
                }
            }
        }
    }

    //-----------------------------------------------------------------
    /**
	* 文字色タグの作成
	* @colorVal 0xffffffの形
	*/
    //-----------------------------------------------------------------
    public static string createColorTag(UInt32 colorVal)
    {
        // Builds an inline color tag; _getStringLength skips such tags when it measures a line.
        return "<color 0x" + ASutil.ToBaseNString(colorVal, 16) + ">";
    }

    public AsPoint getFieldSize()
    {
        string spriteName = _textField.name + "_trc";
        // Reports the size of the rendered container, looked up by the field name plus _trc.
        Sprite trSprite = _baseMc.getChildByName(spriteName) as Sprite;
        return new AsPoint(trSprite.width, trSprite.height);
    }

    public static void SetFontToTextFormat(TextFormat tf)
    {
        tf.font = "";
        tf.fontClassName = null;
    }

    public static void SetFontToTextField(TextField tf)
    {
        SetFontToTextField(tf, tf.textFormat.size);
    }

    public static void SetFontToTextField(TextField tf, float size)
    {
        SetFontToTextFormat(tf.textFormat);
    }

    public static void setFieldCenter(DisplayObject textObj)
    {
        TextField normalText = textObj as TextField;
        DisplayObjectContainer parent = normalText.parent;

        if (parent != null)
        {
            string spriteName = normalText.name + "_trc";

            DisplayObject trSprite = parent.getChildByName(spriteName);
            // Centres the container within the field's srcWidth: field x 10, srcWidth 200 and
            // container width 120 put it at x 50.
            trSprite.x = normalText.x + (normalText.srcWidth - trSprite.width) / 2;
        }
    }

    /// <summary>
    /// Offsets only the current container; a later _startMessage creates a new one at the field's
    /// position.
    /// </summary>
    public void adjustPosition(Vector2 adjust)
    {
        _textSpr.x += adjust.x;
        _textSpr.y += adjust.y;
    }

    //-----------------------------------------------------------------
    /**
     * テキスト
     */
    //-----------------------------------------------------------------
    private class TextHolder : Sprite
    {
        /// <summary>
        /// Carries the last text under a known child name so that setText can compare against it.
        /// </summary>
        public string text;

        public TextHolder() 
        {
            text = "";
        }
    }
}
