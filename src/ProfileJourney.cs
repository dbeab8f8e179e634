/*
 * Builds a dungeon quest profile from a loaded hashtable payload. setQuestProfile turns each area
 * entry into a ProfileJourneyArea, each area turns its group entries into ProfileJourneyGroup
 * objects, and each group builds ProfileMonster objects for regular, called and split monsters.
 * setQuestProfile also reads the treasure box, background effect, heal flag and per-monster
 * level-up records, then passes the raw monster list to the user profile. It must run before the
 * getters and helpers, which read the lists it creates. The _create methods and _verifyMonster are
 * virtual, so subclasses can substitute their own types and monster handling.
 */
using System.Collections;
using UnityEngine;


/**
* ダンジョンのプロフィール
*/
public class ProfileJourney
{
	// エンカウント時の陣形(ProfileJourneyGroup.m_encountFormation の値)
	public static class encount_formation_type
	{
		/// <summary>
		/// Possible values of ProfileJourneyGroup.m_encountFormation, read from a group's tact
		/// entry.
		/// </summary>
		public const int RANDOM					= 0;
		public const int HORIZONTAL				= 1;
		public const int VERTICAL				= 2;
		public const int TILT_STRAIGHT			= 3;
		public const int TILT					= 4;
		public const int BOX					= 5;
		public const int SLIME					= 6;
		public const int CIRCLE					= 7;
		public const int CROSS					= 8;
		public const int ARROW					= 9;
		public const int DIAMOND				= 10;
		public const int HEART					= 11;
		public const int SQUARE					= 12;
		public const int VORTEX					= 13;
		public const int WAVE					= 14;
		public const int JOURNEY_GRID_FORMATION	= 15;
	}

	/// <summary>
	/// Holds the areas in the order left by the sort in setQuestProfile, plus any appended later by
	/// addAreaProfile.
	/// </summary>
	protected ArrayList _aArea;					// 1ダンジョン = N個のエリア
	protected ProfileTreasureBox _treasureBox;	// 宝箱イベントを内包
	
	// レベルが上がったモンスターの配列
	protected ArrayList _aLevelup;

	// 冒険Per回復の使用可否
	protected bool _bUseHeal;
	
	// ダンジョンBG
	protected int _effectBG;

	public ProfileJourney()
	{
		this._aArea = null;
		this._treasureBox = null;
		this._aLevelup = null;
		this._bUseHeal = false;
	}
	
	
	/*** getter */
	public ArrayList m_aArea            { get{ return this._aArea.Clone() as ArrayList; } }
	public ProfileTreasureBox m_treasureBox { get{ return this._treasureBox; } }
	/// <summary>
	/// m_aArea and m_aLevelup hand out shallow copies, so callers can reorder the lists without
	/// changing this profile. Both need setQuestProfile to have created the lists first.
	/// </summary>
	public ArrayList m_aLevelup { get{ return this._aLevelup.Clone() as ArrayList; } }
	public bool m_bUseHeal                { get{ return this._bUseHeal; } }
	public int m_effectBG { get{ return this._effectBG; } }

