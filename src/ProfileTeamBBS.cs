/*
 * Remembers, by message index, which board recruits have had their join button turned off; the
 * board list adds indexes, prunes the set to recruits still shown, then queries it when enabling
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// チーム筆談
/// </summary>
public class ProfileTeamBBS
{

	//一度でも押したことのある勧誘もしくは参加しているチームなどのメッセージ系のデータは記録しておく

	private HashSet<TeamMessageIndex> _aDisabledJoinButtonIndex = new HashSet<TeamMessageIndex>();

	/// <summary>
	/// 押していた情報から今と同じもの以外を削除する
	/// </summary>
	/// <param name="aNew">The a new.</param>
	public void intersectUpdateDisableJoin(IEnumerable<TeamMessageIndex> aNew)
	{
		// Indexes missing from aNew are dropped; matching uses the default equality of
		// TeamMessageIndex.
		_aDisabledJoinButtonIndex = new HashSet<TeamMessageIndex>(this._aDisabledJoinButtonIndex.Intersect(aNew));
	}

	/// <summary>
	/// Joinの情報を追加する
	/// </summary>
	/// <param name="addIndex">追加Index</param>
	public void addDisableJoin(TeamMessageIndex addIndex)
	{
		_aDisabledJoinButtonIndex.Add(addIndex);
	}

	public bool isContainsDisableJoin(TeamMessageIndex index)
	{
		return _aDisabledJoinButtonIndex.Contains(index);
	}


}
