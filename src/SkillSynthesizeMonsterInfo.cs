/*
 * Shows a monster's name and rank in a panel placed over a synthesis icon. setMonster fills the
 * panel from the icon's profile and moves it to the icon's position, or hides it when given null.
 * While the panel is visible and the icon's clip is still attached, control moves the panel again
 * on every call so it keeps following the icon.
 */
using pumpkin.display;

internal class SkillSynthesizeMonsterInfo
{
    protected static int NAME_LENGTH = 13;

    private MovieClip _baseMc;

    private SynthesizeIcon _icon;

    public SkillSynthesizeMonsterInfo(MovieClip baseMc)
    {
        _baseMc = baseMc;
        setMonster(null);
    }

    public void release()
    {
        _baseMc = null;
        _icon = null;
    }

    public void control()
    {
        if (_baseMc != null && _baseMc.visible && _icon != null && _icon.m_mcMons.parent != null)
        {
            AsPoint pos = _icon.m_orgPos;
            pos = _icon.layerToGlobal(pos);
            // The icon's global point is converted into the coordinate space of the panel's
            // parent, because the panel's x and y are in that space.
            pos = new AsPoint((_baseMc.parent as DisplayObjectContainer).globalToLocal(pos.v));
            _baseMc.x = pos.x;
            _baseMc.y = pos.y;
        }
    }

    public void setMonster(SynthesizeIcon icon)
    {
        _icon = icon;

        if (_icon != null)
        {
            string name = _icon.m_profMons.m_nick;

            AsPoint pos = _icon.m_orgPos;
            pos = _icon.layerToGlobal(pos);
            pos = new AsPoint((_baseMc.parent as DisplayObjectContainer).globalToLocal(pos.v));

            _baseMc.x = pos.x;
            _baseMc.y = pos.y;
            // The rank label is looked up by using m_rank as an index into A_LABEL_RANK.
            ZnUtils.StopLabel(_baseMc.getChildByTree("rankMc.baseMc"), MonsterCommon.A_LABEL_RANK[_icon.m_profMons.m_rank]);
            TextControl.setText(_baseMc.getChildByTree("TextMc.TextDt"), name);

            TextControl c = TextControl.setText(_baseMc.getChildByTree("TextMc.TextDt"), name);
            // Shifts the rank clip by half a text height for each character short of 13; a
            // 5-character name with a text height of 20 gives (13-5)*20/2 = 80.
            float offsetX = AScomp.toFloat(NAME_LENGTH - name.Length) * c.m_textHeight / 2.0f;
            _baseMc.getChildByTree("rankMc.baseMc").x = offsetX;
            _visibleInfo(true);
        }
        else
        {
            _visibleInfo(false);
        }
    }

    private void _visibleInfo(bool bVisible)
    {
        if (_baseMc != null)
        {
            _baseMc.visible = bVisible;
        }
    }
}
