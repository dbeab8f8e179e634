/*
 * Builds list rows for the lobby room monster list: each monster's placeholder clip is replaced by
 * a species icon, the stamina clip is hidden, and setItemInfo sets a row's ChoiceRay label.
 */
using pumpkin.display;
using pumpkin.geom;

public class MultiLobbyRoomMonsterSelectItem : MonsterSelectItemBase
{
	// ステータス表示 ラベル
	protected const string _LABEL_SYNTH_GET = "getExp";
	protected const string _LABEL_SYNTH_GIVE = "giveExp";

	public MultiLobbyRoomMonsterSelectItem()
	{
	}
	
	public MultiLobbyRoomMonsterSelectItem(int index,
								 float itemHeight,
								 int sortId,
								 ZnCallback.IntCallback cbInRange = null,
								 ZnCallback.IntCallback cbOutRange = null
								 )
	{
		construct(index, itemHeight, sortId,
		          cbInRange, cbOutRange);
	}
	
	public override void construct(int index,
								   float itemHeight,
								   int sortId,
								   ZnCallback.IntCallback cbInRange = null,
								   ZnCallback.IntCallback cbOutRange = null
								   )
	{
		base.construct(index,
		               itemHeight,
		               sortId,
		               cbInRange,
		               cbOutRange
		               );
	}

	/// <summary>
	/// Returns silently when the row clip or the info clip for this index is missing; only
	/// bSelectBase decides the label, "getExp" if true and "giveExp" otherwise.
	/// </summary>
	public void setItemInfo(int monsterIndex, bool bSelectBase, bool bSelectOther){
		if(_itemMc == null)
		{
			return;
		}
		MovieClip infoMc = _itemMc.getChildByNameNullable(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if(infoMc == null)
		{
			return;
		}
		MovieClip choiceMc = infoMc.getChildByName("ChoiceRay") as MovieClip;

		ZnUtils.StopLabel(choiceMc, bSelectBase ? _LABEL_SYNTH_GET : _LABEL_SYNTH_GIVE);
	}

	protected override void	_setStatus(MovieClip infoMc, ProfileMonster profMons)
	{
		base._setStatus(infoMc, profMons);
		DisplayObject stamemMc = infoMc.getChildByName("stamemMc");
		stamemMc.visible = false;
	}
	protected override void _setMonsterIcon(MovieClip infoMc, ProfileMonster profMons)
	{
		MovieClip monsterMc = infoMc.getChildByName("monsters") as MovieClip;
		monsterMc.visible = false;
		
		// The icon takes the placeholder's position, width and child index, so it appears where
		// the hidden clip was; it is kept in _aMonsterIcon.
		MonsterImageIcon monIcon = new MonsterImageIcon( profMons.m_speciesId );
		monIcon.m_x = monsterMc.x;
		monIcon.m_y = monsterMc.y;
		monIcon.setIconSize(AScomp.toInt(monsterMc.width));
		monIcon.setParent(infoMc, infoMc.getChildIndex(monsterMc));
		_aMonsterIcon.Add(monIcon);
		_setStatus(infoMc, profMons);
	}
}
