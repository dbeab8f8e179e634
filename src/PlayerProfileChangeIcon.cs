using System.Collections.Generic;
using pumpkin.display;

/// <summary>
/// Stands in for the missing character icon selection window of the player profile
/// (PlayerProfileControl), built as the title selection beside it (PlayerProfileTitle): the held
/// icons a page at a time, marked new when got after the last opening, sortable by the date got
/// (PlayerProfileChangeIconSort: 0 newest first, 1 oldest first). A tap on an icon chooses it and
/// ends the window; the close button ends it with no choice (-1). The owner runs control() until
/// m_isEnd, then reads m_selectIconId and calls Release().
/// </summary>
public class PlayerProfileChangeIcon
{
	private const string _SWF_PATH = "Profile/UI_Profile.swf";
	//! 1ページのアイコン数.
	private const int _PAGE_ICON_NUM = 12;

	private DisplayObjectContainer _parent;
	private MovieClip _mc;
	private List<PlayerProfileCharacterIconData> _aIcon;
	private int _currentIconId;
	private int _beforOpenDate;
	private int _page;
	private List<ButtonBase> _aButton = new List<ButtonBase>();
	private List<PngImageLoader> _aImage = new List<PngImageLoader>();
	private PlayerProfileChangeIconSort _sortWindow;
	private bool _bEnd;
	private int _selectIconId = -1;

	public bool m_isEnd { get { return _bEnd; } }
	public int m_selectIconId { get { return _selectIconId; } }

	public PlayerProfileChangeIcon(DisplayObjectContainer parent, int currentIconId, List<PlayerProfileCharacterIconData> aIcon, int beforOpenDate)
	{
		_parent = parent;
		_currentIconId = currentIconId;
		_aIcon = new List<PlayerProfileCharacterIconData>(aIcon);
		_beforOpenDate = beforOpenDate;
		_mc = ResourceManager.getInstance().createResource("PlayerIconSelect", _SWF_PATH);
		_parent.addChild(_mc);

		TextControl.setIdText(_mc.getChildByTree("closeBtn.textMc.textDt"), 9);
		TextControl.setIdText(_mc.getChildByTree("changeBtn.textMc.textDt"), 955);
		_addButton(_mc.getChildByName("closeBtn"), (ButtonBase b, AsPoint pt) => { _bEnd = true; });
		_addButton(_mc.getChildByName("changeBtn"), _cbSortButton);
		_addButton(_mc.getChildByName("prevBtn"), (ButtonBase b, AsPoint pt) => { _changePage(-1); });
		_addButton(_mc.getChildByName("nextBtn"), (ButtonBase b, AsPoint pt) => { _changePage(1); });
		for (int i = 0; i < _PAGE_ICON_NUM; i++)
		{
			int slot = i;
			_addButton(_mc.getChildByName("icon" + (i + 1) + "Mc"), (ButtonBase b, AsPoint pt) => { _cbSelectIcon(slot); });
		}
		_sort(PlayerProfileTitle.SORT_NEW);
	}

	private void _addButton(DisplayObject mc, ZnCallback.ButtonCallback cb)
	{
		ButtonBase button = new ButtonBase(mc, cb);
		ButtonManager.getInstance().addButton(button);
		_aButton.Add(button);
	}

	public void Release()
	{
		foreach (ButtonBase button in _aButton)
		{
			ButtonManager.getInstance().delButton(button);
		}
		_aButton.Clear();
		_releaseImage();
		if (_sortWindow != null)
		{
			_sortWindow.release();
		}
		_sortWindow = null;
		ZnUtils.removeParent(_mc);
		_mc = null;
		_parent = null;
	}

	public void control()
	{
		if (_sortWindow != null && _sortWindow.m_bClose)
		{
			bool bSelected = _sortWindow.m_bSelected;
			int sort = _sortWindow.m_selectId;
			_sortWindow.release();
			_sortWindow = null;
			_enable(true);
			if (bSelected)
			{
				_sort(sort);
			}
		}
	}

	private void _enable(bool b)
	{
		foreach (ButtonBase button in _aButton)
		{
			button.enable(b);
		}
	}

	private void _cbSortButton(ButtonBase b, AsPoint pt)
	{
		_enable(false);
		_sortWindow = new PlayerProfileChangeIconSort(_parent);
		_sortWindow.open();
	}

	/// <summary>
	/// Orders the icons by the date got, newest or oldest first, and shows the first page.
	/// </summary>
	private void _sort(int sort)
	{
		if (sort == PlayerProfileTitle.SORT_OLD)
		{
			_aIcon.Sort((a, b) => a.m_getDate.CompareTo(b.m_getDate));
			TextControl.setIdText(_mc.getChildByTree("changeBtn.textMc.textDt"), 956);
		}
		else
		{
			_aIcon.Sort((a, b) => b.m_getDate.CompareTo(a.m_getDate));
			TextControl.setIdText(_mc.getChildByTree("changeBtn.textMc.textDt"), 955);
		}
		_page = 0;
		_updatePage();
	}

	private int _pageMax { get { return System.Math.Max(0, (_aIcon.Count - 1) / _PAGE_ICON_NUM); } }

	private void _changePage(int add)
	{
		int page = System.Math.Min(_pageMax, System.Math.Max(0, _page + add));
		if (page != _page)
		{
			_page = page;
			_updatePage();
		}
	}

	private void _releaseImage()
	{
		foreach (PngImageLoader image in _aImage)
		{
			ZnUtils.removeParent(image);
			image.release();
		}
		_aImage.Clear();
	}

	private void _updatePage()
	{
		_releaseImage();
		for (int i = 0; i < _PAGE_ICON_NUM; i++)
		{
			int index = _page * _PAGE_ICON_NUM + i;
			PlayerProfileCharacterIconData icon = (index < _aIcon.Count) ? _aIcon[index] : null;
			MovieClip iconMc = _mc.getChildByName("icon" + (i + 1) + "Mc") as MovieClip;
			iconMc.visible = (icon != null);
			_aButton[4 + i].enable(icon != null);
			if (icon == null)
			{
				continue;
			}
			iconMc.getChildByName("newMc").visible = (icon.m_getDate > _beforOpenDate);
			iconMc.getChildByName("selectMc").visible = (icon.m_iconId == _currentIconId);
			if (icon.m_fileName != null)
			{
				PngImageLoader image = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + icon.m_fileName);
				(iconMc.getChildByName("iconNull") as DisplayObjectContainer).addChild(image);
				_aImage.Add(image);
			}
		}
	}

	private void _cbSelectIcon(int slot)
	{
		int index = _page * _PAGE_ICON_NUM + slot;
		if (index >= _aIcon.Count)
		{
			return;
		}
		_selectIconId = _aIcon[index].m_iconId;
		_bEnd = true;
	}
}
