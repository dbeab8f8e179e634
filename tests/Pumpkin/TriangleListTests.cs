/*
 * Triangle-list drawing: a TriangleListPrimitive owns one TriangleListGraphicsDrawOP in its
 * graphics. Vertices and texture coordinates fed between glBegin and glEnd become the op's
 * positions, colours and triangle count.
 */
using UnityEngine;
using Xunit;
using pumpkin.display;

// A triangle list drawn into a sprite's graphics through TriangleListPrimitive.
public class TriangleListTests
{
	[Fact]
	public void APrimitiveDrawsItsTrianglesIntoOneOpOfItsGraphics()
	{
		Texture2D texture = new Texture2D( 64, 64 );
		// Built from a texture, the primitive's single draw op has a material whose mainTexture is
		// that texture.
		TriangleListPrimitive prim = new CTriangleListPrimitive( texture );
		TriangleListGraphicsDrawOP op = Assert.IsType<TriangleListGraphicsDrawOP>( Assert.Single( prim.graphics.drawOPs ) );
		Assert.Same( texture, op.material.mainTexture );

		prim.glBegin();
		for( int i = 0; i < 8; i++ ) {
			prim.glVertex2f( i, i * 2 );
			prim.glTexCoord2f( i / 8f, 0f );
		}
		prim.glEnd();

		Assert.Equal( 8, op.GetGLVertexCount() );
		// Triangles are counted by whole groups of three vertices: 8 vertices make 2 triangles (6
		// used, 2 left over).
		Assert.Equal( 2, op.GetGLPrimitiveCount() );
		Assert.Equal( new Vector2( 3f, 6f ), op.GetGLPositions()[3] );
		Assert.Equal( 8, op.GetGLColors().Count );
		// Colours default to white, one per vertex.
		Assert.Equal( Color.white, op.GetGLColors()[7] );
	}

	[Fact]
	public void OnlyVerticesWithAUvCountAndBeginStartsAfresh()
	{
		Material material = new Material( Shader.Find( "test" ) );
		TriangleListPrimitive prim = new TriangleListPrimitive( material );
		TriangleListGraphicsDrawOP op = (TriangleListGraphicsDrawOP)prim.graphics.drawOPs[0];
		Assert.Same( material, op.material );

		prim.glBegin();
		for( int i = 0; i < 7; i++ ) { prim.glVertex2f( i, 0f ); }
		for( int i = 0; i < 5; i++ ) { prim.glTexCoord2f( 0f, i ); }
		prim.glEnd();
		// Only vertices that have a texture coordinate are counted: 7 positions with 5 UVs gives 5
		// vertices, so 1 triangle.
		Assert.Equal( 5, op.GetGLVertexCount() );
		Assert.Equal( 1, op.GetGLPrimitiveCount() );

		prim.glBegin();
		// A new glBegin clears the previous positions, colours and triangle count.
		Assert.Empty( op.GetGLPositions() );
		Assert.Empty( op.GetGLColors() );
		Assert.Equal( 0, op.GetGLPrimitiveCount() );
	}
}
