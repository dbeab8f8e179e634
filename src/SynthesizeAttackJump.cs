using pumpkin.display;

/// <summary>
/// 合成演出: 素材モンスターがベースモンスターに飛び乗る
/// Written from MonsterSynthesizeDirectBase and MonsterSynthesizeProcess: after delay frames the
/// source icon jumps in an arc (ConfigMSAnime.ATTACK_JUMP_FRAME frames, ATTACK_JUMP_HEIGHT high)
/// onto the target and calls cbHit; smash then knocks it off to a random point (the
/// ATTACK_TARGET_POS angle and distance ranges) over SMASH_FRAME frames, after which it is
/// hidden (bHide) and the jump has ended. Without bHide a jump ends as soon as it has hit.
/// </summary>
public class SynthesizeAttackJump
{
	private SynthesizeIcon _source;
	private SynthesizeIcon _target;
	private int _delay;
	private bool _bHide;
	private ZnCallback.DefaultCallback _cbHit;

	private int _frame;
	private AsPoint _startPos;
	private bool _bHit;
	private bool _bSmash;
	private int _smashFrame;
	private AsPoint _smashPos;
	private bool _bEnd;

	//! 演出の素材を先に読んでおく (絵を持たないので何もしない)
	public static void preCreate()
	{
	}

	public SynthesizeAttackJump(MovieClip baseMc, SynthesizeIcon source, SynthesizeIcon target, int delay, bool bHide, ZnCallback.DefaultCallback cbHit)
	{
		_source = source;
		_target = target;
		_delay = delay;
		_bHide = bHide;
		_cbHit = cbHit;
	}

	public bool isHit() { return _bHit; }
	public bool isEnd() { return _bEnd; }

	public void control()
	{
		if (_bEnd || _source == null) return;
		int add = ASutil.GetProgressFrame();
		if (!_bHit) {
			_frame += add;
			if (_frame < _delay) return;
			if (_startPos == null) {
				_startPos = _source.m_pos;
				_source.setMotion("attack");
			}
			AsPoint goal = _source.globalToLayer(_target.m_globalPos);
			int jumpFrame = ConfigMSAnime.ATTACK_JUMP_FRAME;
			float t = System.Math.Min(1f, (float)(_frame - _delay) / jumpFrame);
			_source.m_pos = new AsPoint(_lerp(_startPos.x, goal.x, t),
										_lerp(_startPos.y, goal.y, t) - ConfigMSAnime.ATTACK_JUMP_HEIGHT * 4f * t * (1f - t));
			if (t >= 1f) {
				_bHit = true;
				if (_cbHit != null) _cbHit();
				if (!_bHide) _bEnd = true;
			}
		} else if (_bSmash) {
			_smashFrame += add;
			float t = System.Math.Min(1f, (float)_smashFrame / ConfigMSAnime.SMASH_FRAME);
			AsPoint from = _source.globalToLayer(_target.m_globalPos);
			_source.m_pos = new AsPoint(_lerp(from.x, _smashPos.x, t), _lerp(from.y, _smashPos.y, t));
			if (t >= 1f) {
				_source.m_bVisible = false;
				_bEnd = true;
			}
		}
	}

	//! ベースモンスターから弾き飛ばす (何度呼んでも一度だけ)
	public void smash()
	{
		if (_bSmash || !_bHit || _bEnd) return;
		_bSmash = true;
		ZnRandom random = ZnRandom.globalInstance();
		float deg = random.getRange16((float)ConfigMSAnime.ATTACK_TARGET_POS_DEG_MIN, (float)ConfigMSAnime.ATTACK_TARGET_POS_DEG_MAX);
		float dist = random.getRange16((float)ConfigMSAnime.ATTACK_TARGET_POS_DIST_MIN, (float)ConfigMSAnime.ATTACK_TARGET_POS_DIST_MAX);
		AsPoint from = _source.globalToLayer(_target.m_globalPos);
		_smashPos = new AsPoint(from.x + (float)System.Math.Cos(deg * System.Math.PI / 180) * dist, from.y - (float)System.Math.Sin(deg * System.Math.PI / 180) * dist);
	}

	private static float _lerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}

	public void release()
	{
		_source = null;
		_target = null;
		_cbHit = null;
	}
}
