// Stand-in for the display library "pumpkin" (pumpkin.display.DisplayObjectContainer): a display
// object holding an ordered list of children (index 0 at the back).
using System.Collections.Generic;
using pumpkin.geom;

namespace pumpkin.display
{
	public class DisplayObjectContainer : DisplayObject
	{
		private List<DisplayObject> m_children = new List<DisplayObject>();

		public int numChildren
		{
			get { return m_children.Count; }
		}

		public DisplayObject addChild( DisplayObject child )
		{
			if( child.parent == this ) {
				m_children.Remove( child );
			}
			return addChildAt( child, m_children.Count );
		}

		// 他の親からは外してから入れる
		public DisplayObject addChildAt( DisplayObject child, int index )
		{
			if( child.parent != null ) {
				child.parent.removeChild( child );
			}
			if( index < 0 ) { index = 0; }
			if( index > m_children.Count ) { index = m_children.Count; }
			m_children.Insert( index, child );
			child.parent = this;
			return child;
		}

		public DisplayObject removeChild( DisplayObject child )
		{
			if( child != null && child.parent == this ) {
				m_children.Remove( child );
				child.parent = null;
			}
			return child;
		}

		public DisplayObject removeChildAt( int index )
		{
			return removeChild( m_children[index] );
		}

		public void removeAllChildren()
		{
			while( m_children.Count > 0 ) {
				removeChildAt( m_children.Count - 1 );
			}
		}

		public DisplayObject getChildAt( int index )
		{
			return ( index >= 0 && index < m_children.Count ) ? m_children[index] : null;
		}

		public int getChildIndex( DisplayObject child )
		{
			return m_children.IndexOf( child );
		}

		public void setChildIndex( DisplayObject child, int index )
		{
			if( m_children.Remove( child ) ) {
				if( index > m_children.Count ) { index = m_children.Count; }
				m_children.Insert( index < 0 ? 0 : index, child );
			}
		}

		// 自分か子孫なら true
		public bool contains( DisplayObject child )
		{
			for( DisplayObject o = child; o != null; o = o.parent ) {
				if( o == this ) { return true; }
			}
			return false;
		}

		protected DisplayObjectContainer _findChild( string name )
		{
			foreach( DisplayObject c in m_children ) {
				if( c.name == name ) { return c as DisplayObjectContainer; }
			}
			return null;
		}

		public override DisplayObjectContainer getChildByName( string name )
		{
			return _findChild( name );
		}

		// 無ければ null (空の仮置きも作らない)
		public override DisplayObjectContainer getChildByNameNullable( string name )
		{
			return _findChild( name );
		}

		protected internal override Rectangle _localBounds()
		{
			Rectangle r = null;
			// 子の範囲は一度だけ求める (子の座標からこの座標へは子の行列)
			foreach( DisplayObject c in m_children ) {
				Rectangle b = c._localBounds();
				if( b != null ) {
					r = _join( r, _transformBounds( b, c.getMatrix() ) );
				}
			}
			return r;
		}
	}
}
