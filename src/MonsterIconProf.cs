/*
 * Wraps a monster's profile in an icon whose clip, MCMonsterIconProf, shows the monster and its
 * status, and which owns its own effect manager. The caller places it in a layer with setParent,
 * sets position and scale through the inherited fields, and calls control each frame. Each control
 * call steps the effects, then the clip, then places and draws it. Most display members only
 * forward to the clip.
 */
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;

/// <summary>
/// プロフィール付きモンスターアイコン
/// Written from its callers (status window, home, synthesis, scout, area map) and HomeMonsterIcon:
/// the MonsterIcon of a monster's profile, whose clip (MCMonsterIconProf) also shows its name
/// and status, with an effect manager of its own. control moves the effects, the clip and,
/// through _controlAft, puts the clip at m_pos at m_baseScale.
/// </summary>
public class MonsterIconProf : MonsterIcon {
	protected ProfileMonster _profMons;
	/// <summary>
	/// This field hides the base field, and the base constructor still builds its own species clip;
	/// members not redeclared here, such as calcBottomPosScale, use that base clip.
	/// </summary>
	new protected MCMonsterIconProf _mcMons;
	protected AsPoint _orgPos = new AsPoint(0, 0);
	protected EffectManager _effectManager = new EffectManager();
	protected bool _bEnablePinch;
	protected bool _bDrag;

	public MonsterIconProf(ProfileMonster profMons) : base(profMons.m_speciesId, profMons.m_bDead) {
		_profMons = profMons;
		_mcMons = new MCMonsterIconProf(profMons, profMons.m_bDead);
	}

	/// <summary>
	/// Each field is guarded, so a second release does nothing; after release, control would fail
	/// because the effect manager is null. base.release then frees the base clip.
	/// </summary>
	public override void release() {
		if (_effectManager != null) {
			_effectManager.release();
			_effectManager = null;
		}
		if (_mcMons != null) {
			_mcMons.release();
			_mcMons = null;
		}
		base.release();
	}

	public ProfileMonster m_profMons { get { return _profMons; } }
	public MCMonsterIconProf m_mcMons { get { return _mcMons; } }
	/// <summary>
	/// This is declared with new, not override, so a call through a MonsterIcon reference returns
	/// the base clip instead.
	/// </summary>
	new public MovieClip getMc() { return _mcMons; }
	public EffectManager m_effectManager { get { return _effectManager; } }

	//--------------------------------------------------
	// 位置
	//--------------------------------------------------
	public AsPoint m_orgPos { get { return _orgPos.clone(); } set { _orgPos = value.clone(); } }

	/// <summary>
	/// Maps a screen point into the layer given to setParent; with no layer yet it returns an
	/// unchanged copy.
	/// </summary>
	public AsPoint globalToLayer(AsPoint globalPos) {
		return _parent != null ? new AsPoint(_parent.globalToLocal(globalPos.v)) : globalPos.clone();
	}

	public AsPoint layerToGlobal(AsPoint layerPos) {
		return _parent != null ? new AsPoint(_parent.localToGlobal(layerPos.v)) : layerPos.clone();
	}

	public virtual Rectangle m_collisionGlobalRect { get { return _mcMons.m_collisionGlobalRect; } }
	public AsPoint m_collisionGlobalPos { get { return _mcMons.m_collisionGlobalPos; } }
	public AsPoint m_captionGlobalPos { get { return _mcMons.m_captionGlobalPos; } }
	public float m_collisionSize { get { return _mcMons.m_collisionSize; } }

	public bool isHitGlobalPos(AsPoint pos, bool bIgnoreCollision = false, float assistLen = 0f) {
		return _mcMons.isHitGlobalPos(pos, bIgnoreCollision, assistLen);
	}

	/// <summary>
	/// This also hides the base method: through a MonsterIcon reference the base clip would be
	/// added instead.
	/// </summary>
	new public void setParent(DisplayObjectContainer parent) {
		_parent = parent;
		if (parent != null) parent.addChild(_mcMons);
		else ZnUtils.removeParent(_mcMons);
	}

	//--------------------------------------------------
	// 表示
	//--------------------------------------------------
	new public bool m_bIcon { set { _mcMons.m_bIcon = value; } }
	new public float m_iconSize { set { _mcMons.m_iconSize = value; } }
	new public bool m_bIconCenter { set { _mcMons.m_bIconCenter = value; } }
	new public bool m_bFlipX { get { return _mcMons.m_bFlipX; } set { _mcMons.m_bFlipX = value; } }
	new public bool m_bEndMotion { get { return _mcMons.m_bEndMotion; } }
	/// <summary>
	/// Uses the clip's plain visible flag, unlike the base, which uses the clip's m_bVisible.
	/// </summary>
	public bool m_bVisible { get { return _mcMons.visible; } set { _mcMons.visible = value; } }
	public bool m_bSelected { get { return _mcMons.m_bSelected; } set { _mcMons.m_bSelected = value; } }
	public bool m_bDispNameLv { get { return _mcMons.m_bDispNameLv; } set { _mcMons.m_bDispNameLv = value; } }
	public bool m_bDispNameSideRank { get { return _mcMons.m_bDispNameSideRank; } set { _mcMons.m_bDispNameSideRank = value; } }
	public bool m_bDispRankupIcon { set { _mcMons.m_bDispRankupIcon = value; } }
	public bool m_bDispRank { set { _mcMons.m_bDispRank = value; } }
	public bool m_bExtraTitleIcon { set { _mcMons.m_bExtreTitleIcon = value; } }
	public bool m_bEnableLockIcon { set { _mcMons.m_bEnableLockIcon = value; } }
	public bool m_bCarriageParty { get { return _profMons.m_bCarriageParty; } }
	public string m_motionLabel { get { return _mcMons.m_motionLabel; } }

	new public void setMotion(string label, bool bForce = false, bool bRandom = false) {
		_mcMons.setMotion(label, bForce, bRandom);
	}

	//--------------------------------------------------
	// ドラッグ
	//--------------------------------------------------
	public bool m_bDrag { get { return _bDrag; } }

	/// <summary>
	/// Only sets m_bDrag here; subclasses may override it to do more.
	/// </summary>
	public virtual void startDragPhase() {
		_bDrag = true;
	}

	public virtual void endDragPhase() {
		_bDrag = false;
	}

	//--------------------------------------------------
	// 更新
	//--------------------------------------------------
	public override void control() {
		// Placement runs last, so the drawn frame uses this frame's position and scale.
		_effectManager.control();
		_mcMons.control(false);
		_controlAft();
	}

	/// <summary>位置と大きさをクリップに反映して描く</summary>
	protected virtual void _controlAft() {
		_mcMons.x = _pos.x;
		_mcMons.y = _pos.y;
		// The same factor goes on both axes: a base scale of 1.5 gives (1.5, 1.5), so the icon
		// never stretches.
		_mcMons.m_adjustScale = new AsPoint(_baseScale, _baseScale);
		_mcMons.draw();
	}
}
