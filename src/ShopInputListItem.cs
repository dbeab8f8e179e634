
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

using CallbackFunc = ScrollViewBase.CallbackFunc;

/// <summary>
/// 入力リストアイテム
/// </summary>
public class ShopInputListItem : ScrollViewItemBase
{
    private const float MARGIN_HEIGHT = 6.0f;   // 間隔
    private int _data = 0;                      // データ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ShopInputListItem( int data ) : base( ResourceManager.getInstance().createResource( "agoDecisionBaseBtn", "main/Shop.swf" ) )
    {
        // The value is kept as given and exposed through m_data. ShopInputList matches it against
        // the requested value when opening.
        _data = data;
    }

    /// <summary>
    /// データ取得
    /// </summary>
    public int m_data { get { return _data; } }

    /// <summary>
    /// 解放
    /// </summary>
    public override void release()
    {
        base.release();
    }

    /// <summary>
    /// 操作
    /// </summary>
    public override void control()
    {
        base.control();
    }

    /// <summary>
    /// タッチ終了
    /// </summary>
    public void touchEnd()
    {
        _touchEnd( this );
    }

    /// <summary>
    /// タッチ
    /// </summary>
    /// <returns></returns>
    protected override bool _touch()
    {
        AsPoint pos = InputManager.getInstance().getPoint();
        // A tap counts only when the current input point lies inside this item's clip.
        if( AScomp.hitTestPoint( _mc, pos.x, pos.y ) ){
            return true;
        }
        return false;
    }

    /// <summary>
    /// 長押しタッチ
    /// </summary>
    /// <returns></returns>
    protected override bool _longTouch()
    {
        return false;
    }

    /// <summary>
    /// タッチ開始
    /// </summary>
    /// <returns></returns>
    protected override bool _touchDown()
    {
        return false;
    }

    /// <summary>
    /// ロード後
    /// </summary>
    protected override void _afterLoad()
    {
        // The value is shown through ZnUtils.int2zen. The text is set after load because _mc's
        // children are only then available to fill in.
        TextControl.setText( _mc.getChildByTree( "agoSelectMc.textDt" ), ZnUtils.int2zen( _data ) );
    }

    /// <summary>
    /// スクロールサイズ取得
    /// </summary>
    /// <returns></returns>
    protected override float _getScrollSize()
    {
        // The 6-unit gap is part of each row's scroll size. ShopInputList uses this value as
        // m_size to work out the jump position.
        return _mc.height + MARGIN_HEIGHT;
    }
}
