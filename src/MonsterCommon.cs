/*
 * Static shared definitions and helpers for monsters: constants for sides, state labels and status
 * kinds, rank and message-id tables, and functions that turn indices into display strings, color
 * tags and asset paths. Most lookups index a static table directly with the caller's value, so an
 * out-of-range index throws rather than returning a default. Text helpers resolve message ids
 * through MessageManager and write into display objects through TextControl. Path helpers build
 * relative asset paths by prefixing folder names, and makeBattleMonsterFileNameList walks monster
 * profiles to collect the swf and sound-effect entries a battle loads. Apart from the read-only
 * tables, the only state is FAKE_CODE, a random value fixed when the class is first initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.events;

// モンスターのStatic変数群
public class MonsterCommon {
	/// <summary>
	/// Side indices. DIVISION_MAX is the number of sides (3), so anything sized by it holds one
	/// slot each for player, enemy and carriage.
	/// </summary>
	public const int DIVISION_PLAYER = 0;
	public const int DIVISION_ENEMY = 1;
	public const int DIVISION_CARRIAGE = 2;
	public const int DIVISION_MAX = 3;
	//! 対戦の相手側 (敵と同じ側)
	public const int DIVISION_PLAYER2 = DIVISION_ENEMY;
	
	public const string LABEL_STOP = "stop";
	public const string LABEL_STAY = "stay";
	public const string LABEL_WALK = "walk";
	public const string LABEL_FIGHT = "fight";
	public const string LABEL_ATTACK = "attack";
	public const string LABEL_DAMAGE = "damage";
	public const string LABEL_DEAD = "dead";
	public const string LABEL_SKILL = "skill";
	public const string LABEL_SLEEP = "sleep";
	public const string LABEL_CATCH = "catch";
	public const string LABEL_DOWN = "down";
	public const string LABEL_REMOTE = "remote";
	
	public const string MONSLABEL_END = "_end";
	public const string MONSLABEL_SKILL_END = "_loop_end";
	
	// 名前の表示色
	public const int NAME_COLOR_NORMAL = 0xffffff;
	/// <summary>
	/// Colors are 0xRRGGBB integers.
	/// </summary>
	public const int NAME_COLOR_NOSCOUT = 0xff87aa;
	
	// ステータス表示の種類
	public const int DSTATUS_NONE = 0;
	/// <summary>
	/// DSTATUS_* select the row for getDStatusTitle and getDStatusParam. NONE, COST, RANK and NAME
	/// hit the default case in both and give an empty string, and SPECIES has a value but no title.
	/// </summary>
	public const int DSTATUS_COST = 1;
	public const int DSTATUS_RANK = 2;
	public const int DSTATUS_SPECIES = 3;
	public const int DSTATUS_ATTACK_TYPE = 4;
	public const int DSTATUS_HP = 5;
	public const int DSTATUS_MP = 6;
	public const int DSTATUS_ATK = 7;
	public const int DSTATUS_DEF = 8;
	public const int DSTATUS_AGL = 9;
	public const int DSTATUS_INT = 10;
	public const int DSTATUS_LEVEL = 11;
	public const int DSTATUS_GET_DAY = 12;
	public const int DSTATUS_NAME = 13;
	public const int DSTATUS_LUK = 14;
	
	public const int REFLECT_TYPE_MAGIC = 4;
	public const int REFLECT_TYPE_ATTACK = 5;
	
	public const int SKILL_EFFECT_REFLECT_NORMAL = 0;
	public const int SKILL_EFFECT_REFLECT_ATTACK_COUNTER = 1;
	public const int SKILL_EFFECT_REFLECT_MAGIC_COUNTER = 2;
	
	public const int CRITICAL_TYPE_LOT_PARAM = 0;
	public const int CRITICAL_TYPE_SUCCESS = 1;
	public const int CRITICAL_TYPE_FAILED = 2;
	
	public const int ITEM_EFFECT_HEAL_HP = 0;
	public const int ITEM_EFFECT_HEAL_MP = 1;
	public const int ITEM_EFFECT_CURE = 2;
	
	public const int ICON_SIZE_S = 0;
	public const int ICON_SIZE_L = 1;
	
	public const int PRAISE_TYPE_GOODJOB = 0;
	
	public const int EXTRA_ICON_TYPE_NONE = 0;
	public const int EXTRA_ICON_TYPE_STAMEN = 1;
	public const int EXTRA_ICON_TYPE_STADIUM = 2;
	public const int EXTRA_ICON_TYPE_RETURNPOST = 3;
	
	// 封印効果演出の種類
	public const int MYSTIFY_NORMAL = 0;
	public const int MYSTIFY_WATER = 1;
	public const int MYSTIFY_SNOW = 2;
	
	// モンスター種族名ID 
	public readonly static ArrayList A_TRIBE_MSG_ID = new ArrayList( new int[]{770, 771,
	                                                                           772, 773,
	                                                                           774, 775,
	                                                                           776, 777} );
	// RANK情報
	public readonly static ArrayList A_RANK_MSG_ID = new ArrayList( new int[]{778, 779, 780,
	                                                                           781, 782, 783,
	                                                                           784, 785, 786} );
	/// <summary>
	/// Both lists are indexed by rank 0 (F) to 8 (SSS), in the same order as A_RANK_MSG_ID and the
	/// slot tables, so all of them need nine entries.
	/// </summary>
	public readonly static List<string> A_LABEL_RANK = new List<string>(new string[] {"rank_f", "rank_e", "rank_d", "rank_c", "rank_b", "rank_a", "rank_s", "rank_ss", "rank_sss"});
	public readonly static List<string> A_RANK_NAME = new List<string>(new string[] {"Ｆ", "Ｅ", "Ｄ", "Ｃ", "Ｂ", "Ａ", "Ｓ", "ＳＳ", "ＳＳＳ"});

	// 装備可能数はランク依存  0=F, 1=E, 2=D, 3=C, 4=B, 5=A, 6=S, 7=SS, 8=SSS
	public readonly static ArrayList A_NUM_SKILL_SLOT = new ArrayList(new int[]{1, 1, 2, 2, 3, 3, 4, 4, 4});  // SKILL_TYPE_WAZA
	/// <summary>
	/// Example: rank 4 (B) gives 3 skill slots and 3 trait slots through getNumSkillSlotByRank and
	/// getNumTraitSlotByRank.
	/// </summary>
	public readonly static ArrayList A_NUM_TRAIT_SLOT = new ArrayList(new int[]{1, 1, 2, 2, 3, 3, 4, 4, 4});  // SKILL_TYPE_TOKUSEI
	
	// 系統 (ConstDefine.MONS_TRIBE_* の番号)
	public enum Tribe {
		/// <summary>
		/// getTribeName uses a tribe number as an index into A_TRIBE_MSG_ID, so these values only
		/// work if they fall within that table's eight entries.
		/// </summary>
		AMORPHA	= ConstDefine.MONS_TRIBE_SLIME,
		DRAGON	= ConstDefine.MONS_TRIBE_DRAGON,
		NATURE	= ConstDefine.MONS_TRIBE_NATURE,
		BEAST	= ConstDefine.MONS_TRIBE_BEAST,
		SPIRIT	= ConstDefine.MONS_TRIBE_MATERIAL,
		DEMON	= ConstDefine.MONS_TRIBE_DEMON,
		UNDEAD	= ConstDefine.MONS_TRIBE_ZOMBIE,
		BIRD	= ConstDefine.MONS_TRIBE_OTHER,
	}

	// 体型 (A_TACTICAL_FORM_MSG_ID の順)
	public enum TACTICAL_FORM {
		/// <summary>
		/// The values double as indexes into A_TACTICAL_FORM_MSG_ID, used by getTacticalFormName.
		/// </summary>
		GROUND	= 0,	// 地上
		SKY		= 1,	// 空中
		REMOTE	= 2,	// 遠隔
		HUGE	= 3,	// 大型
	}

	// 体型別の名前
	public readonly static int[] A_TACTICAL_FORM_MSG_ID = new int[]{72, 73,
	                                                                74, 75};
	
	// 耐性名
	public readonly static int[] A_RESIST_TYPE_MSG_ID = new int[]{327, 328, 329,
	                                                              330, 331, 332,
	                                                              333, 334, 335,
	                                                              336, 337, 338,
	                                                              339, 340, 341,
	                                                              342, 343, 344,
	                                                              345, 346, 347,
	                                                              348, 349, 350,
	                                                              351, 352, 353,
	                                                              354};
	
	// 作戦名
	public readonly static int[] A_STRATEGY_MSG_ID = new int[]{77, 76, 78,
	                                                           79, 80, 81};
	public readonly static int[] A_STRATEGY_DETAIL_MSG_ID = new int[]{83, 82, 84,
	                                                                   85, 86, 87};
	/// <summary>
	/// The message, detail and icon tables are in display order, and this table maps display
	/// position to strategy id. Position 0 is strategy 1 and position 1 is strategy 0, which
	/// matches the swapped first pair in the other three tables.
	/// </summary>
	public readonly static int[] A_STRATEGY_ID = new int[]{1, 0, 2, 3,
	                                                       4, 5}; // 表示順を指定する必要があるので、ここに定義する‥
	public readonly static string[] A_STRATEGY_ICON_LABEL = new string[]{"opIcon2", "opIcon1", "opIcon3", "opIcon4", "opIcon5", "opIcon6"};
	
	// 耐性タイプID
	public readonly static ArrayList A_RESIST_ID = new ArrayList( new int[]{0,
	                                                                        3, 1, 2,
	                                                                        4, 6, 5,
	                                                                        18, 26, 19,
	                                                                        23, 25, 20,
	                                                                        27, 14, 15,
	                                                                        16, 21, 22,
	                                                                        11, 10, 12,
	                                                                        13, 24, 8,
	                                                                        9});
	
	// ランクによる最大レベルテーブル
	public readonly static Dictionary<int, int> A_RANK_MAX_LEVEL = new Dictionary<int, int> {
		{0, 15},
		{1, 15},
		{2, 15},
		{3, 30},
		{4, 50},
		{5, 75},
		{6, 90},
		{7, 90},
		{8, 90},
	};
	
	// モンスターのアルファベット配列（全角）
	public readonly static ArrayList A_MONSTER_LABEL = new ArrayList(new string[]{"Ａ", "Ｂ", "Ｃ", "Ｄ", "Ｅ", "Ｆ", "Ｇ",
	                                                                              "Ｈ", "Ｉ", "Ｊ", "Ｋ", "Ｌ", "Ｍ", "Ｎ",
	                                                                              "Ｏ", "Ｐ", "Ｑ", "Ｒ", "Ｓ", "Ｔ", "Ｕ",
	                                                                              "Ｖ", "Ｗ", "Ｘ", "Ｙ", "Ｚ",});

	// チェックコード
	public static readonly int FAKE_CODE = ((AScomp.toInt(UnityEngine.Random.value * 15f) ^ 0x00050000) +
	                                        (AScomp.toInt(UnityEngine.Random.value * 15f) ^ 0x0000A000) +
	                                        (AScomp.toInt(UnityEngine.Random.value * 15f) ^ 0x00000500) +
	                                        (AScomp.toInt(UnityEngine.Random.value * 15f) ^ 0x000000A0) +
											(AScomp.toInt(UnityEngine.Random.value * 15f) ^ 0x00000005));
	
	/// <summary>
	/// Icons are scaled against this size; calcMonsterIconBmpScale divides by it.
	/// </summary>
	private const float _MONSTER_ICON_WH = 180f;
	
	/// <summary>
	/// These match the literals that getDStatusParam's GET_DAY branch uses for a day, a month and a
	/// year.
	/// </summary>
	private const int _ONE_DAY_SEC = 86400;
	private const int _ONE_MONTH_DAY = 30;
	private const int _ONE_YEAR_DAY = 365;
	
	// モンスターの封印効果演出
	private readonly static ArrayList A_MYSTYFY_TYPE = new ArrayList(new string[]{
		"MystifyEffectMc",
		"WaterEffectMc",
		"SnowEffectMc"
	});
	/// <summary>
	/// Returns the shared list object itself, so a caller that edits it changes the table for every
	/// later caller.
	/// </summary>
	public static ArrayList getResistId() {
		DebugUtil.assert(A_RESIST_ID.Count == 28, "耐性の数がずれている");
		return A_RESIST_ID;
	}
	
	/// <summary>
	/// type is one of MYSTIFY_NORMAL, MYSTIFY_WATER or MYSTIFY_SNOW (0 to 2) and maps to the effect
	/// clip name at that position.
	/// </summary>
	public static string getMystfyType(int type) {
		return (string)A_MYSTYFY_TYPE[type];
	}
	
	// HP低下
	public static int calcHpCaution(int hp, int hpmax) {
		// Returns the index of the first table ratio that hp strictly exceeds as a fraction of
		// hpmax. With thresholds 0.5 and 0.25 and hp 40 of 100, 40 > 50 fails and 40 > 25 passes,
		// so the result is 1. An hp exactly on a threshold moves on to the next entry.
		int count = Config.A_HP_CAUTION_TBL.Count;
		for(int i=0; i<count; ++i) {
			if(hp > hpmax*AScomp.toFloat(Config.A_HP_CAUTION_TBL[i])) {
				// テーブルの条件式を上から順に評価していくので、if 文でも OK
				return i;
			}
		}
		// Reached when no threshold is exceeded, for example hp 0 with non-negative ratios.
		return count; // テーブルの要素数
	}
	
	// モンスター
	// 被弾矩形内のランダムな座標を返す
	public static AsPoint calcRandomRectPos(Rectangle dmgRect) {
		// The int overload of Random.Range excludes its upper bound, so the point lands between
		// 20% and 79% of the rectangle's width and height, away from its edges.
		return new AsPoint {
			x = dmgRect.x + UnityEngine.Random.Range(20, 80) / 100f * dmgRect.width,
			y = dmgRect.y + UnityEngine.Random.Range(20, 80) / 100f * dmgRect.height
		};
	}

	// モンスターに必要なswfパスを返す
	public static ArrayList getMonsterSwfPathAry(ArrayList aProfMons, bool bAddCoffin = true) {
		// The coffin path comes first when requested, followed by one path per profile in list
		// order. Profiles of the same species add duplicate paths.
		ArrayList aSwfPath = new ArrayList();
		
		if(bAddCoffin) {
			aSwfPath.Add(getCoffinSwfPath()); // 棺桶
		}
		foreach(ProfileMonster profMons in aProfMons) {
			aSwfPath.Add(getMonsterSwfPathBySpeciesId(profMons.m_speciesId));
		}
		
		return aSwfPath;
	}
	public static string getCoffinSwfPath() {
		return "Monster/kanoke.swf"; // 棺桶
	}
	public static string getMonsterSwfPathBySpeciesId(int speciesId) {
		string swfPath = "Monster/";
		// The species must be known to the manager; an empty m_swfName leaves just the folder
		// prefix.
		ProfileMonsterSpecies profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId);
		// 種族モンスター swfを取得する
		swfPath += profSpecies.m_swfName;
		return swfPath;
	}
	
	// 種族名を取得する
	// @param tribe    種族ID
	// @return 種族名
	public static string getTribeName(int tribe) {
		// Valid tribe values are 0 to 7, the positions in A_TRIBE_MSG_ID.
		return MessageManager.getInstance().getMessage( (int)A_TRIBE_MSG_ID[tribe] );
	}
	
	// ランク名を取得する
	// @param rank     ランクID
	// @return ランク名
	public static string getRankName(int rank) {
		// Valid ranks are 0 to 8, the positions in A_RANK_MSG_ID.
		return MessageManager.getInstance().getMessage( (int)A_RANK_MSG_ID[rank] );
	}
	
	// ランクのラベル名を取得する
	// @param rankNum  ランクインデックス
	// @return ランク名
	public static string getRankLabel(int rankNum) {
		return A_LABEL_RANK[rankNum];
	}
	public static string getRankLabel(ProfileMonster profMons) {
		int rank = profMons.m_rank; // 最終的なランク
		// m_rank already includes rank gained through leveling, and subtracting ofsRank gives the
		// unboosted label. For example, m_rank 5 with ofsRank 2 yields rank 3, "rank_c".
		if(profMons.m_profLvup != null && profMons.m_profLvup.ofsRank > 0) {
			rank -= profMons.m_profLvup.ofsRank; // Lvによるランクアップがあるなら減らす
		}
		return getRankLabel( rank );
	}
	
	// スキルスロット数を取得する
	public static int getNumSkillSlotByRank(int rank) {
		// A rank outside 0 to 8 throws from the ArrayList indexer, and the same holds for
		// getNumTraitSlotByRank.
		return (int)A_NUM_SKILL_SLOT[rank];
	}

	// 特性スロット数を取得する
	public static int getNumTraitSlotByRank(int rank) {
		return (int)A_NUM_TRAIT_SLOT[rank];
	}
	
	// 体型名を取得する
	public static string getTacticalFormName(int tacticalForm) {
		return MessageManager.getInstance().getMessage( (int)A_TACTICAL_FORM_MSG_ID[tacticalForm] );
	}
	
	// 耐性名を取得する
	public static string getDispResistName(int resist) {
		// The suffix "系" is appended only for the resist ids listed below; every other id shows
		// its message unchanged.
		string add = string.Empty;
		switch(resist) {
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 14:
		case 15:
		case 16:
		case 18:
		case 19:
		case 21:
		case 22:
		case 27:
			add = "系";
			break;
		}
		// resist indexes the 28-entry A_RESIST_TYPE_MSG_ID, so valid values are 0 to 27.
		return MessageManager.getInstance().getMessage( (int)A_RESIST_TYPE_MSG_ID[resist] ) + add;
	}
	
	// 作戦名を取得する
	public static string getStrategyName(int strategy) {
		return MessageManager.getInstance().getMessage( (int)A_STRATEGY_MSG_ID[strategy] );
	}

	// モンスター撃破時に経験値を入手できるか？
	public static bool isKillTypeGetExp(int killType) {
		// Kill types 0 and 2 grant experience, and every other value returns false.
		// isKillTypeDropItem accepts the same two types.
		switch(killType) {
		case 0:
		case 2:
			return true;
		default:
			return false;
		}
	}

	// モンスター撃破時にアイテムをドロップできるか？
	public static bool isKillTypeDropItem(int killType) {
		switch(killType) {
		case 0:
		case 2:
			return true;
		default:
			return false;
		}
	}

	// HP/MPのラベルを表示
	public static void initializeHpMpMc(DisplayObject hpmpMc) {
		// Writes only the fixed letters; the numbers next to them are set by updateHpMpMc.
		TextControl.setText(hpmpMc.getChildByTree("hpNumMc.textDt"), "H", false, true, null, false);
		TextControl.setText(hpmpMc.getChildByTree("mpNumMc.textDt"), "M", false, true, null, false);
	}

	// HP/MP表示を更新する
	public static void updateHpMpMc(DisplayObject hpmpObj, int nowHp, int maxHp, int nowMp, int maxMp) {
		// hpmpObj must be a MovieClip. The as cast gives null otherwise, and the next member
		// access throws.
		MovieClip hpmpMc = hpmpObj as MovieClip;

		// HPバーをスケール変更
		float hpRatio  = ( maxHp == 0 ) ? 0f : ( (float)nowHp / (float)maxHp );
		hpmpMc.getChildByName("HpBarMc").scaleX = hpRatio;

		// MPバーをスケール変更
		float mpRatio = ( maxMp == 0 ) ? 0f : ( (float)nowMp / (float)maxMp );
		hpmpMc.getChildByName("MpBarMc").scaleX = mpRatio;

		// Only the current values are shown as text; the maxima appear only through the bar scale.
		TextControl.setText(hpmpMc.getChildByTree("hpNumMc.numDt"), nowHp.ToString(), false, true, null, false);
		TextControl.setText(hpmpMc.getChildByTree("mpNumMc.numDt"), nowMp.ToString(), false, true, null, false);
	}
	
	// 金属チェック
	public static bool checkMetal(ProfileMonster prof) {
		// 金属体質、またはメタマルならtrue
		foreach(int traitId in prof.m_aTraitId) {
			// Either condition alone makes the result true. The trait loop returns on its first
			// match, before the species is checked.
			if(traitId == 230) {
				return true; // 金属体質
			}
		}
		
		switch(prof.m_speciesId) {
		case 0x50: // メタマル
			return true;
		}
		
		return false;
	}
	
	// 吸収属性のチェック
	public static bool isAbsorbResistType(int resist) {
		// Ids 0 through 9 and 21 count as absorbable, and everything else returns false.
		switch(resist) {
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 21:
			return true;
		default:
			return false;
		}
	}
	
	// 性別ラベルを取得
	public static string getSexLabel(int sex, bool bUnknown=false) {
		// bUnknown wins over sex. A sex other than 0, 1 or -1 leaves the empty string.
		string sexLabel = string.Empty;
		if(bUnknown) {
			// 不明な性別
			sexLabel = "unknown";
		} else {
			switch(sex) {
			case 0:
				sexLabel = "man";
				break;
			case 1:
				sexLabel = "woman";
				break;
			case -1:
				sexLabel = "both";
				break;
			}
		}
		return sexLabel;
	}
	
	// どちらかが無性、または同性ならtrue
	public static bool checkSameSex(BattleMonster mons1, BattleMonster mons2) {
		// -1 is the sexless value ("both" in getSexLabel). Because this method and checkOtherSex
		// both return true when either side is -1, the two can be true for the same pair.
		if(mons1.m_profMons.m_sex == -1 ||
		   mons2.m_profMons.m_sex == -1)
			return true;
		return ( mons1.m_profMons.m_sex == mons2.m_profMons.m_sex );
	}
	// どちらかが無性、または異性ならtrue
	public static bool checkOtherSex(BattleMonster mons1, BattleMonster mons2) {
		if(mons1.m_profMons.m_sex == -1 ||
		   mons2.m_profMons.m_sex == -1)
			return true;
		return ( mons1.m_profMons.m_sex != mons2.m_profMons.m_sex );
	}
	
	// 限界突破指数のラベルにセットする
	public static void setupTextCapRank(pumpkin.display.DisplayObject rankObj, int capRank) {
		MovieClip mc = rankObj as MovieClip;
		// Text is written only for positive values. At zero or below, the clip is hidden and its
		// earlier text is left in place.
		if(capRank > 0) {
			TextControl.setText(mc.getChildByTree("rankNumMc.numDt"), "＋"+capRank, false, true, null, false); // 全角にする
		}
		mc.getChildByName("rankNumMc").visible = ( capRank > 0 );
	}


	// 限界突破した項目は金色にする
	public static string getStatusCapColor(int value, int max, int cap=9999) { // cap はデフォルトで十分大きい値を入れておく（指定しない限り上限として見なされない
		// With the default cap of 9999, value 120 and max 100 give the limit color 0xffe600, while
		// a value at or above cap gives 0xffb660. A cap of -1 turns the break-through color off.
		if(value >= max) {
			if(value >= cap && cap != -1) {
				return TextControl.createColorTag(0xffb660); // 限界突破 : #ffb660
			} else {
				return TextControl.createColorTag(0xffe600); // 限界値 : #ffe600
			}
		}
		return string.Empty;
	}
	
	// 限界突破した項目は金色にする。number型のカラー番号
	public static string getStatusCapColorNum(float value, float max) {
		// Float variant with no cap step; values below max get no tag.
		if(value >= max) {
			return TextControl.createColorTag(0xffe600); // 限界値 : #ffe600
		}
		return string.Empty;
	}
	
	// スキルの項目は増減がある場合に色づける
	public static string getUpDownColor(int value) {
		// Zero returns an empty string, so unchanged values carry no color tag.
		if(value < 0) {
			return TextControl.createColorTag(0xb469f5); // 減少あり : #b469f5
		} else if(value > 0) {
			return TextControl.createColorTag(0x66ffcc); // 増加あり : #66ffcc
		}
		return string.Empty;
	}

	// ステータス・スキルのラベルにセットできる文字列に変換する
	public static string getStatusString(object value, bool bMark=false, bool bNumber=false) {
		string valStr;
		
		// int 型が渡された場合、整数部の文字列を取得する
		if(!bNumber && value is int) {
			valStr = ZnUtils.int2zen( Mathf.Abs((int)value) );
		} else {
			// それ以外の数値系だった場合
			float val = AScomp.toFloat(value);
			valStr = ZnUtils.number2zen( (val < 0) ? -val : val );
		}
		
		// マークを付けて返却
		if(bMark) {
			// The sign comes back only through bMark, so -5 with bMark gives "ー５", and -5 without
			// it gives "５". Zero gets no mark.
			float val = AScomp.toFloat(value);
			if(val < 0) {
				valStr = "ー" + valStr;
			} else if(val > 0) {
				valStr = "＋" + valStr;
			}
		}
		
		return valStr;
	}

	// モンスターアイコンビットマップを指定サイズ内に収めて配置する
	public static void addMonsterIconBmp(DisplayObjectContainer parent, float width, float height, BitmapArk bmp) {
		// The scale follows the larger of width and height. A 90x60 box gives 90/180 = 0.5, and
		// the bitmap is then centered on the parent's origin.
		float scale = MonsterCommon.calcMonsterIconBmpScale(width, height);
		
		parent.addChild(bmp);
		bmp.scaleX = scale;
		bmp.scaleY = scale;
		
		// bmp.width is read after scaling, so it is already the size in the parent's
		// coordinates; the offset is half of that.
		bmp.x = -bmp.width / 2f;
		bmp.y = -bmp.height / 2f;
	}
	
	// モンスターアイコン表示用スケールを計算
	public static float calcMonsterIconBmpScale(float width, float height) {
		// Scaling by the larger side lets an icon overflow the smaller side of a non-square box.
		return Mathf.Max(width, height) / _MONSTER_ICON_WH;
	}
	
	// ステータス表示のタイトルを取得
	public static string getDStatusTitle(int dstatus) {
		MessageManager mm = MessageManager.getInstance();
		
		// -1 means no title, so SPECIES and unlisted kinds return an empty string without a
		// message lookup.
		int msgId = -1;
		string str = string.Empty;
		switch(dstatus) {
		case MonsterCommon.DSTATUS_SPECIES:
			break;
		case MonsterCommon.DSTATUS_ATTACK_TYPE: msgId = 54; break;
		case MonsterCommon.DSTATUS_HP:          msgId = 35; break;
		case MonsterCommon.DSTATUS_MP:          msgId = 36; break;
		case MonsterCommon.DSTATUS_ATK:         msgId = 37; break;
		case MonsterCommon.DSTATUS_DEF:         msgId = 38; break;
		case MonsterCommon.DSTATUS_AGL:         msgId = 39; break;
		case MonsterCommon.DSTATUS_INT:         msgId = 40; break;
		case MonsterCommon.DSTATUS_LEVEL:       msgId = 90; break;
		case MonsterCommon.DSTATUS_GET_DAY:     msgId = 91; break;
		case MonsterCommon.DSTATUS_LUK:         msgId = 2460; break;
		default:
			break;
		}
		if(msgId != -1) {
			str = mm.getMessage(msgId);
		}
		return str;
	}
	/// <summary>
	/// Produces the value string for the same DSTATUS kinds. Every result, including empty ones, is
	/// converted to full-width by str2zenkaku.
	/// </summary>
	public static string getDStatusParam(int dstatus, ProfileMonster profMons) {
		MessageManager mm = MessageManager.getInstance();
		
		string str = string.Empty;
		switch(dstatus) {
		case MonsterCommon.DSTATUS_SPECIES:   str = profMons.m_profSpecies.m_name; break;
		case MonsterCommon.DSTATUS_ATTACK_TYPE:  str = getTacticalFormName( profMons.m_profSpecies.m_tacticalForm ); break;
		case MonsterCommon.DSTATUS_HP:        str = profMons.m_totalHp.ToString(); break;
		case MonsterCommon.DSTATUS_MP:        str = profMons.m_totalMp.ToString(); break;
		case MonsterCommon.DSTATUS_ATK:       str = profMons.m_totalAtk.ToString(); break;
		case MonsterCommon.DSTATUS_DEF:       str = profMons.m_totalDef.ToString(); break;
		case MonsterCommon.DSTATUS_AGL:       str = profMons.m_totalAgl.ToString(); break;
		case MonsterCommon.DSTATUS_INT:     str = profMons.m_totalInt.ToString(); break;
		case MonsterCommon.DSTATUS_LEVEL:     str = profMons.m_level.ToString(); break;
		case MonsterCommon.DSTATUS_LUK: {
			str = profMons.m_totalLuk.ToString();
			// When the partner flag is set, message 2461 replaces the numeric luck value.
			if(profMons.m_bPartnerLuk) {
				str = MessageManager.getInstance().getMessage(2461);
			}
			break;
		}
		case MonsterCommon.DSTATUS_GET_DAY: {
			// 取得日からの表示処理
			int sec = ProfileSystem.getInstance().m_timezoneOffsetSec;
			int bornDay = AScomp.toInt((profMons.m_bornTime-sec) / (60*60*24));
			int nowDay = AScomp.toInt((ProfileSystem.getInstance().getNowEpochTime()-sec) / (60*60*24));
			int dayDiff = nowDay - bornDay;
			// A negative difference is shown like today. Day 45 reports 45/30 = 1 month, and day
			// 400 reports 400/365 = 1 year, both rounded down.
			if(dayDiff <= 0) {
				// 今日取得
				str = mm.getMessage(319);
			} else if(dayDiff <= 1) {
				// 昨日取得
				str = mm.getMessage(320);
			} else if(dayDiff < 30) {
				// 月内取得
				str = Printf.printf(mm.getMessage(321), dayDiff);
			} else if(dayDiff < 365) {
				// 年内取得
				str = Printf.printf( mm.getMessage(322), (int)(dayDiff/30) );
			} else {
				// 年を超えて取得
				str = Printf.printf( mm.getMessage(323), (int)(dayDiff/365) );
			}
			break;
		}
		default:
			break;
		}
		
		return ZnUtils.str2zenkaku(str);
	}
	
	// swf/se のリストを作る
	public static List<string> makeBattleMonsterFileNameList(ArrayList aMonsterList) {
		// The list mixes asset paths under Skill/, Effect/ and Monster/ with "%seid%" + id sound
		// entries. Duplicates are kept.
		List<string> aTexture = new List<string>();

		foreach(ProfileMonster profMons in aMonsterList) {
			// スキル使用の SE
			foreach(ProfileMonsterSkill profSkill in profMons.m_aMonsSkill) {
				// チュートリアル用リソースのロード中はスキルをロードしない
				if(ResourceManager.getInstance().m_bTutorialResourceLoad)
					continue;
				// 名前が無いスキルのリソースはロードしない
				if( (ResourceManager.getInstance().m_bTutorialResourceLoad && profSkill.m_level > 1)
				    || profSkill.m_bNothingSkill) {
					continue;
				}
				// A skill whose param or swf is null adds nothing, not even its sounds. -1 in an
				// SE field means that sound is absent.
				SkillParam skillParam = profSkill.m_skillParam;
				if( (skillParam != null) && (skillParam.m_swf != null) ) {
					aTexture.Add("Skill/" + skillParam.m_swf);
					// se
					if(skillParam.m_seStart != -1) {
						aTexture.Add("%seid%"+skillParam.m_seStart);
					}
					if(skillParam.m_seMy != -1) {
						aTexture.Add("%seid%"+skillParam.m_seMy);
					}
					if(skillParam.m_seBullet != -1) {
						aTexture.Add("%seid%"+skillParam.m_seBullet);
					}
					if(skillParam.m_seAction != -1) {
						aTexture.Add("%seid%"+skillParam.m_seAction);
					}
					if(skillParam.m_seHit != -1) {
						aTexture.Add("%seid%"+skillParam.m_seHit);
					}
					foreach(int seid in skillParam.m_aAdditionalSe) {
						aTexture.Add("%seid%"+seid);
					}
				}
			}
			
			// 特性で使用する SE/swf
			foreach(int traitId in profMons.m_aTraitId) {
				// While tutorial resources are loading, traits are skipped the same way as skills.
				// Trait ids with no param are also skipped.
				if(ResourceManager.getInstance().m_bTutorialResourceLoad)
					continue;
				TraitParam traitParam = SkillManager.getInstance().getTraitParam( traitId );
				if(traitParam == null)
					continue;

				if( ! string.IsNullOrEmpty(traitParam.m_swf) ) {
					aTexture.Add("Skill/" + traitParam.m_swf);
				}
				if( ! string.IsNullOrEmpty(traitParam.m_effectMine) ) {
					aTexture.Add("Effect/" + traitParam.m_effectMine);
				}
				if( ! string.IsNullOrEmpty(traitParam.m_effectTarget) ) {
					aTexture.Add("Effect/" + traitParam.m_effectTarget);
				}
				foreach(int seid in traitParam.m_aAdditionalSe) {
					aTexture.Add("%seid%"+seid);
				}
			}

			// 確定ドロップ品の swf
			if(profMons.m_dropItem != null) {
				// Only a fixed drop item contributes a file, using the item's spec.
				aTexture.Add( ProfileSystem.m_pItemDataManager.getFileNameFromSpec(profMons.m_dropItem.m_spec, 0, true) );
			}
			
			// モンスター本体の swf
			if(! string.IsNullOrEmpty(profMons.m_profSpecies.m_swfName)) {
				// The main and extra species swfs are added separately, and each is skipped when
				// empty.
				aTexture.Add("Monster/" + profMons.m_profSpecies.m_swfName);
			}
			if(! string.IsNullOrEmpty(profMons.m_profSpecies.m_swfExName)) {
				aTexture.Add("Monster/" + profMons.m_profSpecies.m_swfExName);
			}
		}
		
		return aTexture;
	}
}
