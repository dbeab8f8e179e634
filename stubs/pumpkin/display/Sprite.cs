// Stand-in for the display library "pumpkin" (pumpkin.display.Sprite): a container with a Graphics
// whose draw ops count in its bounds.
using pumpkin.geom;

namespace pumpkin.display
{
	public class Sprite : DisplayObjectContainer
	{
		private Graphics m_graphics;

		public Graphics graphics
		{
			get {
				if( m_graphics == null ) { m_graphics = new Graphics(); }
				return m_graphics;
			}
		}

		protected internal override Rectangle _localBounds()
		{
			Rectangle r = base._localBounds();
			return ( m_graphics != null ) ? _join( r, m_graphics._bounds() ) : r;
		}
	}
}
