/*
 * Base for battle messages. Each subclass picks a COM code and a SEND direction, then fills the
 * shared Hashtable _param under short string keys. The table always starts with the code under
 * "com". Receivers read the same keys back from m_param, so a key's string must match on both
 * sides. m_sendType can be changed after construction. m_com keeps the constructor's code even
 * when a subclass swaps _param for a copied table.
 */
using System.Collections;

public class MultiComBase {
	/// <summary>
	/// SLAVE takes the next value, 2.
	/// </summary>
	public enum SEND { MASTER = 1, SLAVE }
	/// <summary>
	/// Codes are sparse. Each value is what ends up under "com", so renumbering one changes every
	/// message of that kind.
	/// </summary>
	public enum COM
	{
		GET_PARADE_START_OK         = 1,
		LOAD_OK                     = 3,
		TURN                        = 10,
		SELECT_COMMAND              = 100,
		RETRY_COMMAND               = 101,
		REQUEST_ATTACK              = 110,
		REQUEST_SKILL_START         = 120,
		REQUEST_SKILL_USE           = 121,
		REQUEST_SKILL_CANCEL        = 122,
		REQUEST_SKILL_DECIDE        = 123,
		REQUEST_ESCAPE              = 124,
		REQUEST_DO_NOTHING          = 125,
		DAMAGE                      = 130,
		REFLECT_EFFECT              = 131,
		EFFECT_HIT                  = 132,
		EFFECT_REVIVE_MISS          = 133,
		EFFECT_ABSORB_MISS          = 134,
		TARGET                      = 140,
		PICKUP                      = 141,
		TOUCH_SLEEP                 = 142,
		SLIP_DAMAGE                 = 150,
		TRAIT                       = 151,
		CONDITION                   = 152,
		TRAIT_EX                    = 153,
		DEATH                       = 160,
		REVIVE                      = 161,
		TENSION                     = 162,
		USE_MP                      = 163,
		VERIFY                      = 170,
		BATTLE_END                  = 180,
		EMOTO                       = 200,
		BATTLE_SYNCHRONIZE          = 250,
		PARADE_END                  = 300,
		PARADE_RETIRE               = 350,
	};

	public static string LABEL_FRAME_COUNTER = "frameCounter";

	protected Hashtable		_param;
	protected SEND			_sendType;
	protected COM			_com;

	public MultiComBase( COM com, SEND sendType )
	{
		_sendType	= sendType;

		_param		= new Hashtable();
		// The code is stored as an int, not as the enum, so the table-copying constructors of
		// MultiComPickup and MultiComTarget turn it back with AScomp.toInt and a cast.
		_param[ "com" ] = ( int ) com;

		_com = com;
	}

	public Hashtable m_param { get { return _param; } }
	public SEND m_sendType { get { return _sendType; } set { _sendType = value; } }
	public COM m_com { get { return _com; } }
}
