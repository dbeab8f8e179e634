/// <summary>
/// Tracks which journey area the next encounter comes from and at what scroll position it fires.
/// startEncount resets to the start area and setNextEncount moves to the following one; each time,
/// that area's m_encountPos becomes the trigger threshold and the group index resets. checkEncount
/// reports true once the background scroll reaches the threshold, and getEncountGroup hands out the
/// current area's groups in order.
/// </summary>
public class FieldManager
{
	protected BattleParam _battleParam;

	protected bool _bStartEncount;
	protected int _encountAreaIdx;
	protected int _groupIdx;
	protected int _nextEncoutPos;
	protected int _startIdx;
	protected bool _bEnableEncount;

	public FieldManager(BattleParam battleParam)
	{
		_battleParam = battleParam;
		_startIdx = 0;
	}

	public int m_encountAreaIdx
	{
		get { return(_encountAreaIdx); }
	}

	public void release()
	{
	}

	public void initEncount()
	{
		_bStartEncount = false;
		_bEnableEncount = true;
		// -1 is the "no pending encounter" value; checkEncount rejects it.
		_nextEncoutPos = -1;
	}

	public void startEncount()
	{
		_setNextEncount(true);
		_bStartEncount = true;
	}

	public void controlEncount()
	{
	}

	//エンカウントするかチェック
	public virtual bool checkEncount()
	{
		// Everything must hold: started, enabled, a threshold set, the background scrolling and no
		// menu pause. For example, with a threshold of 300, a scroll position of 300 or more
		// fires.
		if (_bStartEncount && _bEnableEncount && _nextEncoutPos >= 0
			&& _battleParam.m_bgInfo.isScroll() && !_battleParam.m_bMenuPause)
		{
			int pos = AScomp.toInt(_battleParam.m_bgInfo.m_scrollPos);
			if (pos >= _nextEncoutPos)
			{
				return(true);
			}
		}

		return(false);
	}

	public ProfileJourneyGroup getEncountGroup()
	{
		if (_bStartEncount && _bEnableEncount)
		{
			ProfileJourneyArea frof = _battleParam.m_profJourney.m_aArea[_encountAreaIdx] as ProfileJourneyArea;
			if (frof != null)
			{
				ProfileJourneyGroup gp = frof.m_aGroup[_groupIdx] as ProfileJourneyGroup;
				// Each call returns the next group of the same area. _setNextEncount resets the
				// counter to 0.
				_groupIdx += 1;
				return(gp);
			}
		}

		return(null);
	}

	public void setNextEncount()
	{
		_setNextEncount(false);
	}

	public void setEnableEncount(bool val)
	{
		_bEnableEncount = val;
	}

	public bool isLastEncount()
	{
		return(_battleParam.m_profJourney.m_aArea.Count - 1 == _encountAreaIdx);
	}

	public bool isFirstEncount()
	{
		return(_encountAreaIdx == 0);
	}

	public bool isEncountEnd()
	{
		return(_battleParam.m_profJourney.m_aArea.Count <= _encountAreaIdx);
	}

	public void setStartIdx(int idx)
	{
		// Sets both the start area and the current area, so a later startEncount comes back to
		// this index.
		_encountAreaIdx = _startIdx = idx;
	}

	//次に発生するエンカウントをセットする
	protected void _setNextEncount(bool bStart)
	{
		if (bStart)
		{
			_encountAreaIdx = _startIdx;
		}
		else
		{
			_encountAreaIdx++;
		}

		_nextEncoutPos = -1;
		_groupIdx = 0;
		// Past the last area the threshold stays -1, so checkEncount returns false and
		// isEncountEnd returns true.
		if (_encountAreaIdx < _battleParam.m_profJourney.m_aArea.Count)
		{
			ProfileJourneyArea frof = _battleParam.m_profJourney.m_aArea[_encountAreaIdx] as ProfileJourneyArea;
			if (frof != null)
			{
				_nextEncoutPos = frof.m_encountPos;
			}
		}
	}
}
