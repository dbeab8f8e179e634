/// <summary>
/// Maps a VIP rank from 0 to 15 to one of six display colours by range, for example 8 to Gold. Any
/// other value calls DebugUtil.assert with false and then falls back to White.
/// </summary>
public class VipRank
{
	public enum Color
	{
		White,		// 白：VIPランク0
		Bronze,		// 銅：VIPランク1～3
		Silver,		// 銀：VIPランク4～6
		Gold,		// 金：VIPランク7～10
		Platinum,	// プラチナ：VIPランク11～14
		Rainbow,	// 虹：VIPランク15
	}	
	
	public static Color VipRankToColor( int vipRank )
	{
		switch( vipRank )
		{
		case 0:
			return Color.White;
		case 1:
		case 2:
		case 3:
			return Color.Bronze;
		case 4:
		case 5:
		case 6:
			return Color.Silver;
		case 7:
		case 8:
		case 9:
		case 10:
			return Color.Gold;
		case 11:
		case 12:
		case 13:
		case 14:
			return Color.Platinum;
		case 15:
			return Color.Rainbow;
		default:
			DebugUtil.assert( false, "invalid vip rank" );
			return Color.White;
		}
	}
}
