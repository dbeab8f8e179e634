/*
 * Shows the ride point count. It tracks the profile's m_multiPoint and animates to each new value
 * over 3 frames, using a NumericCount set to the range 0 to 5000. update() has to be called every
 * frame; it starts an animation when the profile value changes and rewrites the text while the
 * counter steps.
 */
using pumpkin.display;
using pumpkin.text;

/// <summary>
/// 乗車ポイントカウンタークラス
/// </summary>
public class StatusMultiPointCounter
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
    /// 乗車ポイント
    /// </summary>
    private int _multiPoint;									// 乗車ポイント

    /// <summary>
    /// 数値カウンター
    /// </summary>
    private NumericCount _counter;								// 数値カウンター

    // <summary>
    /// Constructor
    /// </summary>
    public StatusMultiPointCounter(DisplayObject dispObjParent)
    {
        DisplayObjectContainer parent = dispObjParent as DisplayObjectContainer;

        // リソース読み込み
        _mc = (MovieClip)ResourceManager.getInstance().createResource("multiPointMc", StatusBar.m_swfPath);
        parent.addChild(_mc);

        // 初期化
        _multiPoint = ProfileSystem.m_profileUser.m_multiPoint;

        {
            // This counter's range is 0 to 5000, unlike the 0 to 99999999 range of the gold and
            // gem counters.
            _counter = new NumericCount(0, 5000);
            _counter.SetNumeric(_multiPoint);

            // The text is written at once so the count shows before the first Step.
            _setCountNum(AScomp.toInt(_counter.GetNumeric()));
        }

        update();
    }

    /// <summary>
    /// 解放
    /// </summary>
    public void release()
    {
        _counter.Release();
        _counter = null;

        _mc = _mc.removeParent();
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void update()
    {
        // 乗車ポイント更新監視
        int multiPoint = ProfileSystem.m_profileUser.m_multiPoint;
        // Example: the stored value is 10 and the profile now has 25; the counter animates from 10
        // to 25 over 3 frames, and 25 becomes the new stored value.
        if (_multiPoint != multiPoint)
        {
            _counter.ResetAnimation();
            _counter.AddAnimation(_multiPoint, multiPoint, _CHANGE_FRAME);
            _multiPoint = multiPoint;
        }

        // 処理
        if (_counter.Step() == true)
        {
            // Text changes only on frames where Step returns true.
            _setCountNum(AScomp.toInt(_counter.GetNumeric()));
        }
    }

    /// <summary>
    /// カウント数設定
    /// </summary>
    private void _setCountNum(int val)
    {
        {
            TextControl.setText(_mc.getChildByName("numDt") as TextField, "" + val, false);
        }
    }

    /// <summary>
    /// アニメーション終了チェック
    /// </summary>
    /// <returns></returns>
    public bool isAnimDone()
    {
        // Returns true even while an animation is running.
        return true;
    }
}
