/*
 * Builds a header of page tab buttons plus left and right arrow buttons, and turns their clicks
 * into events. Cloned items are left out of the header. The clip is switched to a label named
 * after the remaining item count, and each item is bound to a numbered child clip. A tab click is
 * reported with its position relative to the focused tab. initialize(id) sets the first focus and
 * enables everything, and release() tears down the buttons and events.
 */
using pumpkin.display;
using System;
using System.Collections.Generic;
using System.Linq;
public class SideScrollPageTransitionMenu
{
    private const string _LABEL_SUFIX = "banner";
    private const string _MC_PREFIX = "pageMc";
    /// <summary>
    /// Each event starts as an empty delegate, so raising it needs no null check until release()
    /// sets it to null.
    /// </summary>
    public event Action<ISideScrollItem, MovieClip> m_pageButtonNewed = (p, p2) => { };
    public event Action<string, ClickPlacement> m_pageButtonClicked = (p, p2) => { };
    public event Action m_leftArrowButtonClicked = () => { };
    public event Action m_rightArrowButtonClicked = () => { };
    private readonly List<SideScrollPageButton> _aHeaderButton;
    private ButtonBase _leftButton;
    private ButtonBase _rightButton;
    private Action<ISideScrollItem, MovieClip> _cbNewed;

    #region Public

    public enum ClickPlacement
    {
        Left,
        None,
        Right,
    }

    public SideScrollPageTransitionMenu(MovieClip headerMc, MovieClip leftArrowMc, MovieClip rightArrowMc, 
                                        List<ISideScrollItem> aItem)
    {
        // Only items with m_bCloned false get a tab.
        List<ISideScrollItem> notClonedPage = aItem.Where(p => !p.m_bCloned).ToList();
        // With 3 uncloned items this stops on the label "3banner".
        ZnUtils.StopLabel(headerMc, notClonedPage.Count + _LABEL_SUFIX);
        // The i-th uncloned item, counting from 0, is bound to the child "pageMc" + (i + 1): the
        // first gets pageMc1, the third pageMc3. Each button is made through the overridable
        // _onButtonCreating.
        _aHeaderButton = notClonedPage.Select((p, i) => new {item = p, num = i + 1})
                                      .Select(p => new {item = p.item, mc = headerMc.getChildByName(_MC_PREFIX + p.num) as MovieClip})
                                      .Select(p => _onButtonCreating(p.mc, p.item))
                                      .ToList();
        _aHeaderButton.ForEach(p =>
        {
            p.m_newed += _pageButtonNewed;
            p.m_clicked += _itemClicked;
        });
        _leftButton = ButtonManager.getInstance().createButton(leftArrowMc, _leftButtonClicked);
        _rightButton = ButtonManager.getInstance().createButton(rightArrowMc, _rightButtonClicked);
    }

    public List<SideScrollPageButton> m_aHeaderButton
    {
        // Returns a copy, so callers cannot add or remove buttons from the internal list.
        get { return new List<SideScrollPageButton>(_aHeaderButton); }
    }

    public void release()
    {
        // Releases each tab before clearing the list, and deletes the arrow buttons through
        // ButtonManager.
        _aHeaderButton.ForEach(p => p.release());
        _aHeaderButton.Clear();

        if (_leftButton != null)
        {
            ButtonManager.getInstance().delButton(_leftButton, true);
            _leftButton = null;
        }

        if (_rightButton != null)
        {
            ButtonManager.getInstance().delButton(_rightButton, true);
            _rightButton = null;
        }

        m_pageButtonNewed = null;
        m_pageButtonClicked = null;
        m_leftArrowButtonClicked = null;
        m_rightArrowButtonClicked = null;
    }

    public void initialize(string id)
    {
        // The button whose m_id equals id is focused, and every other one is unfocused. If none
        // matches, all end up unfocused, and a later tab click throws in _itemClicked.
        _aHeaderButton.Where(p => p.m_id == id).ToList().ForEach(p => p.initialize(true));
        _aHeaderButton.Where(p => p.m_id != id).ToList().ForEach(p => p.initialize(false));
        enable(true);
    }

    public void enable(bool bEnable)
    {
        _aHeaderButton.ForEach(p => p.enable(bEnable));
        if (_leftButton != null) { _leftButton.enable(bEnable); }
        if (_rightButton != null) { _rightButton.enable(bEnable); }
    }

    public void focus(ISideScrollItem item)
    {
        string id = item.m_id;
        // First throws InvalidOperationException when no button has this id. Only the matching
        // button changes; others keep their focus state unless unfocus() is called first.
        SideScrollPageButton instance = _aHeaderButton.First(p => p.m_id == id);
        instance.focus();
    }

    public void unfocus()
    {
        _aHeaderButton.ForEach(p => p.unfocus());
    }

    public void updateNew(bool bNew, string id)
    {
        _aHeaderButton.Where(p => p.m_id == id).ToList().ForEach(p => p.updateNew(bNew));
    }

    #endregion //Public
    //----------------------------------------------------------------
    #region Protected

    protected virtual SideScrollPageButton _onButtonCreating(MovieClip rootMc, ISideScrollItem notClonedItem)
    {
        return new SideScrollPageButton(rootMc, notClonedItem);
    }

    #endregion //Protected
    //================================================================
    #region Private

    private void _pageButtonNewed(ISideScrollItem item, MovieClip mc)
    {
        m_pageButtonNewed(item, mc);
    }

    private void _itemClicked(SideScrollPageButton button)
    {
        // Compares list positions: with the focused tab at index 1, clicking index 3 gives Right,
        // index 0 gives Left, and the focused tab itself gives None.
        var placement = ClickPlacement.None;
        int clickedItemIndex = _aHeaderButton.IndexOf(button);
        // Needs at least one focused button, or First throws. If several are focused, the earliest
        // one counts.
        int focusedItemIndex = _aHeaderButton.IndexOf(_aHeaderButton.First(p => p.m_bIsFocus));
        if (clickedItemIndex < focusedItemIndex)
        {
            placement = ClickPlacement.Left;
        }
        else if (clickedItemIndex > focusedItemIndex)
        {
            placement = ClickPlacement.Right;
        }
        m_pageButtonClicked(button.m_id, placement);
    }

    private void _leftButtonClicked(ButtonBase btn, AsPoint pos)
    {
        m_leftArrowButtonClicked();
    }

    private void _rightButtonClicked(ButtonBase btn, AsPoint pos)
    {
        m_rightArrowButtonClicked();
    }

    #endregion //Private
}
