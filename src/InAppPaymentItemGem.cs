/*
 * Builds a gem product from a Hashtable: the id and price go to the base class, and the free and
 * paid gem counts plus start and end times are read as integers.
 */
using System.Collections;

public class InAppPaymentItemGem : InAppPaymentItemBase {
	private int						_gemFreeCount;
	private int						_gemCount;
	private int						_startTime;
	private int						_endTime;
	
	public InAppPaymentItemGem(Hashtable objectData)
	: base(objectData["itemId"] as string, AScomp.toInt(objectData["yen"])) {
		_gemFreeCount	= AScomp.toInt(objectData["coinFree"]);
		_gemCount		= AScomp.toInt(objectData["coin"]);
		_startTime		= AScomp.toInt(objectData["startTime"]);
		_endTime		= AScomp.toInt(objectData["endTime"]);
	}
	
	public int gemFreeCount {
		get {return _gemFreeCount;}
	}
	
	public int gemCount {
		get {return _gemCount;}
	}
	
	public int startTime {
		get { return _startTime; }
	}
	
	public int endTime {
		get { return _endTime; }
	}
}
