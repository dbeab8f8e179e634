/*
 * Collects triangle-list vertex positions and UVs between glBegin and glEnd, then fixes the vertex
 * count, per-vertex colors and triangle count at glEnd. The getters return the live lists
 * themselves.
 */
using UnityEngine;
using pumpkin.geom;
using pumpkin.zener;
using System.Collections.Generic;

namespace pumpkin.display
{
public class TriangleListGraphicsDrawOP : GraphicsDrawOP
{
	private int m_GLVertexCount = 0;
	private int m_GLPrimitiveCount = 0;
	private List<Vector2> m_GLPositions = new List<Vector2>();
	private List<Vector2> m_GLUVs = new List<Vector2>();
	private List<Color> m_GLColors = new List<Color>();
	
	public TriangleListGraphicsDrawOP ()
	{
		ZenerUtil.Trace( "TriangleListGraphicsDrawOP.TriangleListGraphicsDrawOP" );
	}
	
	public List<Vector2> GetGLPositions()
	{
		return( m_GLPositions );
	}
	
	public List<Vector2> GetGLUVs()
	{
		return( m_GLUVs );
	}
	
	public List<Color> GetGLColors()
	{
		return( m_GLColors );
	}
	
	public int GetGLVertexCount()
	{
		return( m_GLVertexCount );
	}
	
	public int GetGLPrimitiveCount()
	{
		return( m_GLPrimitiveCount );
	}
	
	~TriangleListGraphicsDrawOP()
	{
		m_GLPositions = null;
		m_GLUVs = null;
		m_GLColors = null;
	}

	/// <summary>
	/// Starts a new batch by discarding all previously recorded vertices, UVs and colors.
	/// </summary>
	public void glBegin()
	{
		m_GLPositions.Clear();
		m_GLUVs.Clear();
		m_GLColors.Clear();
		m_GLVertexCount = 0;
		m_GLPrimitiveCount = 0;
	}
	
	public void glVertex2f( float x, float y )
	{
		m_GLPositions.Add( new Vector2( x, y ) );
	}
	
	public void glTexCoord2f( float u, float v )
	{
		m_GLUVs.Add( new Vector2( u, v ) );
	}
	
	/// <summary>
	/// Vertex count is the smaller of positions and UVs, and each counted vertex gets white. For 7
	/// positions and 6 UVs, 6 vertices and 2 triangles result; leftover vertices beyond a multiple
	/// of three form no triangle.
	/// </summary>
	public void glEnd()
	{
		m_GLVertexCount = m_GLPositions.Count;
		if ( m_GLVertexCount > m_GLUVs.Count )
		{
			m_GLVertexCount = m_GLUVs.Count;
		}
		for ( int nIndex = 0; nIndex < m_GLVertexCount; nIndex++ )
		{
			m_GLColors.Add( Color.white );
		}
		m_GLPrimitiveCount = m_GLVertexCount / 3;
	}

}

}                               // namespace pumpkin.display
