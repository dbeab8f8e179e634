/*
 * Slip-damage message. The DamageInfo is flattened into a Hashtable by getDamageInfoHashData. On
 * receipt, getDamageInfo builds a DamageInfo from five zero arguments and then loads that table
 * into it through setDamageInfoHashData.
 */
using System.Collections;

/** スリップダメージ通信 */
public class MultiComSlipDamage : MultiComBase {
	private const string _LABEL_UNIQUE_ID			= "0";
	private const string _LABEL_DAMAGE_INFO_HASHTABLE = "1";

	public MultiComSlipDamage( int uniqueId, DamageInfo damageInfo ) : base( COM.SLIP_DAMAGE, SEND.SLAVE )
	{
		_param[ _LABEL_UNIQUE_ID ] = uniqueId;
		_param[ _LABEL_DAMAGE_INFO_HASHTABLE ] = damageInfo.getDamageInfoHashData();
	}

	public static int getUniqId( Hashtable param ) { return AScomp.toInt( param[ _LABEL_UNIQUE_ID ] ); }
	public static DamageInfo getDamageInfo( Hashtable param )
	{
		DamageInfo damageInfo = new DamageInfo( 0, 0, 0, 0, 0 );
		damageInfo.setDamageInfoHashData( param[ _LABEL_DAMAGE_INFO_HASHTABLE ] as Hashtable );
		return damageInfo;
	}
}
