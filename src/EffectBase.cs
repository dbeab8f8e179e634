using pumpkin.geom;

/// <summary>
/// Base of every battle effect that EffectManager drives: control once a frame, release when
/// m_bRequestRelease turns true, and a pause depth pushed in through m_pauseCount.
/// </summary>
public class EffectBase : IScrollObject
{
	protected int _pauseCount;		// ポーズの深さ
	protected int _effectType;		// エフェクト種別(EffectManager の検索用)
	protected bool _bScrollFollow = true;	// スクロール中に参加してもスクロールに追従する

	public virtual void control() { }

	public virtual void release() { }

	// リリースリクエスト
	public virtual bool m_bRequestRelease { get { return false; } }

	public int m_effectType { get { return _effectType; } }

	/// <summary>
	/// Setting a depth above zero pauses the effect; setting it back to zero resumes it.
	/// </summary>
	public virtual int m_pauseCount {
		get { return _pauseCount; }
		set {
			_pauseCount = value;
			_pause(_pauseCount > 0);
		}
	}

	public virtual void setColorTransform(ColorTransform color) { }

	public virtual bool m_bScrollFollow { get { return _bScrollFollow; } }

	public virtual void addScrollPos(AsPoint pos) { }

	protected virtual void _pause(bool bPause) { }
}
