/*
 * Parses a reward hashtable into type, id, count, an optional monster, display texts and VIP bonus
 * data. It then derives the icon path, name and help text for each reward type. A non-empty name
 * or description from the server takes precedence over derived text. Most types look up item specs
 * through ProfileSystem.m_pItemDataManager, but monster icons go through
 * ProfileMonsterSpeciesManager, so species data must be loaded before createPng is called for a
 * monster reward.
 */
using System.Collections;
using UnityEngine;

public class ProfileRewardItem
{
	private int _type;
	private int _id;
	private int _num;
	private ProfileMonster _monster;
	private string _dispName;
	private string _dispHelp;
	private int size;
	
	public ProfileRewardItem(Hashtable itemObj) 
	{
		_type = AScomp.toInt( itemObj["type"] );
		_id = AScomp.toInt( itemObj["id"] );
		_num = AScomp.toInt( itemObj["num"] );
		// A monster is parsed only for monster rewards that carry monster data; getName and
		// getHelp leave the text empty for that type when _monster is null.
		if( _type == QuestBonus.TYPE_MONSTER && itemObj[ "monster" ] != null )
		{
			_monster = new ProfileMonster();
			_monster.setProfile( itemObj[ "monster" ] as Hashtable );
		}
		// An empty or non-string name leaves _dispName null, and getName then builds the text.
		if( !string.IsNullOrEmpty( itemObj[ "name" ] as string ) )
		{
			_dispName = itemObj[ "name" ] as string;
		}
		if( !string.IsNullOrEmpty( itemObj[ "description" ] as string ) )
		{
			_dispHelp = itemObj[ "description" ] as string;
		}
		// Without a vip or vipTitle key, these stay 0 and null.
		m_bonusVipRank = 0;
		if( itemObj[ "vip" ] != null )
		{
			m_bonusVipRank = AScomp.toInt( itemObj[ "vip" ] );
		}
		m_bonusVipTitle = null;
		if( itemObj[ "vipTitle" ] != null )
		{
			m_bonusVipTitle = itemObj[ "vipTitle" ] as string;
		}
	}

	public int m_type{ get{ return _type; } }
	public int m_id{ get{ return _id; } }
	public int m_num{ get{ return _num; } }
	public ProfileMonster m_monster{ get{ return _monster; } }

	public int m_bonusVipRank { get; private set; }
	public string m_bonusVipTitle { get; private set; }

