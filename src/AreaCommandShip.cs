/// <summary>
/// An AreaSymbol built with null and a new PriorityAreaMap, setting _command to 9.
/// </summary>
internal class AreaCommandShip : AreaSymbol
{
	public AreaCommandShip()
		: base(null, new PriorityAreaMap())
	{
		_command = 9;
	}
}
