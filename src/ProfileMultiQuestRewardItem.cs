/*
 * Extends the base reward item with a kind, a hit monster id and a rare flag, all read from the
 * same hashtable the base constructor parses.
 */
using System.Collections;

public class ProfileMultiQuestRewardItem : ProfileRewardItem
{
	// 報酬の種類 (m_kind): 結果画面の 3 つの報酬欄
	public static class KIND
	{
		public const int NORMAL		= 0;
		public const int SPEED		= 1;
		public const int NODEATH	= 2;
	}

	private int _kind;
	private int _hitMonsId;
	private bool _bRare;


	public ProfileMultiQuestRewardItem( Hashtable itemObj ) : base( itemObj )
	{
		// ProfileMultiParadeResult also handles kind 4, a value outside KIND, as a first-play
		// bonus for hitMonsId.
		this._kind = AScomp.toInt( itemObj[ "kind" ] );
		this._hitMonsId = AScomp.toInt( itemObj[ "hitMonsId" ] );
		this._bRare = AScomp.toBoolean( itemObj[ "bRare" ] );
	}

	public int m_kind
	{
		get { return this._kind; }
	}
	
	public int m_hitMonsId
	{
		get { return this._hitMonsId; }
	}
	
	public bool m_bRare
	{
		get { return this._bRare; }
	}
}
