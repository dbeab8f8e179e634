// Stand-in for the display library "pumpkin" (pumpkin.events.EventDispatcher): listeners by type
// string. Every dispatcher that listens for ENTER_FRAME gets it once a frame from the stage's
// behaviour, whether it is on the display list or not.
using System.Collections.Generic;
using pumpkin.display;

namespace pumpkin.events
{
	public class EventDispatcher
	{
		public delegate void EventCallback( CEvent e );

		private Dictionary<string, List<EventCallback>> m_listeners;
		private static List<EventDispatcher> s_enterFrame = new List<EventDispatcher>();

		public void addEventListener( string type, EventCallback cb )
		{
			if( m_listeners == null ) {
				m_listeners = new Dictionary<string, List<EventCallback>>();
			}
			List<EventCallback> list;
			if( !m_listeners.TryGetValue( type, out list ) ) {
				list = new List<EventCallback>();
				m_listeners[type] = list;
			}
			if( list.Contains( cb ) ) {
				return;
			}
			list.Add( cb );
			if( type == CEvent.ENTER_FRAME && !s_enterFrame.Contains( this ) ) {
				s_enterFrame.Add( this );
			}
		}

		public void removeEventListener( string type, EventCallback cb )
		{
			List<EventCallback> list;
			if( m_listeners == null || !m_listeners.TryGetValue( type, out list ) ) {
				return;
			}
			list.Remove( cb );
			if( list.Count == 0 ) {
				m_listeners.Remove( type );
				if( type == CEvent.ENTER_FRAME ) {
					s_enterFrame.Remove( this );
				}
			}
		}

		// 自分のリスナーを呼び、bubbles なら表示リストの親へ順に送る
		public virtual bool dispatchEvent( CEvent e )
		{
			if( e.target == null ) {
				e.target = this;
			}
			_callListeners( e );
			if( e.bubbles ) {
				DisplayObject obj = this as DisplayObject;
				for( DisplayObject p = ( obj != null ) ? obj.parent : null; p != null; p = p.parent ) {
					p._callListeners( e );
				}
			}
			return true;
		}

		internal void _callListeners( CEvent e )
		{
			List<EventCallback> list;
			if( m_listeners == null || !m_listeners.TryGetValue( e.type, out list ) ) {
				return;
			}
			e.currentTarget = this;
			// 呼び出し中の追加・削除に備えて写しを回す
			foreach( EventCallback cb in list.ToArray() ) {
				if( list.Contains( cb ) ) {
					cb( e );
				}
			}
		}

		// ENTER_FRAME を聞いている全員に一度ずつ送る
		public static void dispatchEnterFrameAll()
		{
			foreach( EventDispatcher d in s_enterFrame.ToArray() ) {
				if( s_enterFrame.Contains( d ) ) {
					d.dispatchEvent( new CEvent( CEvent.ENTER_FRAME ) );
				}
			}
		}
	}
}