	/**
	* クエストプロフィールを作成・設定
	*
	* @param questData ロードしたプロフィール
	*
	*/
	public void setQuestProfile(Hashtable questData)
	{
		// Replaces any previous areas, so a second call starts from scratch.
		this._aArea = new ArrayList();

		// 登場モンスターのサーバープロフィール
		ArrayList aMonsterList = new ArrayList ();
		// The monster list is optional. When it is missing, no level-up entry can find its
		// monster.
		if (questData["aMonsterList"] != null) {
			aMonsterList.AddRange (questData["aMonsterList"] as ArrayList);
		}

		// エリアプロフィール
		Hashtable pQuest = questData["quest"] as Hashtable;
		// The quest table and its aArea list are read without null checks, so the payload must
		// contain both.
		ArrayList aArea = pQuest["aArea"] as ArrayList;
		foreach (Hashtable areaData in aArea)
		{
			ProfileJourneyArea pArea = this._createProfileJourneyArea();
			pArea.setProfile(areaData);
			
			this._aArea.Add(pArea);
		}
		// エンカウント位置でソート
		AScomp.sort(this._aArea, delegate(object a, object b)
		{
			int encA = (a as ProfileJourneyArea).m_encountPos;
			int encB = (b as ProfileJourneyArea).m_encountPos;
			
			// The comparator reports whether a's encountPos exceeds b's; for example, positions 5
			// and 2 give true.
			return (encA > encB)? true : false;
		});
		
		// 宝箱イベント
		if(pQuest["treasure"] != null)
		{
			this._treasureBox = new ProfileTreasureBox();
			this._treasureBox.setProfile(pQuest["treasure"] as Hashtable);
		}
		// effectBG comes from the top-level data, while treasure, aArea and bUseHeal come from the
		// quest table.
		this._effectBG = AScomp.toInt (questData ["effectBG"]);

		
		// レベルアップ
		this._aLevelup = new ArrayList();
		if(questData.ContainsKey("aLevelup"))
		{
			// A level-up entry is kept only when aMonsterList holds a monster with the same id.
			// That monster's speciesId then selects the species passed to setProfileObject, and
			// entries without a match are dropped.
			foreach(Hashtable data in questData["aLevelup"] as ArrayList)
			{
				// ここでモンスターのユニークIDだけにして外部でオブジェクトを差し込む
				ProfileJourneyLevelup prf = new ProfileJourneyLevelup();
				prf.setUniqId(data);

				// ユニークWIDに対応するspeciesIdを探す
				foreach (Hashtable monsterData in aMonsterList)
				{
					if (prf.m_monsUniqId == AScomp.toInt(monsterData["id"]))
					{
						ProfileMonsterSpecies profSpecies
							= ProfileMonsterSpeciesManager.getInstance().getSpeciesData(AScomp.toInt(monsterData["speciesId"]));
						// ユニークWIDに対応するspeciesIdを使ってオブジェクトを設定する
						prf.setProfileObject(data, profSpecies);
						this._aLevelup.Add(prf);
						// Stops at the first matching monster, so each entry adds at most one
						// record.
						break;
					}
				}
			}
		}

		// 冒険用Per回復
		this._bUseHeal = AScomp.toBoolean(pQuest["bUseHeal"]);

		// 登場モンスターのプロフィールを設定
		this._verifyMonster(aMonsterList);
	}


	protected virtual ProfileJourneyArea _createProfileJourneyArea()
	{
		return new ProfileJourneyArea();
	}


	/**
	* ProfileMonsterを全部生成する
	*
	* @param aMonsterList ロードしたモンスタープロフィール
	*/
	protected virtual void _verifyMonster(ArrayList aMonsterList)
	{
		// Called last in setQuestProfile, after areas and level-ups are built, to give the raw
		// server monster data to the user profile.
		ProfileSystem.m_profileUser.setMonsterProfileAll(aMonsterList);
	}
	
	
	//---
	// エリア情報の追加
	//---
	public int addAreaProfile(Hashtable area)
	{
		// Appends without the virtual factory and without re-sorting. Returns the new index, for
		// example 3 when three areas already exist.
		ProfileJourneyArea pArea = new ProfileJourneyArea();
		pArea.setProfile(area);
		
		this._aArea.Add(pArea);
		
		return this._aArea.Count - 1;
	}


	/**
	* 指定のモンスターが１Qで何回レベルアップするかを調査する
	*
	* @param monsUniqId 対象のモンスターのユニークID
	*
	* @return レベルアップのデータ
	*/
	public ProfileJourneyLevelup findLevelup(int monsUniqId)
	{
		// Linear search returning the first record for that monster, or null when the monster has
		// none.
		foreach(ProfileJourneyLevelup profLevelup in this._aLevelup)
		{
			if(profLevelup.m_monsUniqId == monsUniqId)
			{
				return profLevelup;
			}
		}

		return null;
	}

	/// グループ
	public ArrayList getEncountAllProfMonsAry()
	{
		ArrayList ret = new ArrayList();
		foreach(ProfileJourneyArea area in _aArea)
		{
			foreach(ProfileJourneyGroup group in area.m_aGroup)
			{
				// For each group, collects regular, split and called monsters, then the fresh
				// objects built by m_aExMonster.
				ret.AddRange(group.m_aMonster);
				ret.AddRange(group.m_aSplitMons);
				ret.AddRange(group.m_aCallMons);
				ret.AddRange(group.m_aExMonster);
			}
		}
		return ret;
	}
}


/**
* エリア
*/
public class ProfileJourneyArea : ProfileBase
{
	public int m_encountPos;
	public ArrayList m_aGroup; // [group1, group2, group3....]