	public PngImageLoader createPng(int size)
	{
		// A type without a case leaves the uri empty, and it is replaced with the placeholder text
		// below.
		string uri = string.Empty;
		switch(_type)
		{
		case QuestBonus.TYPE_ITEM://アイテム
			uri = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( _id ), 0, true );
			break;
			
		case QuestBonus.TYPE_GEM://ジェム
			uri = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589825 ), 0, true );
			break;
			
		case QuestBonus.TYPE_TITLE://称号
			uri = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589826 ), 0, true );
			break;
			
		case QuestBonus.TYPE_EXP_NAPK://経験値
			uri = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589828 ), 0, true );
			break;
			
		case QuestBonus.TYPE_MONSTER:
		{
			// The reward id is used as the species id here, and getSpeciesData asserts when that
			// id is unknown.
			ProfileMonsterSpecies bonusProfMonsterSpec = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _id );
			uri = "monsterIcon/" + bonusProfMonsterSpec.m_imageName;
			break;
		}
			
		case QuestBonus.TYPE_VIP_POINT:
			uri = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589832 ), 0, true );
			break;

		case QuestBonus.TYPE_ENHANCED_TEAM_MEMBERS:
			uri = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( _id ), 0, true );
			break;

		case QuestBonus.TYPE_MYSTERY_BOX:
			uri = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589870 ), 0, true );
			break;
		}

		if( uri == string.Empty )
		{
			uri = "invalid png uri";
		}

		PngImageLoader pngImage = new PngImageLoader(uri);
		pngImage.setIconSize(size);
		return pngImage;
	}
	
	public string getName(bool bNumDisp = true)
	{
		// Server text is returned as is, with no count suffix and no str2zenkaku conversion.
		if( !string.IsNullOrEmpty( _dispName ) )
		{
			return _dispName;
		}

		string retName = string.Empty;
		switch(_type)
		{
		case QuestBonus.TYPE_ITEM://アイテム
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( _id ) ).m_name;
			break;
			
		case QuestBonus.TYPE_GEM://ジェム
			// The text starts with the count, so m_num 30 gives 30 followed by message 1221. VIP
			// points work the same way with message 1222.
			retName = m_num + MessageManager.getInstance().getMessage(1221);
			break;
			
		case QuestBonus.TYPE_TITLE://称号
			retName = PlayerProfileManager.getInstance().getTitleInfoById(_id).m_title;
			break;

		case QuestBonus.TYPE_EXP_NAPK://経験値
			retName = CharacterIconTable.GetCharacterIcon( _id ).m_name + MessageManager.getInstance().getMessage(1223);
			break;

		case QuestBonus.TYPE_MONSTER:
			if( _monster != null )
			{
				retName = _monster.m_nick;
			}
			break;
			
		case QuestBonus.TYPE_VIP_POINT:
			retName = m_num + MessageManager.getInstance().getMessage(1222);
			break;

		case QuestBonus.TYPE_ENHANCED_TEAM_MEMBERS:
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( _id) ).m_name;
			break;

		case QuestBonus.TYPE_MYSTERY_BOX:
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( 589870 ) ).m_name;
			break;
		}
		
		// Only item and enhanced-team-member types get the count suffix. For example, an item
		// named X with num 3 becomes X, then 3, then message 220, before the str2zenkaku
		// conversion.
		if( bNumDisp )
		{
			switch(_type)
			{
			case QuestBonus.TYPE_ITEM://アイテム
				retName += m_num + MessageManager.getInstance().getMessage(220);
				break;
				
			case QuestBonus.TYPE_ENHANCED_TEAM_MEMBERS://アイテム
				retName += m_num + MessageManager.getInstance().getMessage(220);
				break;
			}
		}
		// A type without a case returns the conversion of an empty string.
		return ZnUtils.str2zenkaku( retName );
	}
	
	public string getNumName()
	{
		string retName = string.Empty;
		switch(_type)
		{
		case QuestBonus.TYPE_ITEM://アイテム
		case QuestBonus.TYPE_ENHANCED_TEAM_MEMBERS://アイテム
			// Other types return an empty string.
			retName = ZnUtils.str2zenkaku( Printf.printf( new object[]{ MessageManager.getInstance().getMessage(846) , m_num } ) );
			break;
		}
		return retName;
	}
	
	public string getHelp()
	{
		// Server text is returned as is and is not converted.
		if( !string.IsNullOrEmpty( _dispHelp ) )
		{
			return _dispHelp;
		}

		string retName = string.Empty;
		switch(_type)
		{
		case QuestBonus.TYPE_ITEM://アイテム
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( _id ) ).m_explanation;
			break;
			
		case QuestBonus.TYPE_GEM://ジェム
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( 589825 ) ).m_explanation;
			break;
			
		case QuestBonus.TYPE_TITLE://称号
			retName = PlayerProfileManager.getInstance().getTitleInfoById(_id).m_comment;
			break;

		case QuestBonus.TYPE_EXP_NAPK://経験値
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( 589827 ) ).m_explanation;
			break;

		case QuestBonus.TYPE_MONSTER:
			if( _monster != null )
			{
				// Monster help has three lines: the species name, message 217 followed by the
				// level, and the rank name.
				retName = _monster.m_profSpecies.m_name + "\n" + MessageManager.getInstance().getMessage(217) + _monster.m_level.ToString() + "\n" + MonsterCommon.getRankName(_monster.m_rank);
			}
			break;
			
		case QuestBonus.TYPE_VIP_POINT:
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( 589832 ) ).m_explanation;
			break;

		case QuestBonus.TYPE_ENHANCED_TEAM_MEMBERS:
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( _id ) ).m_explanation;
			break;

		case QuestBonus.TYPE_MYSTERY_BOX:
			retName = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( 589870 ) ).m_explanation;
			break;
		}
		return ZnUtils.str2zenkaku( retName );
	}
}
