/*
 * Builds a layered display node around one species' movie clip and keeps its scale, motion and aim
 * points in step with the battle. construct() must run first: it loads the species profile, stacks
 * the ground, back, body, front and caption sprites in that back-to-front order, creates the clip
 * and sets the first scale. Each frame the owner calls control(), which stops the clip while
 * paused and steps the scale, then draw(), which pushes that scale, flip, rotation and height onto
 * the sprites and moves the shadow under the feet. The global positions are recomputed from the
 * clip's bounds on every read, so they follow the latest draw.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using UnityEngine;

/// <summary>
/// モンスターのMC
/// Written from its subclasses (MCBattleMonster, the icon clips) and the battle's callers: the
/// species' clip ("Monster/" + swf, or the coffin) on a sprite at the monster's feet, with
/// effect layers behind (ground, back) and in front, a caption layer over its head and the
/// shadow on a shadow layer. The clip stands m_skyHeight above the feet and is drawn at
/// m_drawScale: the species' initial scale times the monster's specific scale times the depth
/// scale of its depth field, times m_adjustScale, flipped by m_bFlipX. A change of scale can be
/// eased over frames (_startInterScale: type 1 halves the rest each frame, type 2 is linear).
/// The points the battle aims at (caption, magic, breath...) come from the clip's bounds.
/// </summary>
public class MCMonster : MovieClip {
	private const string _SHADOW_PATH = "Monster/MonsterShadow.png";
	/// <summary>
	/// Name of an inner clip holding the monster body; when present, labels and frames are read
	/// from it rather than from the outer clip.
	/// </summary>
	private const string _CHILD_MONSTER = "monster";

	/// <summary>
	/// Values for _scaleInterType; 0 means unset and is replaced by the curve in _startInterScale.
	/// </summary>
	protected const int _SCALE_INTER_CURVE = 1;
	protected const int _SCALE_INTER_LINEAR = 2;
	/// <summary>
	/// Default length in frames of a scale interpolation when none is set.
	/// </summary>
	protected const int _SCALE_INTER_FRAME = 8;

	protected int _speciesId;
	protected ProfileMonsterSpecies _profSpecies;
	protected bool _bCoffin;
	protected MovieClip _mcMons;
	protected Sprite _monsBase = new Sprite();
	protected Sprite _ground = new Sprite();
	protected Sprite _back = new Sprite();
	protected Sprite _front = new Sprite();
	protected Sprite _sprGroundBottom = new Sprite();
	protected Sprite _sprBackBottom = new Sprite();
	protected Sprite _sprFrontBottom = new Sprite();
	protected Sprite _sprCaption = new Sprite();
	protected Sprite _sprDamMark = new Sprite();
	protected Bitmap _shadow;
	protected DisplayObjectContainer _shadowLayer;
	protected float _specificScale = 1f;
	protected string _motionLabel = string.Empty;
	/// <summary>
	/// Unity frame count recorded by setMotion when the current motion started.
	/// </summary>
	private int _motionFrame;
	protected bool _bFlipX;
	protected bool _bPause;

	// 大きさの補間
	protected bool _bScaleInter;
	protected int _scaleInterType;
	protected int _scaleInterFrame;
	protected int _interFrame;
	protected float _interStartScale;
	protected float _drawScale = 1f;

	public MCMonster() {
	}

	/// <summary>
	/// The order of addChild calls here is the draw order of the layers. _createMonsClip needs
	/// _monsBase attached, and updateDrawScale comes last because it reads the species profile and
	/// overrides may read the clip created just before.
	/// </summary>
	protected void construct(int speciesId, bool bCoffin) {
		_speciesId = speciesId;
		_profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId);
		_bCoffin = bCoffin;
		addChild(_ground);
		addChild(_back);
		addChild(_monsBase);
		addChild(_front);
		addChild(_sprCaption);
		_ground.addChild(_sprGroundBottom);
		_back.addChild(_sprBackBottom);
		_front.addChild(_sprFrontBottom);
		_front.addChild(_sprDamMark);
		_createMonsClip();
		updateDrawScale();
	}

	/// <summary>
	/// Only the shadow image is listed; the monster clips are loaded through their own species
	/// paths.
	/// </summary>
	public static ArrayList getSwfPath() {
		return new ArrayList { getShadowImagePath() };
	}

	public static string getShadowImagePath() {
		return _SHADOW_PATH;
	}

	/// <summary>
	/// draw() and the position members read _mcMons, which is null after this, so the node is not
	/// to be used again.
	/// </summary>
	public virtual void release() {
		_releaseMonsClip();
		if (_shadow != null && _shadow.parent != null) _shadow.parent.removeChild(_shadow);
		_shadow = null;
		_shadowLayer = null;
		if (parent != null) parent.removeChild(this);
	}

	//--------------------------------------------------
	// クリップ
	//--------------------------------------------------
	protected virtual void _createMonsClip() {
		// The coffin flag wins over the species id. The resource name is the file name without
		// extension, so a path ending in "abc.swf" gives "abc".
		string path = _bCoffin ? MonsterCommon.getCoffinSwfPath() : MonsterCommon.getMonsterSwfPathBySpeciesId(_speciesId);
		_mcMons = ResourceManager.getInstance().createResource(System.IO.Path.GetFileNameWithoutExtension(path), path);
		_monsBase.addChild(_mcMons);
		// Replays the current motion on the new clip, so changeMc and setDispCoffin keep the
		// monster in the same motion.
		if (_motionLabel != string.Empty) ZnUtils.playLabel(_mcMons, _motionLabel);
	}

	protected virtual void _releaseMonsClip() {
		ZnUtils.removeParent(_mcMons);
		_mcMons = null;
	}

	/// <summary>別の種族の絵に替える</summary>
	public void changeMc(int speciesId) {
		_releaseMonsClip();
		_speciesId = speciesId;
		_profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId);
		_createMonsClip();
		// Recomputed because the initial scale comes from the new species' profile.
		updateDrawScale();
	}

	/// <summary>棺桶の絵にするか</summary>
	public virtual void setDispCoffin(bool bCoffin) {
		// Returns early when unchanged, so repeated calls do not rebuild the clip; the scale is
		// not recomputed since the species stays the same.
		if (_bCoffin == bCoffin) return;
		_bCoffin = bCoffin;
		_releaseMonsClip();
		_createMonsClip();
	}

	//--------------------------------------------------
	// モーション
	//--------------------------------------------------
	public string m_motionLabel { get { return _motionLabel; } }
	public string m_currentLabel { get { return _monsterClip.currentLabel; } }
	public int m_currentFrame { get { return _monsterClip.currentFrame; } }
	public int m_attackRotStartFrame { get { return _labelFrame("attackRotStart"); } }
	public int m_attackRotEndFrame { get { return _labelFrame("attackRotEnd"); } }
	/// <summary>攻撃が当たるフレーム ("_attack" のラベル)</summary>
	public int m_attakHitFrame { get { return _labelFrame("_attack"); } }
	/// <summary>今のモーションが終わったか (別のラベルへ進んだか、止まった)。ラベルも無い空の絵のモーションは始めたフレームの間だけ続く</summary>
	public bool m_bEndMotion { get { return _monsterClip.currentLabel != _motionLabel || !_monsterClip.isPlaying && !(_monsterClip.currentLabels.Length == 0 && UnityEngine.Time.frameCount == _motionFrame); } }
	public bool m_bPause { get { return _bPause; } set { _bPause = value; } }

	private MovieClip _monsterClip {
		get {
			// Falls back to the outer clip when it has no child named "monster".
			MovieClip child = _mcMons.getChildByNameNullable(_CHILD_MONSTER) as MovieClip;
			return child != null ? child : _mcMons;
		}
	}

	public bool isValidMotion(string label) {
		// A missing label gives frame 0 from _labelFrame, so only labels at frame 1 or later
		// count; a placeholder clip accepts any label.
		return _labelFrame(label) > 0 || _mcMons.isPlaceholder;
	}

	public void setMotion(string label, bool bForce = false, bool bRandom = false) {
		// Without bForce, asking for the motion already running is ignored so it does not restart;
		// once it has ended the same label plays again. bRandom is not read.
		if (!bForce && label == _motionLabel && !m_bEndMotion) return;
		_motionLabel = label;
		_motionFrame = UnityEngine.Time.frameCount;
		ZnUtils.playLabel(_mcMons, label);
	}

	/// <summary>クリップの中のモンスター本体だけのモーション</summary>
	public void setMonsterMotion(string label) {
		// _motionLabel is not updated, so m_bEndMotion reports the previous motion as ended once
		// the body clip moves to this label.
		ZnUtils.playLabel(_monsterClip, label);
	}

	public void resumePlayMotion() {
		_bPause = false;
		_mcMons.play();
	}

	private int _labelFrame(string label) {
		// Returns 0 when no label matches or the body clip has no labels.
		FrameLabel[] aLabel = _monsterClip.currentLabels;
		if (aLabel != null) {
			foreach (FrameLabel frameLabel in aLabel) {
				if (frameLabel.name == label) return frameLabel.frame;
			}
		}
		return 0;
	}

	//--------------------------------------------------
	// 大きさ
	//--------------------------------------------------
	public float m_initialScale { get { return _profSpecies != null ? _profSpecies.m_initialScale : 1f; } }
	public float m_specificScale { get { return _specificScale; } }
	/// <summary>
	/// Depth scale is taken at this node's y; it is 1 when no depth field is given, as in this base
	/// class.
	/// </summary>
	public float m_depthScale { get { DepthField df = _getDepthField(); return df != null ? df.calcDepthScale(y) : 1f; } }
	public AsPoint m_adjustScale = new AsPoint(1, 1);
	public float m_adjustRotation;
	public float m_drawScale { get { return _drawScale; } }
	/// <summary>
	/// Flip applies only to x, and the adjust factors multiply after it: draw scale 2, flipped,
	/// adjust (1.5, 1) gives (-3, 2).
	/// </summary>
	public AsPoint m_drawScaleFlip { get { return new AsPoint((_bFlipX ? -_drawScale : _drawScale) * m_adjustScale.x, _drawScale * m_adjustScale.y); } }
	/// <summary>
	/// Draw scale relative to the species' base size: initial 0.5 drawn at 1.0 gives 2.
	/// </summary>
	public float m_effectScale { get { return _drawScale / m_initialScale; } }
	/// <summary>
	/// Top of the bounds in the clip's own unscaled space; draw() multiplies it by the draw scale
	/// to place the caption layer.
	/// </summary>
	public float m_captionY { get { return _mcMons.getBounds(_mcMons).top; } }
	public bool m_bFlipX { get { return _bFlipX; } set { _bFlipX = value; } }

	/// <summary>補間が終わった時の大きさ</summary>
	public float calcDrawFinishScale() {
		// Initial 0.5, specific 2 and depth 0.8 give 0.8.
		return m_initialScale * _specificScale * m_depthScale;
	}

	/// <summary>描画の大きさを今の値に合わせる (補間中ならそれを続ける)</summary>
	public virtual void updateDrawScale() {
		if (!_bScaleInter) _drawScale = calcDrawFinishScale();
	}

	/// <summary>大きさの変化を補間で始める</summary>
	protected virtual void _startInterScale() {
		// Starts from the scale now drawn; type 0 becomes the curve and a non-positive length
		// becomes 8 frames. The target is not stored: each frame re-reads calcDrawFinishScale, so
		// a changing depth is followed.
		_interStartScale = _drawScale;
		_bScaleInter = true;
		if (_scaleInterType == 0) _scaleInterType = _SCALE_INTER_CURVE;
		if (_scaleInterFrame <= 0) _scaleInterFrame = _SCALE_INTER_FRAME;
		_interFrame = _scaleInterFrame;
	}

	private void _controlInterScale() {
		if (!_bScaleInter) return;
		float finish = calcDrawFinishScale();
		// The counter drops before use and the last frame snaps to the target; with 8 frames the
		// first call gives interF 1 and the eighth ends it.
		if (--_interFrame <= 0) {
			_bScaleInter = false;
			_drawScale = finish;
			return;
		}
		int interF = _scaleInterFrame - _interFrame;
		if (_scaleInterType == _SCALE_INTER_LINEAR) {
			// Start 1, target 2, 8 frames and interF 2 give 1 + 1 * 2 / 8 = 1.25.
			_drawScale = _interStartScale + (finish - _interStartScale) * interF / _scaleInterFrame;
		} else {
			// The gap to the target halves each frame: start 1, target 2 gives 1.5 at interF 1 and
			// 1.875 at interF 3.
			_drawScale = finish + (_interStartScale - finish) * Mathf.Pow(0.5f, interF);
		}
	}

	//--------------------------------------------------
	// 表示
	//--------------------------------------------------
	public bool m_bSelected { get; set; }
	public bool m_bVisible { get { return _monsBase.visible; } set { _monsBase.visible = value; } }
	public float m_skyHeight { get; set; }
	/// <summary>
	/// These amplitudes are fixed at zero in this class.
	/// </summary>
	public float m_moveXAmplitude { get { return 0f; } }
	public float m_moveYAmplitude { get { return 0f; } }
	public float m_skySwingAmplitude { get { return 0f; } }
	public DisplayObjectContainer m_sprGroundNorm { get { return _ground; } }
	public DisplayObjectContainer m_sprBackNorm { get { return _back; } }
	public DisplayObjectContainer m_sprFrontNorm { get { return _front; } }
	public DisplayObjectContainer m_sprCaption { get { return _sprCaption; } }
	public DisplayObjectContainer m_sprDamMark { get { return _sprDamMark; } }

	/// <summary>影を置く層 (置くと影が作られ、null で外す)</summary>
	public DisplayObjectContainer m_shadowLayer {
		set {
			_shadowLayer = value;
			// The bitmap is created on the first assignment and kept; assigning null only detaches
			// it, so a later layer reuses it.
			if (_shadow == null) _shadow = ResourceManager.getInstance().createBitmap(_SHADOW_PATH);
			if (_shadowLayer != null) _shadowLayer.addChild(_shadow);
			else ZnUtils.removeParent(_shadow);
		}
	}

	/// <summary>奥行きの計算に使う (派生で返す)</summary>
	protected virtual DepthField _getDepthField() {
		return null;
	}

	/// <summary>
	/// Pausing only stops the clip; resumePlayMotion restarts it. Without interpolation
	/// updateDrawScale follows the depth, otherwise _controlInterScale steps the scale.
	/// </summary>
	public virtual void control(bool bPause) {
		if (bPause || _bPause) {
			if (_mcMons.isPlaying) _mcMons.stop();
		}
		updateDrawScale();
		_controlInterScale();
	}

	public virtual void draw() {
		AsPoint scale = m_drawScaleFlip;
		_monsBase.scaleX = scale.x;
		_monsBase.scaleY = scale.y;
		_monsBase.rotation = m_adjustRotation;
		_monsBase.y = -m_skyHeight;
		// The back and front bottom layers rise with the body, while the ground layer stays at the
		// feet.
		_sprBackBottom.y = _sprFrontBottom.y = -m_skyHeight;
		// The caption sits at the scaled top of the clip above the sky height: top -100, scale 0.5
		// and sky height 20 give y = -70.
		_sprCaption.y = -m_skyHeight + m_captionY * _drawScale;
		if (_shadow != null && _shadowLayer != null) {
			// The shadow lives in another layer, so this node's origin, the feet, is carried
			// through global coordinates into that layer's space.
			AsPoint pos = new AsPoint(_shadowLayer.globalToLocal(localToGlobal(new Vector2())));
			_shadow.x = pos.x;
			_shadow.y = pos.y;
			_shadow.scaleX = _shadow.scaleY = _drawScale;
		}
	}

	//--------------------------------------------------
	// 位置 (グローバル)
	//--------------------------------------------------
	public Rectangle m_collisionGlobalRect { get { return ZnUtils.localToGlobalRect(_mcMons.getBounds(_mcMons), _mcMons); } }
	public AsPoint m_collisionGlobalPos { get { return _rectCenter(m_collisionGlobalRect); } }
	/// <summary>
	/// Half the shorter side: an 80 by 120 rectangle gives 40.
	/// </summary>
	public float m_collisionSize { get { Rectangle r = m_collisionGlobalRect; return Mathf.Min(r.width, r.height) * 0.5f; } }
	public AsPoint m_orgGlobalPos { get { return new AsPoint(localToGlobal(new Vector2())); } }
	public AsPoint m_shadowGlobalPos { get { return m_orgGlobalPos; } }
	public AsPoint m_bottomGlobalPos { get { return new AsPoint(localToGlobal(new Vector2(0, -m_skyHeight))); } }
	public AsPoint m_captionGlobalPos { get { return calcTopIconGlobalPos(); } }
	public AsPoint m_magicGlobalPos { get { return m_collisionGlobalPos; } }
	public AsPoint m_catchGlobalPos { get { return m_collisionGlobalPos; } }
	public AsPoint m_drawCenterGlobalPos { get { return m_collisionGlobalPos; } }
	public AsPoint m_charCursorGlobalPos { get { return calcTopIconGlobalPos(); } }
	/// <summary>口 (向いている側の中ほど)</summary>
	public AsPoint m_breathGlobalPos {
		get {
			Rectangle r = m_collisionGlobalRect;
			// Unflipped the left edge is used, flipped the right edge, at the vertical middle.
			return new AsPoint(_bFlipX ? r.right : r.left, r.top + r.height * 0.5f);
		}
	}
	/// <summary>影の当たり判定 (足元の、当たり判定の幅の楕円を囲む矩形)</summary>
	public Rectangle m_globalFixShadowRect {
		get {
			Rectangle r = m_collisionGlobalRect;
			AsPoint org = m_orgGlobalPos;
			// Height is a quarter of the width, centred on the feet: width 80 with the feet at y
			// 300 gives top 290 and height 20.
			return new Rectangle(r.left, org.y - r.width * 0.125f, r.width, r.width * 0.25f);
		}
	}

	public AsPoint calcTopIconGlobalPos() {
		Rectangle r = m_collisionGlobalRect;
		return new AsPoint(r.left + r.width * 0.5f, r.top);
	}

	public AsPoint calcTopEffectGlobalPos() {
		return calcTopIconGlobalPos();
	}

	public float calcBreathAngle() {
		return 0f;
	}

	public bool isHitGlobalPos(AsPoint pos, bool bIgnoreCollision = false, float assistLen = 0f) {
		Rectangle r = bIgnoreCollision ? m_globalFixShadowRect : m_collisionGlobalRect;
		// assistLen widens each side: a rectangle spanning x 0 to 100 with assistLen 10 accepts x
		// from -10 to 110.
		return pos.x >= r.left - assistLen && pos.x <= r.right + assistLen && pos.y >= r.top - assistLen && pos.y <= r.bottom + assistLen;
	}

	/// <summary>足元の位置と大きさを target の座標で</summary>
	public PosScale calcBottomPosScale(DisplayObject target) {
		PosScale ps = new PosScale();
		// The feet are the raised body bottom at -m_skyHeight, carried through global coordinates
		// into target's space.
		ps.pos = new AsPoint(target.globalToLocal(m_bottomGlobalPos.v));
		ps.scale = _drawScale;
		return ps;
	}

	private static AsPoint _rectCenter(Rectangle r) {
		return new AsPoint(r.left + r.width * 0.5f, r.top + r.height * 0.5f);
	}
}
