/// <summary>
/// モンスターの取得特性を持つクラス
/// </summary>
public class ProfileMonsterTrait
{
	public const int TYPE_RELEASE	= 1;
	public const int TYPE_FLOWER	= 2;
	
	private int _id;
	private int _type;
	
	/// <summary>
	/// Both values are stored as given, and the type is not checked against TYPE_RELEASE or
	/// TYPE_FLOWER.
	/// </summary>
	public ProfileMonsterTrait( int traitId , int getType )
	{
		_id			= traitId;
		_type		= getType;
	}
	
	public int m_id{ get{ return _id;} }
	public int m_type{ get{ return _type;} }
}
