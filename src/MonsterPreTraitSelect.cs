/*
 * Builds and runs a panel for picking traits from two parent monster profiles. The constructor
 * filters each parent's trait list, works out a count from the child's slot number, and hands both
 * lists to the base construct; _initialize, an override that receives those same lists, fills the
 * two parent panels, selects the traits the child cannot remove, and selects every removable trait
 * at once when they all fit. Clicking a parent trait adds it to the result slots through
 * _selectTrait, and clicking a result slot runs _cbRemoveClick. _aButton, _aList and _aCheck are
 * parallel lists indexed together, and pressing a details button opens an ability window that
 * closes on mouse up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class MonsterPreTraitSelect : MonsterSelectBase
{
    /// <summary>
    /// Number of trait slot clips filled in each parent's panel by _settingTrait.
    /// </summary>
    private static int BASE_MAX = 4;
    /// <summary>
    /// Number of slot clips in the result panel; clips at indices from _selectMax up to this value
    /// are hidden.
    /// </summary>
    private static int SELECT_MAX = 4;
    private static string _LABEL_COUNT_NORMAL = "normal";
    private static string _LABEL_COUNT_REACH = "Reach";
    private static string _LABEL_COUNT_FULL = "Full";
    /// <summary>
    /// Horizontal offset, leftwards, for the detail window opened from a result slot; parent-panel
    /// detail windows open to the right of their button instead.
    /// </summary>
    private static float _SELECT_DETAIL_POS_X = -800f;
    /// <summary>
    /// Number of result entries the player cannot undo. It is set to _aSelect.Count after the
    /// parent panels are filled, and _cbReset keeps every entry below this index.
    /// </summary>
    private int _noSelect;
    /// <summary>
    /// Set when neither parent offers a removable trait, so nothing is left to pick.
    /// </summary>
    private bool _bNoneSelect;
    private ProfileMonster _monster;
    private ProfileMonster _femaleProf;
    private ProfileMonster _maleProf;
    /// <summary>
    /// Parallel to _aButton and _aList: true where that parent trait button shows its check icon.
    /// </summary>
    private ArrayList _aCheck;
    /// <summary>
    /// Maps a trait id to the first parent button created for it. _selectOnFirst uses it and then
    /// drops it, but only when it selects everything automatically.
    /// </summary>
    private SortedList<int, ButtonBase> _aTraitButtonForFirst = new SortedList<int, ButtonBase>();
    /// <summary>
    /// Distinct ids of type-1 traits from parents that are not egg monsters. The detail window uses
    /// it to rebuild a trait with type 1 or 2.
    /// </summary>
    private ArrayList _aFixTrait;
    private ArrayList _aDetailBtn;
    /// <summary>
    /// Indexed by result slot; it holds null where the slot is empty or blank.
    /// </summary>
    private ArrayList _aSelectDetailBtn;
    private MonsterAbilityDetailWindow _abilityWindow;

    public MonsterPreTraitSelect(DisplayObjectContainer parent, ProfileMonster female, ProfileMonster male, ProfileMonster monster, ZnCallback.DefaultCallback cbWarning)
    {
        this._monster = monster;
        this._femaleProf = female;
        this._maleProf = male;
        this._aCheck = new ArrayList();
        this._aDetailBtn = new ArrayList();
        this._aSelectDetailBtn = new ArrayList();
        // The child's slot count minus one, raised by one for each distinct released type-1 id
        // from either parent. For example, 3 slots and two such ids give 2 + 2 = 4, which is
        // passed to construct.
        int num1 = this._monster.m_traitSlotNum - 1;
        ArrayList arrayList1 = new ArrayList();
        this._aFixTrait = new ArrayList();
        ArrayList arrayList2 = new ArrayList();
        foreach (ProfileMonsterTrait current in this._femaleProf.m_aTrait)
        {
            // A type-1 trait is dropped when its parent is an egg monster, and also when the
            // parent's traits are not released. Its id is still recorded in _aFixTrait in the
            // second case.
            if (current.m_type == 1)
            {
                if (this._femaleProf.m_bEggMons)
                    continue;
                if (!this._aFixTrait.Contains((object)current.m_id))
                    this._aFixTrait.Add((object)current.m_id);
                if (!this._femaleProf.isTraitRelease())
                    continue;
                if (!arrayList1.Contains((object)current.m_id))
                {
                    arrayList1.Add((object)current.m_id);
                    ++num1;
                }
            }
            arrayList2.Add((object)current);
        }
        ArrayList arrayList3 = new ArrayList();
        // Same pass for the male parent. arrayList1 is shared, so an id released by both parents
        // raises the count only once.
        foreach (ProfileMonsterTrait current in this._maleProf.m_aTrait)
        {
            if (current.m_type == 1)
            {
                if (this._maleProf.m_bEggMons)
                    continue;
                if (!this._aFixTrait.Contains((object)current.m_id))
                    this._aFixTrait.Add((object)current.m_id);
                if (!this._maleProf.isTraitRelease())
                    continue;
                if (!arrayList1.Contains((object)current.m_id))
                {
                    arrayList1.Add((object)current.m_id);
                    ++num1;
                }
            }
            arrayList3.Add((object)current);
        }
        // Keeps a trait unless it has another type but shares an id with a recorded type-1 trait.
        // This way a trait held as type 1 by either parent never also shows as an ordinary copy.
        ArrayList aFemaleTrait = new ArrayList();
        foreach (ProfileMonsterTrait current in arrayList2)
        {
            if (!this._aFixTrait.Contains((object)current.m_id) || current.m_type == 1)
                aFemaleTrait.Add((object)current);
        }
        ArrayList aMaleTrait = new ArrayList();
        foreach (ProfileMonsterTrait current in arrayList3)
        {
            if (!this._aFixTrait.Contains((object)current.m_id) || current.m_type == 1)
                aMaleTrait.Add((object)current);
        }
        // The down and up handlers open and close the ability detail window.
        InputManager.getInstance().addMouseCallback((DisplayObject)this, 1, null, null, new InputManager.InputCallbackFunc(this._cbMouseUp), new InputManager.InputCallbackFunc(this._cbMouseDown), 0);
        MovieClip mc = ResourceManager.getInstance().createResource("skillSelectMc", AScomp.toString(MonsterCoupleProcess.getRegistFileNameArray()[0]));
        this.construct(parent, mc, aFemaleTrait, aMaleTrait, num1, cbWarning);
    }

    public bool m_bNoneSelect
    {
        get
        {
            return this._bNoneSelect;
        }
    }

    public override void release()
    {
        base.release();
        InputManager.getInstance().delMouseCallback((DisplayObject)this);
        this._aDetailBtn = (ArrayList)null;
        this._aSelectDetailBtn = (ArrayList)null;
        this._aFixTrait = (ArrayList)null;
    }

    public void restart()
    {
        this._bSelect = false;
        this._step(2);
    }

    public override void control()
    {
        base.control();
    }

    private MovieClip _getTraicMc(MovieClip mc, int num)
    {
        // Slot clips are named from 1, so index 0 maps to "skill1Mc".
        return ((DisplayObjectContainer)mc).getChildByName("skill" + (num + 1) + "Mc") as MovieClip;
    }

    protected override void _initialize(ArrayList aFemaleTrait, ArrayList aMaleTrait)
    {
        TextControl.setText((DisplayObject)((DisplayObjectContainer)this._mc).getChildByTree("baseMc.skillFemaleTitleDt"), Printf.printf(MessageManager.getInstance().getMessage(1554), (object)this._femaleProf.m_nick), false, true, (ColorTransform)null, false);
        TextControl.setText((DisplayObject)((DisplayObjectContainer)this._mc).getChildByTree("baseMc.skillMaleTitleDt"), Printf.printf(MessageManager.getInstance().getMessage(1553), (object)this._maleProf.m_nick), false, true, (ColorTransform)null, false);
        TextControl.setIdText((DisplayObject)((DisplayObjectContainer)this._mc).getChildByTree("baseMc.skillSelectTitleDt"), 1557, false, true);
        TextControl.setIdText((DisplayObject)((DisplayObjectContainer)this._mc).getChildByTree("baseMc.warningMc.text1Mc.textDt"), 1551, false, true);
        TextControl.setIdText((DisplayObject)((DisplayObjectContainer)this._mc).getChildByTree("baseMc.warningMc.text2Mc.textDt"), 1552, false, true);
        this._setCount(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.TraitCount1Mc") as MovieClip, this._femaleProf.m_numCouple);
        this._setCount(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.TraitCount2Mc") as MovieClip, this._maleProf.m_numCouple);
        // The third counter shows both parents' couple counts plus one, capped at 999 like the
        // display value in _setCount.
        int count = Mathf.Min(this._femaleProf.m_numCouple + this._maleProf.m_numCouple + 1, 999);
        this._setCount(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.TraitCount3Mc") as MovieClip, count);
        // index is declared outside the loop so that the hiding loop below carries on from
        // _selectMax.
        int index = 0;
        for (; index < this._selectMax; ++index)
        {
            MovieClip traitMc = this._getTraicMc(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.getSkillMc") as MovieClip, index);
            TextControl.setText((DisplayObject)((DisplayObjectContainer)traitMc).getChildByTree("textMc.textDt"), "－－－－－－－－－－－－", false, true, (ColorTransform)null, false);
            ((DisplayObject)((DisplayObjectContainer)traitMc).getChildByName("DetailsBtnMc")).visible = false;
            // A null placeholder is added per result slot so that _selectTrait can assign
            // _aSelectDetailBtn[num] by index. It must run before _settingTrait, which selects the
            // forced traits.
            this._aSelectDetailBtn.Add((object)null);
        }
        this._settingTrait(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.skillFemaleMc") as MovieClip, aFemaleTrait, MonsterPreTraitSelect.BASE_MAX);
        this._settingTrait(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.skillMaleMc") as MovieClip, aMaleTrait, MonsterPreTraitSelect.BASE_MAX);
        // Overwrites the increments made in _settingTrait with the number of entries the forced
        // selections left in _aSelect.
        this._noSelect = this._aSelect.Count;
        for (; index < MonsterPreTraitSelect.SELECT_MAX; ++index)
        {
            MovieClip traitMc = this._getTraicMc(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.getSkillMc") as MovieClip, index);
            ((DisplayObject)traitMc).visible = false;
        }
        // No parent trait produced a clickable button, so there is nothing to reset.
        if (this._aButton.Count == 0)
        {
            this._resetBtn.visible(false);
            this._bNoneSelect = true;
        }
        this._selectOnFirst(aFemaleTrait, aMaleTrait);
    }

    /// <summary>
    /// If every distinct removable trait fits into the slots not taken by fixed ones, all of them
    /// are selected and checked at once. For example, with _selectMax 4, one distinct fixed id and
    /// three distinct removable ids, 3 &lt;= 4 - 1, so all three are picked.
    /// </summary>
    private void _selectOnFirst(ArrayList aTraitX, ArrayList aTraitY)
    {
        List<ProfileMonsterTrait> list = aTraitX.OfType<ProfileMonsterTrait>().ToList<ProfileMonsterTrait>();
        List<ProfileMonsterTrait> second = aTraitY.OfType<ProfileMonsterTrait>().ToList<ProfileMonsterTrait>();
        List<ProfileMonsterTrait> source = list.Concat<ProfileMonsterTrait>((IEnumerable<ProfileMonsterTrait>)second).ToList<ProfileMonsterTrait>();
        // Removable traits of a type other than 1, with one kept per id, taking the first in
        // parent order.
        List<ProfileMonsterTrait> aSelectableDistinct = source.Where<ProfileMonsterTrait>(p => this._monster.canRemoveTrait(p.m_id) && p.m_type != 1).GroupBy<ProfileMonsterTrait, int>(p => p.m_id).Select<IGrouping<int, ProfileMonsterTrait>, ProfileMonsterTrait>(p => p.First<ProfileMonsterTrait>()).ToList<ProfileMonsterTrait>();
        // Counts distinct ids that cannot be picked or removed, either because the child cannot
        // remove them or because they are type 1.
        int count = source.Where<ProfileMonsterTrait>(p =>
        {
            if (!this._monster.canRemoveTrait(p.m_id))
                return true;
            return p.m_type == 1;
        }).GroupBy<ProfileMonsterTrait, int>(p => p.m_id).Count<IGrouping<int, ProfileMonsterTrait>>();
        if (aSelectableDistinct.Count <= this._selectMax - count)
        {
            aSelectableDistinct.ForEach((Action<ProfileMonsterTrait>)(p => this._selectTrait(p)));
            // Only the first button per id is checked, so a second parent's copy of the same id
            // stays unchecked here. _disableSelectButton, run by each _selectTrait, disables it
            // unless the trait allows duplication.
            List<ButtonBase> list1 = this._aTraitButtonForFirst.Where<KeyValuePair<int, ButtonBase>>(p => aSelectableDistinct.Any<ProfileMonsterTrait>(q => q.m_id == p.Key)).Select<KeyValuePair<int, ButtonBase>, ButtonBase>(p => p.Value).ToList<ButtonBase>();
            list1.ForEach((Action<ButtonBase>)(p => ((DisplayObjectContainer)p.movie).getChildByName("checkIcon").visible = true));
            list1.ForEach((Action<ButtonBase>)(p => this._aCheck[AScomp.indexOf((ArrayList)this._aButton, (object)p)] = (object)true));
            this._aTraitButtonForFirst.Clear();
            this._aTraitButtonForFirst = (SortedList<int, ButtonBase>)null;
        }
    }

    /// <summary>
    /// Shows count on the counter clip and picks its label by comparing with the species' latent
    /// trait open number. That number comes from the male's species when the female is an egg
    /// monster. With 5, counts of 5 or more show Full, 4 shows Reach, and lower counts show normal.
    /// </summary>
    protected void _setCount(MovieClip mc, int count)
    {
        TextControl.setIdText((DisplayObject)((DisplayObjectContainer)mc).getChildByTree("TitleTextMc.textDt"), 1561, false, true);
        int value = ZnUtils.min(count, 999);
        TextControl.setText((DisplayObject)((DisplayObjectContainer)mc).getChildByTree("NumTextMc.textDt"), ZnUtils.int2zen(value), false, true, (ColorTransform)null, false);
        int num = !this._femaleProf.m_bEggMons ? this._femaleProf.m_profSpecies.m_latentTraitOpenNum : this._maleProf.m_profSpecies.m_latentTraitOpenNum;
        if (count >= num)
            ZnUtils.StopLabel((DisplayObject)mc, MonsterPreTraitSelect._LABEL_COUNT_FULL);
        else if (count == num - 1)
            ZnUtils.StopLabel((DisplayObject)mc, MonsterPreTraitSelect._LABEL_COUNT_REACH);
        else
            ZnUtils.StopLabel((DisplayObject)mc, MonsterPreTraitSelect._LABEL_COUNT_NORMAL);
    }

    /// <summary>
    /// Fills up to num slot clips of one parent panel and hides the clips that have no trait. A
    /// removable trait that is not type 1 gets a clickable button, added to _aButton, _aList and
    /// _aCheck at the same index. Any other trait is selected straight into the result panel and
    /// drawn disabled.
    /// </summary>
    private void _settingTrait(MovieClip mc, ArrayList aTrait, int num)
    {
        for (int index = 0; index < num; ++index)
        {
            ProfileMonsterTrait trait = index < aTrait.Count ? aTrait[index] as ProfileMonsterTrait : (ProfileMonsterTrait)null;
            MovieClip traitMc = this._getTraicMc(mc, index);
            if (trait != null)
            {
                this._setTrait(traitMc, trait);
                if (this._monster.canRemoveTrait(trait.m_id) && trait.m_type != 1)
                {
                    ButtonBase button = new ButtonBase((DisplayObject)traitMc, new ZnCallback.ButtonCallback(this._cbTraitClick), (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null);
                    this._aButton.Add((object)button);
                    if (!this._aTraitButtonForFirst.ContainsKey(trait.m_id))
                        this._aTraitButtonForFirst.Add(trait.m_id, button);
                    this._aList.Add((object)trait);
                    this._aCheck.Add((object)false);
                    ButtonManager.getInstance().addButton(button, 0, false);
                }
                else
                {
                    ++this._noSelect;
                    this._selectTrait(trait);
                    ZnUtils.StopLabel((DisplayObject)traitMc, "disable");
                }
                ((DisplayObject)((DisplayObjectContainer)traitMc).getChildByName("checkIcon")).visible = false;
                // Every shown trait gets a details button carrying its id. These are hit-tested by
                // hand in _cbMouseDown and are not registered with ButtonManager.
                ButtonBase buttonBase = new ButtonBase((DisplayObject)((DisplayObjectContainer)traitMc).getChildByName("DetailsBtnMc"), (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null);
                buttonBase.setId(trait.m_id);
                this._aDetailBtn.Add((object)buttonBase);
            }
            else
                ((DisplayObject)traitMc).visible = false;
        }
    }

    private void _setTrait(MovieClip traitMc, ProfileMonsterTrait trait)
    {
        // When the trait has no parameters, the clip is left as it was.
        TraitParam traitParam = SkillManager.getInstance().getTraitParam((object)trait.m_id);
        if (traitParam == null)
            return;
        ((DisplayObject)traitMc).visible = true;
        TextControl.setText((DisplayObject)((DisplayObjectContainer)traitMc).getChildByTree("textMc.textDt"), traitParam.m_name, false, true, (ColorTransform)null, false);
    }

    /// <summary>
    /// Clears the result slots from _noSelect up to 4, keeping the forced selections below it. It
    /// then unchecks and re-enables every parent button, removes the result-slot buttons, and lets
    /// _checkSelectButton recompute what is enabled.
    /// </summary>
    protected override void _cbReset(ButtonBase button, AsPoint pt)
    {
        for (int index = this._noSelect; index < 4; ++index)
        {
            // _resetSelectMc takes a 1-based slot number.
            this._resetSelectMc(index + 1);
            if (index < this._aSelect.Count)
                this._aSelect[index] = (object)null;
            if (index < this._aSelectDetailBtn.Count)
                this._aSelectDetailBtn[index] = (object)null;
        }
        foreach (ButtonBase current in this._aButton)
        {
            current.enable(true);
            ((DisplayObject)((DisplayObjectContainer)current.movie).getChildByName("checkIcon")).visible = false;
        }
        for (int index = 0; index < this._aCheck.Count; ++index)
            this._aCheck[index] = (object)false;
        if (this._noSelect == 0)
            AScomp.splice(this._aSelect, 0, -1, (object)null);
        // Entries are set to null rather than removed, so _aSelectButton keeps its slot indexing.
        for (int index = 0; index < this._aSelectButton.Count; ++index)
        {
            ButtonBase button1 = this._aSelectButton[index] as ButtonBase;
            if (button1 != null)
                ButtonManager.getInstance().delButton(button1, true);
            this._aSelectButton[index] = (object)null;
        }
        this._checkSelectButton();
    }

    /// <summary>
    /// Redraws result slot num, counted from 1, as an empty dashed line with its details button
    /// hidden.
    /// </summary>
    protected override void _resetSelectMc(int num)
    {
        MovieClip traitMc = this._getTraicMc(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.getSkillMc") as MovieClip, num - 1);
        TextControl.setText((DisplayObject)((DisplayObjectContainer)traitMc).getChildByTree("textMc.textDt"), "－－－－－－－－－－－－", false, true, (ColorTransform)null, false);
        ((DisplayObject)((DisplayObjectContainer)traitMc).getChildByName("DetailsBtnMc")).visible = false;
    }

    /// <summary>
    /// Only result slots holding a removable button are counted, so forced selections, which have
    /// null buttons, do not count against the limit.
    /// </summary>
    private void _cbTraitClick(ButtonBase button, AsPoint pt)
    {
        int num1 = 0;
        foreach (ButtonBase current in this._aSelectButton)
        {
            if (current != null)
                ++num1;
        }
        if (num1 >= this._selectMax)
            return;
        // The button's position in _aButton is also its index into _aCheck and _aList.
        int num2 = AScomp.indexOf((ArrayList)this._aButton, (object)button);
        ((DisplayObject)((DisplayObjectContainer)button.movie).getChildByName("checkIcon")).visible = true;
        this._aCheck[num2] = (object)true;
        ProfileMonsterTrait trait = this._aList[num2] as ProfileMonsterTrait;
        this._selectTrait(trait);
        int num3 = num1 + 1;
        // All parent buttons are disabled after _selectTrait, because _selectTrait's own
        // re-enabling pass would otherwise undo it.
        if (num3 != this._selectMax)
            return;
        foreach (ButtonBase current in this._aButton)
            current.enable(false);
    }

    /// <summary>
    /// Adds trait to the next result slot and draws it. An id already selected is ignored unless
    /// its parameters allow duplication, and a missing parameter counts as not duplicable.
    /// </summary>
    private void _selectTrait(ProfileMonsterTrait trait)
    {
        foreach (ProfileMonsterTrait current in this._aSelect)
        {
            if (current != null && current.m_id == trait.m_id)
            {
                TraitParam traitParam = SkillManager.getInstance().getTraitParam((object)trait.m_id);
                if (traitParam == null || !traitParam.m_bDuplication)
                    return;
            }
        }
        // _addSelect returns the result slot index that _aSelectButton and _aSelectDetailBtn are
        // indexed by.
        int num = this._addSelect(trait);
        MovieClip traitMc = this._getTraicMc(((DisplayObjectContainer)this._mc).getChildByTree("baseMc.getSkillMc") as MovieClip, num);
        this._setTrait(traitMc, trait);
        if (this._monster.canRemoveTrait(trait.m_id) && trait.m_type != 1)
        {
            // A removable selection gets a button that removes it on click. A forced one gets null
            // and the disabled label, so the player cannot undo it.
            ButtonBase button = new ButtonBase((DisplayObject)traitMc, new ZnCallback.ButtonCallback(this._cbRemoveClick), (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null);
            this._aSelectButton[num] = (object)button;
            ButtonManager.getInstance().addButton(button, 0, false);
        }
        else
        {
            this._aSelectButton[num] = (object)null;
            ZnUtils.StopLabel((DisplayObject)traitMc, "disable");
        }
        this._disableSelectButton();
        ButtonBase buttonBase = new ButtonBase((DisplayObject)((DisplayObjectContainer)traitMc).getChildByName("DetailsBtnMc"), (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null, (ZnCallback.ButtonCallback)null);
        buttonBase.setId(trait.m_id);
        buttonBase.visible(true);
        this._aSelectDetailBtn[num] = (object)buttonBase;
    }

    /// <summary>
    /// Counts every selection, forced ones included, and enables all parent buttons only while that
    /// count is below _selectMax.
    /// </summary>
    private void _checkSelectButton()
    {
        int num = 0;
        foreach (ProfileMonsterTrait current in this._aSelect)
        {
            if (current != null)
                ++num;
        }
        foreach (ButtonBase current in this._aButton)
            current.enable(num < this._selectMax);
    }

    /// <summary>
    /// After the count check, it disables each checked parent button, plus any whose id is already
    /// selected and does not allow duplication.
    /// </summary>
    protected override void _disableSelectButton()
    {
        this._checkSelectButton();
        for (int index = 0; index < this._aList.Count; ++index)
        {
            ButtonBase button = this._aButton[index] as ButtonBase;
            if (AScomp.toBoolean(this._aCheck[index]))
            {
                button.enable(false);
            }
            else
            {
                ProfileMonsterTrait trait = this._aList[index] as ProfileMonsterTrait;
                foreach (ProfileMonsterTrait current in this._aSelect)
                {
                    if (current != null && trait.m_id == current.m_id)
                    {
                        TraitParam traitParam = SkillManager.getInstance().getTraitParam((object)trait.m_id);
                        if (traitParam == null || !traitParam.m_bDuplication)
                            button.enable(false);
                    }
                }
            }
        }
    }

    protected override void _cbRemoveClick(ButtonBase button, AsPoint pt)
    {
        // Afterwards, every result slot left empty has its details button removed and released.
        base._cbRemoveClick(button, pt);
        for (int index = 0; index < this._aSelect.Count; ++index)
        {
            if (this._aSelect[index] == null)
            {
                ButtonBase button1 = this._aSelectDetailBtn[index] as ButtonBase;
                if (button1 != null)
                {
                    ButtonManager.getInstance().delButton(button1, true);
                    button1.release();
                }
                this._aSelectDetailBtn[index] = (object)null;
            }
        }
        // Check marks are rebuilt against a copy of the selection. A matching entry for a
        // duplicable id is used up, so each copy needs its own entry. For example, duplicable id 7
        // on both parents and selected once checks only the first copy in _aList, and the second
        // stays clickable.
        ArrayList arrayList = this._aSelect.Clone() as ArrayList;
        for (int index1 = 0; index1 < this._aList.Count; ++index1)
        {
            ProfileMonsterTrait trait = this._aList[index1] as ProfileMonsterTrait;
            bool flag = true;
            for (int index2 = 0; index2 < arrayList.Count; ++index2)
            {
                ProfileMonsterTrait profileMonsterTrait = arrayList[index2] as ProfileMonsterTrait;
                if (profileMonsterTrait != null && trait.m_id == profileMonsterTrait.m_id)
                {
                    TraitParam traitParam = SkillManager.getInstance().getTraitParam((object)trait.m_id);
                    if (traitParam != null && traitParam.m_bDuplication)
                        arrayList[index2] = (object)null;
                    // A match marks the button as checked and disabled. A non-duplicable entry is
                    // not used up, so all copies of that id are checked.
                    flag = false;
                    break;
                }
            }
            ButtonBase buttonBase = this._aButton[index1] as ButtonBase;
            buttonBase.enable(flag);
            ((DisplayObject)((DisplayObjectContainer)buttonBase.movie).getChildByName("checkIcon")).visible = !flag;
            this._aCheck[index1] = (object)!flag;
        }
        this._disableSelectButton();
    }

    /// <summary>
    /// Finds the details button under the pointer and opens an ability window for its trait id.
    /// Result-slot buttons are tested last, so they win over parent-panel ones. A window that is
    /// already open is not replaced.
    /// </summary>
    private bool _cbMouseDown(CEvent cevent)
    {
        AsPoint point = InputManager.getInstance().getPoint();
        int num = -1;
        AsPoint pos = new AsPoint();
        foreach (ButtonBase current in this._aDetailBtn)
        {
            MovieClip mc = current.getMc();
            if (((DisplayObject)mc).getBounds((DisplayObject)((DisplayObject)mc).stage).contains(point.x, point.y))
            {
                // The window anchors at the clip's global position, shifted right past the button
                // for parent panels.
                Vector2 globalPos = ((DisplayObject)((DisplayObject)mc).parent).localToGlobal(new Vector2(((DisplayObject)mc).x, ((DisplayObject)mc).y));
                num = current.m_id;
                pos = new AsPoint(globalPos);
                pos.x += ((DisplayObject)mc).width;
            }
        }
        foreach (ButtonBase current in this._aSelectDetailBtn)
        {
            if (current != null)
            {
                MovieClip mc = current.getMc();
                if (((DisplayObject)mc).getBounds((DisplayObject)((DisplayObject)mc).stage).contains(point.x, point.y))
                {
                    Vector2 globalPos = ((DisplayObject)((DisplayObject)mc).parent).localToGlobal(new Vector2(((DisplayObject)mc).x, ((DisplayObject)mc).y));
                    num = current.m_id;
                    pos = new AsPoint(globalPos);
                    pos.x += MonsterPreTraitSelect._SELECT_DETAIL_POS_X;
                }
            }
        }
        if (num != -1 && this._abilityWindow == null)
        {
            if (this._abilityWindow != null)
                this._abilityWindow.release();
            this._abilityWindow = new MonsterAbilityDetailWindow(ProcessMain.getInstance().getPriority(1), pos, new MonsterAbilityDetailWindow.callbackPosition(this._cbTraitSetPosition));
            // The trait is rebuilt from its id alone, with type 1 when the id is in _aFixTrait and
            // type 2 otherwise.
            this._abilityWindow.setTrait(new ProfileMonsterTrait(num, this._aFixTrait.Contains((object)num) ? 1 : 2));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Centres the window vertically on the anchor and clamps it inside a 576-pixel-high area. For
    /// example, anchor y 100 with height 300 gives -50, clamped to 0. Anchor y 500 with height 200
    /// gives 400, and since 600 &gt; 576 it moves to 376.
    /// </summary>
    private AsPoint _cbTraitSetPosition(AsPoint pos, MovieClip mc)
    {
        AsPoint asPoint = pos.clone();
        float num1 = ((DisplayObject)mc).height;
        asPoint.y -= num1 / 2f;
        if (asPoint.y < 0f)
            asPoint.y = 0.0f;
        if (asPoint.y + ((DisplayObject)mc).height > 576f)
            asPoint.y = 576f - ((DisplayObject)mc).height;
        return asPoint;
    }

    /// <summary>
    /// Closes the detail window opened on mouse down, so it stays open only while the pointer is
    /// held. It returns false when no window is open.
    /// </summary>
    private bool _cbMouseUp(CEvent cevent)
    {
        if (this._abilityWindow == null)
            return false;
        this._abilityWindow.release();
        this._abilityWindow = (MonsterAbilityDetailWindow)null;
        return true;
    }

    /// <summary>
    /// Returns the non-empty result slots in slot order, forced selections included.
    /// </summary>
    public ArrayList getSelectTrait()
    {
        ArrayList arrayList = new ArrayList();
        foreach (ProfileMonsterTrait current in this._aSelect)
        {
            if (current != null)
                arrayList.Add((object)current);
        }
        return arrayList;
    }

    protected override int _getSelectedNum()
    {
        return this.getSelectTrait().Count;
    }

    /// <summary>
    /// Counts distinct ids among the clickable parent traits, with a duplicable id counted once per
    /// occurrence, and then adds the forced selections. For example, ids 3, 3, 5 with 3 not
    /// duplicable and _noSelect 1 give 2 + 1 = 3.
    /// </summary>
    protected override int _getSelectedListMax()
    {
        ArrayList arrayList = new ArrayList();
        foreach (ProfileMonsterTrait current in this._aList)
        {
            TraitParam traitParam = SkillManager.getInstance().getTraitParam((object)current.m_id);
            if (traitParam != null && traitParam.m_bDuplication || AScomp.indexOf(arrayList, (object)current.m_id) == -1)
                arrayList.Add((object)current.m_id);
        }
        return arrayList.Count + this._noSelect;
    }
}
