using pumpkin.display;

/// <summary>
/// 金カウンタークラス
/// </summary>
public class StatusGoldCounter
{
    /// <summary>
    /// 変化が終了するまでのフレーム数
    /// </summary>
    private const int _CHANGE_FRAME = 3;				// 変化が終了するまでのフレーム数

    /// <summary>
    /// 表示設定
    /// </summary>
    private MovieClip _mc;									// 表示設定

    /// <summary>
    /// 金
    /// </summary>
    private int _gold;									// 金

    /// <summary>
    /// 数値カウンター
    /// </summary>
    private NumericCount _counter;								// 数値カウンター

    /// <summary>
    /// 更新しているか
    /// </summary>
    private bool _isUpdate;								// 更新しているか

    // <summary>
    /// Constructor
    /// </summary>
    public StatusGoldCounter(DisplayObject dispObjParent)
    {
        DisplayObjectContainer parent = dispObjParent as DisplayObjectContainer;

        // リソース読み込み
        _mc = (MovieClip)ResourceManager.getInstance().createResource("GoldMc", StatusBar.m_swfPath);
        parent.addChild(_mc);

        // 初期化
        _gold = ProfileSystem.m_profileUser.m_gold;

        {
            // The counter's range is 0 to 99999999.
            _counter = new NumericCount(0, 99999999);
            _counter.SetNumeric(_gold);

            _setCountNum(AScomp.toInt(_counter.GetNumeric()));
        }

        update();
    }

    /// <summary>
    /// 解放
    /// </summary>
    public void release()
    {
        if (_counter != null)
        {
            _counter.Release();
        }

        _counter = null;
        if (_mc != null && _mc.parent != null) { _mc.parent.removeChild(_mc); } _mc = null;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void update()
    {
        // 金更新監視
        int gold = ProfileSystem.m_profileUser.m_gold;
        // When gold changes, the tween starts from the last target _gold and runs over 3 frames.
        if (_gold != gold)
        {
            _counter.ResetAnimation();
            _counter.AddAnimation(_gold, gold, _CHANGE_FRAME);
            _gold = gold;
        }

        // 処理
        _isUpdate = _counter.Step();

        // 金表示設定
        if (_isUpdate == true)
        {
            // The text is rewritten only on frames where Step reports a change.
            _setCountNum(AScomp.toInt(_counter.GetNumeric()));
        }
    }

    /// <summary>
    /// カウント数設定
    /// </summary>
    private void _setCountNum(int val)
    {
        {
            TextControl.setText(_mc.getChildByName("numDt"), "" + val, false);
        }
    }

    /// <summary>
    /// アニメーション終了チェック
    /// </summary>
    /// <returns></returns>
    public bool isAnimDone()
    {
        // This reports the result of the most recent Step, so it only means something after update
        // has run.
        return _isUpdate == false;
    }
}
