// Stand-in for the display library "pumpkin" (pumpkin.display.InteractiveMovieClipBehaviour): a
// MovieClipBehaviour that also turns the engine's mouse input into MouseEvents. Each one goes to
// the front-most visible object under the pointer (else the stage) and bubbles up to the stage.
using UnityEngine;
using pumpkin.events;

namespace pumpkin.display
{
	public class InteractiveMovieClipBehaviour : MovieClipBehaviour
	{
		public Camera mouseInputCamera;
		private Vector2 m_lastPos = new Vector2( float.NaN, float.NaN );

		protected override void Update()
		{
			Vector2 pos = new Vector2( Input.mousePosition.x / drawScale.x,
				( flipY ? Screen.height - Input.mousePosition.y : Input.mousePosition.y ) / drawScale.y );
			if( Input.GetMouseButtonDown( 0 ) ) {
				_send( MouseEvent.MOUSE_DOWN, pos );
			}
			else if( pos != m_lastPos ) {
				_send( MouseEvent.MOUSE_MOVE, pos );
			}
			if( Input.GetMouseButtonUp( 0 ) ) {
				_send( MouseEvent.MOUSE_UP, pos );
				_send( MouseEvent.CLICK, pos );
			}
			m_lastPos = pos;
			base.Update();
		}

		private void _send( string type, Vector2 pos )
		{
			DisplayObject target = _hit( stage, pos.x, pos.y ) ?? stage;
			target.dispatchEvent( new MouseEvent( type, pos.x, pos.y ) );
		}

		// 手前 (後ろの子) から探す
		private static DisplayObject _hit( DisplayObject obj, float px, float py )
		{
			if( !obj.visible ) {
				return null;
			}
			DisplayObjectContainer doc = obj as DisplayObjectContainer;
			if( doc != null ) {
				for( int i = doc.numChildren - 1; i >= 0; i-- ) {
					DisplayObject hit = _hit( doc.getChildAt( i ), px, py );
					if( hit != null ) {
						return hit;
					}
				}
			}
			return ( !( obj is Stage ) && obj.hitTestPoint( px, py ) ) ? obj : null;
		}
	}
}
