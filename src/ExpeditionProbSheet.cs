/// <summary>
/// Builds a panel listing an expedition's possible monsters, ordered by rank from highest to
/// lowest, and runs it through open, exec and close phases that control() advances once per frame.
/// The constructor builds the list and starts the open animation at once; the cancel button starts
/// the close animation, and isEnd() turns true once that animation has finished. The list scroll is
/// ticked on every control() call.
/// </summary>
public class ExpeditionProbSheet 
{
	protected const int PHASE_NONE  = 0;
	protected const int PHASE_LOAD  = 1;
	protected const int PHASE_OPEN  = 3;
	protected const int PHASE_EXEC  = 4;
	protected const int PHASE_CLOSE = 5;
	protected int _phase;

	protected pumpkin.display.DisplayObjectContainer _parent;

	protected ExpeditionInfoParam _param;

	protected System.Collections.Generic.List<ExpeditionMonsterInfoData> _aMonster;

	protected pumpkin.display.MovieClip _baseMc;

	protected ExpeditionMonsterInfoScroll _list;

	protected InStayOutClip _baseAnime;

	protected ButtonBase _cancelButton;

	public ExpeditionProbSheet(pumpkin.display.DisplayObjectContainer parent, ExpeditionInfoParam param)
	{
		_parent = parent;
		_param = param;

		_createMonsterList();
	}

	/// <summary>
	/// Unregisters the cancel button before releasing it, and releases the scroll list and
	/// animation clip.
	/// </summary>
	public void release()
	{
		if(null != _list)
		{
			_list.release();
		}
		_list = null;
		if(null != _baseAnime)
		{
			_baseAnime.release();
		}
		_baseAnime = null;
		if(null != _cancelButton)
		{
			ButtonManager.getInstance().delButton(_cancelButton, true);
			_cancelButton.release();
		}
		_cancelButton = null;
	}

	public bool isEnd()
	{
		return _phase == PHASE_NONE;
	}

	/// <summary>
	/// Runs the entry action only when the phase actually changes.
	/// </summary>
	protected void _step(int phase)
	{
		if(_phase != phase)
		{
			_phase = phase;
			switch(phase)
			{
			case PHASE_LOAD:
				_stepLoad();
				break;
			case PHASE_OPEN:
				_stepOpen();
				break;
			case PHASE_EXEC:
				_stepExec();
				break;
			case PHASE_CLOSE:
				_stepClose();
				break;
			}
		}
	}

	public void control()
	{
		switch(_phase)
		{
		case PHASE_LOAD:
			_controlLoad();
			break;
		case PHASE_OPEN:
			_controlOpen();
			break;
		case PHASE_EXEC:
			_controlExec();
			break;
		case PHASE_CLOSE:
			_controlClose();
			break;
		}
		
		if(null != _list)
		{
			_list.control();
		}
	}

	protected void _stepLoad()
	{
	}
	protected void _controlLoad()
	{
	}


	/// <summary>
	/// Falls back to the species name when an entry's name is empty, then reorders by descending
	/// rank while keeping the original order within each rank. For example ranks [1, 3, 1] become
	/// [3, 1, 1].
	/// </summary>
	protected void _createMonsterList()
	{
		_aMonster = new System.Collections.Generic.List<ExpeditionMonsterInfoData>();

		int rank = 0;
		foreach(ExpeditionAppearanceMonster monster in _param.m_aMonster)
		{
			ProfileMonsterSpecies monsterSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(monster.m_speciesId);
			string name = monster.m_name;
			if(name == string.Empty)
			{
				name = monsterSpecies.m_name;
			}
			ExpeditionMonsterInfoData data = new ExpeditionMonsterInfoData(name, monster.m_rank, monsterSpecies, monster.m_probability);
			_aMonster.Add(data);
			if(data.m_rank > rank)
			{
				rank = data.m_rank;
			}
		}

		System.Collections.Generic.List<ExpeditionMonsterInfoData> temp = new System.Collections.Generic.List<ExpeditionMonsterInfoData>();
		for(int r = rank; r >= 0; --r)
		{
			foreach(ExpeditionMonsterInfoData data in _aMonster)
			{
				if(r == data.m_rank)
				{
					temp.Add(data);
				}
			}
		}

		_aMonster = temp;

		_initialize();
		_step(PHASE_OPEN);
	}

	/// <summary>
	/// Shows the common indicator while the panel is created from the "probSheetMc" symbol and its
	/// texts are set.
	/// </summary>
	protected void _initialize()
	{
		CommonIndicator.getInstance().show();

		_baseMc = ResourceManager.getInstance().createResource("probSheetMc", "Expedition/UI_Expedition.swf");
		_parent.addChild(_baseMc);
		_baseAnime = new InStayOutClip(_baseMc, true);

		_cancelButton = new ButtonBase(_baseMc.getChildByTree("infoMc.cancelBtn"), _cbCancel);

		_list = new ExpeditionMonsterInfoScroll(_aMonster, _baseMc.getChildByTree("infoMc.listMc") as pumpkin.display.DisplayObjectContainer
												, _cbTouch, _cbLongTouch, _param);

		TextControl.setIdText(_baseMc.getChildByTree("infoMc.listTitleMc.textDt"), 1436);
		TextControl.setIdText(_baseMc.getChildByTree("infoMc.cancelBtn.textMc.textDt"), 10);
		TextControl.setIdText(_baseMc.getChildByTree("infoMc.warningMc.textDt"), 1438);

		CommonIndicator.getInstance().hide();
	}
	protected void _cbTouch(ScrollViewItemBase item)
	{
		return;
	}
	protected void _cbLongTouch(ScrollViewItemBase item)
	{
		return;
	}

	protected void _stepOpen()
	{
		_baseAnime.startIn();
	}

	/// <summary>
	/// Waits until the in animation reaches its stay state before moving to EXEC.
	/// </summary>
	protected void _controlOpen()
	{
		if(_baseAnime.m_bStay)
		{
			_step(PHASE_EXEC);
		}
	}

	/// <summary>
	/// The cancel button is registered only in EXEC, so taps during the open animation are not
	/// handled.
	/// </summary>
	protected void _stepExec()
	{
		ButtonManager.getInstance().addButton(_cancelButton, 0);
	}

	protected void _controlExec()
	{
	}

	/// <summary>
	/// Removes the button first so further taps cannot start the close again.
	/// </summary>
	protected void _cbCancel(ButtonBase button, AsPoint pt)
	{
		ButtonManager.getInstance().delButton(_cancelButton, true);
		_step(PHASE_CLOSE);
	}

	protected void _stepClose()
	{
		_baseAnime.startOut();
	}

	/// <summary>
	/// When the out animation ends, the phase returns to NONE and isEnd() reports true.
	/// </summary>
	protected void _controlClose()
	{
		if(_baseAnime.m_bEnd)
		{
			_step(PHASE_NONE);
		}
	}
}
