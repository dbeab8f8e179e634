using System.Collections;
using pumpkin.display;
using pumpkin.geom;

/// <summary>
/// Effect made of up to three clips of one symbol set ("name_front", "name_back", "name_ground"),
/// placed in front of, behind and under a monster, and moved, scaled and paused together.
/// </summary>
public class EffectFbg : EffectBase
{
	public static class EFFECT_TYPE
	{
		public const int NONE = 0;
		public const int SETTING = 1;		// 設置エフェクト
		public const int SKILL_ACTION = 2;	// 特技アクション
	}

	protected enum _EffectMcKind : int {
		FRNT	= FGB.FRNT,
		BACK_CM	= FGB.BACK,
		FG		= FGB.FG,
	}

	protected static readonly string[] _A_SYMBOL_SUFFIX = new string[] { "_front", "_back", "_ground" };

	protected Hashtable _aEffectMc;			// FGB -> MovieClip
	protected bool[] _abAdjustScroll;		// スクロールに追従するクリップ
	protected bool _bAutoRelease;			// 再生が終わったらリリースを要求する
	protected float _defScale = 1f;

	public EffectFbg(bool bAutoRelease)
	{
		_bAutoRelease = bAutoRelease;
		_aEffectMc = new Hashtable();
		_abAdjustScroll = new bool[FGB.NUM];
		_bScrollFollow = false;
	}

	public override void release()
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			if (mc.parent != null) mc.parent.removeChild(mc);
		}
		_aEffectMc.Clear();
		base.release();
	}

	public override bool m_bRequestRelease {
		get { return _bAutoRelease && isEndFbg(); }
	}

	/// <summary>
	/// Makes the clips of the set that the swf holds; a missing symbol leaves that slot empty.
	/// </summary>
	protected void _createFbgClip(string swfPath, string baseName, DisplayObjectContainer parentF, DisplayObjectContainer parentB, DisplayObjectContainer parentG)
	{
		DisplayObjectContainer[] aParent = new DisplayObjectContainer[] { parentF, parentB, parentG };
		for (int i = 0; i < FGB.NUM; i++) {
			McManager.NoErrorCheck();
			MovieClip mc = ResourceManager.getInstance().createResource(baseName + _A_SYMBOL_SUFFIX[i], swfPath);
			if (mc == null || aParent[i] == null) {
				continue;
			}
			aParent[i].addChild(mc);
			_aEffectMc[i] = mc;
		}
	}

	protected void _createFbgClipForMons(string swfPath, string baseName, BattleMonster mons)
	{
		MCMonster mcMons = mons.m_mcMons;
		DisplayObjectContainer groundParent = mons.m_bTacticalSky ? mcMons.m_sprGroundNorm : mons.m_manager.m_battleParam.m_sprGround;
		_createFbgClip(swfPath, baseName, mcMons.m_sprFrontNorm, mcMons.m_sprBackNorm, groundParent);
	}

	public bool isExistMcFbg()
	{
		return _aEffectMc.Count > 0;
	}

	/// <summary>
	/// True once every clip has reached its last frame or an "end" label (or there is none).
	/// </summary>
	public bool isEndFbg()
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			string label = mc.currentLabel;
			if (label == "end" || label == "_end") continue;
			if (mc.currentFrame < mc.totalFrames) return false;
		}
		return true;
	}

	// 最初のクリップの現在フレーム
	public int m_currentFrameFbg {
		get {
			foreach (MovieClip mc in _aEffectMc.Values) {
				return mc.currentFrame;
			}
			return 0;
		}
	}

	/// <summary>
	/// Frame of the label in the first clip that has it, or 0.
	/// </summary>
	protected int _searchLabelFbg(string label)
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			foreach (pumpkin.swf.FrameLabel fl in mc.currentLabels) {
				if (fl.name == label) return fl.frame;
			}
		}
		return 0;
	}

	public void setScaleFgb(AsPoint scale)
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			mc.scaleX = scale.x * _defScale;
			mc.scaleY = scale.y * _defScale;
		}
	}

	public void setPosFgb(AsPoint pos)
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			mc.x = pos.x;
			mc.y = pos.y;
		}
	}

	public void setGlobalPosFgb(AsPoint globalPos)
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			if (mc.parent == null) continue;
			AsPoint pos = new AsPoint(mc.parent.globalToLocal(globalPos.v));
			mc.x = pos.x;
			mc.y = pos.y;
		}
	}

	public override void setColorTransform(ColorTransform color)
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			ASutil.TransformColor(mc, color);
		}
	}

	public override void addScrollPos(AsPoint pos)
	{
		foreach (DictionaryEntry e in _aEffectMc) {
			if (!_abAdjustScroll[(int)e.Key]) continue;
			MovieClip mc = e.Value as MovieClip;
			mc.x += pos.x;
			mc.y += pos.y;
		}
	}

	protected override void _pause(bool bPause)
	{
		foreach (MovieClip mc in _aEffectMc.Values) {
			ZnUtils.pauseMc(mc, bPause);
		}
	}
}
