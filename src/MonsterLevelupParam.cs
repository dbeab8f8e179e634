/*
 * Holds one monster's level-up display state: its profiles, level values, icons and a clip that
 * drops from m_prevPt to m_nextPt over DROP_FRAME frames. Callers fill the public fields, call
 * Initialize once to attach the gained-exp counter clip, then call Control each frame while it
 * returns true. When the drop ends, or skipAnimation jumps to its end, the counter clip is played.
 */
using pumpkin.display;

public class MonsterLevelupParam
{
	private const int DROP_FRAME = 8;

	public ProfileMonster			m_pMonsterProfile;
	public ProfileMonsterLevelup	m_pLevelupProfile;

	public int						m_sStartLevel;
	public int						m_sMaxLevel;
	public int						m_sLevelAdd;
	public int						m_maxExp;

	public MovieClip				m_mc;
	public MonsterIcon				m_icon2;
	public bool						m_bLevelup;
	public bool						m_bCartParty;

	public AsPoint					m_prevPt;
	public AsPoint					m_nextPt;

	public int						m_sCount;
	public bool						m_bMove;

	public MonsterIcon				m_pListIcon;

	public MCNumeric				m_numericExp		= null;
	private MovieClip				_pExpAnime			= null;

	int _addExp;

	public MonsterLevelupParam()
	{
		m_prevPt	= new AsPoint();
		m_nextPt	= new AsPoint();

		m_bMove		= false;

		_pExpAnime	= null;
	}

	public void	Release()
	{
	}

	public void	Initialize()
	{
		// Needs m_pLevelupProfile and m_mc set first; a gain of zero or less keeps the counter
		// clip attached under "exp_pos" but hidden.
		_addExp = this.m_pLevelupProfile.addedExp;

		_pExpAnime = ResourceManager.getInstance().createResource("ExpNumMc", "UserInterface/UI_ParadeMenu.swf") as MovieClip;
		m_numericExp = new MCNumeric(_pExpAnime.getChildByName("ExpNam"));
		m_numericExp.SetShowZero(2);
		if (_addExp <= 0)
		{
			_pExpAnime.visible	= false;
		}
		else
		{
			m_numericExp.SetNumeric(_addExp);
		}

		(m_mc.getChildByName("exp_pos") as DisplayObjectContainer).addChild(_pExpAnime);
	}

	public bool	IsMove()
	{
		return m_bMove;
	}

	public bool	Control()
	{
		if (m_icon2 != null)
		{
			m_icon2.control();
		}

		if (m_pListIcon != null)
		{
			m_pListIcon.control();
		}

		if (m_bMove == true &&
			m_mc != null)
		{
			m_sCount++;
			// The fifth Interpolate argument is the span divided by 4.0, so a move from x 0 to 100
			// passes 25; the y term is negated.
			m_mc.x	= Interpolate.GetF(0, DROP_FRAME, m_prevPt.x, m_nextPt.x, (m_nextPt.x - m_prevPt.x) / (DROP_FRAME / 2.0f), m_sCount);
			m_mc.y	= Interpolate.GetF(0, DROP_FRAME, m_prevPt.y, m_nextPt.y, -(m_nextPt.y - m_prevPt.y) / (DROP_FRAME / 2.0f), m_sCount);

			// The stop fires only when the counter equals DROP_FRAME exactly; from a count of 0
			// that is the eighth call.
			if (m_sCount == DROP_FRAME)
			{
				m_bMove = false;
				AsSoundManager.getInstance().playSe(35);
				if (_pExpAnime != null)
				{
					ZnUtils.playLabel(_pExpAnime, "in");
				}
			}
		}

		return m_bMove;
	}

	public void	skipAnimation()
	{
		m_bMove			= false;

		if(_addExp > 0)
		{
			// Recreates the counter on the same child clip and shows the final value with the
			// "stay" label instead of "in".
			m_numericExp.destruct();
			m_numericExp = new MCNumeric(_pExpAnime.getChildByName("ExpNam"));
			m_numericExp.SetShowZero(2);
			m_numericExp.SetNumeric(_addExp);
			ZnUtils.playLabel(_pExpAnime, "stay");
		}

		if (m_mc != null)
		{
			// Forcing the count to DROP_FRAME places the clip exactly at the end point of the
			// interpolation.
			m_sCount	= DROP_FRAME;
			m_mc.x		= Interpolate.GetF(0, DROP_FRAME, m_prevPt.x, m_nextPt.x, (m_nextPt.x - m_prevPt.x) / (DROP_FRAME / 2.0f), m_sCount);
			m_mc.y		= Interpolate.GetF(0, DROP_FRAME, m_prevPt.y, m_nextPt.y, -(m_nextPt.y - m_prevPt.y) / (DROP_FRAME / 2.0f), m_sCount);
		}
	}
}
