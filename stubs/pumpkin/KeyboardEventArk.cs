// Stand-in for the display library "pumpkin" (the maker's addition KeyboardEventArk): a key event
// with the engine's key code and whether Ctrl was held.
using UnityEngine;
using pumpkin.events;

public class KeyboardEventArk : CEvent
{
	public KeyCode keyCode;
	public bool ctrlKey;

	public KeyboardEventArk( string type, KeyCode keyCode, bool ctrlKey ) : base( type )
	{
		this.keyCode = keyCode;
		this.ctrlKey = ctrlKey;
	}
}
