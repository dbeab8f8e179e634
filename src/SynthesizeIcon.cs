using pumpkin.display;

/// <summary>
/// 合成画面のモンスターアイコン
/// Written from its callers (monster and skill synthesis): a MonsterIconProf that can fall in
/// from above the screen (setFall: after a wait it drops to m_pos and plays m_landingMotion),
/// play an effect clip over itself (startEffect / releaseEffect) and follow an animation clip's
/// "monsterMc" until its "end" (setAnime), as ScoutMonster does by hand.
/// </summary>
public class SynthesizeIcon : MonsterIconProf {
	private const float _FALL_HEIGHT = 576f;	// 画面の高さから落とす
	private const float _FALL_GRAVITY = 2f;

	private int _fallWait;
	private float _fallOffset;
	private float _fallSpeed;
	private MovieClip _effectMc;
	private MovieClip _animeMc;

	public string m_landingMotion = "stay";
	public bool m_bFall { get; private set; }

	public SynthesizeIcon(ProfileMonster profMons) : base(profMons) {
	}

	public override void release() {
		releaseEffect();
		_animeMc = null;
		base.release();
	}

	/// <summary>名前とランクを今のプロフィールで描き直す</summary>
	public void updateNameLvRank() {
		bool bDisp = _mcMons.m_bDispNameLv;
		_mcMons.m_bDispNameLv = !bDisp;
		_mcMons.m_bDispNameLv = bDisp;
	}

	public void setFall(int waitFrame) {
		m_bFall = true;
		_fallWait = waitFrame;
		_fallOffset = -_FALL_HEIGHT;
		_fallSpeed = 0;
	}

	public void startEffect(string swfPath, string label) {
		releaseEffect();
		_effectMc = ResourceManager.getInstance().createResource(label, swfPath);
		_mcMons.m_sprFrontNorm.addChild(_effectMc);
		ZnUtils.playLabel(_effectMc, "in");
	}

	public void releaseEffect() {
		ZnUtils.removeParent(_effectMc);
		_effectMc = null;
	}

	/// <summary>アニメーションのクリップに合わせて動かす (その "monsterMc" の高さと大きさを "end" まで追う)</summary>
	public void setAnime(MovieClip animeMc) {
		_animeMc = animeMc;
	}

	protected override void _controlAft() {
		if (m_bFall) _controlFall();
		base._controlAft();
		if (m_bFall) _mcMons.y = _pos.y + _fallOffset;
		if (_animeMc != null) {
			DisplayObject monsterMc = _animeMc.getChildByName("monsterMc");
			_mcMons.m_skyHeight = -monsterMc.y;
			_mcMons.m_adjustScale = new AsPoint(_baseScale * monsterMc.scaleX, _baseScale * monsterMc.scaleY);
			_mcMons.draw();
			if (AScomp.currentFrameLabel(_animeMc) == "end") {
				_mcMons.m_skyHeight = 0;
				_animeMc = null;
			}
		}
	}

	private void _controlFall() {
		if (_fallWait > 0) {
			--_fallWait;
			return;
		}
		_fallSpeed += _FALL_GRAVITY;
		_fallOffset += _fallSpeed;
		if (_fallOffset >= 0) {
			_fallOffset = 0;
			m_bFall = false;
			setMotion(m_landingMotion, true);
		}
	}
}
