/*
 * Sprite that owns one triangle-list draw op, created from a texture or a material, and forwards
 * the begin, vertex, UV and end calls to it. CTriangleListPrimitive only passes its arguments to
 * these constructors.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.zener;
using UnityEngine;

namespace pumpkin.display
{

public class TriangleListPrimitive : Sprite
{
	TriangleListGraphicsDrawOP m_TriangleListGraphicsDrawOP;

	/// <summary>
	/// Private and asserting, so instances come only from the texture or material constructors,
	/// which guarantee a draw op.
	/// </summary>
	private TriangleListPrimitive()
	{
		ZenerUtil.Trace( "TriangleListPrimitive.TriangleListPrimitive" );
		
		ZenerUtil.Assert( false );
	}
	
	public TriangleListPrimitive( Texture texture )
	{
		m_TriangleListGraphicsDrawOP = graphics.drawTriangleListUV( texture );
		ZenerUtil.Assert( m_TriangleListGraphicsDrawOP != null );
	}
	
	public TriangleListPrimitive( Material material )
	{
		m_TriangleListGraphicsDrawOP = graphics.drawTriangleListUV( material );
		ZenerUtil.Assert( m_TriangleListGraphicsDrawOP != null );
	}
	
	public void glBegin()
	{
		m_TriangleListGraphicsDrawOP.glBegin();
	}
	
	public void glVertex2f( float x, float y )
	{
		m_TriangleListGraphicsDrawOP.glVertex2f( x, y );
	}
	
	public void glTexCoord2f( float u, float v )
	{
		m_TriangleListGraphicsDrawOP.glTexCoord2f( u, v );
	}
	
	public void glEnd()
	{
		m_TriangleListGraphicsDrawOP.glEnd();
	}

}

public class CTriangleListPrimitive : TriangleListPrimitive
{	
	public CTriangleListPrimitive( Texture texture ) : base( texture )
	{
	}
	
	public CTriangleListPrimitive( Material material ) : base( material )
	{
	}

}

}                               // namespace pumpkin.display
