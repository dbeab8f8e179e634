/*
 * Drives the shop's start menu: background and character, a menu clip with buy and sell buttons,
 * and a message window. Parts are built lazily on the first open(). The opened event fires only
 * after both the clip's intro and the message have finished. The buy, sell and close events report
 * back to MultiShopControl, and m_bEnd tells it when the exit animation is over.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using pumpkin.display;
using pumpkin.events;

/**
  * メニューコントロール
  */
public class MultiShopMenu : IMultiShop
{
	DisplayObjectContainer _sprBg;
	DisplayObjectContainer _sprMenu;
	DisplayObjectContainer _sprMessage;

	MessageWindow2 _msgWnd;
	MovieClip _menuMc;
	InStayOutClip _iso;
	BackAndChar _backAndChar;
	const float _CHAR_X = 792;	// 舞衣子の大体のX座標
	const int _BACKCHAR_FADE_FRAME = 6;
	List<ButtonBase> _btnList = new List<ButtonBase>();

	bool _bCloseStared = false;

	public event Action m_multiShopMenuOpened = () => { };
	public event Action m_multiShopBuyButtonClicked = () => { };
	public event Action m_multiShopSellButtonClicked = () => { };
	public event Action m_multiShopTopbarCloseRequested = () => { };

	public MultiShopMenu(DisplayObjectContainer parent)
	{
		// 背景とキャラ
		_sprBg = new DisplayObjectContainer();
		parent.addChild(_sprBg);

		// メニュー下地
		_sprMenu = new DisplayObjectContainer();
		parent.addChild(_sprMenu);

		// メッセ下地
		_sprMessage = new DisplayObjectContainer();
		parent.addChild(_sprMessage);

	}

	static string _CHAR_PATH = "Event/Chr/Moriko.swf";
	static string _BACKGROUND_PATH = "Event/Bg/MultiShop.swf";
	/// <summary>
	/// The files listed here must be loaded before _setup() runs.
	/// </summary>
	public static ArrayList aResourcePath()
	{
		return new ArrayList() { 
			_CHAR_PATH, _BACKGROUND_PATH, BackAndChar.getMaskFilePath(),
		};
	}

	// 寿命
	public bool m_bEnd
	{
		get
		{
			// Reports ended when nothing has been built yet; otherwise it waits until both the
			// clip and the background have finished.
			return _iso != null && _backAndChar != null ? _iso.m_bEnd && _backAndChar.m_bEnd : true;
		}
	}

	// 片付け
	public void release()
	{
		// Clears the events so that no callbacks reach the owner after release.
		m_multiShopMenuOpened = null;
		m_multiShopBuyButtonClicked = null;
		m_multiShopSellButtonClicked = null;
		m_multiShopTopbarCloseRequested = null;

		// ボタンの削除
		if (_btnList != null)
		{
			foreach (ButtonBase btn in _btnList)
			{
				ButtonManager.getInstance().delButton(btn);
				btn.release();
			}
		}
		_btnList = null;

		if (_backAndChar != null)
		{
			_backAndChar.release();
		}
		_backAndChar = null;

		if (_msgWnd != null)
		{
			_msgWnd.release();
		}
		_msgWnd = null;

		if (_iso != null)
		{
			_iso.release();
		}
		_iso = null;

		// 表示物削除
		_menuMc = ZnUtils.removeParent(_menuMc);
		_sprBg = ZnUtils.removeParent(_sprBg);
		_sprMenu = ZnUtils.removeParent(_sprMenu);
	}

	// 回す
	public void control()
	{
		if (_backAndChar != null)
		{
			_backAndChar.control();
		}
		if (_msgWnd != null)
		{
			_msgWnd.control();
		}
	}

	// 開く
	public void open()
	{
		// 背景キャラがなかったら用意する
		if (_menuMc == null)
		{
			_setup();
		}

		_bCloseStared = false;

		// _cbOpened is given to both the message and the clip intro; whichever finishes last
		// passes its check.
		openMessageWindow(MessageManager.getInstance().getMessage(2651), false, _cbOpened);
		// 背景のフェードイン開始
		_backAndChar.startFadeIn(_BACKCHAR_FADE_FRAME);
		// iso開始
		_iso.startIn(_ => { _cbOpened(); }, false);
	}

