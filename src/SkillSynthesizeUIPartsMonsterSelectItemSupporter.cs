/*
 * List item for supporter monsters. It marks each entry as the base monster, the instructor, or
 * neither, and draws the choice highlight on the giveExp label.
 */
using pumpkin.display;

public class SkillSynthesizeUIPartsMonsterSelectItemSupporter : MonsterSelectItemBase
{
    private const string _LABEL_BASE = "getExp";

    private const string _LABEL_GIVE = "giveExp";

    public SkillSynthesizeUIPartsMonsterSelectItemSupporter(
        int index,
        float itemHeight,
        int sortId,
        ZnCallback.IntCallback cbInRange,
        ZnCallback.IntCallback cbOutRange)
        : base(index, itemHeight, sortId, cbInRange, cbOutRange)
    {
        /* Intentionally Blank */
    }

    public void changeSelected(int monsterIndex, bool bBase, bool bInstructor)
    {
        if (_itemMc == null) return;

        var infoMc = _itemMc.getChildByNameNullable(
            getMonsterInfoMcName(monsterIndex)) as MovieClip;

        if (infoMc == null) return;

        var seLectIconMc = infoMc.getChildByName("seLectIconMc") as MovieClip;

        // If both flags are true, the base marking wins. The two markings differ only in label and
        // text id: 2573 for the base monster, 2572 for the instructor.
        if (bBase)
        {
            seLectIconMc.visible = true;

            ZnUtils.StopLabel(seLectIconMc, _LABEL_BASE);

            TextControl.setIdText(seLectIconMc.getChildByTree("textMc.textDt"), 2573);
        }
        else if (bInstructor)
        {
            seLectIconMc.visible = true;

            ZnUtils.StopLabel(seLectIconMc, _LABEL_GIVE);

            TextControl.setIdText(seLectIconMc.getChildByTree("textMc.textDt"), 2572);
        }
        else
        {
            seLectIconMc.visible = false;
        }
    }

    protected override bool _checkTouch(AsPoint pos)
    {
        // A disabled item rejects touches before the base hit test runs.
        if (!_bEnable) return false;

        return base._checkTouch(pos);
    }

    protected override void _setStatus(MovieClip infoMc, ProfileMonster profMons)
    {
        base._setStatus(infoMc, profMons);

        _setCoupleNum(infoMc, profMons);

        var choiceRayMc = infoMc.getChildByName("ChoiceRay") as MovieClip;
        ZnUtils.StopLabel(choiceRayMc, _LABEL_GIVE);
    }
}
