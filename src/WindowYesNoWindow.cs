/*
 * Builds and runs a modal message window with one close button, a yes/no pair, or two to four
 * choice buttons, all described by a WindowYesNoWindowConfig filled through chained add methods.
 * The constructor picks a movie-clip layout, sets up a button manager, creates the buttons
 * disabled, sizes and centres the window, then opens it. The buttons are enabled when the in
 * animation finishes and are registered with the manager in _procEndOpen. A click records the
 * pressed button's caption, runs the clicked callback and, by default, closes the window. Callers
 * read the outcome through the m_bWas properties, which compare that caption with the config's
 * titles.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.text;

public class WindowYesNoWindow : WindowInStayOut
{	
	//! はい・いいえの文言 (メッセージID)
	public static class YESNO_TYPE
	{
		public const int YES = 1;
		public const int NO = 2;
	}

	//-----------------------------------------------------
	private WindowYesNoWindowConfig m_config {get;set;}
	private DisplayObjectContainer m_parent {get{return m_config.m_parent;}}
	/// <summary>
	/// Either the shared ButtonManager singleton (input level 0) or a private one made in
	/// _setupInput; only the private one is finalized on close or release.
	/// </summary>
	private ButtonManager m_buttonManager {get;set;}
	private List<ButtonBase> m_buttonList {get;set;}
	/// <summary>
	/// Kept parallel to m_buttonList: the caption at each index belongs to the button at the same
	/// index, which is how _cbClicked and changeButtonEnableSingle map between a button and its
	/// text.
	/// </summary>
	private List<string> m_buttonTextList {get;set;}
	private AndroidBackKey _backkey;
	/// <summary>
	/// Caption of the last clicked button, null until a button is clicked.
	/// </summary>
	private string m_selectedLabel {get;set;}
	/// <summary>
	/// These three are captured from the layout before it is resized, and _adjustWindow measures
	/// the resize against them, so they must be read before _updateDisp changes windowMc.
	/// </summary>
	private float m_defaultButtonNullMcPos {get;set;}
	private float m_defaultWindowMcHeight {get;set;}
	private float m_defaultSelectWindowMcHeight {get;set;}
	/// <summary>
	/// True from the push in _procEndOpen until the matching pop in close or release, so the pop
	/// runs at most once and never without a push.
	/// </summary>
	private bool _bButtonPushed;

	//-----------------------------------------------------
	public WindowYesNoWindow(WindowYesNoWindowConfig config) : base (config.m_inputLevel)
	{
		m_buttonList = new List<ButtonBase> ();
		m_buttonTextList = new List<string>();
		m_config = config;

		// Default open sound; _createButton sets it again for each layout.
		_openSe = 62;
		
		string linkageName = string.Empty;
		// Body text or an image needs a layout that can grow, and only then does a title choose a
		// different clip; every single-line window uses one fixed clip.
		if(_isMultiline())
		{
			linkageName = (config.m_title == null ? "YesNoWindow2Mc" : "YesNoWindow3Mc");
		}
		else
		{
			linkageName = "YesNoWindow1Mc";
		}
		_setWndMc( ResourceManager.getInstance().createResource( linkageName, "UserInterface/UI_MessageWindow.swf" ) );
		m_defaultSelectWindowMcHeight = _wndMc.getChildByTree("selectWindowMc").height;
		m_defaultWindowMcHeight       = _wndMc.getChildByTree("selectWindowMc.windowMc").height;
		m_defaultButtonNullMcPos      = _wndMc.getChildByTree("selectWindowMc.btnNullMc").y;

		// _setupInput must run before _createButton, which hands m_buttonManager to the back-key
		// handler.
		_setupInput();
		_createButton();
		_updateDisp();
		_open();
	}
	
	//-----------------------------------------------------
	public override void release()
	{
		if(_backkey != null)
		{
			_backkey.release();
		}
		_backkey = null;

		_removeButtonAll();

		// The flag keeps the pop paired with a real push, for example when the window is released
		// before its in animation has finished.
		if((m_buttonManager != null) && (m_config.m_bButtonPush) && (_bButtonPushed))
		{
			m_buttonManager.pop();
			_bButtonPushed = false;
		}

		_releaseButton();
		
		if(_wndMc.parent != null)
		{
			_wndMc.parent.removeChild(_wndMc);
		}

		// Only a private manager has its input level ended and is finalized; the shared singleton
		// is left running.
		if(!_isNormalInputManager() && (m_buttonManager != null))
		{
			InputManager.getInstance().endTypeLevel( m_config.m_inputLevel );
			m_buttonManager.finalize();
			m_buttonManager = null;
		}

		base.release();

		m_config=null;
	}
	
	//-----------------------------------------------------
	public override void close()
	{
		_removeButtonAll();
		
		if(((m_buttonManager != null)) && (m_config.m_bButtonPush) && (_bButtonPushed))
		{
			m_buttonManager.pop();
			_bButtonPushed = false;
		}

		if(!_isNormalInputManager() && (m_buttonManager != null))
		{
			InputManager.getInstance().endTypeLevel( m_config.m_inputLevel );
			m_buttonManager.finalize();
		}
		// Cleared in both cases, so after close the window stops touching the shared manager too,
		// and a later release skips its manager steps.
		m_buttonManager = null;

		base.close();
	}

	//-----------------------------------------------------
	public bool m_bWasYes{get{return (m_selectedLabel == m_config.m_yesTitle) ? true : false;}}
	public bool m_bWasNo{get{return (m_selectedLabel == m_config.m_noTitle) ? true : false;}}
	/// <summary>
	/// The choice properties index m_choiceTitleList directly: A and B need a choice window, C
	/// needs at least three entries and D four, otherwise the indexer throws, and with no choice
	/// list the null list throws.
	/// </summary>
	public bool m_bWasChoiceA{get{return (m_selectedLabel == m_config.m_choiceTitleList[0]) ? true : false;}}
	public bool m_bWasChoiceB{get{return (m_selectedLabel == m_config.m_choiceTitleList[1]) ? true : false;}}
	public bool m_bWasChoiceC{get{return (m_selectedLabel == m_config.m_choiceTitleList[2]) ? true : false;}}
	public bool m_bWasChoiceD{get{return (m_selectedLabel == m_config.m_choiceTitleList[3]) ? true : false;}}

	//-----------------------------------------------------
	public void changeButtonEnable(bool bEnable)
	{
		_enableButton( bEnable );
	}

	//-----------------------------------------------------
	public void changeButtonEnableSingle(int messageId, bool bEnable)
	{
		string message = MessageManager.getInstance().getMessage(messageId);
		// The ID is turned into text and matched against the button captions. With two equal
		// captions the first wins; with no match IndexOf gives -1 and the indexer throws, so the
		// ID must be one the window was built with.
		int index = m_buttonTextList.IndexOf(message);
		
		m_buttonList[index].enable(bEnable);
	}
	
	//-----------------------------------------------------
	public override void control()
	{
		base.control();
	}
	
	//-----------------------------------------------------
	private void _setupInput()
	{
		// Level 0 shares the global manager; any other level gets its own manager bound to that
		// level and enabled at once.
		if(_isNormalInputManager())
		{
			m_buttonManager = ButtonManager.getInstance();
		}
		else
		{
			m_buttonManager = new ButtonManager();
			m_buttonManager.initialize(m_config.m_inputLevel);
			m_buttonManager.enable(true);
		}
	}
	
	//-----------------------------------------------------
	private void _createButton()
	{
		// Container of the button slots; it is stopped at the label for the needed layout, and the
		// slots inside are named btn1, btn2 and so on.
		string rout = "selectWindowMc.btnNullMc";
		
		// Layouts are chosen in priority order: a choice list wins over yes/no, and yes/no wins
		// over the single close button, whatever else the config holds.
		if(m_config.m_choiceTitleList != null)
		{
			if(m_config.m_choiceTitleList.Count == 2)
			{
				ZnUtils.StopLabel(_wndMc.getChildByTree(rout), m_config.m_bMultiChoice ? "btn2choice1" : "btn2");
			}
			else if(m_config.m_choiceTitleList.Count == 3)
			{
				ZnUtils.StopLabel(_wndMc.getChildByTree(rout), m_config.m_bMultiChoice ? "btn3choice2" : "btn3");
			}
			else if(m_config.m_choiceTitleList.Count == 4)
			{
				ZnUtils.StopLabel(_wndMc.getChildByTree(rout), "btn4choice3");
			}
			else
			{
				DebugUtil.assert( false, "m_choiceTitleListのサイズが間違っている" );
			}
			
			// Captions fill the slots in list order; for example add3ChoiceButton("A", "B", "C")
			// puts C in btn3, at index 2 of both lists.
			for(int i=0; i<m_config.m_choiceTitleList.Count; ++i)
			{
				DisplayObjectContainer dmc = _wndMc.getChildByTree(rout+".btn"+(i+1)) as DisplayObjectContainer;
				TextControl.setText( (dmc.getChildByName( "textMc" ) as MovieClip).getChildByName( "textDt" ) as TextField, m_config.m_choiceTitleList[i] );
				m_buttonList.Add( new ButtonBase(dmc, _cbClicked) );
				m_buttonTextList.Add(m_config.m_choiceTitleList[i]);
			}

			_openSe = 62;
		}
		else if(m_config.m_yesTitle != null)
		{
			ZnUtils.StopLabel(_wndMc.getChildByTree(rout), "btn2");

			DisplayObjectContainer dmc = _wndMc.getChildByTree(rout+".btn1") as DisplayObjectContainer;
			TextControl.setText( (dmc.getChildByName( "textMc" ) as MovieClip).getChildByName( "textDt" ) as TextField, m_config.m_yesTitle );
			m_buttonList.Add( new ButtonBase(dmc, _cbClicked) );
			m_buttonTextList.Add(m_config.m_yesTitle);

			dmc = _wndMc.getChildByTree(rout+".btn2") as DisplayObjectContainer;
			TextControl.setText( (dmc.getChildByName( "textMc" ) as MovieClip).getChildByName( "textDt" ) as TextField, m_config.m_noTitle );
			ButtonBase btn = new ButtonBase(dmc, _cbClicked);
			m_buttonList.Add(btn);
			m_buttonTextList.Add(m_config.m_noTitle);

			_openSe = 62;

			// Only yes/no windows get a back-key handler, and it is given the no button.
			_backkey = new AndroidBackKey( this, m_config.m_inputLevel );
			_backkey.setButtonManager( m_buttonManager );
			_backkey.addBackKeyButton( btn );
		}
		else
		{
			ZnUtils.StopLabel(_wndMc.getChildByTree(rout), "btn");

			DisplayObjectContainer dmc = _wndMc.getChildByTree(rout+".btn1") as DisplayObjectContainer;
			TextControl.setText( (dmc.getChildByName( "textMc" ) as MovieClip).getChildByName( "textDt" ) as TextField, m_config.m_closeTitle );
			m_buttonList.Add( new ButtonBase(dmc, _cbClicked) );
			m_buttonTextList.Add(m_config.m_closeTitle);

			// Close-only windows use a different open sound from the other layouts.
			_openSe = 42;
		}
		
		// Buttons stay disabled until the in animation ends, when the delegate in _startOpenAnim
		// enables them.
		_enableButton(false);
	}
	
	//-----------------------------------------------------
	private void _releaseButton()
	{
		for(int i=0; i<m_buttonList.Count; ++i)
		{
			m_buttonList[i].release();
		}
		// Both lists are cleared together so their indices stay paired.
		m_buttonList.Clear();
		m_buttonTextList.Clear();
	}
	
	//-----------------------------------------------------
	private void _addButtonAll()
	{
		// m_buttonManager is null after close, and then nothing is added.
		if (m_buttonManager == null)
		{
			return;
		}

		for(int i=0; i<m_buttonList.Count; ++i)
		{
			m_buttonManager.addButton(m_buttonList[i]);
		}
	}
	
	//-----------------------------------------------------
	private void _removeButtonAll()
	{
		if(m_buttonManager == null) return;

		for(int i=0; i<m_buttonList.Count; ++i)
		{
			m_buttonManager.delButton(m_buttonList[i], true);
		}
	}
	
	//-----------------------------------------------------
	private void _cbClicked( ButtonBase btn, AsPoint pt )
	{
		// Disabling first blocks further clicks while the callback and close run, so only one
		// choice is recorded.
		_enableButton(false);
		int index = m_buttonList.IndexOf( btn );
		// The caption is stored rather than the index; the m_bWas properties compare it with the
		// config titles, so two buttons with the same caption cannot be told apart.
		m_selectedLabel = m_buttonTextList[index];

		if(m_config.m_cbClicked != null)
		{
			// The callback runs before any auto close, so it can read m_bWasYes and the other
			// results while the window is still open.
			m_config.m_cbClicked( this );
		}
		
		if(m_config.m_bAutoClose)
		{
			close();
		}
	}
	
	//-----------------------------------------------------
	private void _updateDisp()
	{
		if(m_config.m_title != null)
		{
			// Not every layout has a title field, so the title is set only when the field exists.
			if (null != _wndMc.getChildByTreeNullable("selectWindowMc.titleMc.textDt"))
			{
				TextControl.setText(_wndMc.getChildByTree("selectWindowMc.titleMc.textDt"), m_config.m_title);
			}
		}
		
		// Single-line layouts keep their authored height and are only positioned.
		if(!_isMultiline())
		{
			_adjustWindow( _wndMc.getChildByTree("selectWindowMc.windowMc").height );
			return;
		}

		// Multiline height is the frame minus its base3 part, plus the text block, plus the image;
		// for example frame 300, base3 100, text 80 and image 120 give 300 - 100 + 80 + 120 = 400.
		var totalHeight = _wndMc.getChildByTree("selectWindowMc.windowMc").height;
		totalHeight -= _wndMc.getChildByTree("selectWindowMc.windowMc.base3").height;
		
		if(m_config.m_textList != null)
		{
			// All lines go into one text field joined by newlines, and the height measured after
			// setting the text is added.
			totalHeight += TextControl.setText(_wndMc.getChildByTree("selectWindowMc.textMc.textDt"), string.Join("\n", m_config.m_textList)).getHeight();
		}
		
		if(m_config.m_image != null)
		{
			MovieClip imageMc = _wndMc.getChildByTree("selectWindowMc.NullMc") as MovieClip;
			imageMc.addChild(m_config.m_image);
			// An image may carry a heightBase child that sets its layout height; without one, the
			// image's full height is used.
			var heightBase = m_config.m_image.getChildByNameNullable("heightBase");
			totalHeight += heightBase == null ? m_config.m_image.height : heightBase.height;
		}

		_adjustWindow(totalHeight);
	}
	
	//-----------------------------------------------------
	private bool _isNormalInputManager(){return m_config.m_inputLevel == 0 ? true : false;}
	/// <summary>
	/// Text or an image makes the window multiline; a title alone does not.
	/// </summary>
	private bool _isMultiline(){return (m_config.m_textList != null) || (m_config.m_image != null) ? true : false;}
	private bool _is4Choice(){return (m_config.m_choiceTitleList != null) ? (m_config.m_choiceTitleList.Count == 4) : false;}

	//-----------------------------------------------------
	private void _adjustWindow(float totalHeight)
	{
		//コンテンツ用の高さを合わせる
		_wndMc.getChildByTree("selectWindowMc.windowMc").height = totalHeight;
		// Buttons move down by as much as the frame grew; for example default height 300, default
		// button y 250 and new height 400 give 400 - 300 + 250 = 350.
		_wndMc.getChildByTree("selectWindowMc.btnNullMc").y = totalHeight - m_defaultWindowMcHeight + m_defaultButtonNullMcPos;

		//編集しやすい左上合わせになるように
		_wndMc.x = 512f;
		// This first position and offset are overwritten by the recentring below, for both x
		// and y.
		_wndMc.y = 288f - totalHeight / 2;
		_wndMc.y += ((_is4Choice() ? m_defaultSelectWindowMcHeight : m_defaultWindowMcHeight) - totalHeight);

		_wndMc.x += m_config.m_offsetX;
		_wndMc.y += m_config.m_offsetY;

		//完全に中央に来るように調整
		_wndMc.y = 288f;
		// The final y is 288 - totalHeight / 2 + defaultHeight / 2 + offsetY; with 400 and 300
		// that is 288 - 200 + 150 = 238 before the offset, so a window 100 taller moves up by 50.
		_wndMc.y -= totalHeight / 2;
		_wndMc.y += m_defaultWindowMcHeight / 2;
		
		// x does not depend on the window's size, only on the configured offset.
		_wndMc.x = 512f + m_config.m_offsetX;
		_wndMc.y += m_config.m_offsetY;
	}
	
	//--------------------------------------------------
	private void _enableButton(bool bEnable)
	{
		foreach(ButtonBase button in m_buttonList)
		{
			button.enable( bEnable );
		}
	}
	
	//-----------------------------------------------------
	protected virtual void _open()
	{
		// The window joins the configured parent before the open sequence starts.
		m_parent.addChild( _wndMc );

		_openCore();
	}
	
	//--------------------------------------------------
	protected override void _startOpenAnim()
	{
		// A private manager's input level becomes active as the window opens, paired with
		// endTypeLevel in close and release.
		if(!_isNormalInputManager() && (m_buttonManager != null))
		{
			InputManager.getInstance().startTypeLevel( m_config.m_inputLevel );
		}

		if(_openSe != -1)
		{
			AsSoundManager.getInstance().playSe(_openSe, 1.0f, 2, 0);
		}

		_procStartOpen();
		
		// Runs when the in animation ends: the buttons are enabled and _procEndOpen then registers
		// them, so no button reacts during the animation.
		_wndIsoc.startIn(
			delegate(InStayOutClip isoc)
			{
				_enableButton(true);
				_procEndOpen();
			}
			, false
		);
	}
	
	//--------------------------------------------------
	protected override void _startCloseAnim()
	{
		_procStartClose();
		
		if(_closeSe != -1)
		{
			AsSoundManager.getInstance().playSe(_closeSe, 1.0f, 2, 0);
		}
		// No out animation is waited on: _procEndClose runs at once, so the closed callback fires
		// inside this call.
		_wndIsoc.m_bStay = false;
		_procEndClose();
	}

	//--------------------------------------------------
	protected override void _procEndOpen()
	{
		base._procEndOpen();
		
		// The push comes before the buttons are added, so the matching pop in close or release
		// follows their removal.
		if(m_config.m_bButtonPush)
		{
			m_buttonManager.push();
			_bButtonPushed = true;
		}

		_addButtonAll();
		m_buttonManager.updateOnMouse();
	}

	//--------------------------------------------------
	protected override void _procEndClose()
	{
		base._procEndClose();
		
		// The closed callback runs while the clip is still attached to its parent.
		if(m_config.m_cbClosed != null)
		{
			m_config.m_cbClosed( this );
		}
		if(_wndMc != null && _wndMc.parent != null)
		{
			_wndMc.parent.removeChild( _wndMc );
		}
	}
}

/// <summary>
/// Fluent builder: each add method sets one option and returns this, and WindowYesNoWindow reads
/// the finished object in its constructor.
/// </summary>
public class WindowYesNoWindowConfig
{
	//! 各ボタンに出す文言 (メッセージID)
	public static class CLOSE_BUTTON_REF
	{
		public const int CLOSE = 10;
	}
	public static class YES_BUTTON_REF
	{
		public const int YES = 1;
		public const int NO = 2;
	}
	public static class NO_BUTTON_REF
	{
		public const int YES = 1;
		public const int NO = 2;
	}

	public string m_closeTitle{get;private set;}
	public string m_yesTitle{get;private set;}
	public string m_noTitle{get;private set;}
	/// <summary>
	/// Set only by the add2/3/4ChoiceButton methods, each of which replaces the whole list; when
	/// non-null it decides the layout.
	/// </summary>
	public List<string> m_choiceTitleList{get;private set;}
	/// <summary>
	/// 0 selects the shared button manager; any other value gives the window its own manager at
	/// that input level.
	/// </summary>
	public int m_inputLevel{get;private set;}
	
	public string m_title{get;private set;}
	public string[] m_textList{get;private set;}
	public DisplayObjectContainer m_image{get;private set;}
	public CallbackFunc m_cbClosed{get;private set;}
	public CallbackFunc m_cbClicked{get;private set;}
	public bool m_bAutoClose{get;private set;}
	public float m_offsetX{get;private set;}
	public float m_offsetY{get;private set;}
	public DisplayObjectContainer m_parent{get;private set;}
	public bool m_bButtonPush{get;private set;}
	private bool _bMultiChoice;
	/// <summary>
	/// Set to true by every choice method and never reset here.
	/// </summary>
	public bool m_bMultiChoice { get { return _bMultiChoice; }}

	//-----------------------------------------------------
	public WindowYesNoWindowConfig()
	{
		// The default input level is not 0, so a default window gets its own button manager; auto
		// close and button push also start on.
		m_inputLevel = 7;
		m_parent = ProcessMain.getInstance().getPriority(14);
		m_bAutoClose = true;
		m_bButtonPush = true;
		_bMultiChoice = false;
	}
	
	//-----------------------------------------------------
	public WindowYesNoWindowConfig addCloseButton(string closeName)
	{
		m_closeTitle = closeName;
		return this;
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig addCloseButton(int closeMessageId)
	{
		// The message-ID overloads look up the text through MessageManager when called and store
		// the resulting string.
		return addCloseButton(MessageManager.getInstance().getMessage( closeMessageId ));
	}
	
	//-----------------------------------------------------
	public WindowYesNoWindowConfig addYesNoButton(string yesName, string noName)
	{
		// A non-null yes title selects the yes/no layout; the no title is used as given.
		m_yesTitle = yesName;
		m_noTitle = noName;
		return this;
	}
	
	//-----------------------------------------------------
	public WindowYesNoWindowConfig addYesNoButton(int yesMessageId, int noMessageId)
	{
		return addYesNoButton(MessageManager.getInstance().getMessage( yesMessageId ), MessageManager.getInstance().getMessage( noMessageId )); 
	}
	
	//-----------------------------------------------------
	public WindowYesNoWindowConfig add2ChoiceButton(string aName, string bName)
	{
		_bMultiChoice = true;
		m_choiceTitleList = new List<string>();
		m_choiceTitleList.Add(aName);
		m_choiceTitleList.Add(bName);
		return this;
	}
	
	public WindowYesNoWindowConfig add2ChoiceButton(int aMessageId, int bMessageId)
	{
		return add2ChoiceButton(MessageManager.getInstance().getMessage( aMessageId ), MessageManager.getInstance().getMessage( bMessageId ));
	}

	//-----------------------------------------------------
	public WindowYesNoWindowConfig add3ChoiceButton(string aName, string bName, string cName)
	{
		_bMultiChoice = true;
		m_choiceTitleList = new List<string>();
		m_choiceTitleList.Add(aName);
		m_choiceTitleList.Add(bName);
		m_choiceTitleList.Add(cName);
		return this;
	}
	
	//-----------------------------------------------------
	public WindowYesNoWindowConfig add3ChoiceButton(int aMessageId, int bMessageId, int cMessageId)
	{
		return add3ChoiceButton(MessageManager.getInstance().getMessage( aMessageId ), MessageManager.getInstance().getMessage( bMessageId ), MessageManager.getInstance().getMessage( cMessageId));
	}
	
	//-----------------------------------------------------
	public WindowYesNoWindowConfig add4ChoiceButton(string aName, string bName, string cName, string dName)
	{
		_bMultiChoice = true;
		m_choiceTitleList = new List<string>();
		m_choiceTitleList.Add(aName);
		m_choiceTitleList.Add(bName);
		m_choiceTitleList.Add(cName);
		m_choiceTitleList.Add(dName);
		return this;
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig add4ChoiceButton(int aMessageId, int bMessageId, int cMessageId, int dMessageId)
	{
		return add4ChoiceButton(MessageManager.getInstance().getMessage( aMessageId ), MessageManager.getInstance().getMessage( bMessageId ), MessageManager.getInstance().getMessage( cMessageId), MessageManager.getInstance().getMessage( dMessageId));
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addClosedCallback(CallbackFunc cb)
	{
		m_cbClosed = cb;
		return this;
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig addClickedCallback(CallbackFunc cb)
	{
		m_cbClicked = cb;
		return this;
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig addTitle(string title)
	{
		m_title = title;
		return this;
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig addTitle(int titleMessageId)
	{
		return addTitle(MessageManager.getInstance().getMessage( titleMessageId ));
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig addTexts(string[] texts)
	{
		// Any text makes the window multiline, and the lines are later joined with newlines.
		m_textList = texts;
		return this;
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig addTexts(string text)
	{
		return addTexts(new string[] { text });
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addTexts(int textId)
	{
		// A single ID is wrapped and routed through the int[] overload, which looks up each
		// message in order.
		return addTexts(new int[] { textId });
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addTexts(int[] texts)
	{
		List<string> stringList = new List<string>();
		foreach(int number in texts)
		{
			stringList.Add(MessageManager.getInstance().getMessage(number));
		}
		return addTexts(stringList.ToArray());
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addImage(DisplayObjectContainer image)
	{
		// Any image makes the window multiline; it is placed under selectWindowMc.NullMc when the
		// window is built.
		m_image = image;
		return this;
	}
	
	//--------------------------------------------------
	public WindowYesNoWindowConfig addInputLevel(int inputLevel)
	{
		m_inputLevel = inputLevel;
		return this;
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addAutoClose(bool bAutoClose)
	{
		// With false, a click only records the choice and runs the clicked callback, and the
		// caller must close the window.
		m_bAutoClose = bAutoClose;
		return this;
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addOffsetXY(float ox, float oy)
	{
		// Applied after centring, so the offsets move the window away from the centred position.
		m_offsetX = ox;
		m_offsetY =oy;
		return this;
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addParent(DisplayObjectContainer parent)
	{
		m_parent = parent;
		return this;
	}

	//--------------------------------------------------
	public WindowYesNoWindowConfig addButtonPush(bool bButtonPush)
	{
		// Decides whether _procEndOpen pushes the button manager and close or release pops it.
		m_bButtonPush = bButtonPush;
		return this;
	}
	
	//-----------------------------------------------------
	public delegate void CallbackFunc(WindowYesNoWindow window);
}
//  end of file