	public void menuOpen()
	{
		// メッセージ開始
		openMessageWindow(MessageManager.getInstance().getMessage(2652), false, _cbOpened);

		// isoの再開始
		if (_iso.m_bStay == false)
		{
			_iso.startIn(_ => { _cbOpened(); }, false);
		}
	}

	// キャラのラベルを設定
	public void setCharLabel(string label)
	{
		if (_backAndChar != null)
		{
			_backAndChar.setCharLabel(label);
		}
	}

	// 閉じる開始
	public void close()
	{
		_bCloseStared = true;

		_setMenuButton(false);

		// 舞衣子にふきだしを出さないラベルにする
		_backAndChar.setCharLabel("_sp2");
		string msg = MessageManager.getInstance().getMessage(2653);
		// Once the message ends, the callback runs the exit: it requests the topbar close, plays
		// the clip and message out, and fades out the background.
		msg += "<end>";	// 終端演出を固定で使用
		openMessageWindow(msg, true, () =>
		{
			m_multiShopTopbarCloseRequested();
			// メニューとメッセージの外側をはみ出させて閉じる
			_iso.startOut();
			_msgWnd.close();

			// 背景のフェードアウト開始
			_backAndChar.startFadeOut(_BACKCHAR_FADE_FRAME);
		});
	}

	void _setMenuButton(bool bSet)
	{
		// Once close() has begun, buttons can only be removed, never registered again.
		if (bSet && _bCloseStared == false)
		{
			_btnList.ForEach(btn => ButtonManager.getInstance().addButton(btn, btn.m_id, false));
		}
		else
		{
			_btnList.ForEach(btn => ButtonManager.getInstance().delButton(btn, false));
		}
	}

	// 背景メニュー開始
	void _setup()
	{
		AsPoint characterPoint = new AsPoint();
		characterPoint.x = _CHAR_X; 
		characterPoint.y = 288;

		// 舞衣子
		_backAndChar = new BackAndChar(_sprBg);
		_backAndChar.setChar(_CHAR_PATH, characterPoint);
		_backAndChar.setBack(_BACKGROUND_PATH);

		// メニューMC
		_menuMc = ResourceManager.getInstance().createResource("menuMc", MultiShopControl.m_resourcePath);
		_sprMenu.addChild(_menuMc);

		_iso = new InStayOutClip(_menuMc);

		// ボタン登録
		ButtonBase button = new ButtonBase(_menuMc.getChildByTree("baseMc.MenuBtn1"), _cbMenuButtonClicked);
		// Button id 0 maps to buying and id 1 to selling in _cbMenuButtonClicked.
		button.setId(0);
		TextControl.setIdText(button.movie.getChildByTree("BtnTextMc.textDt"), 2646);
		_btnList.Add(button);

		button = new ButtonBase(_menuMc.getChildByTree("baseMc.MenuBtn2"), _cbMenuButtonClicked);
		button.setId(1);
		TextControl.setIdText(button.movie.getChildByTree("BtnTextMc.textDt"), 2647);
		_btnList.Add(button);

		// メッセージ
		_msgWnd = new MessageWindow2(_sprMessage);
	}

	void openMessageWindow(string msg, bool bWait = false, ZnCallback.DefaultCallback cbMessageEnded = null)
	{
		// The speaker name comes from the message table; the text is passed as a one-element list.
		string speaker = MessageManager.getInstance().getMessage(2650);
		_msgWnd.startMessage(new AsPoint(), false, speaker, new System.Collections.ArrayList() { msg }, 56, bWait, cbMessageEnded, null);
	}

	// 全部開いた
	void _cbOpened()
	{
		// Checks that both the clip and the message are finished, since either callback may arrive
		// first.
		if (_iso != null && _iso.m_bStay && _msgWnd != null && _msgWnd.isMessageEnd())
		{
			_setMenuButton(true);
			// トップバーにオープンを伝える
			m_multiShopMenuOpened();
		}
	}

	// メニューボタン押下
	void _cbMenuButtonClicked(ButtonBase btn, AsPoint pos = null)
	{
		// Disables the buttons at once so that a second click cannot raise another event during
		// the exit animation.
		_setMenuButton(false);
		// メニューとメッセージの外側をはみ出させて閉じる
		_iso.startOut();
		_msgWnd.close();

		if (btn.m_id == 0)
		{
			m_multiShopBuyButtonClicked();
		}
		else
		{
			m_multiShopSellButtonClicked();
		}
	}
}
