// Stand-in for the game engine (Unity): mouse and key input, which the host sets (there is no
// device). Positions are screen pixels with y from the bottom, as in the engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition;

		static bool[] _buttons = new bool[3];
		static bool[] _down = new bool[3];
		static bool[] _up = new bool[3];
		static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		// ホストが押下・解放を伝える。Down/Up はそのフレームの終わりまで
		public static void setMouseButton( int button, bool pressed )
		{
			if( _buttons[button] != pressed ){
				if( pressed ){ _down[button] = true; } else { _up[button] = true; }
			}
			_buttons[button] = pressed;
		}

		public static void pressKey( KeyCode key )
		{
			_keysDown.Add( key );
		}

		public static bool GetMouseButton( int button ) { return _buttons[button]; }
		public static bool GetMouseButtonDown( int button ) { return _down[button]; }
		public static bool GetMouseButtonUp( int button ) { return _up[button]; }
		public static bool GetKeyDown( KeyCode key ) { return _keysDown.Contains( key ); }

		internal static void endFrame()
		{
			for( int i = 0; i < 3; i++ ){
				_down[i] = false;
				_up[i] = false;
			}
			_keysDown.Clear();
		}
	}
}