	public ProfileJourneyArea()
	{}
	
	
	public override void setProfile(Hashtable objectData)
	{
		this.m_encountPos = AScomp.toInt(objectData["encountPos"]);
		
		// 負数になることはない
		if(this.m_encountPos < 0)
		{
			// Negative positions are clamped, so -3 becomes 0.
			this.m_encountPos = 0;
		}
		
		// モンスターグループ
		this.m_aGroup = new ArrayList();
		
		// The group list is required, and each entry goes through the overridable group factory.
		ArrayList aSeries = objectData["group"] as ArrayList;
		
		foreach(Hashtable data in aSeries)
		{
			ProfileJourneyGroup pGroup = this._createProfileJourneyGroup();
			pGroup.setProfile(data);
			
			this.m_aGroup.Add(pGroup);
		}
	}


	protected virtual ProfileJourneyGroup _createProfileJourneyGroup()
	{
		return new ProfileJourneyGroup();
	}
}


/**
* グループ
*/
public class ProfileJourneyGroup : ProfileBase
{
	/*** var */
	protected ArrayList _aMonster; // encountArea -> group -> N個のモンスター
	protected float _yMin; // モンスターが配置されるポジションのyの最小値
	protected float _yMax; // モンスターが配置されるポジションのyの最大値
	protected int _encountFormation; // エンカウント時の陣形

	protected ArrayList _aCallMons; // 戦闘中に呼ぶことのできるモンスターの配列
	protected ArrayList _aSplitMons; // 戦闘中に分裂したとき補充されるモンスター

	// 呼ばれるモンスターと呼ぶターンが書かれているマップ：{呼ばれるターン:[{モンスター1}, {モンスター2}]}
	protected Hashtable _aCallMonsEx;
	// 分裂してくるモンスターとそのターンが書かれているマップ：{分裂ターン:[{モンスター1}, {モンスター2}]}
	protected Hashtable _aSplitMonsEx;

	public ProfileJourneyGroup() {}

	/*** getter */
	public ArrayList m_aMonster       { get{ return this._aMonster; } }
	public float m_yMin               { get{ return this._yMin; } }
	public float m_yMax               { get{ return this._yMax; } }
	public int m_encountFormation     { get{ return this._encountFormation; } }
	public ArrayList m_aCallMons      { get{ return this._aCallMons; } }
	public ArrayList m_aSplitMons     { get{ return this._aSplitMons; } }


	/**
	* 値を設定
	*
	* @param objectData
	*/
	public override void setProfile(Hashtable objectData)
	{
		// The three lists are recreated on every call.
		this._aMonster = new ArrayList();
		this._aCallMons = new ArrayList();
		this._aSplitMons = new ArrayList();
		
		this._yMin = AScomp.toFloat(objectData["y_min"]);
		this._yMax = AScomp.toFloat(objectData["y_max"]);
		this._encountFormation = AScomp.toInt(objectData["tact"]);
		
		// モンスター
		ArrayList aMonsterData = (objectData["unit"] as Hashtable)["monster"] as ArrayList;

		// スイッチが有効ならモンスターのスキルと発動条件を空にする
		bool synthesize = ProfileSystem.getInstance().isSystemSwitch (ProfileSystem.SYS_SWITCH_SPECIAL_SKILLATTACK);
		foreach(Hashtable monsterData in aMonsterData)
		{
			// With the special skill-attack switch on, the incoming hashtables themselves get
			// empty aSkill and aPermitSkill lists before parsing. Anything else holding that data
			// sees the change too.
			if (synthesize) {
				monsterData ["aSkill"] = new ArrayList ();
				monsterData ["aPermitSkill"] = new ArrayList ();
			}
			ProfileMonster pData = this._createProfileMonster();
			pData.setProfile(monsterData);
			
			this._aMonster.Add(pData);
		}
		
		// 召喚モンスター
		ArrayList aCallMons = objectData["aCallMons"] as ArrayList;
		// aCallMons and aSplitMons are iterated without null checks, so the payload must include
		// both lists.
		foreach(Hashtable data in aCallMons)
		{
			ProfileMonster pData = this._createProfileMonster();
			pData.setProfile(data);
			
			this._aCallMons.Add(pData);
		}
		
		// 分裂モンスター
		ArrayList aSplitMons = objectData["aSplitMons"] as ArrayList;
		foreach(Hashtable data in aSplitMons)
		{
			ProfileMonster pData = this._createProfileMonster();
			pData.setProfile(data);
			
			this._aSplitMons.Add(pData);
		}
		
		//-- 複数対応
		if(objectData["aCallMonsEx"] != null)
		{
			// The maps are kept by reference. getCallMonster and getSplitMonster remove entries
			// from these same lists.
			_aCallMonsEx = objectData["aCallMonsEx"] as Hashtable;
		}
		if(objectData["aSplitMonsEx"] != null)
		{
			_aSplitMonsEx = objectData["aSplitMonsEx"] as Hashtable;
		}
	}


