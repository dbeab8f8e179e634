/// <summary>
/// Wraps NewsManager's display switch with a local flag that starts true. enableNews calls
/// displayEnable only when the requested state differs from the last one set through this object,
/// so repeated calls with the same value do nothing. Changes made to NewsManager by other code are
/// not reflected in the flag.
/// </summary>
public sealed class NewsEnableController
{
    //--------------------------------------
    #region メンバ
    //--------------------------------------
    private bool _bNewsEnable = true;
    #endregion

    //--------------------------------------
    #region メソッド
    //--------------------------------------
    public NewsEnableController()
    {

    }

    public void enableNews(bool bEnable)
    {
        if (bEnable)
        {
            if (!_bNewsEnable)
            {
                NewsManager.getInstance().displayEnable(true);
                _bNewsEnable = true;
            }
        }
        else
        {
            if (_bNewsEnable)
            {
                NewsManager.getInstance().displayEnable(false);
                _bNewsEnable = false;
            }
        }
    }
    #endregion
}
