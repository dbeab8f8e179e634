/*
 * Loads the arrow clip, starts its "in" animation and attaches it above the given battle monster's
 * clip; release stops the animation helper and detaches the clip.
 */
using pumpkin.display;
using pumpkin.events;
using UnityEngine;


public class MultiMonsterArrow
{
	public const string RESOURCE_PATH = "Event/HowtoArrow.swf";
	private MovieClip _mc;
	private InStayOutClip _iso;
	public MultiMonsterArrow( BattleMonster mons ) 
	{
		_mc = ResourceManager.getInstance().createResource( "ArrowMc", RESOURCE_PATH );
		_iso = new InStayOutClip( _mc, false );
		_iso.startIn( null, false );

		// The negative height lifts the arrow one clip-height above the monster clip's origin.
		_mc.y = -_mc.height;
		mons.getMc().addChild( _mc );

	}

	public void release()
	{
		if( _iso != null ) _iso.release();
		_iso = null;
		ZnUtils.removeParent( _mc );
		_mc = null;
	}
}