	protected virtual ProfileMonster _createProfileMonster()
	{
		return new ProfileMonster();
	}

	/**
	 * aCallMonsExとaSplitMonsExをまとめた配列生成
	 * @return 全部入っている配列
	 */
	public ArrayList m_aExMonster
	{
		get
		{
			// Builds new ProfileMonster objects on every read from the entries still present.
			// Anything already taken by getCallMonster or getSplitMonster is absent.
			ArrayList ret = new ArrayList();

			if(this._aCallMonsEx != null)
			{
				foreach(ArrayList aMonsData in this._aCallMonsEx.Values)
				{
					foreach(Hashtable hashMonsData in aMonsData)
					{
						ProfileMonster pMonsData = _createProfileMonster();
						pMonsData.setProfile(hashMonsData);
						
						ret.Add(pMonsData);
					}
				}
			}
			
			if(this._aSplitMonsEx != null)
			{
				foreach(ArrayList aMonsData in this._aSplitMonsEx.Values)
				{
					foreach(Hashtable hashMonsData in aMonsData)
					{
						ProfileMonster pMonsData = _createProfileMonster();
						pMonsData.setProfile(hashMonsData);
						
						ret.Add(pMonsData);
					}
				}
			}
			
			return ret;
		}
	}

	/**
	* ターンの指定で1個取り出す 取り出したプロフィールは配列から削除される
	* @param key ターン
	* 
	* @return 取り出したプロフィール
	*/
	public ProfileMonster getCallMonster(string key)
	{
		// Takes the first entry stored for that turn key. With key "3" holding two entries, two
		// calls return profiles for them in order, and a third call returns null.
		if(this._aCallMonsEx != null && this._aCallMonsEx[key] != null)
		{
			ArrayList ary = this._aCallMonsEx[key] as ArrayList;
			if(ary.Count > 0)
			{
				ProfileMonster mons = this._createProfileMonster();
				mons.setProfile(ary[0] as Hashtable);
				ary.RemoveAt(0);

				return mons;
			}
		}

		return null;
	}

	/**
	* ターンの指定で1個取り出す 取り出したプロフィールは配列から削除される
	* @param key ターン
	* 
	* @return 取り出したプロフィール
	*/
	public ProfileMonster getSplitMonster(string key)
	{
		// Same take-and-remove behavior as getCallMonster, applied to the split map.
		if(this._aSplitMonsEx != null && this._aSplitMonsEx[key] != null)
		{
			ArrayList ary = this._aSplitMonsEx[key] as ArrayList;
			if(ary.Count > 0)
			{
				ProfileMonster mons = this._createProfileMonster();
				mons.setProfile(ary[0] as Hashtable);
				ary.RemoveAt(0);

				return mons;
			}
		}

		return null;
	}
}


/**
* 冒険レベルアップ
*/
public class ProfileJourneyLevelup
{
	private int _monsUniqId; // 一意のモンスターのユニークiD
	private ArrayList _aLevelup; // レベルアップのデータ

	public ProfileJourneyLevelup()
	{
		
	}

	public int m_monsUniqId      { get { return this._monsUniqId; } }
	/// <summary>
	/// Needs setProfileObject to have run, since _aLevelup starts null. setQuestProfile only stores
	/// records after that call.
	/// </summary>
	public ArrayList m_aLevelup  { get { return this._aLevelup.Clone() as ArrayList; } }


	/**
	* ユニークIDを設定
	*
	* @param data プロフィールのハッシュ
	*/
	public void setUniqId(Hashtable data)
	{
		// Only the id is read here, so setQuestProfile can match it against the monster list
		// before building the rest.
		this._monsUniqId = AScomp.toInt(data["id"]);
	}
	
	
	/**
	* オブジェクトをプロフィールなどに設定
	*
	* @param data プロフィールのハッシュ
	* @param profSpecies モンスタースペシース
	*/
	public void setProfileObject(Hashtable data, ProfileMonsterSpecies profSpecies)
	{
		// Each call replaces the list. Every aLevelup entry becomes a ProfileJourneyLevelupParam
		// built together with the species.
		this._aLevelup = new ArrayList();
		
		foreach(Hashtable leveupData in data["aLevelup"] as ArrayList)
		{
			// モンスタースペシースの影響も受け取れるようになった 
			ProfileJourneyLevelupParam pData = new ProfileJourneyLevelupParam();
			pData.setProfileObject(leveupData, profSpecies);
			
			this._aLevelup.Add(pData);
		}
	}
}
