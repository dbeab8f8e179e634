// Stand-in for the display library "pumpkin" (pumpkin.swf.TextureManager): the library's base
// shaders (found by name through the engine) and materials made on request.
using UnityEngine;

namespace pumpkin.swf
{
	public class TextureManager
	{
		public static TextureManager instance = new TextureManager();

		public class MaterialReference
		{
			public Material material;
		}

		public MaterialReference createDynamicMaterialReference( Shader shader, object owner )
		{
			MaterialReference r = new MaterialReference();
			r.material = new Material( shader );
			return r;
		}

		public static Shader baseColorShader { get { return Shader.Find( "uniSWF/uniSWF-Color" ); } }
		public static Shader baseBitmapShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap" ); } }
		public static Shader baseBitmapAddShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-Add" ); } }
		public static Shader baseBitmapScreenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-Screen" ); } }
		public static Shader baseBitmapLightenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-Lighten" ); } }
		public static Shader baseBitmapDarkenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-Darken" ); } }
		public static Shader baseColorSepiaShader { get { return Shader.Find( "uniSWF/uniSWF-Color-SepiaFilter" ); } }
		public static Shader baseBitmapSepiaShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-SepiaFilter" ); } }
		public static Shader baseBitmapSepiaAddShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-SepiaFilter-AddBlend" ); } }
		public static Shader baseBitmapSepiaScreenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-SepiaFilter-ScreenBlend" ); } }
		public static Shader baseBitmapSepiaLightenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-SepiaFilter-LightenBlend" ); } }
		public static Shader baseBitmapSepiaDarkenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-SepiaFilter-DarkenBlend" ); } }
		public static Shader baseColorNightShader { get { return Shader.Find( "uniSWF/uniSWF-Color-NightFilter" ); } }
		public static Shader baseBitmapNightShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-NightFilter" ); } }
		public static Shader baseBitmapNightAddShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-NightFilter-AddBlend" ); } }
		public static Shader baseBitmapNightScreenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-NightFilter-ScreenBlend" ); } }
		public static Shader baseBitmapNightLightenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-NightFilter-LightenBlend" ); } }
		public static Shader baseBitmapNightDarkenShader { get { return Shader.Find( "uniSWF/uniSWF-Bitmap-NightFilter-DarkenBlend" ); } }
	}
}
