/*
 * Shows a popup menu of order choices built from an OrderInfo list, plus hover-style help captions
 * for each choice. The chosen entry's m_order is stored when a button is pressed, and a press
 * outside the window sets m_bCancel; either way the out-animation starts, and callers poll m_bEnd.
 * HelpCaptionController shows a caption while the pointer is held on a details area and hides it
 * on release or when the pointer leaves that area.
 */
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

internal class MultiLobbyRoomOrderMenu
{
	private List<ButtonBase> _buttonList = new List<ButtonBase>();
	private InStayOutClip _isoClip;
	private List<OrderInfo> _orderInfoList;
	private HelpCaptionController _helpCaption;

	public sealed class OrderInfo
	{
		public OrderInfo(int order, int title, int helpTitle, int helpText)
		{
			m_order = order;
			m_title = title;
			m_helpTitle = helpTitle;
			m_helpText = helpText;
		}

		public int m_order { get; set; }
		public int m_title { get; set; }
		public int m_helpTitle { get; set; }
		public int m_helpText { get; set; }
	}

	public MultiLobbyRoomOrderMenu(DisplayObjectContainer parent, DisplayObjectContainer helpParent, int titleMessageId, List<OrderInfo> orderInfoList)
	{
		_orderInfoList = orderInfoList;

		_isoClip = new InStayOutClip(ResourceManager.getInstance().createResource("subMenuConditionSelectMc", MultiLobbyProcessMain.m_swfName), true);
		// The window frame is chosen by entry count, e.g. three entries stop on "3btn".
		ZnUtils.StopLabel(_isoClip.m_mc.getChildByTree("windowMc"), string.Format("{0}btn", orderInfoList.Count));
		parent.addChild(_isoClip.m_mc);
		// The callback registers every button that is in _buttonList when it runs, with
		// ButtonManager.
		_isoClip.startIn((InStayOutClip i) => { _buttonList.ForEach(a => { ButtonManager.getInstance().addButton(a, 0, false); }); }, false);
		TextControl.setIdText(_isoClip.m_mc.getChildByTree("windowMc.titleMc.textDt"), titleMessageId);
		List<HelpCaptionController.HelpCaptionInfo> helpList = new List<HelpCaptionController.HelpCaptionInfo>();
		int index = 1;
		// Entries map in order to menu1Btn, details1Btn, menu2Btn and so on; _menuButtonHandler
		// relies on this order through IndexOf.
		orderInfoList.ForEach(a =>
			{
				string buttonName = string.Format("windowMc.menu{0}Btn", index);
				TextControl.setIdText(_isoClip.m_mc.getChildByTree(buttonName + ".textMc.textDt"), a.m_title);
				var bb = new ButtonBase(_isoClip.m_mc.getChildByTree(buttonName), _menuButtonHandler);
				_buttonList.Add(bb);
				MovieClip infoMc = _isoClip.m_mc.getChildByTree(string.Format("windowMc.details{0}Btn", index)) as MovieClip;
				helpList.Add(new HelpCaptionController.HelpCaptionInfo(infoMc, MessageManager.getInstance().getMessage(a.m_helpTitle), MessageManager.getInstance().getMessage(a.m_helpText)));
				index++;
			});
		_helpCaption = new HelpCaptionController(helpParent, helpList, new HelpCaptionController.HelpCaptionViewFactory());

		// A press inside the window is ignored here; a press outside it cancels and plays the
		// out-animation. Both paths return false.
		InputManager.getInstance().addMouseCallback(this, 0, null, null,
			(CEvent e) =>
			{
				var point = InputManager.getInstance().getPoint();
				if (AScomp.hitTestPoint(_isoClip.m_mc, point.x, point.y))
				{
					return false;
				}

				m_bCancel = true;
				_isoClip.startOut(null, false);
				return false;
			});
	}

	public void release()
	{
		InputManager.getInstance().delMouseCallback(this);
		if (_helpCaption != null)
		{
			_helpCaption.release();
		}
		_helpCaption = null;
		_buttonList.ForEach(a => ButtonManager.getInstance().delButton(a, true));
		_buttonList.Clear();

		if (_isoClip != null)
		{
			_isoClip.release();
		}
		_isoClip = null;
	}

	/// <summary>
	/// Reads the clip released by release, so it must be read before release.
	/// </summary>
	public bool m_bEnd
	{
		get { return _isoClip.m_bEnd; }
	}

	public bool m_bCancel
	{
		get;
		private set;
	}

	/// <summary>
	/// Stays 0 until a menu button is pressed; on cancel it keeps its previous value.
	/// </summary>
	public int m_order
	{
		get;
		private set;
	}

	void _menuButtonHandler(ButtonBase bb, AsPoint pos)
	{
		// The button's position in _buttonList picks the OrderInfo at the same position.
		m_order = _orderInfoList[_buttonList.IndexOf(bb)].m_order;
		_isoClip.startOut(null, false);
	}
}

/// <summary>
/// Shows a caption view while a press stays on one of the listed areas, and hides it when the
/// pointer leaves that area or is released.
/// </summary>
public class HelpCaptionController
{
	public class HelpCaptionInfo
	{
		public readonly MovieClip m_areaMc;
		public readonly string m_title;
		public readonly string m_text;

