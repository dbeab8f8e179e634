/*
 * Works out the payout for members leaving ("break up"), using three coefficient tables read from
 * parameter/breakup.xml. The constructor sorts the XML root's child elements by local name into
 * rank, level and skill tables, keeping file order. getByeGold picks one coefficient from each
 * table, multiplies them, and turns the product into gold. getByeTotalGold sums that figure over a
 * list. After release() clears the tables, neither calculation may be called again.
 */
using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// break up（退社）専用のデータマネージャ
/// </summary>
public class ByeDataManager
{
	// ランク
	public class ByeRankParam
	{
		private int _rank;
		private float _coefficient;

		public ByeRankParam( XMLNode element )
		{
			this._rank			= System.Convert.ToInt32( element["@rank"] );
			this._coefficient	= AScomp.toFloat( element["@coefficient"] );
		}

		public int m_rank			{ get{ return _rank; } }
		public float m_coefficient	{ get{ return _coefficient; } }
	}

	// レベル
	public class ByeLevelParam
	{
		private int _level;
		private float _coefficient;

		public ByeLevelParam( XMLNode element )
		{
			this._level			= System.Convert.ToInt32( element["@level"] );
			this._coefficient	= AScomp.toFloat( element["@coefficient"] );
		}

		public int m_level			{ get{ return _level; } }
		public float m_coefficient	{ get{ return _coefficient; } }
	}

	// スキル
	public class ByeSkillParam
	{
		private int _skill;
		private float _coefficient;

		public ByeSkillParam( XMLNode element )
		{
			this._skill			= System.Convert.ToInt32( element["@skill"] );
			this._coefficient	= AScomp.toFloat( element["@coefficient"] );
		}

		public int m_skill			{ get{ return _skill; } }
		public float m_coefficient	{ get{ return _coefficient; } }
	}


	//-パラメータ--------------------------------------------------------------

	private ArrayList		_aRank;		// ランクパラメータ配列
	private ArrayList		_aLevel;	// レベルパラメータ配列
	private ArrayList		_aSkill;	// スキルパラメータ配列


	//-API--------------------------------------------------------------------

	public ByeDataManager()
	{
		XMLNode byeNode = ResourceManager.getInstance().createXml( getRegistFileName() );

		// XML解析
		_aRank	= new ArrayList();
		_aLevel	= new ArrayList();
		_aSkill	= new ArrayList();

		XMLNodeList xmlList = byeNode.elements();
		// Child elements with any other local name are skipped without error.
		foreach( XMLNode node in xmlList )
		{
			if( node.localName().ToString() == "BreakupRank" )
			{
				ByeRankParam	param = new ByeRankParam( node );
				_aRank.Add( param );
			}
			else if( node.localName().ToString() == "BreakupLevel" )
			{
				ByeLevelParam	param = new ByeLevelParam( node );
				_aLevel.Add( param );
			}
			else if( node.localName().ToString() == "BreakupSkill" )
			{
				ByeSkillParam	param = new ByeSkillParam( node );
				_aSkill.Add( param );
			}
		}
	}


	/// <summary>
	/// リソースを破棄する
	/// </summary>
	public void release()
	{
		_aRank		= null;
		_aLevel		= null;
		_aSkill		= null;
	}


	/// <summary>
	/// 退社予想金を算出する
	/// </summary>
	public int getByeTotalGold( ArrayList aMonster )
	{
		int totalGold = 0;

		foreach( ProfileMonster profMonster in aMonster )
		{
			totalGold += getByeGold( profMonster );
		}

		return( totalGold );
	}


	/// <summary>
	/// 退社予想金を算出する
	/// </summary>
	public int getByeGold( ProfileMonster profMonster )
	{
		// Each factor starts at 1.0 and keeps that value when no table entry's threshold is
		// reached, for example when a table is empty.
		float rank = 1.0f;
		float level = 1.0f;
		float skill = 1.0f;

		// ランクによる係数
		foreach( ByeRankParam param in _aRank )
		{
			if( profMonster.m_rank < param.m_rank ){ break; }

			rank = param.m_coefficient;
		}

		// レベルによる係数
		foreach( ByeLevelParam param in _aLevel )
		{
			if( profMonster.m_level < param.m_level ){ break; }

			level = param.m_coefficient;
		}

		// スキル、特性による係数
		int hasSkill = 0;	// 所持特性とスキル

		foreach( ProfileMonsterSkill profMonsSkill in profMonster.m_aMonsSkill )
		{
			if( profMonsSkill.m_roots != 3 )
			{
				hasSkill++;
			}
		}

		foreach( ProfileMonsterTrait profMonsTrait in profMonster.m_aTrait )
		{
			if( profMonsTrait.m_type != 1 )
			{
				hasSkill++;
			}
		}

		foreach( ByeSkillParam param in _aSkill )
		{
			if( hasSkill < param.m_skill ){ break; }

			skill = param.m_coefficient;
		}

		// 算出
		return AScomp.toInt( Mathf.FloorToInt( rank * level * skill ) ) * 10;
	}

	// ファイル定義
	public static string getRegistFileName()
	{
		string name = "parameter/breakup.xml";

		return( name );
	}
}
