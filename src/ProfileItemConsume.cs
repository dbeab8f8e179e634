/*
 * Describes a consumable item loaded from XML and applies its effect to a target when used. setXml
 * first reads the shared item fields through the base class. It then reads the resistances, the
 * effect category, the damage range as both int and float, how the damage value is interpreted,
 * where the item may be used, and the ids of any child Condition elements. useItem works out an
 * amount from the effect category and damage type and passes it to the matching heal, cure,
 * tension or revival method on the target. For HP healing, the parade rule adjusts the amount
 * first.
 */
using System.Collections;
using UnityEngine;

public class ProfileItemConsume : ProfileItemData
{
	private int _resist1;			// 属性１（0:物理 1:魔法 5:ボス）
	public int m_resist1{
		get{
			return _resist1;
		}
	}
	
	private int _resist2;			// 属性２（0:物理 1:魔法 5:ボス）
	public int m_resist2{
		get{
			return _resist2;
		}
	}
	
	private int _consumeCategory;	// ヒール（1:戦闘不能回復 2：ヒール 3：ヒールMP 4：テンションアップ 5：リザレクション 6：キュア）
	public int m_consumeCategory{
		get{
			return _consumeCategory;
		}
	}
	
	/// <summary>
	/// Filled from the id attribute of each child Condition element; used only by the cure
	/// category.
	/// </summary>
	private ArrayList _aConditionId;
	public ArrayList m_aConditionId{
		get{
			return _aConditionId;
		}
	}
	
	private int _damage;			// ダメージ最小
	public int m_damage{
		get{
			return _damage;
		}
	}

	private int _damageMax;			// ダメージ最大
	public int m_damageMax{
		get{
			return _damageMax;
		}
	}
	
	/// <summary>
	/// Float readings of the same damage attributes, used where the damage type calls for a
	/// fraction of max HP or MP.
	/// </summary>
	private float _damageNumber;
	private float _damageMaxNumber;
	public float m_damageNumber{
		get{
			return _damageNumber;
		}
	}
	public float m_damageMaxNumber{
		get{
			return _damageMaxNumber;
		}
	}
	
	private int _damageType;	// damage値の意味（0：固定値 1：未使用 2：未使用 3：回復小数％ 4：回復小数％）
	public int m_damageType{
		get{
			return _damageType;
		}
	}
	
	private bool _bUseCourse;	// フィールド使用判定(0未使用 1使用可)
	public bool m_bUseCourse{
		get{
			return _bUseCourse;
		}
	}

	private bool _bUseFormation;	// 陣形チェンジ使用判定(0未使用 1使用可)
	public bool m_bUseFormation{
		get{
			return _bUseFormation;
		}
	}
	
	private bool _bUseFarm;	// 農場使用判定(0未使用 1使用可)
	public bool m_bUseFarm{
		get{
			return _bUseFarm;
		}
	}

	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);
		
		this._resist1 = AScomp.toInt(dataXml["@resist1"]);
		this._resist2 = AScomp.toInt(dataXml["@resist2"]);
		this._consumeCategory = AScomp.toInt(dataXml["@category"]);
		this._damage = AScomp.toInt(dataXml["@damage"]);
		this._damageMax = AScomp.toInt(dataXml["@damageMax"]);
		this._damageNumber = AScomp.toFloat(dataXml["@damage"]);
		this._damageMaxNumber = AScomp.toFloat(dataXml["@damageMax"]);
		this._damageType = AScomp.toInt(dataXml["@damageType"]);
		// Any nonzero value counts as usable, not only 1.
		this._bUseCourse = (AScomp.toInt(dataXml["@useCourse"]) == 0 ? false : true);
		this._bUseFormation = (AScomp.toInt(dataXml["@useFormation"]) == 0 ? false : true);
		this._bUseFarm = (AScomp.toInt(dataXml["@useFarm"]) == 0 ? false : true);
		
		// Replaced on every setXml call so conditions don't pile up across reloads.
		this._aConditionId = new ArrayList();

		XMLNodeList list = dataXml.elements();
		foreach (XMLNode node in list) {
			XMLNode element = node as XMLNode;
			// Child elements with any other name are ignored.
			if (element.localName().ToString() == "Condition") {
				this._aConditionId.Add(AScomp.toInt(element["@id"]));
			}
		}
	}
	
	public override void useItem(IItemUsable mons, int numUse, pumpkin.display.DisplayObjectContainer effParent, EffectManager effMng, IParadeRule paradeRule) {
		// Stays 0 when the damage type matches no branch, and 0 is still passed to the target.
		int baseValue = 0;
		switch(this.m_consumeCategory) {
		case 2:
			if (m_damageType == 0) {
				// For a fixed heal, both bounds pass through the parade rule and are rounded up
				// before a random value is drawn between them.
				int heal_V = (int)Mathf.Ceil(paradeRule.calcHerbHeal(m_spec, m_damage));
				int healMax_V = (int)Mathf.Ceil(paradeRule.calcHerbHeal(m_spec, m_damageMax));
				baseValue = ZnRandom.globalInstance().getRange16(heal_V, healMax_V);
			}
			else if (m_damageType == 3) {
				// For a percentage heal, if the rule leaves 0.25 unchanged, a max HP of 200 gives
				// ceil(50) = 50.
				float heal_P = paradeRule.calcHerbHeal(m_spec, m_damageNumber);
				baseValue = AScomp.toInt(Mathf.Ceil(mons.getHpMax() * heal_P));
			}
			mons.useItemHealHp(baseValue, numUse, effParent, effMng);
			break;
		case 3:
			if (m_damageType == 0) {
				baseValue = ZnRandom.globalInstance().getRange16(m_damage, m_damageMax);
			}
			else if (m_damageType == 4) {
				// MP percentage healing skips the parade rule and uses the raw fraction.
				baseValue = AScomp.toInt(Mathf.Ceil(mons.getMpMax() * m_damageNumber));
			}
			mons.useItemHealMp(baseValue, numUse, effParent, effMng);
			break;
		case 6:
			// A non-positive damage value sends -1 instead of an amount; a positive value with a
			// type other than 0 or 3 sends 0.
			if (m_damage > 0) {
				if (m_damageType == 0) {
					baseValue = m_damage;
				}
				else if (m_damageType == 3) {
					// Unlike HP healing, this product is not passed through Mathf.Ceil.
					baseValue = AScomp.toInt(mons.getHpMax() * m_damageNumber);
				}
			}
			else {
				baseValue = -1;
			}
			mons.useItemCure(this.m_aConditionId, baseValue, numUse, effParent, effMng);
			break;
		case 4:
			// Capped, so a damage value above Config.TENSION_UP_VAL_MAX gives only the maximum.
			baseValue = Mathf.Min(m_damage, Config.TENSION_UP_VAL_MAX);
			mons.useItemTensionUp(baseValue, numUse, effParent, effMng);
			break;
		case 5:
			// Revival always uses a fraction of max HP, whatever the damage type.
			baseValue = AScomp.toInt(mons.getHpMax() * m_damageNumber);
			mons.useItemRevival(baseValue, numUse, effParent, effMng);
			break;
		default:
			// Any other category, including 1, reaches this assertion and applies no effect.
			DebugUtil.assert(false, "未実装カテゴリ " + this.m_consumeCategory);
			break;
		}
	}
}
