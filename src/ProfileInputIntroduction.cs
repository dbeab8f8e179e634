/*
 * Wraps the system keyboard for text input. The constructor opens it with the starting text,
 * control polls it each frame until it reports cancel or done, and release closes it.
 */
using pumpkin.display;

public class ProfileInputIntroduction
{
    bool _bEnd;
    bool _bCancel;

    string _inputText;

    //コンストラクタ
    public ProfileInputIntroduction(DisplayObjectContainer parent, string inputText)
    {
        _inputText = inputText;
        SystemKeyboard.getInstance().Open(_inputText);
    }

    //===============================================================
    // プロパティ
    //===============================================================
    public bool bEnd
    {
        get { return _bEnd; }
    }

    public bool m_bCancel
    {
        get { return _bCancel; }
    }

    public string getInputText() { return _inputText; }

    //===============================================================
    // 解放
    //===============================================================
    public void release()
    {
        SystemKeyboard.getInstance().Close();
    }

    public void control()
    {
        if (_bEnd) return;  //終了していたら動かさない

        // After a cancel, _inputText keeps the starting text.
        if (SystemKeyboard.getInstance().isCancel())
        {
            _bCancel = true;
            _bEnd = true;
        }

        // Done is checked after cancel in the same frame, so if both are reported, the typed text
        // is taken while m_bCancel stays true.
        if (SystemKeyboard.getInstance().isDone())
        {
            _inputText = SystemKeyboard.getInstance().getText();
            _bEnd = true;
        }
    }
};
