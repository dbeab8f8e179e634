/*
 * Shows one purchasable gem pack as a row in the shop list. The constructor builds the row's clip
 * and its buy button, and setup copies the store item's product id, store name and price into the
 * row. setup also switches between the normal and bonus gem icons, fills a paid/free gem breakdown
 * and formats the price label. Pressing the buy button passes the row itself to the select
 * callback, so the owner reads m_productId, m_name and m_money from it.
 */
using System;
using System.Text.RegularExpressions;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;


using CallbackFunc = ScrollViewBase.CallbackFunc;

/// <summary>
/// ショップ用ジェムアイテム
/// </summary>
public class ShopGemListItem : ScrollViewItemBase
{
    private const float MARGIN_HEIGHT = 0.0f;   // 間隔

    // メンバ変数
    private ButtonBase m_buyBtn = null;         // 購入ボタン
    /// <summary>
    /// Called with this row by _cbBuy when the buy button is pressed; release clears it.
    /// </summary>
    private CallbackFunc m_cbSelect = null;     // 選択コールバック

    private string _productId = null; //課金ID
    private string _name = null; //内容
    private string _money = null; //値段

    /// <summary>
    /// These read-only views stay null until setup has run.
    /// </summary>
    public string m_productId { get { return _productId; } }
    public string m_name { get { return _name; } }
    public string m_money { get { return _money; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ShopGemListItem( CallbackFunc cbSelect ) : base( ResourceManager.getInstance().createResource( "moneyListBtn", "main/Shop.swf" ) )
    {
        m_cbSelect = cbSelect;
        // The button wraps the "jembuyBtn" child clip, and _addButton hands it to the base class.
        m_buyBtn = new ButtonBase( _mc.getChildByName( "jembuyBtn" ) as MovieClip, _cbBuy );
        _addButton( m_buyBtn );

        // 「購入」する
        TextControl.setIdText( _mc.getChildByTree( "jembuyBtn.buyNameMc.textDt" ) as TextField, 1940 );
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void release()
    {
        base.release();
        // The null check and reset let release run twice without releasing the button again.
        if( m_buyBtn != null ) { m_buyBtn.release(); m_buyBtn = null; }
        m_cbSelect = null;
    }

    /// <summary>
    /// 操作
    /// </summary>
    public override void control()
    {
        base.control();
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public void setup( InAppPaymentItemInfo purchase, bool bPaymentBonus )
    {
        _productId = purchase.productId;
        _name = purchase.nameInStore;
        _money = purchase.price;

        int gemCount = 0;
        int gemFreeCount = 0;
        // When the detail is not a gem item, both counts stay 0, so SetGemDitail clears the
        // breakdown texts.
        if (purchase.detail is InAppPaymentItemGem)
        {
            InAppPaymentItemGem gem = purchase.detail as InAppPaymentItemGem;
            gemCount = gem.gemCount;
            gemFreeCount = gem.gemFreeCount;
        }

        // ラベル名設定 jamNumMc
        TextControl.setText(_mc.getChildByTree("jamNumMc.textDt"), _name );

        // ジェムアイコン表示切り替え
        VisibleGemIcon(bPaymentBonus);

        // ジェム内訳表示
        SetGemDitail(gemCount, gemFreeCount);

        // 価格
        string price = _money;
        // For a non-USD currency, every run of a period followed by zeros is removed, e.g.
        // "120.00" becomes "120". A "usd" code in any letter case keeps the price as given.
        if (!purchase.currencyCode.Equals("usd", StringComparison.OrdinalIgnoreCase))
        {
            // ドル以外の決済通貨の場合は、価格から末尾の「.0」を除去する
            price = System.Text.RegularExpressions.Regex.Replace(price, @"\.0+", string.Empty);
        }
        // The final label shows either the unchanged price or the stripped price.
        TextControl.setText(_mc.getChildByTree("jamName02Mc.textDt"), price);
    }

    /// <summary>
    /// タッチ
    /// </summary>
    /// <returns></returns>
    protected override bool _touch()
    {
        // Returning false here and in the other touch overrides means the row itself takes no
        // touches, so a purchase starts only from the buy button.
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
    /// タッチ終了
    /// </summary>
    public void touchEnd()
    {
        // This public wrapper lets the owning list end the touch state on this row.
        _touchEnd( this );
    }

    /// <summary>
    /// スクロールサイズ取得
    /// </summary>
    /// <returns></returns>
    protected override float _getScrollSize()
    {
        // Row height alone sets the scroll step; MARGIN_HEIGHT is not added here.
        return _mc.height;
    }
    /// <summary>
    /// 購入
    /// </summary>
    private void _cbBuy( ButtonBase btn, AsPoint pos )
    {
        m_cbSelect( this );
    }

    /// <summary>
    /// ジェム画像表示切り替え
    /// </summary>
    private void VisibleGemIcon(bool bPaymentBonus)
    {
        // Exactly one of the two icons is visible; the bonus flag picks "jemIconDoubleMc".
        if (bPaymentBonus)
        {
            _mc.getChildByName("jemIconMc").visible = false;
            _mc.getChildByName("jemIconDoubleMc").visible = true;
        }
        else
        {
            _mc.getChildByName("jemIconMc").visible = true;
            _mc.getChildByName("jemIconDoubleMc").visible = false;
        }
    }

    /// <summary>
    /// ジェムの内訳表示
    /// </summary>
    private void SetGemDitail(int payGem, int freeGem)
    {
        // The breakdown appears only when free gems exist. The paid count is shown as a plain
        // number, while the free count is formatted through the template of message 1959.
        if (freeGem > 0)
        {
            // 有償ジェム
            TextControl.setText(_mc.getChildByTree("detail01Mc.numDt"), "" + payGem);

            // 有料ジェム
            TextControl.setIdText(_mc.getChildByTree("detail01Mc.textDt"), 1960);

            // 無料ジェム
            TextControl.setText(_mc.getChildByTree("detail02Mc.numDt"), Printf.printf(MessageManager.getInstance().getMessage(1959), freeGem));

            // 無料ジェム
            TextControl.setIdText( _mc.getChildByTree( "detail02Mc.textDt" ), 1961);
        }
        else
        {
            // Without free gems, all four breakdown texts are blanked, so no breakdown from an
            // earlier setup stays on screen.
            TextControl.setText(_mc.getChildByTree("detail01Mc.numDt"), string.Empty, false, true, (ColorTransform)null, false);
            TextControl.setText(_mc.getChildByTree("detail01Mc.textDt"), string.Empty, false, true, (ColorTransform)null, false);
            TextControl.setText(_mc.getChildByTree("detail02Mc.numDt"), string.Empty, false, true, (ColorTransform)null, false);
            TextControl.setText(_mc.getChildByTree("detail02Mc.textDt"), string.Empty, false, true, (ColorTransform)null, false);
        }
    }
}
