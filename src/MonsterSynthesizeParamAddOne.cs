/*
 * One material slot of the synthesis list, built mirrored with its gauge hidden, counting any x
 * beyond 512 as inside its circle. The owning list calls playSyntheExpAndMetalBonus on slot 0 to
 * animate base experience, experience bonus and metal bonus in the shared info balloon. The last
 * values shown are kept so each update counts from them, and clearAnimCache resets them to zero.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.utils;

internal class MonsterSynthesizeParamAddOne : MonsterSynthesizeParam
{
	/// <summary>
	/// Screen position assigned by the owning list, separate from the slot's list index.
	/// </summary>
	private int _posIndex;

	private MovieClip _infoMc;

	/// <summary>
	/// Values last shown, used as the starting point for the next count-up.
	/// </summary>
	private int _lastDispExp;

	private int _lastDispExpBonus;

	public int m_posIndex
	{
		get
		{
			return _posIndex;
		}
		set
		{
			_posIndex = value;
		}
	}

	public MonsterSynthesizeParamAddOne(MovieClip baseMc, MovieClip circleMc, MovieClip infoMc)
		: base(baseMc, circleMc)
	{
		_bReverse = true;
		_infoMc = infoMc;
		_baseMc.getChildByName("gaugeMc").visible = false;
	}

	public override void release()
	{
		base.release();
	}

	public override void control()
	{
		base.control();
	}

	protected override bool _checkCirclePosX(float pos)
	{
		return pos > 512.0;
	}

	public bool playSyntheExpAndMetalBonus(AnimetionTaskManager animTaskManager, MovieClip metalBonusMc, int syntheExp, int expBonus, double teamBonus, int metalBonus)
	{
		bool result = false;
		// The balloon layout is "simple" with no experience bonus and "multi" with one.
		ZnUtils.StopLabel(_infoMc, (expBonus == 0) ? "simple" : "multi");
		// Base experience is the total minus both bonuses; e.g. 1200 − (300 + 200) = 700.
		int num = syntheExp - (metalBonus + expBonus);
		TextControl.setIdText(_infoMc.getChildByTree("addExpMc.textDt"), 1421, false, true);
		TextControl.setText(_infoMc.getChildByTree("addExpNumMc.textDt"), ZnUtils.numberPlusStringComma(num), false, true, null, false);
		if (num != _lastDispExp)
		{
			// The text is reset to the old value, then counted up or down to the new one; the
			// VISIBLE mode is used only when it rises.
			TextControl.setText(_infoMc.getChildByTree("addExpNumMc.textDt"), ZnUtils.numberPlusStringComma(_lastDispExp), false, true, null, false);
			GrowUpAnimator.AnimMode animMode = (_lastDispExp < num) ? GrowUpAnimator.AnimMode.VISIBLE : GrowUpAnimator.AnimMode.NONE;
			animTaskManager.add(AnimetionTask.generateIntTextAnim(_infoMc.getChildByTree("addExpNumMc.textDt") as TextField, "%s", _lastDispExp, num, animMode, true, false));
			_lastDispExp = num;
		}
		TextControl.setText(_infoMc.getChildByTree("expBonusNumMc.textDt"), Printf.printf("＋%s", ZnUtils.numberPlusStringComma(_lastDispExpBonus)), false, true, null, false);
		if (expBonus != _lastDispExpBonus)
		{
			TextControl.setIdText(_infoMc.getChildByTree("bonusMc.textDt"), 1422, false, true);
			// On going from no bonus to a bonus, the balloon plays out1 and waits for multi before
			// the bonus count-up.
			if (_lastDispExpBonus == 0)
			{
				ZnUtils.StopLabel(_infoMc, "simple");
				animTaskManager.add(AnimetionTask.generatePlayLabel(_infoMc, "out1", false));
				animTaskManager.add(AnimetionTask.generateLabelWait(_infoMc, "multi", false));
			}
			GrowUpAnimator.AnimMode animMode2 = (_lastDispExpBonus < expBonus) ? GrowUpAnimator.AnimMode.VISIBLE : GrowUpAnimator.AnimMode.NONE;
			animTaskManager.add(AnimetionTask.generateIntTextAnim(_infoMc.getChildByTree("expBonusNumMc.textDt") as TextField, "＋%s", _lastDispExpBonus, expBonus, animMode2, true, false));
			_lastDispExpBonus = expBonus;
			result = true;
		}
		if (0 < metalBonus)
		{
			TextControl.setIdText(metalBonusMc.getChildByName("titleDt"), 1423, false, true);
			TextControl.setText(metalBonusMc.getChildByName("bonusDt"), Printf.printf("＋%s", ZnUtils.numberPlusStringComma(metalBonus)), false, true, null, false);
			// After a bonus animation the metal clip's visibility is queued behind it; otherwise
			// it matches the balloon at once.
			metalBonusMc.visible = false;
			if (result)
			{
				animTaskManager.add(AnimetionTask.generateChangeVisible(metalBonusMc, _infoMc.visible, false));
			}
			else
			{
				metalBonusMc.visible = _infoMc.visible;
			}
		}
		else
		{
			metalBonusMc.visible = false;
		}
		// True only when the experience bonus value changed.
		return result;
	}

	public void clearAnimCache()
	{
		// Zeroing these makes the next update count up from zero.
		_lastDispExp = 0;
		_lastDispExpBonus = 0;
	}

	public void updateInfoMcPos()
	{
		if (_monster != null)
		{
			AsPoint localPos = new AsPoint(_infoMc.parent.globalToLocal(_monster.m_captionGlobalPos.v));
			_infoMc.x = localPos.x;
			_infoMc.y = localPos.y;
			AsPoint localPos2 = new AsPoint(_infoMc.localToGlobal(new AsPoint().v));
			float num = 65f;
			// The balloon's global y is kept at least 65, plus the multiplier bubble's height when
			// shown; e.g. y 40 moves to 65.
			float num2 = _infoMc.getChildByName("expMultiplyBonusMc").visible ? (num + _infoMc.getChildByName("expMultiplyBonusMc").height) : num;
			if (localPos2.y < num2)
			{
				localPos2.y = num2;
				localPos = new AsPoint(_infoMc.parent.globalToLocal(localPos2.v));
				_infoMc.x = localPos.x;
				_infoMc.y = localPos.y;
			}
			// Local y is capped at 384.
			if (_infoMc.y > 384f)
			{
				_infoMc.y = 384f;
			}
		}
	}

	protected override string _getName()
	{
		return string.Empty;
	}

	protected override void _updateNameInfo()
	{
	}
}
