/*
 * Drives one particle clip. start attaches it to a parent at a random offset and scale and plays
 * "start". control, called each frame, detaches the clip once it shows the "end" label. stop or
 * release detach it early.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.text;
using pumpkin.events;

public class TargetCursorParticle {


	private MovieClip _particleMc;
	private bool _bControl;

	public TargetCursorParticle()
	{
		_particleMc = ResourceManager.getInstance().createResource( "sandyPlus", "Cursor/cursor.swf" );
	}

	public void start( DisplayObjectContainer parent, AsPoint pos )
	{
		parent.addChild( _particleMc );
		ZnRandom r = ZnRandom.globalInstance();
		// The random value minus 16 gives the offset; for example, 5 yields -11.
		_particleMc.x = pos.x + ( float ) r.getRange16( 0, 32 ) - ( float ) 16;
		_particleMc.y = pos.y + ( float ) r.getRange16( 0, 32 ) - ( float ) 16;
		// One factor scales both axes, keeping the aspect; 45 gives a scale of 0.45.
		_particleMc.scaleY = ( _particleMc.scaleX = ( float ) r.getRange16( 20, 70 ) / 100f );
		ZnUtils.playLabel( _particleMc, "start" );
		_bControl = true;
	}

	public void stop()
	{
		if ( _particleMc != null && _particleMc.parent != null ) _particleMc.parent.removeChild( _particleMc );
		_bControl = false;
	}

	public void release()
	{
		stop();
	}

	public bool m_bControl { get { return _bControl; } }

	public void control()
	{
		if ( _bControl && AScomp.currentFrameLabel( _particleMc ) == "end" )
		{
			_particleMc.parent.removeChild( _particleMc );
			_bControl = false;
		}
	}
}
