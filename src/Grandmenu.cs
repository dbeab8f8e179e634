/*
 * Drives the main game menu through a queue of small command objects that the owner advances once
 * per call to control(). Public calls such as visible, enable and enableExpeditionButton only
 * queue commands; the commands then call back into the private helpers that build the menu clip,
 * wire ButtonBase instances into a private ButtonManager, and run the open, close, sleep and wake
 * transitions. The menu has two layouts: a Home layout with six buttons and no open/close toggle,
 * and an Other layout with seven buttons and a sliding panel. Tapping a button either opens a
 * submenu command or queues a DecideCommand, which hands the chosen process id to the delegate
 * given to the constructor.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// GrandMenu関連
/// </summary>
public sealed class Grandmenu
{
	/// <summary>
	/// メニュー情報
	/// </summary>
	public enum MenuTypes
	{
		Parade = 0, 	//!< 街
		Scout,			//!< スカウト
		Shop,			//!< ショップ
		Monster,		//!< 評判
		Reinforce,		//!< 強化
		Other,			//!< その他
		Home,			//!< ホーム

		/// <summary>
		/// Equals the number of real menu entries (7); _createMenu sizes _buttons from it, and each
		/// MenuTypes value below it is that button's index in _buttons.
		/// </summary>
		MenuTypeNum,	//!< メニュー数取得用

		/// <summary>
		/// Sentinel for "no menu selected"; the range checks in _enable and
		/// _enableMenuButtonSubMenu skip it before it can be used as a list index.
		/// </summary>
		Blank = -1,		//!< ブランク(foreach用と意味合いがかぶっちゃいます)
	}

	/// <summary>
	/// 表示モード
	/// </summary>
	enum DispMode
	{
		Blank = 0,	//!< ブランク
		Home,		//!< ホーム
		Other,		//!< ホーム以外
	}

	/// <summary>
	/// 次プロセスIDの計算リプレース
	/// </summary>
	public delegate bool decideGrandmenuDelegate(int nextProcessId, float wipeX, float wipeY);
	/// <summary>
	/// Called once per frame by DecideCommand.control until it returns true, so it must keep
	/// returning false while it is not yet ready to switch process.
	/// </summary>
	private decideGrandmenuDelegate _decideDelegate = null;

	/// <summary>
	/// A step of the command queue: begin runs once when the step becomes current, control runs on
	/// each controller pass and returns true to stay current, and end runs once just before the
	/// step is dropped.
	/// </summary>
	interface ICommand
	{
		void begin(Grandmenu root);
		bool control(Grandmenu root);
		void end(Grandmenu root);
	}

	/// <summary>
	/// Runs queued ICommand objects strictly one after another in the order they were added.
	/// </summary>
	class CommandController
	{
		public CommandController()
		{
		}

		public void add(ICommand command)
		{
			_commands.Add(command);
		}

		public void remove(ICommand command)
		{
			if (-1 != _commands.IndexOf(command)) {
				_commands.Remove(command);
			}
		}

		/// <summary>
		/// Keeps looping so that every command whose control returns false on its first pass
		/// finishes in this same call. For example, with [Visible, Sleep] queued, both begin, end
		/// and are removed in one frame. The loop stops at the first command that asks to keep
		/// running, or when the queue is empty.
		/// </summary>
		public void control(Grandmenu grandmenu)
		{
			while (!empty()) {
				if (null == _current) {
					_current = _commands[0];
					_current.begin(grandmenu);
				}

				// forceNext overrides a true result, so the current command is ended at once even
				// though it asked to continue.
				if (_current.control(grandmenu) && !_bForceNext) {
					break;
				}

				// Commands added from inside begin or control, for example by VisibleCommand
				// calling _visible, were appended at the end, so they run after this one is
				// removed.
				_current.end(grandmenu);
				remove(_current);
				_current = null;
				_bForceNext = false;
			}
		}

		public bool empty()
		{
			return (0 >= _commands.Count) ? true : false;
		}

		/// <summary>
		/// Compares the exact runtime type, so a SelectParadeMenuCommand does not match
		/// typeof(SelectSubmenuCommand).
		/// </summary>
		public bool currentTypeIs(System.Type type)
		{
			if (null == _current) { return false; }
			return (_current.GetType() == type) ? true : false;
		}

		/// <summary>
		/// The flag is read only after the current command's next control call, and it is reset
		/// once that command is removed.
		/// </summary>
		public void forceNext()
		{
			_bForceNext = true;
		}

		List<ICommand> _commands = new List<ICommand>();
		ICommand _current = null;

		bool _bForceNext = false;
	}

	/// <summary>
	/// Blocks the queue until both menu SWF files are loaded, so later commands can create clips
	/// from them.
	/// </summary>
	class DownloadCommand : ICommand
	{
		public DownloadCommand()
		{
		}

		public void begin(Grandmenu root)
		{
			ResourceManager.getInstance().load(Grandmenu.UI_GrandMenuSwf);
			// Marks each file so it stays loaded across process changes.
			ResourceManager.getInstance().skipProcessUnload(Grandmenu.UI_GrandMenuSwf, true);
			ResourceManager.getInstance().load(Grandmenu.UI_FunctionSwf);
			ResourceManager.getInstance().skipProcessUnload(Grandmenu.UI_FunctionSwf, true);
		}

		/// <summary>
		/// Returning true keeps the command current, so nothing queued behind it starts until both
		/// files report loaded.
		/// </summary>
		public bool control(Grandmenu root)
		{
			//読み込み待ち
			if (ResourceManager.getInstance().isLoaded(Grandmenu.UI_GrandMenuSwf) &&
				ResourceManager.getInstance().isLoaded(Grandmenu.UI_FunctionSwf)) {
				return false;
			}
			return true;
		}

		public void end(Grandmenu root)
		{
		}
	}

	/// <summary>
	/// Applies a show or hide request; _visible then queues a Sleep, Wakeup or HomeWakeup command
	/// behind this one.
	/// </summary>
	class VisibleCommand : ICommand
	{
		readonly bool _bVisible;
		readonly DisplayObjectContainer _parent;
		readonly MenuTypes _nextMenuType;

		public VisibleCommand(bool bVisible, DisplayObjectContainer parent, MenuTypes nextMenuType)
		{
			_bVisible = bVisible;
			_parent = parent;
			_nextMenuType = nextMenuType;
		}

		public void begin(Grandmenu root)
		{
			root._visible(_bVisible, _parent, _nextMenuType);
		}

		public bool control(Grandmenu root)
		{
			return false;
		}

		public void end(Grandmenu root)
		{
		}
	}

	/// <summary>
	/// Applies _enable on the first pass and finishes immediately.
	/// </summary>
	class EnableCommand : ICommand
	{
		readonly bool _bEnable;

		public EnableCommand(bool bEnable)
		{
			_bEnable = bEnable;
		}

		public void begin(Grandmenu root)
		{
			root._enable(_bEnable);
		}

		public bool control(Grandmenu root)
		{
			return false;
		}

		public void end(Grandmenu root)
		{
		}
	}

	/// <summary>
	/// Puts the menu to rest: the panel is snapped closed, the clip is detached and no menu, open
	/// or close button stays registered.
	/// </summary>
	class SleepCommand : ICommand
	{
		public SleepCommand()
		{
		}

		public void begin(Grandmenu root)
		{
			root._forceClosed();
			root._removeButtonAll();
			//スリープの時は親が存在しない
			if (null != root.m_grandMenuMc && null != root.m_grandMenuMc.parent) {
				root.m_grandMenuMc.parent.removeChild(root.m_grandMenuMc);
			}
			// _forceClosed just added the open buttons, so removing them here leaves every toggle
			// button unregistered while asleep.
			root._openButtons.ForEach((ButtonBase e) => { root.m_buttonManager.delButton(e); });
			root._closeButtons.ForEach((ButtonBase e) => { root.m_buttonManager.delButton(e); });
		}

		public bool control(Grandmenu root)
		{
			return false;
		}

		public void end(Grandmenu root)
		{
		}
	}

	/// <summary>
	/// Reattaches the menu in the Other layout in its closed state, where only the open toggle
	/// takes input.
	/// </summary>
	class WakeupCommand : ICommand
	{
		public WakeupCommand()
		{
		}

		public void begin(Grandmenu root)
		{
			root._forceClosed();
			root._removeButtonAll();
			if (null != root.m_grandMenuMc) {
				// m_parent is whatever _switchModeMenu stored for the current layout.
				root.m_parent.addChild(root.m_grandMenuMc);
			}
			root._openButtons.ForEach((ButtonBase e) => { root.m_buttonManager.addButton(e); });
			root._closeButtons.ForEach((ButtonBase e) => { root.m_buttonManager.delButton(e); });
		}

		public bool control(Grandmenu root)
		{
			return false;
		}

		public void end(Grandmenu root)
		{
		}
	}
	
	/// <summary>
	/// The Home layout has no toggle, so the panel is jumped to its stay state and all menu buttons
	/// accept input at once.
	/// </summary>
	class HomeWakeupCommand : ICommand
	{
		public HomeWakeupCommand()
		{
		}
		
		public void begin(Grandmenu root)
		{
			if (null != root.m_grandMenuMc) {
				root.m_parent.addChild(root.m_grandMenuMc);
			}
			root.m_inStayOut.moveStay();
			root._addButtonAll();
		}
		
		public bool control(Grandmenu root)
		{
			return false;
		}
		
		public void end(Grandmenu root)
		{
		}
	}

	/// <summary>
	/// Slides the Other layout panel open while input is blocked, then swaps the toggle buttons.
	/// </summary>
	class OpenCommand : ICommand
	{
		public OpenCommand()
		{
		}

		public void begin(Grandmenu root)
		{
			if (null != root.m_changeEnableBBSDelegate) {
				// Passes false so the BBS button is disabled while the panel is open.
				root.m_changeEnableBBSDelegate(false);
			}

			//入力制御開始
			root.m_inputManager.inputEnable(false);
			//アニメさせる
			root.m_inStayOut.startIn(null, false);
		}

		/// <summary>
		/// When m_bOffVisible is false the command finishes on its first pass without waiting;
		/// otherwise it waits until the in-animation reaches the stay state.
		/// </summary>
		public bool control(Grandmenu root)
		{
			if (!root.m_inStayOut.m_bOffVisible)
			{
				return false;
			}

			return !root.m_inStayOut.m_bStay;
		}

		/// <summary>
		/// Runs after the panel is fully open: the close toggles replace the open toggle and the
		/// menu buttons become tappable.
		/// </summary>
		public void end(Grandmenu root)
		{
			root._updateMailMark(true);
			root._updateButtonAddOn();
			//入力制御解除
			root.m_inputManager.inputEnable(true);
			root._openButtons.ForEach((ButtonBase e) => { root.m_buttonManager.delButton(e); });
			root._closeButtons.ForEach((ButtonBase e) => { root.m_buttonManager.addButton(e); });
			root._addButtonAll();
		}
	}

	/// <summary>
	/// Slides the panel closed and, when done, swaps the open toggle back in.
	/// </summary>
	class CloseCommand : ICommand
	{
		bool _bNoPlayAnime = false;

		public CloseCommand()
		{
		}

		public void begin(Grandmenu root)
		{
			if (null != root.m_changeEnableBBSDelegate) {
				// Passes the current enable state so the BBS button follows the menu once it is
				// closed.
				root.m_changeEnableBBSDelegate(root.isEnable());
			}

			root._removeButtonAll();
			//入力制御開始
			root.m_inputManager.inputEnable(false);
			
			// If the out-animation has already ended, or the menu is not attached, no animation is
			// started and control finishes on its first pass.
			if (!root._isInStayOutEnd()) {
				//アニメさせる
				root.m_inStayOut.startOut(null, false);
			}
			else {
				//流石にアニメ無しで描画物が消えると困ると思うので、閉じるボタンを残しておく
				_bNoPlayAnime = true;
			}
		}

		/// <summary>
		/// Waits until the out-animation ends, unless no animation was started or m_bOffVisible is
		/// false.
		/// </summary>
		public bool control(Grandmenu root)
		{
			if (_bNoPlayAnime || !root.m_inStayOut.m_bOffVisible)
			{
				return false;
			}

			return !root._isInStayOutEnd();
		}

		public void end(Grandmenu root)
		{
			root._updateMailMark(true);
			root._updateButtonAddOn();
			//入力制御解除
			root.m_inputManager.inputEnable(true);
			root._openButtons.ForEach((ButtonBase e) => { root.m_buttonManager.addButton(e); });
			root._closeButtons.ForEach((ButtonBase e) => { root.m_buttonManager.delButton(e); });
		}
	}

	/// <summary>
	/// Hands a chosen process id to the decide delegate and keeps menu input locked until the
	/// delegate accepts it.
	/// </summary>
	class DecideCommand : ICommand
	{
		int m_nextProcessId = -1;
		float m_wipeX = 0.0f;
		float m_wipeY = 0.0f;

		/// <summary>
		/// The side effects here run when the command is constructed, that is when _gotoNextProcess
		/// queues it, not when it reaches the front of the queue, so input is locked and preloading
		/// starts even while other commands are still ahead.
		/// </summary>
		public DecideCommand(Grandmenu root, int nextProcessId, float wipeX, float wipeY)
		{
			m_nextProcessId = nextProcessId;

			m_wipeX = wipeX;
			m_wipeY = wipeY;

			//メニューの外観を初期化する
			root._enable(false);

			//入力制御
			root.m_inputManager.startTypeLevel(13);
			root.m_buttonManager.enable(false);

			//プレロード開始
			ProcessMain.getInstance().preloadProcessResource(nextProcessId);
		}

		public void begin(Grandmenu root)
		{
		}

		/// <summary>
		/// Polled once per frame. On acceptance it releases any open parade event list, undoes the
		/// input lock taken in the constructor and finishes.
		/// </summary>
		public bool control(Grandmenu root)
		{
			if (root._decideDelegate(m_nextProcessId, m_wipeX, m_wipeY))
			{
				root._releaseEventParadeList();

				//入力制御解除
				root.m_inputManager.endTypeLevel(13);
				root.m_buttonManager.enable(true);
				return false;
			}
			return true;
		}

		public void end(Grandmenu root)
		{
		}
	}
	
	/// <summary>
	/// Switches the menu between normal and scout-only mode and shows a pointer arrow next to the
	/// scout button while that mode is on.
	/// </summary>
	class EnableExpeditionButtonCommand : ICommand
	{
		readonly bool _bEnable;
		/// <summary>
		/// Static, so the arrow created by one instance can be removed by a later instance that
		/// turns the mode off.
		/// </summary>
		static MovieClip _mcExpeditionArrow;
		
		public EnableExpeditionButtonCommand(bool bEnable)
		{
			_bEnable = bEnable;
		}
		
		public void begin(Grandmenu root)
		{
			// 先にダウンロードしておく
			ResourceManager.getInstance().load("Event/howToWindow.swf");
		}
		
		public bool control(Grandmenu root)
		{
			//読み込み待ち
			if (ResourceManager.getInstance().isLoaded("")) {
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Builds or removes the arrow only when the requested state differs from
		/// _bEnableExpeditionOnly. When _enable re-queues this command with the same true value,
		/// only the scout button is re-enabled and no second arrow is created.
		/// </summary>
		public void end(Grandmenu root)
		{
			ButtonBase scoutButton = root._buttons[(int)MenuTypes.Scout];
			if (root._bEnableExpeditionOnly != _bEnable)
			{
				root._bEnableExpeditionOnly = _bEnable;
				if (root._bEnableExpeditionOnly)
				{
					//矢印表示
					_mcExpeditionArrow = ResourceManager.getInstance().createResource("directionArrowMc", "Event/howToWindow.swf");
					ZnUtils.StopLabel(_mcExpeditionArrow, "right");
					ZnUtils.playLabel(_mcExpeditionArrow.getChildByName("arrowAnimMc"), "in");
					scoutButton.movie.parent.addChild(_mcExpeditionArrow);
					_mcExpeditionArrow.x = scoutButton.movie.x;
					// Aligns the arrow with the scout button's x and half its height below its y;
					// for a button at y 100 with height 60 the arrow sits at y 130.
					_mcExpeditionArrow.y = scoutButton.movie.y + scoutButton.movie.height * 0.5f;
				}
				else if (null != _mcExpeditionArrow && null != _mcExpeditionArrow.parent)
				{
					_mcExpeditionArrow.parent.removeChild(_mcExpeditionArrow);
				}
			}

			// Runs on every pass through end, so it also restores the scout button after _enable
			// has disabled every button.
			scoutButton.enable(_bEnable);
		
		}
	}
	
	/// <summary>
	/// Shared lifecycle for the pop-up submenus. begin builds the buttons and plays the
	/// in-animation, a tap either picks a process id or closes the menu, control waits for the
	/// out-animation, and end tears everything down.
	/// </summary>
	class SelectSubmenuCommandBase : ICommand
	{
		public SelectSubmenuCommandBase(MenuTypes type)
		{
			_type = type;
		}
		protected MenuTypes _type;

		protected Grandmenu _grandmenu;
		protected ButtonManager _buttonManager = new ButtonManager();
		protected List<ButtonBase> _buttonList = new List<ButtonBase>();
		protected MovieClip _mc;

		protected List<PngImageLoader> _subMenuLoader = new List<PngImageLoader>();
		protected Dictionary<ButtonBase, int> _buttonToProcessIdDict = new Dictionary<ButtonBase, int>();

		protected InStayOutClip _inStayOut;

		/// <summary>
		/// Set to false only by the out-animation callback in _closeMenu; control keeps returning
		/// it so the command stays current until then.
		/// </summary>
		protected bool _bContinue = true;
		/// <summary>
		/// Starts at 0, and 0 means nothing was chosen: tapping outside the submenu leaves it at 0,
		/// so end re-enables the main menu buttons.
		/// </summary>
		protected int _nextProcessId;
		protected float _tapX;
		protected float _tapY;

		/// <summary>
		/// Order matters here: _initialize must create _mc and the local ButtonManager before
		/// _createButton fills them, and the buttons are only registered in the animation callback,
		/// once the clip is in place.
		/// </summary>
		public void begin(Grandmenu root)
		{
			_grandmenu = root;

			root._bExecuteSubmenu = true;
			_inputEnable(false);
			// Disables every main menu button and holds the tapped one on its "onMouse" frame
			// while the submenu is open.
			root._enableMenuButtonSubMenu(false, _type);
			_initialize();
			_createButton(root.m_currentProcessId);

			// Each handler returns true when the pointer is not over a submenu button. The third
			// one also closes the submenu in that case, so a tap outside dismisses it.
			root.m_inputManager.addMouseCallback(this, _buttonManager.m_inputLevel,
			                                     _defaultMouseEventHandler,
			                                     _defaultMouseEventHandler,
			                                     (CEvent e) => { if (!_defaultMouseEventHandler(e)) { return false; } _closeMenu(); return true; },
			                                     _defaultMouseEventHandler);

			_inStayOut = new InStayOutClip(_mc, false);
			// Only buttons that _createButton left enabled are registered, so the entry for the
			// current process cannot be tapped.
			_inStayOut.startIn((InStayOutClip a) =>
			{
			                   	_buttonList.ForEach((ButtonBase b) => { if (b.isEnable()) { _buttonManager.addButton(b); } });
				_inputEnable(true);
			                   }, false);
		}

		/// <summary>
		/// Releases buttons and images before the out-animation starts and blocks global input, so
		/// no second choice can be made while closing; control turns input back on.
		/// </summary>
		protected void _closeMenu()
		{
			_grandmenu.m_inputManager.delMouseCallback(this);

			InputManager.getInstance().inputEnable(false);
			_releaseButton();
			_releasePngImage();
			_inStayOut.startOut((InStayOutClip a) =>
			{
			                    	_bContinue = false;
			                    }, false);
		}

		/// <summary>
		/// The tapped button must be one that _createButton registered in _buttonToProcessIdDict,
		/// otherwise the lookup throws.
		/// </summary>
		protected void _cbDecideButton(ButtonBase buttonbase, AsPoint pt)
		{
			_nextProcessId = _buttonToProcessIdDict[buttonbase];
			_tapX = pt.x;
			_tapY = pt.y;

			_closeMenu();
		}

		/// <summary>
		/// Once the out-animation has finished: -1 routes to _cbFestival; any other non-zero id
		/// that differs from m_currentProcessId queues a DecideCommand; otherwise the id is reset
		/// to 0, so end restores the menu buttons.
		/// </summary>
		public virtual bool control(Grandmenu root)
		{
			if (!_bContinue) {
				if (-1 == _nextProcessId) {
					root._cbFestival();
				}
				else if 
					(0 != _nextProcessId && root.m_currentProcessId != _nextProcessId)
				{
					root._gotoNextProcess(_nextProcessId, _tapX, _tapY);
				}
				else 
				{
					_nextProcessId = 0;
				}
				InputManager.getInstance().inputEnable(true);
			}
			return _bContinue;
		}

		/// <summary>
		/// Safe to run after _closeMenu has already released the buttons, because _releaseButton
		/// copes with empty lists and a null manager.
		/// </summary>
		public virtual void end(Grandmenu root)
		{
			root._bExecuteSubmenu = false;

			root.m_inputManager.delMouseCallback(this);
			_releaseButton();
			_releasePngImage();
			if (null != _inStayOut) {
				_inStayOut.release();
			}
			_inStayOut = null;

			if (null != _mc && null != _mc.parent) {
				_mc.parent.removeChild(_mc);
			}
			_mc = null;
			
			// For -1 and for accepted ids the buttons stay disabled. A cancelled event list
			// re-enables them through ParadeEventCommand, and DecideCommand has already locked
			// input.
			if (0 == _nextProcessId)
			{
				root._enableMenuButtonSubMenu(true, MenuTypes.Blank);
			}
		}

		/// <summary>
		/// Builds a private ButtonManager at the main menu's input level, so submenu buttons are
		/// hit-tested apart from the main menu buttons.
		/// </summary>
		protected virtual void _initialize()
		{
			_buttonManager.initialize(_grandmenu.m_buttonManager.m_inputLevel);
			_buttonManager.enable(true);
			_buttonManager.SetCallback(
				(CEvent a) => { return false; }, 
				(CEvent a) => { return _buttonManager.isButton(
					InputManager.getInstance().getPoint().x,
					InputManager.getInstance().getPoint().y); },
				(CEvent a) => { return _buttonManager.isButton(
					InputManager.getInstance().getPoint().x,
					InputManager.getInstance().getPoint().y); },
				false
			);
		}

		protected virtual void _createButton(int currentProcessId) {}

		/// <summary>
		/// Leaves _buttonManager null, so a later call only clears the already empty lists.
		/// </summary>
		protected void _releaseButton()
		{
			_buttonList.ForEach((ButtonBase b) => { _buttonManager.delButton(b); });
			_buttonList.ForEach((ButtonBase b) => { b.release(); });
			_buttonList.Clear();
			_buttonToProcessIdDict.Clear();

			if (null != _buttonManager)
			{
				_buttonManager.finalize();
			}

			_buttonManager = null;
		}

		protected void _releasePngImage()
		{
			foreach (var a in _subMenuLoader) {
				if (null != a.parent){
					a.parent.removeChild(a);
				}
				a.release();
			}
			_subMenuLoader.Clear();
		}

		protected void _inputEnable(bool bEnable)
		{
			_grandmenu.m_inputManager.inputEnable(bEnable);
		}

		/// <summary>
		/// Returns false when the pointer is over a submenu button and true otherwise.
		/// </summary>
		protected bool _defaultMouseEventHandler(CEvent e)
		{
			AsPoint pt = InputManager.getInstance().getPoint();
			if (_buttonManager.isButton(pt.x, pt.y))
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Submenu for the Monster and Reinforce menu buttons, built from fixed tables keyed by process
	/// id.
	/// </summary>
	class SelectSubmenuCommand : SelectSubmenuCommandBase
	{
		public SelectSubmenuCommand(MenuTypes type)
			: base(type)
		{
		}

		protected override void _initialize()
		{
			_mc = ResourceManager.getInstance().createResource("SubMenuMc", UI_GrandMenuSwf);
			// The Monster submenu goes into "subMenuNull1"; every other type uses "subMenuNull2".
			// The holder is cleared first so that only one submenu clip sits in it.
			MovieClip mcSubMenuNull = _grandmenu.m_grandMenuMc.getChildByTree(_type == MenuTypes.Monster ? "subMenuNull1" : "subMenuNull2") as MovieClip;

			mcSubMenuNull.removeAllChildren();
			mcSubMenuNull.addChild(_mc);

			base._initialize();
		}

		/// <summary>
		/// textHashTable gives the message id, labelHashTable the icon frame label and pngHashTable
		/// the profile menu item index for each process id; every id added to processIdList must
		/// appear in all three tables.
		/// </summary>
		protected override void _createButton(int currentProcessId)
		{
			Dictionary<int, int> textHashTable = new Dictionary<int, int>()
			{
				{10, 1995},		//"編成"
				{11, 1997},		//"放牧"
				{25, 1999},		//"図鑑"
				{24, 1996},		//"合成"
				{46, 1998},		//"お見合い"
				{63, 2001},		//"スキル合成"
				{21, 2000},		//"装備の強化、合成"
			};

			Dictionary<int, string> labelHashTable = new Dictionary<int, string>()
			{
				{10, "formation"},
				{11, "farm"},
				{25, "reference"},
				{24, "synthesize"},
				{46, "couple"},
				{63, "skillSynthesize"},
				{21, "equipSynthesize"},
			};

			Dictionary<int, int> pngHashTable = new Dictionary<int, int>()
			{
				{10, 7},
				{11, 8},
				{25, 9},
				{24, 10},
				{46, 11},
				{63, 12},
				{21, 13},
			};

			List<int> processIdList = new List<int>();

			// Monster always offers three entries. For any other type, an entry is offered only
			// while its system switch is off.
			if (_type == MenuTypes.Monster)
			{
				processIdList.Add(10);//編成
				processIdList.Add(11);//放牧(FarmTop.swf)
				processIdList.Add(25);//資料(Reference.swf)
			}
			else
			{
				if (!ProfileSystem.getInstance().isSystemSwitch(0)) { processIdList.Add(24); }//合成
				if (!ProfileSystem.getInstance().isSystemSwitch(9)) { processIdList.Add(46); }//お見合い
				if (!ProfileSystem.getInstance().isSystemSwitch(14)) { processIdList.Add(63); }//スキル合成
				if (!ProfileSystem.getInstance().isSystemSwitch(1)) { processIdList.Add(21); }//装備合成	
			}

			int btnCount = processIdList.Count;
			// With three or more entries the top clip jumps to a label such as "4btn"; with fewer,
			// the label is left as it is.
			if (3 <= btnCount) { 
				ZnUtils.StopLabel(_mc.getChildByTree("subMenuTopMc"), btnCount + "btn");				
			}
			
			// Entry i fills slot "subMenuBtn" + (i + 1). For example, Reinforce with only switch 9
			// on gives [24, 63, 21] in slots 1 to 3 and label "3btn".
			for (int i = 0; i < processIdList.Count; i++) {
				int processId = processIdList[i];
				string btnPath = string.Format("subMenuTopMc.subMenuBtn{0}", i + 1);
				string label = labelHashTable[processId];
				ZnUtils.StopLabel(_mc.getChildByTree(btnPath + ".iconSetMc"), label);

				// The "farm" entry takes its text from MessageManager and sets it with setText;
				// all other entries use setIdText.
				if (label == "farm") {
					string text = MessageManager.getInstance().getMessage(textHashTable[processId]);
					TextControl.setText(_mc.getChildByTree(btnPath + ".iconSetMc.textMc.textDt"), text, false, true);
				}
				else {
					TextControl.setIdText(_mc.getChildByTree(btnPath + ".iconSetMc.textMc.textDt"), textHashTable[processId]);
				}

				ProfileGrandMenuItem menuItem = ProfileSystem.getInstance().m_profileGrandMenu.getMenuItem(pngHashTable[processId]);
				// A banner image is attached only when a profile item exists for the entry and its
				// m_bTime flag is set.
				if (null != menuItem && menuItem.m_bTime == true) {
					var imageNull = _mc.getChildByTree(btnPath + ".imageNull") as MovieClip;
					var pngImageLoader = new PngImageLoader(menuItem.m_imageURL, null, null);
					_subMenuLoader.Add(pngImageLoader);
					imageNull.addChild(pngImageLoader);
				}

				ButtonBase buttonBase = new ButtonBase(_mc.getChildByTree(btnPath) as MovieClip,
													   _cbDecideButton,
													   null, null, null);

				_buttonToProcessIdDict.Add(buttonBase, processId);
				_buttonList.Add(buttonBase);

				// Disables the entry for the process already running; when the current process is
				// 58, entry 10 is disabled as well.
				if (currentProcessId == processId || (currentProcessId == 58 && processId == 10)) {
					buttonBase.enable(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Submenu for the Parade button: story, event and multi-quest entries, two of them carrying
	/// animated festival banners.
	/// </summary>
	class SelectParadeMenuCommand : SelectSubmenuCommandBase
	{
		public SelectParadeMenuCommand(MenuTypes type)
			: base(type)
		{
		}

		List<FestivalBannerBase> _bannerList = new List<FestivalBannerBase>();
		bool _bHasTeamEvent = false;
		DisplayObject _teamIconMc;

		protected override void _initialize()
		{
			_mc = ResourceManager.getInstance().createResource("ParadeSubMenuMc", UI_GrandMenuSwf);
			MovieClip mcSubMenuNull = _grandmenu.m_grandMenuMc.getChildByTree("paradeSubMenuNull") as MovieClip;

			mcSubMenuNull.removeAllChildren();
			mcSubMenuNull.addChild(_mc);

			base._initialize();
		}

		/// <summary>
		/// Uses FestivalBanner unchanged, with its own default banner source.
		/// </summary>
		class GrandmenuEventBanner : FestivalBanner
		{
			public GrandmenuEventBanner(MovieClip bannerMc, MovieClip sessionIconMc)
			: base(bannerMc, sessionIconMc)
			{
			}
		}

		/// <summary>
		/// Takes its banner list from FestivalMultiBannerInfo instead of the default source.
		/// </summary>
		class GrandmenuMultiBanner : FestivalBannerBase
		{
			public GrandmenuMultiBanner(MovieClip bannerMc, MovieClip sessionIconMc)
			: base(bannerMc, sessionIconMc)
			{
			}

			protected override List<FestivalBannerInfo> m_aBannerInfo {
				get { return FestivalMultiBannerInfo.getInstance().m_aBannerInfo; }
			}
		}

		/// <summary>
		/// Each entry maps to a process id: STORY_SELECT, -1 for the event list, and 2000 for
		/// multi-quest.
		/// </summary>
		protected override void _createButton(int currentProcessId)
		{
			List<int> processIdList = new List<int>();

			// ストーリー選択
			processIdList.Add(ProcessList.STORY_SELECT);

			// ストーリー選択
			{
				var mcBtn = _mc.getChildByTree("subMenuTopMc.paradeStoryBtn") as MovieClip;

				mcBtn.getChildByName("newMc").visible = ProfileSystem.getInstance().m_profileGrandMenu.m_bNewStory;

				// クエストラベル
				TextControl.setIdText(mcBtn.getChildByTree("barQuestNumMc.titleMc.textDt"), 170);

				// クエスト達成数
				{
					// Fills message 2156 with the quest count and maximum, then converts the
					// result with str2zenkaku.
					string questNumMessage = ZnUtils.str2zenkaku(Printf.printf(MessageManager.getInstance().getMessage(2156),
					                                                           ProfileSystem.getInstance().m_profileGrandMenu.m_questNum,
					                                                           ProfileSystem.getInstance().m_profileGrandMenu.m_questMax));
					TextControl.setText(mcBtn.getChildByTree("barQuestNumMc.numMc.textDt"), questNumMessage, false, true);
				}

				ButtonBase buttonBase = new ButtonBase(mcBtn as MovieClip, _cbDecideButton,
				                                       null, null, null);

				_buttonToProcessIdDict.Add(buttonBase, ProcessList.STORY_SELECT);
				_buttonList.Add(buttonBase);
			}

			// イベントストーリー選択
			{
				MovieClip mcBtn = _mc.getChildByTree("subMenuTopMc.paradeEventBtn") as MovieClip;
				ButtonBase buttonBase = new ButtonBase(mcBtn as MovieClip, _cbDecideButton,
				                                       null, null, null);

				// -1 makes control call _cbFestival instead of switching process directly.
				_buttonToProcessIdDict.Add(buttonBase, -1);
				_buttonList.Add(buttonBase);

				MovieClip bannerNull = _mc.getChildByTree("subMenuTopMc.sessionIconMc") as MovieClip;
				FestivalBannerBase banner = new GrandmenuEventBanner(mcBtn.getChildByName("baseMc") as MovieClip, bannerNull);
				_bannerList.Add(banner);
				// The event banner is always the first entry in _bannerList, and control later
				// compares its team flag with this cached value.
				_bHasTeamEvent = _bannerList[0].m_bHasTeamEvent;
			}

			// チームイベントマーク
			{
				_teamIconMc = _mc.getChildByTree("subMenuTopMc.teamIconMc");
				_teamIconMc.visible = _bHasTeamEvent;
			}

			// 複数クエスト選択
			{
				MovieClip mcBtn = _mc.getChildByTree("subMenuTopMc.multiEventBtn") as MovieClip;
				ButtonBase buttonBase = new ButtonBase(mcBtn as MovieClip, _cbDecideButton,
				                                       null, null, null);

				_buttonToProcessIdDict.Add(buttonBase, 2000);
				_buttonList.Add(buttonBase);

				MovieClip bannerNull = _mc.getChildByTree("subMenuTopMc.sessionIconMc") as MovieClip;
				FestivalBannerBase banner = new GrandmenuMultiBanner(mcBtn.getChildByName("baseMc") as MovieClip, bannerNull);
				_bannerList.Add(banner);
			}
		}

		/// <summary>
		/// Runs every banner each frame and updates the team icon whenever the event banner's
		/// m_bHasTeamEvent changes, before the base close logic runs.
		/// </summary>
		public override bool control(Grandmenu root)
		{
			_bannerList.ForEach((FestivalBannerBase a) => { a.control(); });
			if (null != _bannerList[0] && _bHasTeamEvent != _bannerList[0].m_bHasTeamEvent) {
				_bHasTeamEvent = _bannerList[0].m_bHasTeamEvent;
				_teamIconMc.visible = _bHasTeamEvent;
			}

			return base.control(root);
		}

		/// <summary>
		/// Banners are released before base.end removes _mc.
		/// </summary>
		public override void end(Grandmenu root)
		{
			_bannerList.ForEach((FestivalBannerBase a) => { a.release(); });
			_bannerList.Clear();

			base.end(root);
		}
	}

	/// <summary>
	/// Shows the parade event list on top of the menu and turns the exit choice into a process
	/// switch.
	/// </summary>
	class ParadeEventCommand : ICommand
	{
		public ParadeEventCommand()
		{
		}

		public void begin(Grandmenu root)
		{
			// Saves the global ButtonManager state; control restores it with pop once the list
			// ends.
			ButtonManager.getInstance().push();
			root._paradeEventList = new ParadeEventListView(root.m_parent, null);
			root._paradeEventList.m_bSuccesClose = false;
		}

		/// <summary>
		/// The list stays alive after a choice; DecideCommand releases it once the decide delegate
		/// accepts the switch.
		/// </summary>
		public bool control(Grandmenu root)
		{
			root._paradeEventList.control();

			if (root._paradeEventList.isEnd())
			{
				bool bCancel = root._paradeEventList.m_bCancel;
				int exitCommand = root._paradeEventList.m_exitCommand;

				if (!bCancel) {

					int nextProcessID= -1;

					// Any other exit command leaves nextProcessID at -1, so nothing is queued.
					switch (exitCommand) {
						// The briefing's m_paradeType picks between the boss and the normal event
						// select process; both are told to return to GRANDMENU.
						case ParadeEventListView.BOSSEVENT:{
							//ボス
							ProfileEventBriefing briefing = ProfileSystem.m_profileUser.m_briefing as ProfileEventBriefing;
							if (briefing.m_paradeType == ProfileParadeEvent.BOSS) {
								nextProcessID = ProcessList.BOSS_EVENT_SELECT;
								EventListBossBattle.setNextProcessId(ProcessList.GRANDMENU);
							}
							else {
								nextProcessID = ProcessList.EVENT_SELECT;
								EventListNormalBattle.setNextProcessId(ProcessList.GRANDMENU);
							}
						}
						break;
						case ParadeEventListView.FARM:{		// 放牧場
							nextProcessID = ProcessList.FARM_TOP;
						}
						break;
						case ParadeEventListView.COMBINE: {	// 合成
							nextProcessID =  ProcessList.COMBINE;
						}
						break;
						case ParadeEventListView.SHOP: {		// ショップ
							nextProcessID = 21;
						}
						break;
						case ParadeEventListView.MULTI_CHALLENGE: {		// 複数クエスト
							nextProcessID = ProcessList.MULTI_CHALLENGE;
						}
						break;
					}

					if (nextProcessID != -1){
						root._gotoNextProcess(nextProcessID, 512f, 288f);//エフェクトは一回きりなので考えない
					}

				}
				else {
					// On cancel the menu buttons come back, balancing the disable done when the
					// submenu opened.
					root._enable(true);
					root._releaseEventParadeList();
				}
				ButtonManager.getInstance().pop();
				return false;
			}

			return true;
		}

		public void end(Grandmenu root)
		{
		}
	}

	/// <summary>
	/// Forward use: visible() picks the highlighted menu from the current process id, and unknown
	/// ids become Blank. Reverse use: _cbMenuButton picks the first key whose value matches, so the
	/// Shop button yields 53 and Home yields GRANDMENU.
	/// </summary>
	private static readonly Dictionary<int, MenuTypes> _processIdToMenuDict = new Dictionary<int, MenuTypes>()
	{
		{ProcessList.STORY_SELECT,	MenuTypes.Parade},
		{ProcessList.GRANDMENU,		MenuTypes.Home},
		{53,						MenuTypes.Shop},
		{51,						MenuTypes.Other},
		{54,						MenuTypes.Scout},
		{21,						MenuTypes.Blank},
		{24,						MenuTypes.Blank},
		{10,						MenuTypes.Blank},
	};

	/// <summary>
	/// UI_GrandMenu.swfファイルパス
	/// </summary>
	private static string UI_GrandMenuSwf{
		get { return "UserInterface/UI_GrandMenu.swf"; }
	}

	/// <summary>
	/// UI_Function.swfファイルパス
	/// </summary>
	private static string UI_FunctionSwf{
		get { return "UserInterface/UI_Function.swf"; }
	}

	/// <summary>
	/// コントローラー
	/// </summary>
	CommandController _commandController = new CommandController();

	/// <summary>
	/// 切り替えメニューのタイプ
	/// </summary>
	DispMode _menuMode = DispMode.Blank;

	/// <summary>
	/// 現在のメニュー情報
	/// </summary>
	MenuTypes _currentMenuType = MenuTypes.Blank;

	/// <summary>
	/// 次のメニュー情報
	/// </summary>
	MenuTypes _nextMenuType = MenuTypes.Blank;

	/// <summary>
	/// ボタン一覧
	/// </summary>
	List<ButtonBase> _buttons = new List<ButtonBase>();
	/// <summary>
	/// In the Other layout, _openButtons holds the toggle used while closed and _closeButtons holds
	/// the backdrop and toggle used while open; the open, close, sleep and wake commands register
	/// one list and remove the other.
	/// </summary>
	List<ButtonBase> _openButtons = new List<ButtonBase>();
	List<ButtonBase> _closeButtons = new List<ButtonBase>();

	/// <summary>
	/// enable引数情報
	/// </summary>
	bool _bEnable = true;

	/// <summary>
	/// dmメール情報
	/// </summary>
	bool _bNewMail = false;

	/// <summary>
	/// 開催確認のコールバック
	/// </summary>
	ZnCallback.DefaultCallback _cbFestivalExec = null;

	/// <summary>
	/// イベントリスト
	/// </summary>
	ParadeEventListView _paradeEventList = null;

	/// <summary>
	/// サブメニュー展開中か
	/// </summary>
	bool _bExecuteSubmenu = false;

	/// <summary>
	/// 遠征のみ有効か
	/// </summary>
	bool _bEnableExpeditionOnly = false;
	
	/// <summary>
	/// PNGローダー
	/// </summary>
	ArrayList _aLoadPng = new ArrayList();
	
	/// <summary>
	/// 初回購入ボーナス
	/// </summary>
	bool _bPaymentBonusGem = false;

	/// <summary>
	/// The delegate is stored as given and is called from DecideCommand.control.
	/// </summary>
	public Grandmenu(decideGrandmenuDelegate decideDelegate)
	{
		_decideDelegate = decideDelegate;
		_aLoadPng = new ArrayList();
	}

	/// <summary>
	/// Clears the BBS delegate first so that releasing the menu does not call back into the owner.
	/// </summary>
	public void release()
	{
		m_changeEnableBBSDelegate = null;
		_releaseMenu();
		_releaseButtonManager();
	}

	/// <summary>
	/// Runs queued commands first, then, once a menu clip exists, keeps the mail badge (Other
	/// layout only) and the first-payment icon in step with the profile.
	/// </summary>
	public void control()
	{
		_commandController.control(this);

		if (null == m_grandMenuMc) {
			return;
		}

		if (DispMode.Home != _menuMode && _bNewMail != ProfileSystem.m_profileUser.m_bNewMail) {
			_bNewMail = ProfileSystem.m_profileUser.m_bNewMail;
			_updateMailMark(true);
		}
		
		if (_hasChangedPaymentBonus()) {
			_bPaymentBonusGem = ProfileSystem.getInstance().m_profileGrandMenu.m_bPaymentBonus;
			_updateFirstPaymentGemIcon(_bPaymentBonusGem);
		}
	}

	/// <summary>
	/// DownloadCommand is queued ahead of VisibleCommand, so the menu is only built after both SWF
	/// files have loaded.
	/// </summary>
	public void visible(bool bVisible, DisplayObjectContainer parent)
	{
		_commandController.add(new DownloadCommand());
		_commandController.add(new VisibleCommand(bVisible, parent, _processIdToMenuDict.ContainsKey(m_currentProcessId) ? _processIdToMenuDict[m_currentProcessId] : MenuTypes.Blank));
	}

	/// <summary>
	/// Disabling an open Other-layout panel also queues a CloseCommand, so a disabled menu is never
	/// left open.
	/// </summary>
	public void enable(bool bEnable)
	{
		_commandController.add(new EnableCommand(bEnable));
		if (!bEnable && _isVisible() && m_inStayOut.m_bStay && DispMode.Home != _menuMode) {
			_commandController.add(new CloseCommand());
		}
	}

	/// <summary>
	/// 有効中？
	/// </summary>
	public bool isEnable()
	{
		return _bEnable;
	}

	/// <summary>
	/// 表示中？
	/// </summary>
	public bool isVisible()
	{
		return _isVisible();
	}

	/// <summary>
	/// 遠征のみ有効
	/// </summary>
	public void enableExpeditionButton(bool bEnable)
	{
		_commandController.add(new EnableExpeditionButtonCommand(bEnable)); 
	}
	
	/// <summary>
	/// Releases every loader that _updateButtonAddOn created, including ones already detached from
	/// the menu.
	/// </summary>
	public void unloadPngGrandmenu()
	{
		foreach ( PngImageLoader loader in _aLoadPng ) {
			if(( loader.parent != null ))
			{
				loader.parent.removeChild(loader);
			}
			loader.release();
		}
	
		_aLoadPng.Clear();
	}
	
	public void pauseButton(bool bPause)
	{
		m_buttonManager.enable(!bPause);
	}


	/// <summary>
	/// Read when the menu is shown, when submenu entries are disabled and when deciding whether a
	/// choice needs a process switch.
	/// </summary>
	public int m_currentProcessId { get; set; }

	/// <summary>
	/// 開き中？
	/// </summary>
	public bool m_bOpened()
	{
		// The Home layout never counts as opened. The Other layout counts while the panel is in
		// its stay state or playing its in-animation.
		if (DispMode.Home == _menuMode) { return false; }

		return m_inStayOut.m_bStay || m_inStayOut.m_bInAnim;
	}

	/// <summary>
	/// サブメニュー展開中？
	/// </summary>
	public bool isExecuteSubmenu()
	{
		return _bExecuteSubmenu;
	}

	/// <summary>
	/// イベント開催検知リプレース
	/// </summary>
	public void setFestivalCallback(ZnCallback.DefaultCallback callback)
	{
		_cbFestivalExec = callback;
	}

	/// <summary>
	/// スリープする時に他のボタンの入力制御を変えたい時に使用する(家具決定ページの家具ボタンと背景ボタンの兼ね合いで使用)
	/// stay、openが入ると開くタイプのボタンが使用可不可がおかしくなる
	/// </summary>
	public System.Action<bool> m_changeEnableBBSDelegate
	{
		// The getter is private; only _enable, OpenCommand and CloseCommand call the delegate.
		private get; set;
	}

	/// <summary>
	/// inputLevel を取得
	/// </summary>
	public static int m_inputLevel{
		// Input level used for the main ButtonManager; submenus copy it for theirs.
		get { return 3; }
	}

	/// <summary>
	/// 表示非表示
	/// </summary>
	void _visible(bool bVisible, DisplayObjectContainer parent, MenuTypes nextMenuType)
	{
		// Visibility is set before any command runs, so hiding takes effect in the same frame as
		// the SleepCommand is queued.
		if (null != m_grandMenuMc)
		{
			m_grandMenuMc.visible = bVisible;
		}

		if (!bVisible)
		{
			_commandController.add(new SleepCommand());			
			return;
		}

		_switchModeMenu(parent, nextMenuType);
		_commandController.add((DispMode.Home == _menuMode) ? (ICommand)new HomeWakeupCommand() : new WakeupCommand());
		_currentMenuType = nextMenuType;
	}

	/// <summary>
	/// 有効無効
	/// </summary>
	void _enable(bool bEnable)
	{
		// Applies one state to every button, then applies the corrections below on top of it.
		_bEnable = bEnable;		
		_buttons.ForEach((ButtonBase e) => { e.enable(bEnable); });
		_openButtons.ForEach((ButtonBase e) => { e.enable(bEnable); });
		_closeButtons.ForEach((ButtonBase e) => { e.enable(bEnable); });

		// The button of the current menu stays disabled, except for Parade. In the Home layout,
		// Home (6) is not below the count of 6, so no index is used.
		if (MenuTypes.Blank != _currentMenuType && _currentMenuType < (MenuTypes)_buttons.Count && MenuTypes.Parade != _currentMenuType) {
			_buttons[(int)_currentMenuType].enable(false);
		}

		//補正値は上書きする
		if (_bEnableExpeditionOnly) {
			// Queues a command that re-enables the scout button after the blanket change above.
			enableExpeditionButton(_bEnableExpeditionOnly);
		}
		
		_updateMailMark(true);
		_updateButtonAddOn();

		//BBSボタンの状態を変更する
		if (null != m_changeEnableBBSDelegate) {
			// The BBS button is enabled only while the menu is enabled and not opened.
			m_changeEnableBBSDelegate(_bEnable && !m_bOpened());
		}
	}
	
	void _enableMenuButtonSubMenu(bool bEnable, MenuTypes selectedMenuType)
	{
		_enable(bEnable);
		
		//一つはタッチした時のモーションを掛けっ放しにしておく
		if (!bEnable && selectedMenuType != MenuTypes.Blank && selectedMenuType < (MenuTypes)_buttons.Count) {
			// The selected button keeps its "onMouse" frame so it reads as pressed while its
			// submenu is open.
			ZnUtils.StopLabel(_buttons[(int)selectedMenuType].movie, "onMouse");
		}
	}

	void _cbOpenParadeSubMenu(ButtonBase button, AsPoint pt)
	{
		_commandController.add(new SelectParadeMenuCommand(MenuTypes.Parade));
	}

	void _cbOpenSubMenuButton(ButtonBase button, AsPoint pt)
	{
		// The button's index in _buttons is its MenuTypes value, so Monster and Reinforce open
		// their own submenu.
		int btnIndex = _buttons.IndexOf(button);
		DebugUtil.assert(-1 != btnIndex, "無効なボタンインデックス." + button.m_name);
		_commandController.add(new SelectSubmenuCommand((MenuTypes)btnIndex));
	}

	/// <summary>
	/// 指定したボタンのコールバック
	/// </summary>
	void _cbMenuButton(ButtonBase button, AsPoint pt)
	{
		int btnIndex = _buttons.IndexOf(button);
		DebugUtil.assert(-1 != btnIndex, "無効なボタンインデックス." + button.m_name);
		_nextMenuType = (MenuTypes)btnIndex;

		// Gives -1 when no entry in the table maps to this menu type.
		int processId = _processIdToMenuDict.ContainsValue(_nextMenuType) ? _processIdToMenuDict.First(x => x.Value == _nextMenuType).Key : -1;
		_gotoNextProcess(processId, pt.x, pt.y);

		//サブメニュー選択中なら強制移動
		if (_commandController.currentTypeIs(typeof(SelectSubmenuCommand))) {
			// Ends a running SelectSubmenuCommand at once so the queued DecideCommand can run.
			_commandController.forceNext();
		}
	}

	/// <summary>
	/// Clearing the flag here stops _enable from re-queuing the scout-only command after a process
	/// switch.
	/// </summary>
	void _gotoNextProcess(int nextProcessId, float tapX, float tapY)
	{
		_bEnableExpeditionOnly = false;
		_commandController.add(new DecideCommand(this, nextProcessId, tapX, tapY));
	}

	void _cbOpenCloseButton(ButtonBase button, AsPoint pt)
	{
		const bool bPush = true;
		// The panel counts as open only in its stay state; during an animation a tap queues an
		// OpenCommand.
		bool bOpen = m_inStayOut.m_bStay == bPush;

		if (bOpen)
		{
			_commandController.add(new CloseCommand());
		}
		else
		{
			_commandController.add(new OpenCommand());
		}
	}

	void _addButtonAll()
	{
		_buttons.ForEach((ButtonBase e) => { m_buttonManager.addButton(e); });
	}

	void _removeButtonAll()
	{
		_buttons.ForEach((ButtonBase e) => { m_buttonManager.delButton(e); });
	}

	/// <summary>
	/// 強制的に閉じた状態にする
	/// </summary>
	void _forceClosed()
	{
		// moveEnd snaps the panel to its end state, so the open toggle is the one left registered.
		if (null != m_inStayOut) { m_inStayOut.moveEnd(); }
		_openButtons.ForEach((ButtonBase e) => { m_buttonManager.addButton(e); });
		_closeButtons.ForEach((ButtonBase e) => { m_buttonManager.delButton(e); });
	}

	/// <summary>
	/// メニュー切り替え
	/// </summary>
	void _switchModeMenu(DisplayObjectContainer parent, MenuTypes nextMenuType)
	{
		// A Blank request falls into the Other layout; only Home selects the Home layout.
		_nextMenuType = nextMenuType;

		// 適切なモードを取得
		DispMode dispMode = (_nextMenuType == MenuTypes.Home) ? DispMode.Home : DispMode.Other;

		//現在と切り替えるものが同じなら作成しない
		if (_menuMode == dispMode)
		{
			//フレーム違いには対応する
			if (null != parent && m_parent != parent)
			{
				// Keeping the same layout only moves the existing clip to the new parent and skips
				// the rebuild.
				m_parent = parent;
				if (null != m_grandMenuMc)
				{
					m_parent.addChild(m_grandMenuMc);
				}
			}
			return;
		}

		// Changing layout tears down the old clip and manager and then builds both again from
		// scratch.
		_menuMode = dispMode;

		//現在の情報を破棄
		_releaseMenu();
		_releaseButtonManager();

		//ボタン情報初期化
		m_buttonManager = new ButtonManager();
		m_buttonManager.initialize(m_inputLevel);
		m_buttonManager.enable(true);
		m_buttonManager.SetCallback(
			(CEvent a) => { return false; }, 
			(CEvent a) => { return m_buttonManager.isButton(
					InputManager.getInstance().getPoint().x,
					InputManager.getInstance().getPoint().y); },
			(CEvent a) => { return m_buttonManager.isButton(
					InputManager.getInstance().getPoint().x,
					InputManager.getInstance().getPoint().y); },
			false
		);

		//Otherなら本体部分を閉じる処理を追加
		if (DispMode.Other == dispMode)
		{
			// A tap outside every button while the panel is open and enabled queues a
			// CloseCommand; the handler always returns false.
			m_inputManager.addMouseCallback(this, m_buttonManager.m_inputLevel,
				null,
				null,
				null,
				(CEvent e)=>
				{
					AsPoint pt = InputManager.getInstance().getPoint();
					//ボタン入力でなければ、スタイ中であれば
					if (!(m_buttonManager.isButton(pt.x, pt.y)) && _bEnable && m_inStayOut.m_bStay)
					{
						_commandController.add(new CloseCommand());
					}
					return false;
				}
			);
		}

		//引数情報をセットしておく
		m_parent = parent;

		//情報作成
		_createMenu();
		//無効に初期化
		_enable(false);
	}

	/// <summary>
	/// メニューを作成する
	/// </summary>
	void _createMenu()
	{
		// The Home layout uses "GrandMenuHomeMc" and the Other layout "GrandMenuMc".
		m_grandMenuMc = ResourceManager.getInstance().createResource(
			(_menuMode == DispMode.Home) ? "GrandMenuHomeMc" : "GrandMenuMc",
			UI_GrandMenuSwf);
	
		m_inStayOut = new InStayOutClip(m_grandMenuMc, false);
		m_inStayOut.m_bOffVisible = true;
		
		//ボタンを作成する
		var mcTop = m_grandMenuMc.getChildByName("grandMenuTopMc") as DisplayObjectContainer;

		// _releaseMenu empties _buttons, so a full list here means the menu is being created
		// twice.
		DebugUtil.assert(_buttons.Count < (int)MenuTypes.MenuTypeNum, "ボタンの生成が重複している");

		// NEW 表示切り替え
		MovieClip mcParadeBtn = mcTop.getChildByName("paradeBtn") as MovieClip;
		mcParadeBtn.getChildByName("newMc").visible = ProfileSystem.getInstance().m_profileGrandMenu.m_bNewStory;
		
		// 無料チケット表示
		MovieClip mcScoutBtn = mcTop.getChildByName("gachaScoutBtn") as MovieClip;
		mcScoutBtn.getChildByName("onceFreeIconMc").visible = ProfileSystem.getInstance().m_profileExpedition.m_bFree;
		
		// 遠征チケットの所持枚数
		MovieClip numTicketMc = mcScoutBtn.getChildByName("ticketCountMc") as MovieClip;
		ZnUtils.StopLabel(numTicketMc, ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? "normal" : "disable");
		numTicketMc.visible = (ProfileSystem.getInstance().m_profileExpedition.m_numCoupon > 0);
		TextControl.setText(numTicketMc.getChildByTree("textMc.textDt"),
		                    Printf.printf(MessageManager.getInstance().getMessage(1439), 
		              	                  ProfileSystem.getInstance().m_profileExpedition.m_numCoupon), false, true);
		
		// スタートダッシュ時のみのカード獲得率UPアイコン
		MovieClip ssGetIconMc = mcScoutBtn.getChildByNameNullable("ssGetIconMc") as MovieClip;
		if (ssGetIconMc != null) {
			ssGetIconMc.visible = (ProfileSystem.getInstance().m_profileExpedition.m_campaignId == 1);
		}

		// 初回ジェムアイコンの表示切り替え
		_updateFirstPaymentGemIcon(_bPaymentBonusGem);


		// The list is sized to 6 entries for Home or 7 for Other, so that each button can be
		// stored at its MenuTypes index.
		_buttons = new List<ButtonBase>(new ButtonBase[(DispMode.Home == _menuMode) ? (int)MenuTypes.Home : (int)MenuTypes.MenuTypeNum]);
		
		//街
		_buttons[(int)MenuTypes.Parade] = new ButtonBase(
			mcParadeBtn, 
			_cbOpenParadeSubMenu,
			null,
			null,
			null);

		//スカウト
		_buttons[(int)MenuTypes.Scout] = new ButtonBase(
			mcScoutBtn, 
			_cbMenuButton,
			null,
			null,
			null);

		//ショップ
		_buttons[(int)MenuTypes.Shop] = new ButtonBase(
			mcTop.getChildByName("shopBtn") as MovieClip,
			_cbMenuButton,
			null,
			null,
			null);

		//評判
		_buttons[(int)MenuTypes.Monster] = new ButtonBase(
			mcTop.getChildByName("monstersBtn") as MovieClip,
			_cbOpenSubMenuButton,
			null,
			null,
			null);

		//強化
		_buttons[(int)MenuTypes.Reinforce] = new ButtonBase(
			mcTop.getChildByName("reinforceBtn") as MovieClip,
			_cbOpenSubMenuButton,
			null,
			null,
			null);

		//その他
		_buttons[(int)MenuTypes.Other] = new ButtonBase(
			mcTop.getChildByName("etcBtn") as MovieClip,
			_cbMenuButton,
			null,
			null,
			null);

		// ホーム以外ならホームボタンを作る
		if (DispMode.Home != _menuMode) {

			//ホーム
			_buttons[(int)MenuTypes.Home] = new ButtonBase(
				mcTop.getChildByName("homeBtn") as MovieClip,
				_cbMenuButton,
				null,
				null,
				null);

			//開閉ボタンを作成する

			// open

			ButtonBase btnOpen = new ButtonBase(
				m_grandMenuMc.getChildByName("seetInBtn") as MovieClip,
				null,
				null,
				null,
				_cbOpenCloseButton);
			// The open toggle's callback is passed in the fifth argument, while the second close
			// entry below uses the same "seetInBtn" clip with the callback in the second argument.
			btnOpen.m_bDownSe = true;
			_openButtons.Add(btnOpen);


			// close
			ButtonBase btnClose = new ButtonBase(
				mcTop.getChildByName("seatMc") as MovieClip,
				(ButtonBase button, AsPoint pt) =>
				{
				},
				null,
				null,
				null);
			// The backdrop close button has an empty tap handler and its sound turned off, so taps
			// on it do nothing.
			btnClose.m_bSe = false;
			_closeButtons.Add(btnClose);

			_closeButtons.Add(
				new ButtonBase(m_grandMenuMc.getChildByName("seetInBtn") as MovieClip,
				_cbOpenCloseButton,
				null,
				null,
				null)
			);

		}

		// Caches the profile flags that control() compares against each frame to spot changes.
		_bNewMail = ProfileSystem.m_profileUser.m_bNewMail;
		_bPaymentBonusGem = ProfileSystem.getInstance().m_profileGrandMenu.m_bPaymentBonus;
		_updateMailMark();
		_updateButtonAddOn();
	}
	/// <summary>
	/// メニューを破棄する
	/// </summary>
	void _releaseMenu()
	{
		//削除
		_removeButtonAll();
		// The toggle lists are cleared here, so _createMenu can add fresh toggles without
		// duplicates.
		_openButtons.ForEach((ButtonBase e) => { m_buttonManager.delButton(e); });
		_openButtons.Clear();
		_closeButtons.ForEach((ButtonBase e) => { m_buttonManager.delButton(e); });
		_closeButtons.Clear();

		//開放
		_buttons.ForEach((ButtonBase e) => { e.release(); });
		_buttons.Clear();
		if (null != m_inStayOut) { m_inStayOut.release(); m_inStayOut = null; }
		// Stores whatever removeParent returns, and _isVisible uses it afterwards.
		m_grandMenuMc = ZnUtils.removeParent(m_grandMenuMc);
	}

	void _releaseButtonManager()
	{
		m_inputManager.delMouseCallback(this);
		// The global ButtonManager singleton is never finalized here; only a private manager is.
		if (null != m_buttonManager && m_buttonManager != ButtonManager.getInstance()) {
			m_buttonManager.finalize();
		}
		m_buttonManager = null;
	}

	private InputManager m_inputManager
	{
		get { return InputManager.getInstance(); }
	}

	MovieClip m_grandMenuMc { get; set; }

	/// <summary>
	/// メニュー
	/// </summary>
	private DisplayObjectContainer m_parent
	{
		get; set;
	}

	/// <summary>
	/// 開閉クリップ
	/// </summary>
	InStayOutClip m_inStayOut { get; set; }

	/// <summary>
	/// ボタン管理
	/// </summary>
	ButtonManager m_buttonManager { get; set; }

	/// <summary>
	/// Plays "in" only when the badge becomes visible, unless bForceIn replays it on an already
	/// visible badge.
	/// </summary>
	void _updateMailMark(bool bForceIn = false)
	{
		if (DispMode.Home != _menuMode)
		{
			if (null == m_grandMenuMc)
			{
				return;
			}
			// The mail clip is looked up with the nullable call, so a layout without it is
			// skipped.
			var mcMail = m_grandMenuMc.getChildByNameNullable("mailMc");
			if (null != mcMail)
			{
				if (ProfileSystem.m_profileUser.m_bNewMail)
				{
					if (!mcMail.visible || bForceIn)
					{
						mcMail.visible = true;
						ZnUtils.playLabel(mcMail, "in");
					}
				}
				else
				{
					mcMail.visible = false;
				}
			}
		}
	}
	
	/// <summary>
	/// 初回ジェムアイコンの表示切り替え
	/// </summary>
	/// <param name="bPaymentBonusGem">初回ジェムが適用中か</param>
	void _updateFirstPaymentGemIcon(bool bPaymentBonusGem)
	{
		// Looks up "shopBtn" in the clip directly, so it works before _buttons has been built.
		var mcTop = m_grandMenuMc.getChildByName("grandMenuTopMc") as DisplayObjectContainer;
		var mcShopBtn = mcTop.getChildByName("shopBtn") as MovieClip;
		mcShopBtn.getChildByName("gemBonusIconMc").visible = bPaymentBonusGem;
	}
	
	/// <summary>
	/// Refreshes each button's banner image and the badges on the parade and scout buttons from the
	/// current profile.
	/// </summary>
	void _updateButtonAddOn()
	{
		for (int i = 0; i < _buttons.Count; i++)
		{
			ButtonBase a = _buttons[i];
			if(null == a)
			{
				continue;
			}
			
			DisplayObjectContainer btn = a.movie;
			var mcImageNull = btn.getChildByName("imageNull") as MovieClip;
			
			// Null when the holder's first child is not a PngImageLoader.
			var imLoader = mcImageNull.getChildAt(0) as PngImageLoader;
			
			// Banner images are shown only while the panel stays open; otherwise the holder is
			// hidden.
			if (m_inStayOut.m_bStay) {
				bool isChanged = false;
				
				mcImageNull.visible = true;
				
				ProfileGrandMenuItem item = ProfileSystem.getInstance().m_profileGrandMenu.getMenuItem(i);
				if (null != item) {
					// A new loader is added when the current child was not created here or its URL
					// differs from the profile item's; the old child is removed below.
					if (-1 == AScomp.indexOf(_aLoadPng, imLoader)
					    || item.m_imageURL != imLoader.m_filePath) {
						PngImageLoader pngimg = new PngImageLoader(item.m_imageURL, null, null);
						_aLoadPng.Add(pngimg);
						mcImageNull.addChild( pngimg );
						
						isChanged = true;
					}
				} else {
					// With no profile item, any existing image is removed.
					isChanged = true;
				}
				
				// Replaced loaders are detached but stay in _aLoadPng until unloadPngGrandmenu
				// releases them.
				if (isChanged && null != imLoader && null != imLoader.parent) {
					imLoader.parent.removeChild(imLoader);
				}
			} else {
				mcImageNull.visible = false;
			}
		}
		
		var mcTop = m_grandMenuMc.getChildByName("grandMenuTopMc") as DisplayObjectContainer;
		
		// NEW
		mcTop.getChildByTree("paradeBtn.newMc").visible = ProfileSystem.getInstance().m_profileGrandMenu.m_bNewStory;
		
		// 無料チケット表示
		ProfileSystem.getInstance().m_profileExpedition.checkNexyDay();

		MovieClip mcScoutBtn = mcTop.getChildByName("gachaScoutBtn") as MovieClip;
		mcScoutBtn.getChildByName("onceFreeIconMc").visible = ProfileSystem.getInstance().m_profileExpedition.m_bFree;
		
		// 遠征チケットの所持枚数
		MovieClip numTicketMc = mcScoutBtn.getChildByName("ticketCountMc") as MovieClip;
		ZnUtils.StopLabel(numTicketMc, ProfileSystem.getInstance().m_profileExpedition.m_bUseCoupon ? "normal" : "disable");
		numTicketMc.visible = (ProfileSystem.getInstance().m_profileExpedition.m_numCoupon > 0);
		TextControl.setText(numTicketMc.getChildByTree("textMc.textDt"),
		                    Printf.printf(MessageManager.getInstance().getMessage(1439), 
		              	                  ProfileSystem.getInstance().m_profileExpedition.m_numCoupon), false, true);
		
		// スタートダッシュ時のみのカード獲得率UPアイコン
		MovieClip ssGetIconMc = mcScoutBtn.getChildByNameNullable("ssGetIconMc") as MovieClip;
		if ( ssGetIconMc != null ) {
			ssGetIconMc.visible = (ProfileSystem.getInstance().m_profileExpedition.m_campaignId == 1); 
		}

		// 初回ジェムアイコンの表示切り替え
		_updateFirstPaymentGemIcon(_bPaymentBonusGem);
	}

	/// <summary>
	/// Attached to a display parent counts as visible, whatever the clip's visible flag says.
	/// </summary>
	bool _isVisible()
	{
		return (null != m_grandMenuMc && null != m_grandMenuMc.parent);
	}

	/// <summary>
	/// A detached menu counts as fully closed.
	/// </summary>
	bool _isInStayOutEnd()
	{
		if (!_isVisible()) { return true; }
		return m_inStayOut.m_bEnd;
	}
	
	/// <summary>
	/// The callback set with setFestivalCallback replaces the built-in event list.
	/// </summary>
	void _cbFestival()
	{
		if (null != _cbFestivalExec) {
			_cbFestivalExec();
		}
		else {
			_commandController.add(new ParadeEventCommand());
		}
	}
	
	/// <summary>
	/// Safe to call repeatedly; DecideCommand and ParadeEventCommand both call it.
	/// </summary>
	void _releaseEventParadeList()
	{
		if (null != _paradeEventList) {
			_paradeEventList.release();
			_paradeEventList = null;
		}
	}

	/// <summary>
	/// Compares the cached flag with the profile; control() updates the cache and the icon when
	/// they differ.
	/// </summary>
	bool _hasChangedPaymentBonus()
	{
		return (_bPaymentBonusGem != ProfileSystem.getInstance().m_profileGrandMenu.m_bPaymentBonus);
	}

}
