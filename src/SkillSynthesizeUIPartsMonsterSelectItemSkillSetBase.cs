/*
 * Base list item that shows a monster's skill slots. setMonster caches the info clip and sets up
 * slot colors and skills on it. changeSkillSlotEnableColor then recolors that cached clip for the
 * chosen slot. _setStatus keeps a reference to the select icon and hides it.
 */
using pumpkin.display;

public abstract class SkillSynthesizeUIPartsMonsterSelectItemSkillSetBase : MonsterSelectItemBase
{
    private MovieClip _skillSlotSetMc;

    public SkillSynthesizeUIPartsMonsterSelectItemSkillSetBase(
        int index,
        float itemHeight,
        int sortId,
        ZnCallback.IntCallback cbInRange,
        ZnCallback.IntCallback cbOutRange)
        : base(index, itemHeight, sortId, cbInRange, cbOutRange)
    {
        /* Intentionally Blank */
    }

    protected MovieClip m_syntheMc { get; private set; }

    public override void setMonster(
        int monsterIndex,
        ProfileMonster profMons,
        bool bEnable,
        int selectIndex,
        bool bShowNumber)
    {
        base.setMonster(monsterIndex, profMons, bEnable, selectIndex, bShowNumber);

        // With a null monster the base class still runs, but the cached clip keeps its previous
        // value.
        if (profMons != null)
        {
            _skillSlotSetMc = m_itemMc.getChildByName(
                getMonsterInfoMcName(monsterIndex)) as MovieClip;

            HelperSkillSlot.setupSeatColor(_skillSlotSetMc);
            HelperSkillSlot.setupSkill(_skillSlotSetMc, profMons);
        }
    }

    /// <summary>
    /// Does nothing until setMonster has been called with a monster, and always acts on the clip
    /// from the most recent such call.
    /// </summary>
    public void changeSkillSlotEnableColor(SkillSynthesizeSkillSlot enableType)
    {
        if (_skillSlotSetMc != null)
        {
            HelperSkillSlot.changeEnableAndDisable(_skillSlotSetMc, enableType);
        }
    }

    protected override void _setStatus(MovieClip infoMc, ProfileMonster profMons)
    {
        base._setStatus(infoMc, profMons);

        m_syntheMc = infoMc.getChildByName("seLectIconMc") as MovieClip;

        m_syntheMc.visible = false;
    }
}
