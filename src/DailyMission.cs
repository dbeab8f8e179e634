/*
 * Builds one daily mission record from a hashtable of parsed data and orders missions by numeric
 * id, so a sorted list runs in ascending id.
 */
using System.Collections;
using pumpkin.display;

public class DailyMission : System.IComparable<DailyMission>
{
	public DailyMission( Hashtable objectData )
	{
		DebugUtil.printf( "----------DailyMissionData Hashtable" );
		ASutil.HashLog( objectData );
		this.id				= AScomp.toInt(objectData["id"]);
		this.title			= AScomp.toString(objectData["title"]);
		// The marker [br] in the help text becomes a newline, so "a[br]b" is shown on two lines.
		this.help			= AScomp.toString(objectData["help"]).Replace("[br]", "\n");
		this.bClear			= AScomp.toBoolean(objectData["bClear"]);
		// The nested item table is read with "as", so an entry that is missing or not a Hashtable
		// arrives as null.
		this.item			= new ProfileRewardItem( objectData["item"] as Hashtable );
	}
	
	//==============================================================================================
	// Comparable interface.
	//==============================================================================================
	int System.IComparable<DailyMission>.CompareTo(DailyMission other)
	{
		// A null counts as smaller, so nulls sort before every mission.
		if( other == null ) { return 1; }
		return this.id.CompareTo(other.id);
	}
	
	//==============================================================================================
	// Proeprties
	//==============================================================================================
	public int					id				{ get; private set; }
	public string				title			{ get; private set; }
	public string				help			{ get; private set; }
	public bool					bClear			{ get; private set; }
	public int					count			{ get; private set; }
	public ProfileRewardItem	item			{ get; private set; }
}
