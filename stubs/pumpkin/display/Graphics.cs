// Stand-in for the display library "pumpkin" (pumpkin.display.Graphics): keeps the draw ops that a
// sprite asks for (filled rectangles, textured rectangles, triangle lists); nothing is rendered.
using System.Collections.Generic;
using UnityEngine;
using pumpkin.geom;
using pumpkin.swf;

namespace pumpkin.display
{
	public class Graphics
	{
		public List<GraphicsDrawOP> drawOPs = new List<GraphicsDrawOP>();
		private Color m_fillColor = Color.white;

		public void clear()
		{
			drawOPs.Clear();
		}

		public void beginFill( Color color )
		{
			m_fillColor = color;
		}

		public void endFill()
		{
		}

		public GraphicsDrawOP drawRect( float x, float y, float width, float height )
		{
			Material material = new Material( TextureManager.baseColorShader );
			material.color = m_fillColor;
			return _add( new GraphicsDrawOP(), material, new Rect( x, y, width, height ) );
		}

		public GraphicsDrawOP drawSolidRectangle( Color color, float x, float y, float width, float height )
		{
			beginFill( color );
			return drawRect( x, y, width, height );
		}

		// srcUV: テクスチャ内の範囲, dest: 置く場所
		public GraphicsDrawOP drawRectUV( Material material, Rect srcUV, Rect dest )
		{
			GraphicsDrawOP op = _add( new GraphicsDrawOP(), material, dest );
			op.drawSrcRect = srcUV;
			return op;
		}

		public TriangleListGraphicsDrawOP drawTriangleListUV( Texture texture )
		{
			Material material = new Material( TextureManager.baseBitmapShader );
			material.mainTexture = texture;
			return drawTriangleListUV( material );
		}

		public TriangleListGraphicsDrawOP drawTriangleListUV( Material material )
		{
			return (TriangleListGraphicsDrawOP)_add( new TriangleListGraphicsDrawOP(), material, new Rect( 0f, 0f, 0f, 0f ) );
		}

		private GraphicsDrawOP _add( GraphicsDrawOP op, Material material, Rect dest )
		{
			op.material = material;
			op.x = dest.x;
			op.y = dest.y;
			op.width = dest.width;
			op.height = dest.height;
			drawOPs.Add( op );
			return op;
		}

		internal Rectangle _bounds()
		{
			Rectangle r = null;
			foreach( GraphicsDrawOP op in drawOPs ) {
				r = DisplayObject._join( r, new Rectangle( op.x, op.y, op.width, op.height ) );
			}
			return r;
		}
	}
}
