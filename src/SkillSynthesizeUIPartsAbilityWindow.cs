/*
 * Shows a detail window for one monster skill and moves it so it stays inside a 1024 by 576 area.
 * intialize must run first, because it stores the parent that every window is created under. Each
 * open call releases any window that is already showing before it makes a new one, so at most one
 * window is held at a time. close and release both dispose of that window.
 */
using pumpkin.display;

public class SkillSynthesizeUIPartsAbilityWindow
{
    private DisplayObjectContainer _parent;

    private MonsterAbilityDetailWindow _abilityWindow;

    public SkillSynthesizeUIPartsAbilityWindow() { }

    public void intialize(DisplayObjectContainer parent)
    {
        _parent = parent;
    }

    public void release()
    {
        if (_abilityWindow != null)
        {
            _abilityWindow.release();

            _abilityWindow = null;
        }
    }

    public void open(ProfileMonsterSkill monsterSkill, AsPoint pos)
    {
        // Releasing the old window first keeps a second window from stacking under the same
        // parent.
        if (_abilityWindow != null)
        {
            _abilityWindow.release();
        }

        _abilityWindow = new MonsterAbilityDetailWindow(
            _parent,
            pos,
            _windowOpenedCallback);

        _abilityWindow.setSkill(monsterSkill);
    }

    public void open(ProfileMonster monster, SkillSynthesizeSkillSlot slot, AsPoint pos)
    {
        // Turns the slot enum into the integer slot id that getMonsSkillBySlot expects.
        var id = SkillSynthesizeSkillSlotHelper.toDefineInt(slot);
        var monsterSkill = monster.getMonsSkillBySlot(id, false);

        // An empty slot opens nothing and leaves any current window as it is.
        if (!monsterSkill.m_bNothingSkill)
        {
            open(monsterSkill, pos);
        }
    }

    public void close()
    {
        release();
    }

    /// <summary>
    /// Called back by the window with its proposed position; the returned point is used instead of
    /// the proposed one.
    /// </summary>
    private AsPoint _windowOpenedCallback(AsPoint point, MovieClip mc)
    {
        var bounds = mc.getBounds(mc.stage);
        // Moves the window up by point.y + bounds.bottom - 576. For example, with y 500, height
        // 100 and bottom 100, the shift is 24 and the new y is 476.
        if (point.y + bounds.height > 576f)
        {
            var sink = point.y + bounds.bottom - 576f;
            point = new AsPoint(point.x, point.y - sink);
        }

        // The horizontal check works the same way, shifting left by point.x + bounds.right - 1024.
        if (point.x + bounds.width > 1024f)
        {
            var sink = point.x + bounds.right - 1024f;
            point = new AsPoint(point.x - sink, point.y);
        }

        return point;
    }
}
