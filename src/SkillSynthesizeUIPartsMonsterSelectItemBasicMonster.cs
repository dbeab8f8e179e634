/*
 * List item that marks one monster as the base monster. It stops the choice highlight and the
 * select icon on the getExp label and shows the select icon.
 */
using pumpkin.display;

public class SkillSynthesizeUIPartsMonsterSelectItemBasicMonster : SkillSynthesizeUIPartsMonsterSelectItemBase
{
    private const string _LABEL_BASE = "getExp";

    public SkillSynthesizeUIPartsMonsterSelectItemBasicMonster(
        int index,
        float itemHeight,
        int sortId,
        ZnCallback.IntCallback cbInRange,
        ZnCallback.IntCallback cbOutRange)
        : base(index, itemHeight, sortId, cbInRange, cbOutRange)
    {
        /* Intentionally Blank */
    }

    public void select(int monsterIndex)
    {
        // The method quietly does nothing when the item clip is missing or has no info clip for
        // this index.
        if (_itemMc == null) return;

        var infoMc = _itemMc.getChildByNameNullable(
            getMonsterInfoMcName(monsterIndex)) as MovieClip;

        if (infoMc == null) return;

        var choiceRayMc = infoMc.getChildByName("ChoiceRay") as MovieClip;
        ZnUtils.StopLabel(choiceRayMc, _LABEL_BASE);

        var seLectIconMc = infoMc.getChildByName("seLectIconMc") as MovieClip;
        seLectIconMc.visible = true;
        ZnUtils.StopLabel(seLectIconMc, _LABEL_BASE);
        // Text id 2573 is the same id that the list window uses for its base-monster title.
        TextControl.setIdText(seLectIconMc, 2573);
    }
}
