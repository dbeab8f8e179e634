/*
 * Masking in the uniSWF-based pumpkin library: setMask links a masked object (ArkMaskedInfo) to a
 * mask sprite (ArkDrawMask). During drawing, BeginMaskedDraw, SetupMaskedDrawOP and EndMaskedDraw
 * swap each draw op's material for a mask-shader material, and taking the mask off restores the
 * originals. The later tests check that one mask can be shared, which objects can act as masks,
 * and how the blend mode, filter mode and texture choose the mask shader.
 */
using UnityEngine;
using Xunit;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.text;

// Masking through the library's own ArkDrawMask / ArkMaskedInfo.
public class ArkDrawMaskTests
{
	/// <summary>
	/// Builds a sprite with one textured bitmap draw op (a 256x128 texture, a UV sub-rect, a 64x32
	/// rect) and passes that op back out.
	/// </summary>
	static Sprite bitmapSprite( out GraphicsDrawOP op )
	{
		Sprite s = new Sprite();
		Material m = new Material( TextureManager.baseBitmapShader );
		m.mainTexture = new Texture2D( 256, 128 );
		op = s.graphics.drawRectUV( m, new Rect( 0.25f, 0.5f, 0.5f, 0.25f ), new Rect( 0f, 0f, 64f, 32f ) );
		return s;
	}

	[Fact]
	public void MaskingAnObjectReplacesItsMaterialsWhileDrawingAndTakingTheMaskOffRestoresThem()
	{
		GraphicsDrawOP maskOp, op;
		Sprite mask = bitmapSprite( out maskOp );
		Sprite obj = bitmapSprite( out op );
		Material original = op.material;

		// On success setMask returns the mask itself.
		Assert.Same( mask, obj.setMask( mask ) );
		Assert.IsType<ArkMaskedInfo>( obj.arkDrawMask );
		Assert.IsType<ArkDrawMask>( mask.arkDrawMask );

		Assert.True( ArkDrawMask.BeginMaskedDraw( obj ) );
		Assert.True( ArkDrawMask.isMaskedDraw );
		// The op gets a new material with a mask shader that keeps the original texture; the
		// original is kept so it can be restored later.
		ArkDrawMask.SetupMaskedDrawOP( op );
		Assert.NotSame( original, op.material );
		Assert.True( ArkDrawMask.IsMaskShader( op.material.shader ) );
		Assert.Same( original.mainTexture, op.material.mainTexture );
		ArkDrawMask.EndMaskedDraw( obj );
		Assert.False( ArkDrawMask.isMaskedDraw );

		// Removing the mask returns null, clears the link on both sides and puts the original
		// material back.
		Assert.Null( obj.setMask( null ) );
		Assert.Null( obj.arkDrawMask );
		Assert.Null( mask.arkDrawMask );
		Assert.Same( original, op.material );
	}

	[Fact]
	public void TwoObjectsShareOneMaskUntilTheLastLetsGo()
	{
		GraphicsDrawOP o1, o2, o3;
		Sprite mask = bitmapSprite( out o1 );
		Sprite a = bitmapSprite( out o2 );
		Sprite b = bitmapSprite( out o3 );

		a.setMask( mask );
		ArkDrawMask shared = mask.arkDrawMask as ArkDrawMask;
		b.setMask( mask );
		Assert.Same( shared, ( b.arkDrawMask as ArkMaskedInfo ).mask );
		Assert.Same( shared, ( a.arkDrawMask as ArkMaskedInfo ).mask );

		// The mask's ArkDrawMask is shared and stays while any object still uses it; it is cleared
		// only when the last one lets go.
		a.setMask( null );
		Assert.Same( shared, mask.arkDrawMask );
		b.setMask( null );
		Assert.Null( mask.arkDrawMask );
	}

	[Fact]
	public void OnlyASpriteTreeWithADrawOpCanMask()
	{
		GraphicsDrawOP op;
		Sprite obj = bitmapSprite( out op );

		// A TextField, or a sprite with no draw op, is refused: setMask returns null and nothing
		// is attached.
		Assert.Null( obj.setMask( new TextField() ) );
		Assert.Null( obj.setMask( new Sprite() ) );
		Assert.Null( obj.arkDrawMask );

		// 描画を持つ最初の子孫がマスクの形になる
		GraphicsDrawOP maskOp;
		Sprite holder = new Sprite();
		holder.addChild( new Sprite() );
		holder.addChild( bitmapSprite( out maskOp ) );
		Assert.Same( holder, obj.setMask( holder ) );
		// Setting the same mask again returns it again rather than failing.
		Assert.Same( holder, obj.setMask( holder ) );
		Assert.IsType<ArkDrawMask>( holder.arkDrawMask );
	}

