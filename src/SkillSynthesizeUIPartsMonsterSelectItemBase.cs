/*
 * Base list item for the skill synthesize monster lists; it hides the select icon each time the
 * base class fills in a monster's status.
 */
using pumpkin.display;

public abstract class SkillSynthesizeUIPartsMonsterSelectItemBase : MonsterSelectItemBase
{
    public SkillSynthesizeUIPartsMonsterSelectItemBase(
        int index,
        float itemHeight,
        int sortId,
        ZnCallback.IntCallback cbInRange,
        ZnCallback.IntCallback cbOutRange)
        : base(index, itemHeight, sortId, cbInRange, cbOutRange)
    {
        /* Intentionally Blank */
    }

    protected MovieClip _syntheMc { get; private set; }

    protected override void _setStatus(MovieClip infoMc, ProfileMonster profMons)
    {
        base._setStatus(infoMc, profMons);

        // The icon stays hidden until a subclass or caller shows it on purpose.
        infoMc.getChildByName("seLectIconMc").visible = false;
    }
}
