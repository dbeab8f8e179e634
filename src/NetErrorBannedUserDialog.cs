/*
 * Shows a blocking notice to a banned user through a character message window on a high-priority
 * layer. The constructor hides the initial loading display, hooks control() to the stage's
 * enter-frame event so the dialog runs each frame on its own, and creates a layer and a private
 * ButtonManager at input level 10 before opening. Opening reaches _procStartOpen, which creates
 * the character window and gives it the message pages; release undoes these steps before the base
 * release.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// 利用停止ユーザーへの通知
/// </summary>
public class NetErrorBannedUserDialog : WindowInStayOut
{
    private Sprite _dispLayer;
    private CharaWnd _charWnd;
    private ButtonManager _buttonManager;

    public NetErrorBannedUserDialog(int pid)
    {
        // エラー発生の場合、初期ロードの表示を非表示にして消す
        AsMain.m_initialLoadingParent.visible = false;
        ProcessMain.getInstance().stage.addEventListener(CEvent.ENTER_FRAME, _onEnterFrame);

        #region レイヤー生成
        _dispLayer = new Sprite();
        Sprite layer = ProcessMain.getInstance().getPriority(16);
        layer.addChild(_dispLayer);
        #endregion

        InputManager.getInstance().startTypeLevel(10);

        #region ボタンマネージャ生成
        _buttonManager = new ButtonManager();
        _buttonManager.initialize(10);
        _buttonManager.enable(true);
        #endregion

        _openCore();
    }
    public override void release()
    {
        // The frame hook is removed first, so control() stops before the parts it drives are
        // released.
        ProcessMain.getInstance().stage.removeEventListener(CEvent.ENTER_FRAME, _onEnterFrame);

        if (_charWnd != null){
            _charWnd.release();
        }
        _charWnd = null;

        if (_buttonManager != null){
            _buttonManager.finalize();
        }
        _buttonManager = null;

        if (_dispLayer != null && _dispLayer.parent != null){
            _dispLayer.parent.removeChild(_dispLayer);
        }
        _dispLayer = null;
        base.release();
    }
    public override void control()
    {
        base.control();

        if (_charWnd != null){
            _charWnd.control();
        }
    }
    protected override void _procStartOpen()
    {
        base._procStartOpen();

        _charWnd = new CharaWnd(0, 745, _buttonManager);
        _charWnd.setParentAndPos(_dispLayer, new AsPoint(930, 550));

		string mes = MessageManager.getInstance().getMessage(1424);
        // Pages are split on "@\n", so "A@\nB" becomes two entries.
        ArrayList aMsg = AScomp.split(mes, "@\n");
		_charWnd.setMessage(aMsg, 0, null, false);
    }

    private void _onEnterFrame(CEvent cevent)
    {
        control();
    }
}
