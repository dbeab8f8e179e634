/*
 * Holds one trait's data read from XML on top of AbilityParam: its effect value, timing,
 * probability, display name and a list of connected ids. For three trait ids, m_swf and
 * m_aAdditionalSe borrow the animation file and se ids of a fixed SkillParam fetched from
 * SkillManager. Those skills must therefore be loaded by the time these getters run.
 */
using UnityEngine;
using System.Collections;

public class TraitParam : AbilityParam {

	private string		_effDispName;				//! 表示効果名
	private int			_traitType;					//! 能力の種類：状態異常や技強化などの分類
	protected float		_coefficient;				//! 効果値
	protected int		_timing;					//! 発動タイミング
	protected int		_multiTiming;				//! 複数回攻撃時のタイミング
	protected string	_effectMine;				//! 使用者エフェクト名
	protected string	_effectTarget;				//! 相手エフェクト名
	protected ArrayList	_aConnection;				//! 効果のつながり方
	protected bool		_bDuplication;				//! 重複可能フラグ
	protected int		_tribe;						//! 種族
	protected int		_probability;				//! 成功確率
	
	public string	m_effDispName		{ get { return this._effDispName;		} }		
	public int		m_traitType			{ get { return this._traitType;			} }
	public float	m_coefficient		{ get { return this._coefficient;		} }
	public int		m_timing			{ get { return this._timing;			} }
	public int		m_multiTiming		{ get { return this._multiTiming;		} }
	public string	m_effectMine		{ get { return this._effectMine;		} }
	public string	m_effectTarget		{ get { return this._effectTarget;		} }
	/// <summary>
	/// Returns the inherited first resist id under another name.
	/// </summary>
	public int		m_attribute			{ get { return this.m_resist1;			} }
	public ArrayList	m_aConnection	{ get { return this._aConnection;		} }
	public bool		m_bDuplication		{ get { return this._bDuplication;		} }
	public int		m_tribe				{ get { return this._tribe;				} }
	public int		m_probability		{ get { return this._probability;		} }

	/**
	*  @brief TraitParamのデータをセットする
	*/
	public override void setXmlData( XMLNode skillXml) {
		base.setXmlData( skillXml );
		this._effDispName	= AScomp.toString(	skillXml["@effDispName"]);
		this._traitType		= AScomp.toInt(		skillXml["@traitType"]	);
		this._tribe			= AScomp.toInt(		skillXml["@tribe"]		);
		this._probability	= AScomp.toInt(		skillXml["@probability"]);
		this._coefficient	= AScomp.toFloat(	skillXml["@coefficient"]);
		this._timing		= AScomp.toInt(		skillXml["@timing"]		);
		this._multiTiming	= AScomp.toInt(		skillXml["@multiTiming"]);
		this._effectMine	= AScomp.toString(	skillXml["@effectMine"]	);
		this._effectTarget	= AScomp.toString(	skillXml["@effectTarget"]);
		this._bDuplication	= AScomp.toInt(skillXml["@duplication"]	) == 0 ? false : true;
		
		// Rebuilt on each load; the id of each child element named Connection is added in document
		// order, and other children are skipped.
		this._aConnection = new ArrayList();
		XMLNodeList children = skillXml.elements();
		foreach(XMLNode current in children){
			if( current.localName().ToString() == "Connection" ){
				this._aConnection.Add( AScomp.toInt(current["@id"]) );
			}
		}
	}

	public string getEffDispName()
	{
		// Only an exactly empty display name falls back to m_name.
		return
			( this.m_effDispName != string.Empty )
			? this.m_effDispName 
			: this.m_name;
	}

	public bool isExecute(){
		// Passes when _probability is at least the random draw; for example 30 passes for draws up
		// to 30, and 100 passes for any draw of 100 or less.
		return this._probability >= ZnRandom.globalInstance().getRange16(0,100);
	}
	
	/*
	 * スキルデータとSWFを切り離しているので、特殊アニメを対応している物だけ対応のIDを取得する仕組みにする。
	 */
	public override string m_swf {
		get {
			string s = base.m_swf;
			
			SkillParam main_skill = null;
			
			// Ids 198, 161 and 162 map to skills 30, 130 and 129; any other id, or a null lookup,
			// keeps the base file.
			switch(m_id){
				case 198		://カスタム防御
					main_skill = SkillManager.getInstance().getSkillParam(30);
				break;
				case 161:	//浮かばれない：封印
					main_skill = SkillManager.getInstance().getSkillParam(130);
				break;
				case 162:	//浮かばれない：封印
					main_skill = SkillManager.getInstance().getSkillParam(129);
				break;
			}
			
			if(main_skill != null){
				s = main_skill.m_swf;
			}
			
			return s;
		}
	}
	
	public ArrayList m_aAdditionalSe{
		get{
			ArrayList list = new ArrayList();
			
			SkillParam main_skill = null;
			
			// Uses the same id mapping as m_swf; ids 144 and 145 instead add entry 249 directly.
			switch(m_id)
			{
 				case 198		://カスタム防御
					main_skill = SkillManager.getInstance().getSkillParam(30);
				break;
 				case 161://浮かばれない：封印
					main_skill = SkillManager.getInstance().getSkillParam(130);
				break;
 				case 162://浮かばれない：封印
					main_skill = SkillManager.getInstance().getSkillParam(129);
				break;
				case 144:	//経蘇痛：必殺の構え：放つ
				case 145:	//経蘇痛：一撃必殺：すりあげ
					list.Add(249);
				break;
			}
			
			if(main_skill != null)
			{
				// Each se id of the mapped skill is added in start, my, bullet, action and hit
				// order, and any equal to -1 is skipped.
				if(main_skill.m_seStart != -1)
				{
					list.Add(main_skill.m_seStart);
				}
				
				if(main_skill.m_seMy != -1)
				{
					list.Add(main_skill.m_seMy);
				}
				
				if(main_skill.m_seBullet != -1)
				{
					list.Add(main_skill.m_seBullet);
				}
				
				if(main_skill.m_seAction != -1)
				{
					list.Add(main_skill.m_seAction);
				}
				
				if(main_skill.m_seHit != -1)
				{
					list.Add(main_skill.m_seHit);
				}
			}
			
			return list;
		}
	}
}
