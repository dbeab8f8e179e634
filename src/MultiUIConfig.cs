/*
 * Constants shared by the menus: the clip resource file and the input level.
 */
using UnityEngine;

public class MultiUIConfig
{
	public const string UI_MultiParade = "MultiBattle/UI_MultiParade.swf";
	public const int INPUT_LEVEL = 0;
	
	public MultiUIConfig()
	{
	}
}