		public HelpCaptionInfo(MovieClip areaMc, string title, string text)
		{
			m_areaMc = areaMc;
			m_title = title;
			m_text = text;
		}
	}

	private List<HelpCaptionInfo> _infoList = new List<HelpCaptionInfo>();
	private HelpCaptionView _view;
	private MovieClip _current;

	public HelpCaptionController(DisplayObjectContainer parent, List<HelpCaptionInfo> list, HelpCaptionViewFactory factory)
	{
		_infoList = list;
		_view = factory.create(parent);
		_view.setVisible(false);

		InputManager.getInstance().addMouseCallback(this, 0, _cbMouseMove, null, _cbMouseUp, _cbMouseDown);
	}

	public void release()
	{
		InputManager.getInstance().delMouseCallback(this);

		_current = null;
		if (_view != null)
		{
			_view.release();
		}
		_view = null;
	}

	bool _cbMouseDown(CEvent e)
	{
		MouseEvent me = e as MouseEvent;
		// Stage coordinates are clamped to 1024 by 576 before hit testing.
		AsPoint pos = new AsPoint(Mathf.Max(0, Mathf.Min(1024f, me.stageX)), Mathf.Max(0, Mathf.Min(576f, me.stageY)));
		// Each area hit is processed in list order, so if areas overlap, the last one hit sets the
		// caption.
		_infoList.ForEach(
			a =>
			{
				if (!AScomp.hitTestPoint(a.m_areaMc, pos.x, pos.y))
				{
					return;
				}
				AsPoint screenPos = new AsPoint(a.m_areaMc.localToGlobal(new Vector2()));
				_current = a.m_areaMc;
				_view.setVisible(true);
				_view.setCaption(a);
				// The caption's right part lines up near the area's right edge. For example, an
				// area at x 900 with width 40 and a view 300 wide gives 900 − 270 + 40 = 670;
				// setPos then clamps it.
				_view.setPos(screenPos.x - _view.m_width * 0.9f + a.m_areaMc.width, screenPos.y);
			});
		return false;
	}

	bool _cbMouseMove(CEvent e)
	{
		MouseEvent me = e as MouseEvent;
		AsPoint pos = new AsPoint(Mathf.Max(0, Mathf.Min(1024f, me.stageX)), Mathf.Max(0, Mathf.Min(576f, me.stageY)));
		if (_current == null)
		{
			return false;
		}
		// Leaving the area hides the caption, but _current stays set until release, so coming back
		// does not reshow it.
		if (!AScomp.hitTestPoint(_current, pos.x, pos.y))
		{
			_view.setVisible(false);
		}

		return false;
	}

	bool _cbMouseUp(CEvent cevent)
	{
		_current = null;
		_view.setVisible(false);
		return false;
	}

	public class HelpCaptionView
	{
		public HelpCaptionView(DisplayObjectContainer parent)
		{
			m_mc = createMc();
			parent.addChild(m_mc);
		}

		public MovieClip m_mc { get; private set; }

		public virtual void release()
		{
			ZnUtils.removeParent(m_mc);

			m_mc = null;
		}

		public virtual void setCaption(HelpCaptionInfo info)
		{
			updateTitle(info.m_title);
			updateText(info.m_text);
		}

		public virtual void setVisible(bool bVisible)
		{
			m_mc.visible = bVisible;
		}

		public virtual void setPos(float x, float y)
		{
			// The caption sits above the given y and is clamped between 80 and 576 minus its
			// height. For example, y 100 with height 60 gives 40, which becomes 80.
			y -= m_mc.height;
			if (y + m_mc.height > 576f)
			{
				m_mc.y = 576f - m_mc.height;
			}
			else if (y < 80f)
			{
				m_mc.y = 80f;
			}
			else
			{
				m_mc.y = y;
			}

			// Horizontally it is kept within 0 and 1024 minus its width.
			if (x + m_mc.width > 1024f)
			{
				m_mc.x = 1024f - m_mc.width;
			}
			else if (x < 0)
			{
				m_mc.x = 0;
			}
			else
			{
				m_mc.x = x;
			}
		}

		public virtual float m_width
		{
			// Returns 0 after release clears the clip.
			get { return m_mc != null ? m_mc.width : 0; }
		}

		protected virtual MovieClip createMc()
		{
			return ResourceManager.getInstance().createResource("PopupCaptionMc", MultiLobbyProcessMain.m_swfName);
		}

		protected virtual void updateTitle(string title)
		{
			TextControl.setText(m_mc.getChildByTree("NameTextMc.textDt"), title);
		}

		protected virtual void updateText(string text)
		{
			TextControl.setText(m_mc.getChildByTree("DetailsTextMc.textDt"), text);
		}
	}

	public class HelpCaptionViewFactory
	{
		/// <summary>
		/// Subclasses can override this to supply another HelpCaptionView.
		/// </summary>
		public virtual HelpCaptionView create(DisplayObjectContainer parent)
		{
			return new HelpCaptionView(parent);
		}
	}
}
