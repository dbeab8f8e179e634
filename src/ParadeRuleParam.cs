/*
 * Combines server-supplied rules that change combat and herb-use outcomes into one rule object.
 * Callers build it with generateFromNetData or the constructor, which wraps each name/type/value
 * triple in a ParadeRuleEffect. Each query on the outer object asks every effect in list order and
 * merges the answers. Numeric results add each effect's change from the same starting value.
 * Yes/no queries require all effects to allow, except checkSuccess, where one success is enough.
 * Display strings are joined with commas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ParadeRuleParam : IParadeRule
{
	/// <summary>
	/// Holds one ParadeRuleEffect per rule triple, in server order, and is never null after
	/// construction; every aggregate member below walks this list.
	/// </summary>
	public List<IParadeRule> m_effects { get; private set; }

	/// <summary>
	/// The loop count comes from typeList, so nameList and valueList must hold at least as many
	/// entries, or indexing throws.
	/// </summary>
	public ParadeRuleParam(List<string> nameList, List<int> typeList, List<int> valueList)
	{
		this.m_effects = new List<IParadeRule>();
		for (int i = 0; i < typeList.Count; i++)
		{
			this.m_effects.Add(new ParadeRuleParam.ParadeRuleEffect(nameList[i], typeList[i], valueList[i]));
		}
	}

	/// <summary>
	/// A missing or null "aParadeRule" entry yields a rule with no effects, which changes no
	/// damage, allows everything and checks no success. Each array element must carry "name" as a
	/// string and "type" and "val" as boxed ints, or the casts throw.
	/// </summary>
	public static IParadeRule generateFromNetData(Hashtable netData)
	{
		List<string> list = new List<string>();
		List<int> list2 = new List<int>();
		List<int> list3 = new List<int>();
		if (netData.ContainsKey("aParadeRule") && netData["aParadeRule"] != null)
		{
			foreach (Hashtable obj in netData["aParadeRule"] as ArrayList)
			{
				list.Add((string)obj["name"]);
				list2.Add((int)obj["type"]);
				list3.Add((int)obj["val"]);
			}
		}
		return new ParadeRuleParam(list, list2, list3);
	}

	/// <summary>
	/// Every effect is given the original damage and only its difference from that base is added.
	/// Base 100 with effects returning 150 and 80 gives 100 + 50 - 20 = 130, not the 120 that
	/// chaining would give.
	/// </summary>
	public int calcPhysicalDamage(int damage)
	{
		int baseDamage = damage;
		this.m_effects.ForEach(delegate(IParadeRule a)
		{
			damage += a.calcPhysicalDamage(baseDamage) - baseDamage;
		});
		return damage;
	}

	/// <summary>
	/// All effects must allow the skill, and an empty list allows it. Every effect is still called,
	/// so each blocking effect fires its event handler.
	/// </summary>
	public bool canUseSkill(AbilityParam ap)
	{
		bool bUseSkill = true;
		this.m_effects.ForEach(delegate(IParadeRule a)
		{
			bUseSkill &= a.canUseSkill(ap);
		});
		return bUseSkill;
	}

	public int calcSkillDamage(AbilityParam ap, int damage)
	{
		int baseDamage = damage;
		this.m_effects.ForEach(delegate(IParadeRule a)
		{
			damage += a.calcSkillDamage(ap, baseDamage) - baseDamage;
		});
		return damage;
	}

	/// <summary>
	/// One succeeding effect is enough, and an empty list gives false.
	/// </summary>
	public bool checkSuccess(AbilityParam ap)
	{
		bool successed = false;
		this.m_effects.ForEach(delegate(IParadeRule a)
		{
			// The || short-circuits, so once an effect succeeds the later effects are not asked,
			// their event handlers do not fire and their random rolls are not drawn.
			successed = (successed || a.checkSuccess(ap));
		});
		return successed;
	}

	/// <summary>
	/// Critical hits stay possible only if no effect forbids them; the trait property below works
	/// the same way.
	/// </summary>
	public bool m_bCanCritical
	{
		get
		{
			bool bEnableCritical = true;
			this.m_effects.ForEach(delegate(IParadeRule a)
			{
				bEnableCritical &= a.m_bCanCritical;
			});
			return bEnableCritical;
		}
	}

	public bool m_bCanTrait
	{
		get
		{
			bool bUseTrait = true;
			this.m_effects.ForEach(delegate(IParadeRule a)
			{
				bUseTrait &= a.m_bCanTrait;
			});
			return bUseTrait;
		}
	}

	public bool canUseHerb(ItemSpec item)
	{
		bool bUseHerb = true;
		this.m_effects.ForEach(delegate(IParadeRule a)
		{
			bUseHerb &= a.canUseHerb(item);
		});
		return bUseHerb;
	}

	public float calcHerbHeal(ItemSpec item, float healPoint)
	{
		float basePoint = healPoint;
		this.m_effects.ForEach(delegate(IParadeRule a)
		{
			healPoint += a.calcHerbHeal(item, basePoint) - basePoint;
		});
		return healPoint;
	}

	/// <summary>
	/// Each part is prefixed with a comma, so titles "A" and "B" give ",A,B" and an empty list
	/// gives an empty string. The other three text properties are built the same way.
	/// </summary>
	public string m_dispTitle
	{
		get
		{
			string t = string.Empty;
			this.m_effects.ForEach(delegate(IParadeRule a)
			{
				t = t + "," + a.m_dispTitle;
			});
			return t;
		}
	}

	public string m_dispText
	{
		get
		{
			string t = string.Empty;
			this.m_effects.ForEach(delegate(IParadeRule a)
			{
				t = t + "," + a.m_dispText;
			});
			return t;
		}
	}

	public string m_iconFilePath
	{
		get
		{
			string t = string.Empty;
			this.m_effects.ForEach(delegate(IParadeRule a)
			{
				t = t + "," + a.m_iconFilePath;
			});
			return t;
		}
	}

	public string m_dispTextLabel
	{
		get
		{
			string t = string.Empty;
			this.m_effects.ForEach(delegate(IParadeRule a)
			{
				t = t + "," + a.m_dispTextLabel;
			});
			return t;
		}
	}

	/// <summary>
	/// The combined rule reports no effect to display and exposes no handler; assignments to
	/// m_eventHandler are discarded.
	/// </summary>
	public bool m_bDispEffect
	{
		get
		{
			return false;
		}
	}

	public Action m_eventHandler
	{
		get
		{
			return null;
		}
		set
		{
		}
	}

	/// <summary>
	/// One rule with a type code, a value and a display name. The type picks the category through
	/// _typeToCategoryDic. The value -1 forbids something, 100 leaves a number unchanged, and any
	/// other value scales by that percentage with rounding up.
	/// </summary>
	public class ParadeRuleEffect : IParadeRule
	{
		private enum _CATEGORY
		{
			RESIST,
			USE_HERB,
			SKILL_HIERARCHY,
			CRITICAL,
			TRAIT,
			PHYSICAL_ATTACK,
			MAGIC,
			ZANGEKI,
			TAIGI,
			BREATH,
			DANCE,
			SPECIAL
		}

		/// <summary>
		/// Type codes that are not keys here make m_iconFilePath throw.
		/// </summary>
		private static readonly Dictionary<int, string> _typeToIconPathDic = new Dictionary<int, string>
		{
			{
				0,
				"mera.png"
			},
			{
				1,
				"io.png"
			},
			{
				2,
				"bagi.png"
			},
			{
				3,
				"hyado.png"
			},
			{
				4,
				"dein.png"
			},
			{
				5,
				"doruma.png"
			},
			{
				6,
				"gira.png"
			},
			{
				7,
				string.Empty
			},
			{
				8,
				"breathFire.png"
			},
			{
				9,
				"breathIce.png"
			},
			{
				10,
				"sealTaigi.png"
			},
			{
				11,
				"sealZangeki.png"
			},
			{
				12,
				"sealBreath.png"
			},
			{
				13,
				"sealDance.png"
			},
			{
				14,
				"rukani.png"
			},
			{
				15,
				"bomie.png"
			},
			{
				16,
				"fool.png"
			},
			{
				17,
				string.Empty
			},
			{
				18,
				"zaki.png"
			},
			{
				19,
				"manusa.png"
			},
			{
				20,
				"poison.png"
			},
			{
				21,
				"mahotora.png"
			},
			{
				22,
				"mahoton.png"
			},
			{
				23,
				"confusion.png"
			},
			{
				24,
				string.Empty
			},
			{
				25,
				"paralysis.png"
			},
			{
				26,
				"sleep.png"
			},
			{
				27,
				"down.png"
			},
			{
				99,
				"herb.png"
			},
			{
				100,
				"magic.png"
			},
			{
				101,
				"zangeki.png"
			},
			{
				102,
				"breath.png"
			},
			{
				103,
				"dance.png"
			},
			{
				104,
				"taigi.png"
			},
			{
				105,
				"special.png"
			},
			{
				106,
				"critical.png"
			},
			{
				107,
				"trait.png"
			},
			{
				108,
				"attack.png"
			}
		};

		/// <summary>
		/// Types 0–27 map to RESIST, 99 to USE_HERB, 100–105 to SKILL_HIERARCHY, and 106, 107 and
		/// 108 each to their own category. Any other type makes _equalsCategory throw
		/// KeyNotFoundException, so every query on such an effect fails.
		/// </summary>
		private static readonly Dictionary<int, ParadeRuleParam.ParadeRuleEffect._CATEGORY> _typeToCategoryDic = new Dictionary<int, ParadeRuleParam.ParadeRuleEffect._CATEGORY>
		{
			{
				0,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				1,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				2,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				3,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				4,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				5,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				6,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				7,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				8,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				9,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				10,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				11,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				12,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				13,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				14,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				15,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				16,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				17,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				18,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				19,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				20,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				21,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				22,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				23,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				24,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				25,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				26,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				27,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST
			},
			{
				99,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.USE_HERB
			},
			{
				100,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY
			},
			{
				101,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY
			},
			{
				102,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY
			},
			{
				103,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY
			},
			{
				104,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY
			},
			{
				105,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY
			},
			{
				106,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.CRITICAL
			},
			{
				107,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.TRAIT
			},
			{
				108,
				ParadeRuleParam.ParadeRuleEffect._CATEGORY.PHYSICAL_ATTACK
			}
		};

		/// <summary>
		/// Invoked each time this effect actually takes part in a result.
		/// </summary>
		public Action m_eventHandler { get; set; }

		/// <summary>
		/// A single effect has no children, so this is always null.
		/// </summary>
		public List<IParadeRule> m_effects
		{
			get
			{
				return null;
			}
		}

		private string m_name { get; set; }

		private int m_type { get; set; }

		private int m_value { get; set; }

		public ParadeRuleEffect(string name, int type, int value)
		{
			this.m_name = name;
			this.m_type = type;
			this.m_value = value;
			// Starting with an empty delegate lets the methods below call m_eventHandler() without
			// a null check, as long as no caller assigns null.
			this.m_eventHandler = (Action)Delegate.Combine(this.m_eventHandler, new Action(delegate()
			{
			}));
		}

		private bool _equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY category)
		{
			return ParadeRuleParam.ParadeRuleEffect._typeToCategoryDic[this.m_type] == category;
		}

		/// <summary>
		/// Only PHYSICAL_ATTACK (type 108) changes physical damage.
		/// </summary>
		public int calcPhysicalDamage(int damage)
		{
			if (!this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.PHYSICAL_ATTACK))
			{
				return damage;
			}
			this.m_eventHandler();
			if (this.m_value == 100)
			{
				return damage;
			}
			// Damage 45 with value 150 gives 6750 / 100 = 67.5, which rounds up to 68. The int
			// product is computed before the float conversion.
			return (int)Mathf.Ceil((float)(damage * this.m_value) / 100f);
		}

		/// <summary>
		/// Only a value of -1 can block a skill. Any other value allows it without firing the
		/// handler.
		/// </summary>
		public bool canUseSkill(AbilityParam ap)
		{
			bool @true = true;
			if (this.m_value != -1)
			{
				return true;
			}
			// A RESIST effect matches when the ability's resist list contains this effect's type
			// code.
			bool flag = this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST) && ap.m_aResist.Contains(this.m_type) == @true;
			// Because && short-circuits, m_skillHierarchy is read only for types 100–105, the only
			// keys its lookup table has.
			bool flag2 = this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY) && ap.m_hierarchy == this.m_skillHierarchy;
			if (!flag && !flag2)
			{
				return true;
			}
			this.m_eventHandler();
			return false;
		}

		/// <summary>
		/// Matching works as in canUseSkill, but there is no -1 check, so every match scales the
		/// damage by m_value percent.
		/// </summary>
		public int calcSkillDamage(AbilityParam ap, int damage)
		{
			bool @true = true;
			bool flag = this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST) && ap.m_aResist.Contains(this.m_type) == @true;
			bool flag2 = this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.SKILL_HIERARCHY) && ap.m_hierarchy == this.m_skillHierarchy;
			if (!flag && !flag2)
			{
				return damage;
			}
			this.m_eventHandler();
			if (this.m_value == 100)
			{
				return damage;
			}
			return (int)Mathf.Ceil((float)(damage * this.m_value) / 100f);
		}

		/// <summary>
		/// Only RESIST effects whose type is in the ability's resist list take part, and the
		/// handler fires before the roll.
		/// </summary>
		public bool checkSuccess(AbilityParam ap)
		{
			if (!this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST) || ap.m_aResist.IndexOf(this.m_type) == -1)
			{
				return false;
			}
			this.m_eventHandler();
			// The roll comes from the shared global generator, so every call advances its
			// sequence. The check succeeds when the roll is below m_value, so larger values
			// succeed more often.
			int num = ZnRandom.globalInstance().getRange16(0, 99);
			return num < this.m_value;
		}

		public bool canUseHerb(ItemSpec item)
		{
			// Only type 99 maps to USE_HERB, so the category test and the type test select the
			// same effects. The herb is blocked only when the item matches spec id 0 and the value
			// is -1.
			if (!this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.USE_HERB) || this.m_type != 99 || !ItemSpec.getSpecFromId(0).isEqual(item) || this.m_value != -1)
			{
				return true;
			}
			this.m_eventHandler();
			return false;
		}

		public float calcHerbHeal(ItemSpec item, float healPoint)
		{
			// When canUseHerb blocks the item, the heal comes back unchanged, so a value of -1
			// never reaches the scaling below. That call also fires the handler when it blocks.
			if (!this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.USE_HERB) || this.m_type != 99 || !this.canUseHerb(item))
			{
				return healPoint;
			}
			this.m_eventHandler();
			if (this.m_value == 100)
			{
				return healPoint;
			}
			// For example, healPoint 30 with value 150 gives 45, and 33 with value 50 gives 16.5,
			// which rounds up to 17.
			return Mathf.Ceil(healPoint * (float)this.m_value / 100f);
		}

		/// <summary>
		/// Critical hits are denied only by a CRITICAL effect (type 106) with value -1; m_bCanTrait
		/// does the same for type 107.
		/// </summary>
		public bool m_bCanCritical
		{
			get
			{
				return !this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.CRITICAL) || this.m_value != -1;
			}
		}

		public bool m_bCanTrait
		{
			get
			{
				return !this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.TRAIT) || this.m_value != -1;
			}
		}

		public string m_dispTitle
		{
			get
			{
				if (this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.RESIST))
				{
					// The resist type code also indexes A_RESIST_TYPE_MSG_ID, so it must lie
					// within that array's bounds.
					return Printf.printf(new object[]
					{
						MessageManager.getInstance().getMessage(2423),
						MessageManager.getInstance().getMessage(MonsterCommon.A_RESIST_TYPE_MSG_ID[this.m_type])
					});
				}
				if (this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.CRITICAL))
				{
					return MessageManager.getInstance().getMessage(2435);
				}
				if (this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.TRAIT))
				{
					return MessageManager.getInstance().getMessage(2436);
				}
				// The title is the name of the consumable item whose spec id is 0, not a message
				// text.
				if (this._equalsCategory(ParadeRuleParam.ParadeRuleEffect._CATEGORY.USE_HERB))
				{
					ItemSpec specFromId = ItemSpec.getSpecFromId(0);
					ProfileItemConsume profileItemConsume = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(specFromId) as ProfileItemConsume;
					return profileItemConsume.m_name;
				}
				// Each skill-hierarchy type from 100 to 105 has its own message. PHYSICAL_ATTACK
				// (108) falls through to the last message.
				if (this.m_type == 100)
				{
					return MessageManager.getInstance().getMessage(2437);
				}
				if (this.m_type == 101)
				{
					return MessageManager.getInstance().getMessage(2438);
				}
				if (this.m_type == 102)
				{
					return MessageManager.getInstance().getMessage(2439);
				}
				if (this.m_type == 104)
				{
					return MessageManager.getInstance().getMessage(2440);
				}
				if (this.m_type == 103)
				{
					return MessageManager.getInstance().getMessage(2441);
				}
				if (this.m_type == 105)
				{
					return MessageManager.getInstance().getMessage(2442);
				}
				return MessageManager.getInstance().getMessage(2443);
			}
		}

		public string m_dispText
		{
			get
			{
				return this.m_name;
			}
		}

		public string m_iconFilePath
		{
			get
			{
				// The icon path is the lookup entry placed under the "skillIcon/" folder.
				return "skillIcon/" + ParadeRuleParam.ParadeRuleEffect._typeToIconPathDic[this.m_type];
			}
		}

		/// <summary>
		/// The result is "not" for value -1, otherwise "up" or "down" by comparing the value with a
		/// threshold.
		/// </summary>
		public string m_dispTextLabel
		{
			get
			{
				if (this.m_value == -1)
				{
					return "not";
				}
				if (this.m_type == 99)
				{
					return (100 >= this.m_value) ? "down" : "up";
				}
				// Types 10–27 use 0 as the threshold and all others use 100. With value 20, type
				// 12 gives "up" and type 0 gives "down".
				int[] array = new int[]
				{
					10,
					11,
					12,
					13,
					14,
					15,
					16,
					17,
					18,
					19,
					20,
					21,
					22,
					23,
					24,
					25,
					26,
					27
				};
				if (array.Contains(this.m_type))
				{
					return (0 >= this.m_value) ? "down" : "up";
				}
				return (100 >= this.m_value) ? "down" : "up";
			}
		}

		public bool m_bDispEffect
		{
			get
			{
				return this.m_value != -1;
			}
		}

		private int m_resist
		{
			get
			{
				return this.m_type;
			}
		}

		/// <summary>
		/// The table is rebuilt on every read, and a type outside 100–105 throws
		/// KeyNotFoundException.
		/// </summary>
		private int m_skillHierarchy
		{
			get
			{
				Dictionary<int, int> dictionary = new Dictionary<int, int>
				{
					{
						100,
						1
					},
					{
						101,
						2
					},
					{
						102,
						3
					},
					{
						103,
						4
					},
					{
						104,
						5
					},
					{
						105,
						6
					}
				};
				return dictionary[this.m_type];
			}
		}
	}
}
