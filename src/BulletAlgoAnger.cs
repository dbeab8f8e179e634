/// <summary>
/// 必殺技用の弾オブジェクト挙動アルゴリズム継承クラス
/// </summary>
public class BulletAlgoAnger : BulletAlgo {

	protected int _wait;
	protected bool _bMoveEnd;
	public override bool m_bMoveEnd { get { return _bMoveEnd; } }

	public BulletAlgoAnger(AsPoint shootPos, AsPoint targetPos) : base(shootPos, targetPos)
	{
		_wait = 0;
		_bMoveEnd = false;
	}

	public override void control(AsPoint endPos) {
		if ( !m_bMoveEnd ) {
			// Post-increment: first call snaps to the target, second call ends; the bullet shows
			// one frame.
			if ( _wait++ >= 1 ) {	// 弾表示1フレームのみで終了
				_bMoveEnd = true;
			} else {
				_endPos = endPos.clone();

				_calcAngleAndFlipX(_endPos.subtract(_nowPos));

				_nowPos.x = _endPos.x;
				_nowPos.y = _endPos.y;
			}
		}
	}
}
