/*
 * Masks uniSWF display objects by drawing them with shaders that sample another sprite's texture.
 * SetMask links a masked object to a shared, reference-counted ArkDrawMask built from the mask's
 * first drawing sprite, and stores an ArkMaskedInfo on the masked object. Per draw,
 * BeginMaskedDraw sets the static current info, refreshes the mask projection once per frame and
 * pushes it to the masked materials. SetupMaskedDrawOP then swaps each draw op onto a mask shader,
 * and EndMaskedDraw clears the current info. SetMaskDrawParam supplies the stage matrix that every
 * mask projection in the frame uses.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using Sprite = pumpkin.display.Sprite;

public class ArkDrawMask
{
	/// <summary>
	/// Safe to call repeatedly: the shared shaders and property IDs are loaded only on the first
	/// call.
	/// </summary>
	public static void Initialize()
	{
		if (msCommon == null) {
			initializeCommon();
		}
	}
	
	/// <summary>
	/// Returns the mask on success, and null when the object is only unmasked or the mask cannot be
	/// used; a null mask just removes any existing mask.
	/// </summary>
	public static DisplayObject SetMask(DisplayObject obj, DisplayObject mask)
	{
		if (msCommon == null) {
			Initialize();
		}
		
		// 既にマスクしてたら解除する
		if (obj.arkDrawMask != null) {
			ArkMaskedInfo maskedInfo = obj.arkDrawMask as ArkMaskedInfo;
			if (maskedInfo == null) {
				return null;
			}
			
			// Re-assigning the same mask keeps the current materials and reference count
			// untouched.
			if ((object)maskedInfo.mask.mMaskObject == (object)mask) {
				return mask;
			}
			
			// The mask object keeps its ArkDrawMask until no masked object refers to it; at zero
			// it is detached, so the next SetMask with it rebuilds one.
			maskedInfo.mask.mRefCnt--;
			if (maskedInfo.mask.mRefCnt <= 0) {
				maskedInfo.mask.mMaskObject.arkDrawMask = null;
			}
			
			// Original materials must be put back before the old info is dropped, or the draw ops
			// would keep sampling the old mask.
			maskedInfo.RestoreMaterial();
			
			obj.arkDrawMask = null;
		}
		
		if (mask == null) {
			return null;
		}
		
		// マスク情報を取得する
		ArkDrawMask drawMask;
		if (mask.arkDrawMask != null) {
			drawMask = mask.arkDrawMask as ArkDrawMask;
			if (drawMask == null) {
				return null;
			}
			
			drawMask.mRefCnt++;
		}
		else {
			// A mask that is not yet shared must be a Sprite and contain, at some depth, a sprite
			// with draw ops; otherwise nothing is masked, although any earlier mask has already
			// been removed.
			if (mask is Sprite == false) {
				return null;
			}
			
			Sprite maskSprite = findFirstDrawSprite(mask);
			if (maskSprite == null) {
				return null;
			}
			
			drawMask = new ArkDrawMask(mask, maskSprite);
			mask.arkDrawMask = drawMask;
		}
		
		obj.arkDrawMask = new ArkMaskedInfo(drawMask);
		
		return mask;
	}
	
	/// <summary>
	/// With the overlay camera, builds a stage-to-local transform from scale and offset: for scale
	/// x 2, offset x 10 and camera x 0, entry [0,0] is 0.5 and [0,3] is -5, so stage x 10 maps to
	/// 0. Otherwise the behaviour's world-to-local matrix is used.
	/// </summary>
	public static void SetMaskDrawParam(MonoBehaviour behavior, Vector3 stageScale, Vector3 stageOffset)
	{
		if (msCommon == null) {
			return;
		}
		
		if (behavior is MovieClipOverlayCameraBehaviour) {
			Transform trs  = behavior.GetComponent<Camera>().transform;
			
			msCommon.stageMtx = Matrix4x4.identity;
			msCommon.stageMtx[0, 0] = 1f / stageScale.x;
			msCommon.stageMtx[1, 1] = 1f / stageScale.y;
			msCommon.stageMtx[0, 3] = -(stageOffset.x + trs.position.x) / stageScale.x;
			msCommon.stageMtx[1, 3] = -(stageOffset.y + trs.position.y) / stageScale.y;
		}
		else {
			msCommon.stageMtx = behavior.transform.worldToLocalMatrix;
		}
	}
	
	/// <summary>
	/// Returns false only when the object holds a mask entry of another type; true means draw
	/// normally, masked or not.
	/// </summary>
	public static bool BeginMaskedDraw(DisplayObject obj)
	{
		if (obj.arkDrawMask == null) {
			return true;
		}
		
		msCurrentInfo = obj.arkDrawMask as ArkMaskedInfo;
		if (msCurrentInfo == null) {
			return false;
		}
		
		// The projection is recomputed at most once per frame, then copied into every masked
		// material of this object.
		msCurrentInfo.mask.updateMaskInfo();
		msCurrentInfo.UpdateMaterial();
		
		return true;
	}
	
	/// <summary>
	/// Clears the current info only when it belongs to this object, so an unmatched End for a
	/// different object leaves it in place.
	/// </summary>
	public static void EndMaskedDraw(DisplayObject obj)
	{
		if ((object)msCurrentInfo == obj.arkDrawMask) {
			msCurrentInfo = null;
		}
	}
	
	public static bool isMaskedDraw
	{
		get { return msCurrentInfo != null; }
	}
	
	/// <summary>
	/// Must run between BeginMaskedDraw and EndMaskedDraw, since a non-mask shader is replaced
	/// through the current info. With the default -1 modes no shader override is chosen, so the
	/// shader from the replaced material stays.
	/// </summary>
	public static void SetupMaskedDrawOP(GraphicsDrawOP op, int blendMode = -1, int filterMode = -1)
	{
		if (op.material.shader != msCommon.shaderColor &&
			op.material.shader != msCommon.shaderBitmap &&
			op.material.shader != msCommon.shaderAdd &&
			op.material.shader != msCommon.shaderScreen &&
			op.material.shader != msCommon.shaderLighten &&
			op.material.shader != msCommon.shaderDarken &&
			op.material.shader != msCommon.shaderColorSepia &&
			op.material.shader != msCommon.shaderBitmapSepia &&
			op.material.shader != msCommon.shaderBitmapSepiaAdd &&
			op.material.shader != msCommon.shaderBitmapSepiaScreen &&
			op.material.shader != msCommon.shaderBitmapSepiaLighten &&
			op.material.shader != msCommon.shaderBitmapSepiaDarken &&
			op.material.shader != msCommon.shaderColorNight &&
			op.material.shader != msCommon.shaderBitmapNight &&
			op.material.shader != msCommon.shaderBitmapNightAdd &&
			op.material.shader != msCommon.shaderBitmapNightScreen &&
			op.material.shader != msCommon.shaderBitmapNightLighten &&
			op.material.shader != msCommon.shaderBitmapNightDarken)
		{
			msCurrentInfo.ReplaceMaterial(op);
		}
		
		Shader newShader = GetMaskShaderByBlendModeAndFilterMode(op.material.mainTexture, blendMode, filterMode);
		if (newShader != null && op.material.shader != newShader) {
			op.material.shader = newShader;
		}
	}
	
	/// <summary>
	/// Maps each TextureManager base shader to its masked twin; any shader not listed falls back to
	/// the masked bitmap shader.
	/// </summary>
	public static Shader GetMaskedShader(Shader baseShader)
	{
		if (baseShader == TextureManager.baseColorShader) {
			return msCommon.shaderColor;
		}
		if (baseShader == TextureManager.baseBitmapShader) {
			return msCommon.shaderBitmap;
		}
		if (baseShader == TextureManager.baseBitmapAddShader) {
			return msCommon.shaderAdd;
		}
		if (baseShader == TextureManager.baseBitmapScreenShader) {
			return msCommon.shaderScreen;
		}
		if (baseShader == TextureManager.baseBitmapLightenShader) {
			return msCommon.shaderLighten;
		}
		if (baseShader == TextureManager.baseBitmapDarkenShader) {
			return msCommon.shaderDarken;
		}
		if (baseShader == TextureManager.baseColorSepiaShader) {
			return msCommon.shaderColorSepia;
		}
		if (baseShader == TextureManager.baseBitmapSepiaShader) {
			return msCommon.shaderBitmapSepia;
		}
		if (baseShader == TextureManager.baseBitmapSepiaAddShader) {
			return msCommon.shaderBitmapSepiaAdd;
		}
		if (baseShader == TextureManager.baseBitmapSepiaScreenShader) {
			return msCommon.shaderBitmapSepiaScreen;
		}
		if (baseShader == TextureManager.baseBitmapSepiaLightenShader) {
			return msCommon.shaderBitmapSepiaLighten;
		}
		if (baseShader == TextureManager.baseBitmapSepiaDarkenShader) {
			return msCommon.shaderBitmapSepiaDarken;
		}
		if (baseShader == TextureManager.baseColorNightShader) {
			return msCommon.shaderColorNight;
		}
		if (baseShader == TextureManager.baseBitmapNightShader) {
			return msCommon.shaderBitmapNight;
		}
		if (baseShader == TextureManager.baseBitmapNightAddShader) {
			return msCommon.shaderBitmapNightAdd;
		}
		if (baseShader == TextureManager.baseBitmapNightScreenShader) {
			return msCommon.shaderBitmapNightScreen;
		}
		if (baseShader == TextureManager.baseBitmapNightLightenShader) {
			return msCommon.shaderBitmapNightLighten;
		}
		if (baseShader == TextureManager.baseBitmapNightDarkenShader) {
			return msCommon.shaderBitmapNightDarken;
		}
		
		// 見つからなかった場合はBitmapシェーダを使う
		return msCommon.shaderBitmap;
	}
	
	public static bool IsMaskShader(Shader shader)
	{
		if (msCommon != null) {
			if (shader == msCommon.shaderColor) { return true; }
			if (shader == msCommon.shaderBitmap) { return true; }
			if (shader == msCommon.shaderAdd) { return true; }
			if (shader == msCommon.shaderScreen) { return true; }
			if (shader == msCommon.shaderLighten) { return true; }
			if (shader == msCommon.shaderDarken) { return true; }
			if (shader == msCommon.shaderColorSepia) { return true; }
			if (shader == msCommon.shaderBitmapSepia) { return true; }
			if (shader == msCommon.shaderBitmapSepiaAdd) { return true; }
			if (shader == msCommon.shaderBitmapSepiaScreen) { return true; }
			if (shader == msCommon.shaderBitmapSepiaLighten) { return true; }
			if (shader == msCommon.shaderBitmapSepiaDarken) { return true; }
			if (shader == msCommon.shaderColorNight) { return true; }
			if (shader == msCommon.shaderBitmapNight) { return true; }
			if (shader == msCommon.shaderBitmapNightAdd) { return true; }
			if (shader == msCommon.shaderBitmapNightScreen) { return true; }
			if (shader == msCommon.shaderBitmapNightLighten) { return true; }
			if (shader == msCommon.shaderBitmapNightDarken) { return true; }
		}
		return false;
	}
	
	/// <summary>
	/// filterMode 0, 1 and 2 pick the plain, sepia and night families; blendMode 0 to 4 pick
	/// normal, add, lighten, darken and screen. For example filter 1, blend 4 gives
	/// shaderBitmapSepiaScreen. Normal blend with no texture uses the color variant, and any other
	/// value returns null.
	/// </summary>
	public static Shader GetMaskShaderByBlendModeAndFilterMode(Texture texture, int blendMode, int filterMode)
	{
		Shader shader = null;
		
		if (filterMode == 0) {
			if (blendMode == 0) {
				shader = msCommon.shaderBitmap;
			}
			else if (blendMode == 1) {
				shader = msCommon.shaderAdd;
			}
			else if (blendMode == 2) {
				shader = msCommon.shaderLighten;
			}
			else if (blendMode == 3) {
				shader = msCommon.shaderDarken;
			}
			else if (blendMode == 4) {
				shader = msCommon.shaderScreen;
			}
			
			if (shader == msCommon.shaderBitmap && texture == null) {
				shader = msCommon.shaderColor;
			}
		}
		else if (filterMode == 1) {
			if (blendMode == 0) {
				shader = msCommon.shaderBitmapSepia;
			}
			else if (blendMode == 1) {
				shader = msCommon.shaderBitmapSepiaAdd;
			}
			else if (blendMode == 2) {
				shader = msCommon.shaderBitmapSepiaLighten;
			}
			else if (blendMode == 3) {
				shader = msCommon.shaderBitmapSepiaDarken;
			}
			else if (blendMode == 4) {
				shader = msCommon.shaderBitmapSepiaScreen;
			}
			
			if (shader == msCommon.shaderBitmapSepia && texture == null) {
				shader = msCommon.shaderColorSepia;
			}
		}
		else if (filterMode == 2) {
			if (blendMode == 0) {
				shader = msCommon.shaderBitmapNight;
			}
			else if (blendMode == 1) {
				shader = msCommon.shaderBitmapNightAdd;
			}
			else if (blendMode == 2) {
				shader = msCommon.shaderBitmapNightLighten;
			}
			else if (blendMode == 3) {
				shader = msCommon.shaderBitmapNightDarken;
			}
			else if (blendMode == 4) {
				shader = msCommon.shaderBitmapNightScreen;
			}
			
			if (shader == msCommon.shaderBitmapNight && texture == null) {
				shader = msCommon.shaderColorNight;
			}
		}
		
		return shader;
	}
	
	/// <summary>
	/// Cached by frame number, so later changes to stageMtx within the same frame do not reach a
	/// mask already updated.
	/// </summary>
	private void updateMaskInfo()
	{
		int fr = Time.frameCount;
		if (mUpdateFr == fr) { return; }
		mUpdateFr = fr;
		
		Matrix mat = mMaskSpr.getFullMatrix();
		Matrix4x4 mtx = Matrix4x4.TRS(new Vector3(mat.tx, mat.ty, 0.0f), Quaternion.Euler(0.0f, 0.0f, mat.getRotation()), new Vector3(mat.getScaleX(), mat.getScaleY(), 1.0f));
		// Applied to a point right to left: stage into local space, then into the mask sprite's
		// own space via the inverse of its full matrix, then into the mask texture coordinates.
		mMaskProjMtx = mMaskProjBaseMtx * mtx.inverse * msCommon.stageMtx;
	}
	
	#region InternalMethod
	/// <summary>
	/// Binds the mask texture once, then copies the current projection and clamp like every later
	/// update.
	/// </summary>
	public void _InitializeMaskedMaterial(Material material)
	{
		material.SetTexture(msCommon.uidMaskTex, mMaskOp.material.mainTexture);
		_UpdateMaskedMaterial(material);
	}
	
	public void _UpdateMaskedMaterial(Material material)
	{
		material.SetMatrix(msCommon.uidMaskProjMtx, mMaskProjMtx);
		material.SetVector(msCommon.uidMaskClamp, mMaskClamp);
		
		// The mask object's filter mode is pushed onto the mask texture on each update, so texture
		// filtering follows the mask object.
		mMaskOp.material.mainTexture.filterMode = mMaskObject.getsetMaskTextureFilterMode();
	}
	#endregion
	
	/// <summary>
	/// The projection base is built from the first draw op of the mask sprite only; any other draw
	/// ops of that sprite do not shape the mask.
	/// </summary>
	private ArkDrawMask(DisplayObject mask, Sprite maskSprite)
	{
		mMaskObject = mask;
		mRefCnt     = 1;
		
		mMaskSpr = maskSprite;
		mMaskOp  = maskSprite.graphics.drawOPs[0];
		
		Texture texture = mMaskOp.material.mainTexture;
		Rect srcRect = mMaskOp.drawSrcRect;
		
		// Half a texel of padding widens the clamp rectangle on every side; for a 256-wide texture
		// that is about 0.00195 in U.
		float  offsetX = 0.5f / texture.width;
		float  offsetY = 0.5f / texture.height;
		
		// Components are min U, min V, max U, max V, with V measured from the bottom as 1 minus
		// the source rect's y.
		mMaskClamp  = new Vector4(srcRect.x - offsetX,
							1f - (srcRect.y + srcRect.height) - offsetY,
							srcRect.x + srcRect.width + offsetX,
							1f - srcRect.y + offsetY);
		
		mMaskProjBaseMtx = Matrix4x4.identity;
		// Scales from the draw op's size to the source rect's UV size, then offsets to the rect's
		// origin; the Ortho factor, applied first, negates y.
		mMaskProjBaseMtx[0, 0] = srcRect.width / mMaskOp.width;
		mMaskProjBaseMtx[1, 1] = srcRect.height / mMaskOp.height;
		mMaskProjBaseMtx[0, 3] = srcRect.x;
		mMaskProjBaseMtx[1, 3] = 1.0f - srcRect.y;
		mMaskProjBaseMtx = mMaskProjBaseMtx * Matrix4x4.Ortho(-1.0f, 1.0f, 1.0f, -1.0f, -1.0f, 1.0f);
	}
	
	/// <summary>
	/// Number of masked objects sharing this mask; it starts at 1 for the object that created it.
	/// </summary>
	private int mRefCnt;
	/// <summary>
	/// Frame number of the last projection update.
	/// </summary>
	private int mUpdateFr;
	
	private DisplayObject mMaskObject;
	private Sprite		mMaskSpr;
	private GraphicsDrawOP   mMaskOp;
	
	private Vector4 mMaskClamp;
	private Matrix4x4 mMaskProjBaseMtx;
	private Matrix4x4 mMaskProjMtx;
	
	/// <summary>
	/// Info of the object currently between BeginMaskedDraw and EndMaskedDraw, or null outside such
	/// a pair.
	/// </summary>
	private static ArkMaskedInfo msCurrentInfo;
	
	#region 共通情報
	/// <summary>
	/// One shared set of mask shaders, shader property IDs and the stage matrix used by every mask.
	/// </summary>
	private class CommonInfo
	{
		public Matrix4x4  stageMtx;
		
		public Shader shaderColor;
		public Shader shaderBitmap;
		public Shader shaderAdd;
		public Shader shaderScreen;
		public Shader shaderLighten;
		public Shader shaderDarken;
		public Shader shaderColorSepia;
		public Shader shaderBitmapSepia;
		public Shader shaderBitmapSepiaAdd;
		public Shader shaderBitmapSepiaScreen;
		public Shader shaderBitmapSepiaLighten;
		public Shader shaderBitmapSepiaDarken;
		public Shader shaderColorNight;
		public Shader shaderBitmapNight;
		public Shader shaderBitmapNightAdd;
		public Shader shaderBitmapNightScreen;
		public Shader shaderBitmapNightLighten;
		public Shader shaderBitmapNightDarken;
		
		public int uidMaskTex;
		public int uidMaskClamp;
		public int uidMaskProjMtx;
	}
	#endregion
	private static CommonInfo msCommon;
	
#region Initialize
	private static void initializeCommon()
	{
		msCommon = new CommonInfo();
		
		msCommon.shaderColor         = findShader("uniSWF/uniSWF-Mask-Color");
		msCommon.shaderBitmap        = findShader("uniSWF/uniSWF-Mask-Bitmap");
		msCommon.shaderAdd           = findShader("uniSWF/uniSWF-Mask-Bitmap-Add");
		msCommon.shaderScreen        = findShader("uniSWF/uniSWF-Mask-Bitmap-Screen");
		msCommon.shaderLighten       = findShader("uniSWF/uniSWF-Mask-Bitmap-Lighten");
		msCommon.shaderDarken        = findShader("uniSWF/uniSWF-Mask-Bitmap-Darken");
		msCommon.shaderColorSepia    = findShader("uniSWF/uniSWF-Mask-Color-SepiaFilter");
		msCommon.shaderBitmapSepia   = findShader("uniSWF/uniSWF-Mask-Bitmap-SepiaFilter");
		msCommon.shaderBitmapSepiaAdd = findShader("uniSWF/uniSWF-Mask-Bitmap-SepiaFilter-AddBlend");
		msCommon.shaderBitmapSepiaScreen = findShader("uniSWF/uniSWF-Mask-Bitmap-SepiaFilter-ScreenBlend");
		msCommon.shaderBitmapSepiaLighten = findShader("uniSWF/uniSWF-Mask-Bitmap-SepiaFilter-LightenBlend");
		msCommon.shaderBitmapSepiaDarken = findShader("uniSWF/uniSWF-Mask-Bitmap-SepiaFilter-DarkenBlend");
		msCommon.shaderColorNight    = findShader("uniSWF/uniSWF-Mask-Color-NightFilter");
		msCommon.shaderBitmapNight   = findShader("uniSWF/uniSWF-Mask-Bitmap-NightFilter");
		msCommon.shaderBitmapNightAdd = findShader("uniSWF/uniSWF-Mask-Bitmap-NightFilter-AddBlend");
		msCommon.shaderBitmapNightScreen = findShader("uniSWF/uniSWF-Mask-Bitmap-NightFilter-ScreenBlend");
		msCommon.shaderBitmapNightLighten = findShader("uniSWF/uniSWF-Mask-Bitmap-NightFilter-LightenBlend");
		msCommon.shaderBitmapNightDarken = findShader("uniSWF/uniSWF-Mask-Bitmap-NightFilter-DarkenBlend");
		
		msCommon.uidMaskTex   = Shader.PropertyToID("_MaskTex");
		msCommon.uidMaskClamp = Shader.PropertyToID("_MaskClamp");
		msCommon.uidMaskProjMtx = Shader.PropertyToID("_MaskProjMtx");
	}
	
	/// <summary>
	/// A missing shader is logged and triggers a debug break, but null is still returned and
	/// stored.
	/// </summary>
	private static Shader findShader(string shaderName)
	{
		Shader shader = Shader.Find(shaderName);
		if (shader == null) {
			Debug.LogError("Can't load Shader:" + shaderName);
			Debug.DebugBreak();
		}
		return shader;
	}
	
	/// <summary>
	/// Depth-first, checking each object before its children, and returns the first sprite that has
	/// draw ops, or null if none exists.
	/// </summary>
	private static Sprite findFirstDrawSprite(DisplayObject obj)
	{
		Sprite spr = obj as Sprite;
		if (spr != null && spr.graphics.drawOPs.Count > 0) {
			return spr;
		}
		
		DisplayObjectContainer doc = obj as DisplayObjectContainer;
		if (doc != null) {
			for(int i = 0;i < doc.numChildren;i++) {
				Sprite ret = findFirstDrawSprite(doc.getChildAt(i));
				if (ret != null) {
					return ret;
				}
			}
		}
		
		return null;
	}
	#endregion
}
