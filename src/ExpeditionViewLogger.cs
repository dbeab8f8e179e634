/*
 * Collects the expedition entries the player has viewed and those held after publication. An entry
 * counts as new when its m_bNew flag is set, or when it is unflagged but a held entry shares its
 * m_uniqueId.
 */
using System.Collections.Generic;
using System.Linq;

public class ExpeditionViewLogger {
	private readonly HashSet<ExpeditionInfoParam> _aHeldAfterPublished = new HashSet<ExpeditionInfoParam>();
	private readonly HashSet<ExpeditionViewedInfo> _aViewed = new HashSet<ExpeditionViewedInfo>();

	public void add( ExpeditionViewedInfo viewedInfo ) {
		_aViewed.Add( viewedInfo );
	}

	public void addHeld( ExpeditionInfoParam info ) {
		_aHeldAfterPublished.Add( info );
	}

	public bool hasNew() {
		return _aViewed.Any( p => p.m_bNew ) || _aViewed.Where( p => !p.m_bNew ).Any( _existInHeld );
	}


	public HashSet<ExpeditionViewedInfo> getViewedNewItems() {
		var aViewed = new HashSet<ExpeditionViewedInfo>();
		_aViewed.Where( p => p.m_bNew ).ToList().ForEach( p => aViewed.Add( p ) );
		_aViewed.Where( p => !p.m_bNew ).Where( _existInHeld ).ToList().ForEach( p => aViewed.Add( p ) );

		return aViewed;
	}


	/// <summary>
	/// Matches by m_uniqueId rather than object identity.
	/// </summary>
	private bool _existInHeld( ExpeditionViewedInfo viewed ) {
		return _aHeldAfterPublished.Any( p => p.m_uniqueId == viewed.m_uniqueId );
	}
}