	[Fact]
	public void ABlockingArkDrawMaskKeepsTheObjectAsItIs()
	{
		GraphicsDrawOP o1, o2;
		Sprite mask = bitmapSprite( out o1 );
		Sprite obj = bitmapSprite( out o2 );
		object other = new object();
		// Any other object already in arkDrawMask blocks masking; BeginMaskedDraw returns false
		// for this object but true for a plain unmasked sprite.
		obj.arkDrawMask = other;

		Assert.Null( obj.setMask( mask ) );
		Assert.Same( other, obj.arkDrawMask );
		Assert.False( ArkDrawMask.BeginMaskedDraw( obj ) );
		Assert.True( ArkDrawMask.BeginMaskedDraw( new Sprite() ) );
	}

	[Fact]
	public void OpsWithTheSameShaderTextureAndColourShareOneMaskMaterial()
	{
		GraphicsDrawOP maskOp, op1, op2;
		Sprite mask = bitmapSprite( out maskOp );
		Sprite obj = bitmapSprite( out op1 );
		// op2 copies op1's material, so it has the same shader, texture and colour; op3 is an
		// untextured colour rect.
		op2 = obj.graphics.drawRectUV( new Material( op1.material ), new Rect( 0f, 0f, 1f, 1f ), new Rect( 0f, 0f, 8f, 8f ) );
		GraphicsDrawOP op3 = obj.graphics.drawRect( 0f, 0f, 8f, 8f );
		obj.setMask( mask );

		ArkDrawMask.BeginMaskedDraw( obj );
		ArkDrawMask.SetupMaskedDrawOP( op1 );
		ArkDrawMask.SetupMaskedDrawOP( op2 );
		ArkDrawMask.SetupMaskedDrawOP( op3 );
		ArkDrawMask.EndMaskedDraw( obj );

		Assert.Same( op1.material, op2.material );
		Assert.NotSame( op1.material, op3.material );
		// The untextured op gets the masked version of the colour shader instead of sharing the
		// bitmap mask material.
		Assert.Equal( ArkDrawMask.GetMaskedShader( TextureManager.baseColorShader ), op3.material.shader );
	}

	[Theory]
	[InlineData( 0, 0, "uniSWF/uniSWF-Mask-Bitmap" )]
	[InlineData( 1, 0, "uniSWF/uniSWF-Mask-Bitmap-Add" )]
	[InlineData( 4, 1, "uniSWF/uniSWF-Mask-Bitmap-SepiaFilter-ScreenBlend" )]
	[InlineData( 3, 2, "uniSWF/uniSWF-Mask-Bitmap-NightFilter-DarkenBlend" )]
	public void BlendAndFilterModesPickTheMaskShader( int blendMode, int filterMode, string shaderName )
	{
		// Initialize loads the mask shaders that the lookup picks from.
		ArkDrawMask.Initialize();
		Assert.Equal( shaderName, ArkDrawMask.GetMaskShaderByBlendModeAndFilterMode( new Texture2D( 4, 4 ), blendMode, filterMode ).name );
	}

	[Fact]
	public void AnUntexturedNormalBlendDropsToColourAndUnknownModesPickNone()
	{
		ArkDrawMask.Initialize();
		// Normal blend with no texture uses the colour shader family; blend mode 5 and filter mode
		// 3 have no shader, and an unknown source shader maps to the plain bitmap mask shader.
		Assert.Equal( "uniSWF/uniSWF-Mask-Color-NightFilter", ArkDrawMask.GetMaskShaderByBlendModeAndFilterMode( null, 0, 2 ).name );
		Assert.Null( ArkDrawMask.GetMaskShaderByBlendModeAndFilterMode( null, 5, 0 ) );
		Assert.Null( ArkDrawMask.GetMaskShaderByBlendModeAndFilterMode( null, 0, 3 ) );
		Assert.Equal( "uniSWF/uniSWF-Mask-Bitmap", ArkDrawMask.GetMaskedShader( Shader.Find( "other" ) ).name );
	}
}
