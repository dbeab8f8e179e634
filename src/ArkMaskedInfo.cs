/*
 * Tracks, for one masked object, which draw ops were switched to mask materials and the masked
 * materials created for them. ReplaceMaterial records each op by weak reference together with its
 * original material, then reuses a cached masked material matching the op's shader, texture and
 * color, or creates one. UpdateMaterial refreshes the mask parameters on every cached material,
 * and RestoreMaterial puts the originals back. Both arrays are filled from index 0, and the first
 * null entry ends the used part.
 */
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;

public class ArkMaskedInfo
{
	public ArkMaskedInfo(ArkDrawMask _mask)
	{
		mask = _mask;
		mMaterials = new MaterialInfo[INITIAL_MATERIALS];
		mReplaces  = new ReplaceInfo[INITIAL_MATERIALS];
	}
	
	public ArkDrawMask mask { get; private set; }
	
	/// <summary>
	/// Re-replacing an op already recorded overwrites its saved original with the op's current
	/// material.
	/// </summary>
	public void ReplaceMaterial(GraphicsDrawOP op)
	{
		int index;
		for(index = 0;index < mReplaces.Length;index++) {
			if (mReplaces[index].opRef == null) {
				break;
			}
			if (mReplaces[index].opRef.Target == op) {
				replaceOpMaterial(index, op);
				return;
			}
		}
		
		// With no free slot left, dead entries are compacted first, or the array grows.
		if (index >= mReplaces.Length) {
			index = expandReplaceInfo();
		}
		
		mReplaces[index].opRef = new WeakReference(op);
		replaceOpMaterial(index, op);
	}
	
	public void UpdateMaterial()
	{
		for(int i = 0;i < mMaterials.Length;i++) {
			if (mMaterials[i] == null) {
				break;
			}
			
			// Only cached masked materials are refreshed; ops that were never replaced keep their
			// own materials.
			mask._UpdateMaskedMaterial(mMaterials[i].maskMaterial);
		}
	}
	
	public void RestoreMaterial()
	{
		int restoreCount = 0;
		for(int i = 0;i < mReplaces.Length;i++) {
			if (mReplaces[i].opRef == null) {
				break;
			}
			
			// Ops that have been collected are skipped, but every entry is cleared so the list
			// starts empty again.
			if (mReplaces[i].opRef.IsAlive) {
				GraphicsDrawOP op = mReplaces[i].opRef.Target as GraphicsDrawOP;
				op.material = mReplaces[i].baseMaterial;
				
				restoreCount++;
			}
			
			mReplaces[i].opRef = null;
			mReplaces[i].baseMaterial = null;
		}
	}
	
	private void replaceOpMaterial(int infoIndx, GraphicsDrawOP op)
	{
		mReplaces[infoIndx].baseMaterial = op.material;
		
		int index;
		for(index = 0;index < mMaterials.Length;index++) {
			if (mMaterials[index] == null) {
				break;
			}
			
			// Cache key is base shader, main texture and color, so two ops that differ only in
			// color get separate masked materials.
			if (op.material.shader == mMaterials[index].baseShader && op.material.mainTexture == mMaterials[index].mainTexture && op.material.color == mMaterials[index].color) {
				op.material = mMaterials[index].maskMaterial;
				return;
			}
		}
		
		if (index >= mMaterials.Length) {
			// Grows by four times, so the initial 4 slots become 16.
			MaterialInfo[] newMaterials = new MaterialInfo[mMaterials.Length * 4];
			mMaterials.CopyTo(newMaterials, 0);
			mMaterials = newMaterials;
		}
		
		TextureManager.MaterialReference mtlRef = TextureManager.instance.createDynamicMaterialReference(ArkDrawMask.GetMaskedShader(op.material.shader), this);
		mtlRef.material.mainTexture = op.material.mainTexture;
		mask._InitializeMaskedMaterial(mtlRef.material);
		
		mMaterials[index] = new MaterialInfo();
		mMaterials[index].baseShader  = op.material.shader;
		mMaterials[index].mainTexture = op.material.mainTexture;
		mMaterials[index].color       = op.material.color;
		mMaterials[index].maskMaterial = mtlRef.material;
		
		op.material = mMaterials[index].maskMaterial;
	}
	
	/// <summary>
	/// Moves live entries to the front and returns the first free index. With 4 entries and one
	/// dead it returns 3 and clears the tail; with all 4 alive it grows to 16 and returns 4.
	/// </summary>
	private int expandReplaceInfo()
	{
		int restoreCount = 0;
		for(int i = 0;i < mReplaces.Length;i++) {
			if (mReplaces[i].opRef == null) {
				break;
			}
			
			if (mReplaces[i].opRef.IsAlive) {
				mReplaces[restoreCount] = mReplaces[i];
				restoreCount++;
			}
		}
		
		if (restoreCount < mReplaces.Length) {
			for(int i = restoreCount;i < mReplaces.Length;i++) {
				mReplaces[i].opRef = null;
				mReplaces[i].baseMaterial = null;
			}
		}
		else {
			ReplaceInfo[] newReplaces = new ReplaceInfo[mReplaces.Length * 4];
			mReplaces.CopyTo(newReplaces, 0);
			mReplaces = newReplaces;
		}
		
		return restoreCount;
	}
	
	private class MaterialInfo
	{
		public Shader baseShader;
		public Texture mainTexture;
		public Color color;
		public Material maskMaterial;
	}
	
	private struct ReplaceInfo
	{
		public WeakReference opRef;
		public Material baseMaterial;
	}
	
	private MaterialInfo[] mMaterials;
	private ReplaceInfo[] mReplaces;
	
	private const int INITIAL_MATERIALS = 4;
}
