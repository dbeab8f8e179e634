/*
 * List item for choosing the instructor monster. It shows that monster's skill slots, marks the
 * chosen slot, and shows the success percentage for each slot. _setMonsterIcon rebuilds the slot
 * clips each time a monster is bound. changeSeat, changeSlot and changePercentage then adjust the
 * four skill clips named skill1Mc through skill4Mc. Touch and hit tests are done on the item
 * clip's parent rather than on the item itself.
 */
using pumpkin.display;

public class SkillSynthesizeUIPartsMonsterSelectItemInstructor : MonsterSelectItemBase
{
    /// <summary>
    /// Format string read once from message 2580 when the type is first used, and passed to
    /// float.ToString for every percentage.
    /// </summary>
    private static readonly string _PERCENTAGE_FORMAT = MessageManager
        .getInstance().getMessage(2580);

    public SkillSynthesizeUIPartsMonsterSelectItemInstructor(
        int index,
        float itemHeight,
        int sortId,
        ZnCallback.IntCallback cbInRange,
        ZnCallback.IntCallback cbOutRange)
        : base(index, itemHeight, sortId, cbInRange, cbOutRange)
    {
        /* Intentionally Blank */
    }

    public void changeSlot(ProfileMonster profMonster, SkillSynthesizeSkillSlot slot)
    {
        if (_itemMc == null) return;

        // The slot id from toDefineInt is compared with the clip index from 1 to 4, so only the
        // clip with the matching index is marked.
        var num = SkillSynthesizeSkillSlotHelper.toDefineInt(slot);

        HelperSkillSlot.changeEnableAndDisable(_itemMc, slot);

        for (var i = 1; i <= 4; ++i)
        {
            var skillMc = _itemMc.getChildByName("skill" + i + "Mc") as DisplayObjectContainer;

            if (i == num)
            {
                // The bonus mark is shown only on the chosen slot, and only when the monster has
                // m_isCoupled set.
                skillMc.getChildByName("bonusMc").visible = profMonster.m_isCoupled;

                skillMc.getChildByName("onSkillMarkMc").visible = true;
            }
            else
            {
                skillMc.getChildByName("onSkillMarkMc").visible = false;

                skillMc.getChildByName("bonusMc").visible = false;
            }
        }
    }

    public void changePercentage(
        ProfileMonster monster,
        SkillSynthesizeData data,
        SkillSynthesizeBuff buff)
    {
        if (_itemMc == null) return;

        // The list is read at index i - 1 for clip i.
        var percentageList = SkillSynthesizePercentageCalculator
            .getPercentageList(monster, data, buff);

        var num = monster.m_skillSlotNum;
        var num2 = 0;

        for (var i = 1; i <= 4; ++i)
        {
            var percentMc = _itemMc.getChildByTree("skill" + i + "Mc." + "percentNumMc") as DisplayObjectContainer;

            // Because of short-circuit evaluation, the list is read only for slots below
            // m_skillSlotNum. A value of -1 hides that slot's percentage. For example, with 2
            // slots and values [30, 120], clip 1 shows 30, clip 2 is capped at 100, and clips 3
            // and 4 are hidden.
            if (i <= num && percentageList[num2] != -1f)
            {
                percentMc.visible = true;

                float num3 = percentageList[num2];

                if (num3 > 100f)
                {
                    num3 = 100f;
                }

                TextControl.setText(percentMc.getChildByName("numDt"),
                    ZnUtils.str2zenkaku(num3.ToString(_PERCENTAGE_FORMAT)));
            }
            else
            {
                percentMc.visible = false;
            }

            num2++;
        }
    }

    public void changeSeat(ProfileMonster monster)
    {
        // Shows the first m_skillSlotNum skill clips and hides the rest. This method does not
        // check _itemMc for null.
        var num = monster.m_skillSlotNum;

        for (var i = 1;
                 i <= 4; ++i)
        {
            if (i <= num)
            {
                _itemMc.getChildByName("skill" + i + "Mc").visible = true;
            }
            else
            {
                _itemMc.getChildByName("skill" + i + "Mc").visible = false;
            }
        }
    }

    protected override bool _checkTouch(AsPoint pos)
    {
        if (!_bEnable) return false;

        var hitMc = _mc.getChildByNameNullable("selectBase") as MovieClip;
        hitMc = _mc;

        if (hitMc == null) hitMc = _mc;

        if (AScomp.hitTestPoint(hitMc, pos.x, pos.y)) return true;

        return false;
    }

    protected override bool _touchDown()
    {
        // The press counts only if it falls inside the parent of the item clip.
        if (_itemMc == null) return false;

        var pos = InputManager.getInstance().getPoint();

        return AScomp.hitTestPoint(_itemMc.parent, pos.x, pos.y);
    }

    protected override MovieClip _getHitInfoMc(int index)
    {
        return _itemMc.parent as MovieClip;
    }

    protected override void _setMonsterIcon(MovieClip infoMc, ProfileMonster profMons)
    {
        base._setMonsterIcon(infoMc, profMons);

        // Slot markings are reset before colors and skills are set again, so nothing from a
        // previously bound monster remains.
        HelperSkillSlot.reset(_itemMc);
        HelperSkillSlot.setupSeatColor(_itemMc);
        HelperSkillSlot.setupSkill(_itemMc, profMons);
    }

    protected override void _setStatus(MovieClip infoMc, ProfileMonster profMons)
    {
        base._setStatus(infoMc, profMons);

        _setCoupleNum(infoMc, profMons);

        infoMc.getChildByName("seLectIconMc").visible = false;
    }

    protected override void _setSelect(
        MovieClip infoMc,
        bool bEnable,
        int selectIndex,
        bool bVisibleNumber)
    {
        base._setSelect(infoMc, bEnable, selectIndex, bVisibleNumber);

        // The check icon sits on the parent clip and is visible whenever the item has any select
        // index other than -1.
        infoMc.parent.getChildByName("checkIconMc").visible = !(selectIndex == -1);
    }
}
