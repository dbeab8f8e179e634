// マルチバトル用 演出マネージャクラス
// 主に DirectBase の管理を担う
public class DirectMultiManager : DirectManager
{
	public DirectMultiManager() : base() {}

	// 停止命令が1つ以上あるなら true, なければ false
	protected override void _updatePauseMode()
	{
		_bPauseMode = false;
		// A direct that asked for pause but has already ended no longer holds pause mode on.
		foreach (DirectBase direct in _aList) {
			if (direct.m_bPause && ! direct.isEnd()) {
				_bPauseMode = true;
				break;
			}
		}
	}

	public void forceAddDirect(DirectBase direct_) {
		addDirect(direct_);

		// The direct is in _aWait rather than _aList, meaning addDirect queued it, so _nextWait is
		// called on the active list.
		if (! _aList.Contains(direct_) && _aWait.Contains(direct_)) {
			_nextWait(_aList);
		}
	}
}
