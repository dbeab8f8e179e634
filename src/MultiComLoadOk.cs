/// <summary>
/// Load-complete message with one id; the caller picks the direction.
/// </summary>
public class MultiComLoadOk : MultiComBase {
	public MultiComLoadOk( int id, SEND snd ) : base( COM.LOAD_OK, snd )
	{
		_param[ "id" ] = id;
	}
}
