/*
 * Loads monster species records from an XML parameter file and keeps them in a single shared
 * instance, keyed by species id. loadData passes the file path to an XmlLoader with _cbEndLoadXml
 * as callback, and that callback builds the Hashtable that every lookup reads. m_bEndLoad is true
 * once the table exists, and initialize clears it again. getSpeciesData, getSpeciesDataFromName
 * and getAllSpeciesIdAry read _oSpeciesData directly, so the callback must have run before they
 * are called.
 */
using System.Collections;

public class ProfileMonsterSpeciesManager
{
	//============================================================
	// 関数
	//============================================================
	private static ProfileMonsterSpeciesManager _inscance = null;

	/// <summary>
	/// The Blocker argument is not used here; getInstance passes a fresh one.
	/// </summary>
	public ProfileMonsterSpeciesManager(Blocker a){}

	static public ProfileMonsterSpeciesManager getInstance()
	{
		// The instance is made on the first call and the same one is returned after that.
		if(_inscance == null){
			_inscance = new ProfileMonsterSpeciesManager(new Blocker());
		}
		return _inscance;
	}
	
	public void initialize()
	{
		_oSpeciesData = null;
	}
	
	/// <summary>
	/// Reads false after initialize and true once _cbEndLoadXml has assigned the table.
	/// </summary>
	public bool m_bEndLoad{ get{ return (_oSpeciesData!=null); } }
	
	//----------------------------------------------------------------
	// ロード
	//----------------------------------------------------------------
	public void loadData()
	{
		XmlLoader loader = new XmlLoader();
		loader.load( "parameter/MonsterParameter.xml" , _cbEndLoadXml );
	}
	
	/// <summary>
	/// speciesIdからProfileMonsterSpeciesを取得
	/// </summary>
	public ProfileMonsterSpecies getSpeciesData( int speciesId )
	{
		// A Hashtable returns null for a missing key, and the as cast gives null for a value that
		// is not a species, so the assert covers both cases and null is still returned.
		ProfileMonsterSpecies profMondSpec = _oSpeciesData[ speciesId ] as ProfileMonsterSpecies;
		DebugUtil.assert( (profMondSpec != null) , "この番号のモンスター種別はいません　speciesId = " + speciesId );
		return profMondSpec;
	}

	/// <summary>
	/// 名前からProfileMonsterSpeciesを取得
	/// </summary>
	public ProfileMonsterSpecies getSpeciesDataFromName( string name )
	{
		// This scans every entry in Hashtable order, which is not specified. The first entry whose
		// name matches exactly is returned, and null is returned when none match.
		foreach( ProfileMonsterSpecies profMondSpec in _oSpeciesData.Values )
		{
			if( profMondSpec.m_name == name )
			{
				return profMondSpec;
			}
		}
		return  null;
	}

	/// <summary>
	/// 全てのspeciesIdが入ったarrayListを取得
	/// </summary>
	/// <returns>The all species identifier ary.</returns>
	public ArrayList getAllSpeciesIdAry( bool bIgnoreCarriage = false )
	{
		ArrayList speciesIdAry = new ArrayList();
		foreach( ProfileMonsterSpecies profMondSpec in _oSpeciesData.Values )
		{
			// With bIgnoreCarriage set, the entry with species id 0 is skipped. For example, ids
			// 0, 3 and 7 yield 3 and 7, in table order.
			if(bIgnoreCarriage == true && profMondSpec.m_speciesId == 0){
				continue;
			}
			speciesIdAry.Add( profMondSpec.m_speciesId );
		}
		return speciesIdAry;
	}

	//************************************************************
	// プロトコールcallBack
	//************************************************************
	protected void _cbEndLoadXml( XmlLoader loader )
	{
		// The table is replaced before the loop fills it, so m_bEndLoad reads true from that point
		// on.
		XMLNode xml = loader.m_xml;
		
		// プロフィールモンスタースペシエスの身をリスト化
		_oSpeciesData = new Hashtable();
		
		// 各モンスターのデータをprofileにセットする
		foreach( XMLNode nodeData in xml.GetNodeList("Monster") )
		{
			XMLNode nodeOne = nodeData;
			ProfileMonsterSpecies profMonster = new ProfileMonsterSpecies();
			profMonster.setXml( nodeOne );

			// 画像データが無い場合、登録しない
			if( profMonster.m_swfName != string.Empty || profMonster.m_speciesId == 0 )
			{
				// An entry is kept when its swf name differs from string.Empty, and species 0 is
				// kept in any case. A later node with the same id overwrites an earlier one.
				_oSpeciesData[ profMonster.m_speciesId ] = profMonster;
			}
		}
		
		// The loader is released only after every Monster node has been copied into profiles.
		loader.release();
	}


	//============================================================
	// 変数
	//============================================================
	protected Hashtable	_oSpeciesData;

	// ブロッカーは被ろないでください・・・
	public class Blocker{};
}
