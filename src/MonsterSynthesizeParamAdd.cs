/*
 * Manages a fixed list of ten material slots for synthesis, each a MonsterSynthesizeParamAddOne,
 * and presents them to callers as one MonsterSynthesizeParam. setMonster and removeMonster fill
 * and empty slots, and _shiftBlanks moves an emptied slot to the back, so filled slots sit at the
 * front in the order they were added. Each slot also carries an m_posIndex that records which
 * on-screen position it uses, separate from its list order. Hit, circle and rank-up calls are
 * forwarded to every slot or OR-ed across them. visibleAndUpdateInfo drives the info balloon: it
 * gets experience and bonus values from m_calculator and hands them to slot 0, which animates them
 * through the shared _animTaskManager.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.utils;
using System.Collections;
using UnityEngine;

public class MonsterSynthesizeParamAdd : MonsterSynthesizeParam
{
	private MovieClip _metalBonusMc;

	private MovieClip _infoMc;

	public MonsterSynthesizeExpCalculator m_calculator;

	/// <summary>
	/// True while the last checkCircle found the point inside a slot's circle; setMonster reads it
	/// to play the circle's out label once, then clears it.
	/// </summary>
	private bool _bLastCheckCircle;

	/// <summary>
	/// Set from outside through m_teamGreatSuccessAddProb and read only when the balloon's
	/// visibility changes.
	/// </summary>
	private double _teamGreatSuccessAddProb;

	/// <summary>
	/// Count of filled slots stored after each balloon refresh, and 0 when the list is empty.
	/// </summary>
	protected int _lastAddMonsterNum;

	/// <summary>
	/// Multipliers where 1.0 means no bonus; their setters only store the value, so it shows on the
	/// next balloon refresh.
	/// </summary>
	private double _campainExpProb = 1.0;

	private double _teamExpProb = 1.0;

	/// <summary>
	/// Shared animation queue; it is force-ended and released before each refresh so new count-ups
	/// do not overlap old ones, and slot 0 adds its tasks here.
	/// </summary>
	protected AnimetionTaskManager _animTaskManager = new AnimetionTaskManager();

	/// <summary>
	/// Always ten slots; a slot is empty when its m_monster is null.
	/// </summary>
	protected ArrayList _aSynthesizeParam = new ArrayList();

	public MonsterSynthesizeParamAdd(MovieClip baseMc, MovieClip circleMc, MovieClip infoMc, MovieClip metalBonusMc)
		: base(baseMc, circleMc)
	{
		// Ten matches the limit used by calcRestSize and _findEmptyPosIndex; all slots share the
		// same base, circle and info clips.
		for (int i = 0; i < 10; i++)
		{
			_aSynthesizeParam.Add(new MonsterSynthesizeParamAddOne(baseMc, circleMc, infoMc));
		}
		_metalBonusMc = metalBonusMc;
		// Stays hidden until _visibleBaloon finds a positive metal bonus.
		_metalBonusMc.visible = false;
		_infoMc = infoMc;
	}

	public override void release()
	{
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			item.release();
		}
		_aSynthesizeParam = null;
		if (_animTaskManager != null)
		{
			_animTaskManager.release();
		}
		_animTaskManager = null;
		_metalBonusMc = null;
	}

	public override void control()
	{
		for (int num = _aSynthesizeParam.Count - 1; 0 <= num; num--)
		{
			(_aSynthesizeParam[num] as MonsterSynthesizeParam).control();
		}
		if (_animTaskManager != null)
		{
			_animTaskManager.control();
		}
	}

	public void visibleAndUpdateInfo(bool bVisible, MonsterSynthesizeParam baseSynthesizeParam, bool bDrag = false)
	{
		_visibleBaloon(bVisible);
		if (bVisible)
		{
			_updateSyntheExpAndMetalBonus(baseSynthesizeParam, bDrag);
		}
	}

	private void _updateSyntheExpAndMetalBonus(MonsterSynthesizeParam baseSynthesizeParam, bool bDrag)
	{
		// The 1.001 margin keeps the campaign bubble hidden for a multiplier of 1.0 despite
		// rounding; 1.5 shows it.
		_infoMc.getChildByName("expMultiplyBonusMc").visible = 1.001 < _campainExpProb;
		string message = MessageManager.getInstance().getMessage(407);
		message = Printf.printf(message, _campainExpProb);
		// The formatted multiplier text is converted to full-width characters before display.
		TextControl.setText(_infoMc.getChildByTree("expMultiplyBonusMc.expMultiplyBonusNumMc.textDt"), ZnUtils.str2zenkaku(message), false, true, null, false);
		if (calcSize() != 0)
		{
			// Pending count-ups are cancelled so slot 0 animates from the values it last stored.
			_animTaskManager.forceEnd();
			_animTaskManager.release();
			int num = m_calculator.calcTotalExpAdd(baseSynthesizeParam, selectSynthesizeParam(false));
			int num2 = m_calculator.calcExpBonus(baseSynthesizeParam, selectSynthesizeParam(false));
			int metalBonus = m_calculator.calcMetalBonus(selectSynthesizeParam(false));
			// While dragging, the bonus is folded out of the total so only base values animate;
			// e.g. total 1200, bonus 200, metal 300 becomes 1000 and 0, and slot 0 still shows a
			// base of 1000 − 300 = 700.
			if (bDrag)
			{
				num -= num2;
				num2 = 0;
			}
			// flag is true only when the displayed experience bonus value changed.
			bool flag = (_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).playSyntheExpAndMetalBonus(_animTaskManager, _metalBonusMc, num, num2, _teamExpProb, metalBonus);
			// When the bonus changed and no drag is in progress, materials of the same species as
			// the base monster, plus the base itself if any matched, get a fine animation grouped
			// under one blank task.
			if (baseSynthesizeParam.m_monster != null && flag && !bDrag)
			{
				AnimetionTask animetionTask = AnimetionTask.generateBlankAnim(true);
				_animTaskManager.add(animetionTask);
				ArrayList arrayList = selectSynthesizeParam(false);
				bool flag2 = false;
				foreach (MonsterSynthesizeParam item in arrayList)
				{
					if (baseSynthesizeParam.m_monster.m_profMons.m_speciesId == item.m_monster.m_profMons.m_speciesId)
					{
						animetionTask.addChild(AnimetionTask.generateFineAnim(item.m_monster, true));
						flag2 = true;
					}
				}
				if (flag2)
				{
					animetionTask.addChild(AnimetionTask.generateFineAnim(baseSynthesizeParam.m_monster, true));
				}
			}
			_lastAddMonsterNum = calcSize();
		}
		else
		{
			// With no materials, slot 0 animates its numbers back to zero and hides the metal
			// bonus clip.
			_animTaskManager.forceEnd();
			_animTaskManager.release();
			(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).playSyntheExpAndMetalBonus(_animTaskManager, _metalBonusMc, 0, 0, 0.0, 0);
			_lastAddMonsterNum = 0;
		}
	}

	public override void visibleGauge(bool bVisible)
	{
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			item.visibleGauge(bVisible);
		}
	}

	protected void _updateInfo()
	{
		_baseMc.getChildByName("TextMc").visible = false;
		_baseMc.getChildByName("rankMc").visible = false;
	}

	public override void setMonster(SynthesizeIcon monster)
	{
		if (monster == null)
		{
			// A null monster removes the most recently added one, which sits in the last filled
			// slot.
			int index = calcSize() - 1;
			removeMonster(index);
			_shiftBlanks();
		}
		else if (indexOf(monster) == -1)
		{
			// The monster goes into the first empty slot and takes the lowest screen position not
			// held by a filled slot; with positions 0, 1, 2 in use and 1 removed, the next monster
			// gets position 1.
			int num = _calcInsertIndex();
			(_aSynthesizeParam[num] as MonsterSynthesizeParamAddOne).m_posIndex = _findEmptyPosIndex();
			(_aSynthesizeParam[num] as MonsterSynthesizeParam).setMonster(monster);
			_shiftBlanks();
		}
		// Once a monster is placed or removed, a circle left lit by checkCircle is played out
		// unless it already sits on its end label.
		if (_bLastCheckCircle)
		{
			if (AScomp.currentFrameLabel(_circleMc) != "end")
			{
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bLastCheckCircle = false;
		}
	}

	public void removeMonster(int index)
	{
		(_aSynthesizeParam[index] as MonsterSynthesizeParam).setMonster(null);
		_shiftBlanks();
		if (calcSize() == 0)
		{
			(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).clearAnimCache();
		}
	}

	/// <summary>
	/// Bubbles empty slots toward the back, then pins slot 0 to screen position 0.
	/// </summary>
	private void _shiftBlanks()
	{
		// An empty slot is swapped forward each step, so one pass carries it to the end; e.g. A,
		// empty, B, C becomes A, B, C, empty.
		for (int i = 0; i < _aSynthesizeParam.Count - 1; i++)
		{
			int num = i + 1;
			if ((_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster == null)
			{
				MonsterSynthesizeParam value = _aSynthesizeParam[i] as MonsterSynthesizeParam;
				_aSynthesizeParam[i] = _aSynthesizeParam[num];
				_aSynthesizeParam[num] = value;
			}
		}
		(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).m_posIndex = 0;
	}

	public override bool checkCircle(AsPoint pos)
	{
		bool flag = false;
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			// Once a slot reports true, the remaining slots are not asked.
			flag = (flag ? true : item.checkCircle(pos));
		}
		// The circle's in or out label plays only when the result changes from the previous call.
		if (_bLastCheckCircle != flag)
		{
			if (flag)
			{
				ZnUtils.playLabel(_circleMc, "in");
			}
			else
			{
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bOnMonster = flag;
			_bLastCheckCircle = flag;
		}
		return flag;
	}

	public override bool isHitPositon(AsPoint pos)
	{
		bool result = false;
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			result = (result ? true : item.isHitPositon(pos));
		}
		return result;
	}

	public override bool checkHit(AsPoint pos, object keyObj)
	{
		if (findHitMonster(pos, keyObj) != null)
		{
			return true;
		}
		return false;
	}

	public override void rankupIn()
	{
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			item.rankupIn();
		}
	}

	public override bool isRankupStay()
	{
		bool result = false;
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			result = (result ? true : item.isRankupStay());
		}
		return result;
	}

	public override bool isRankupEnd()
	{
		bool result = false;
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			result = (result ? true : item.isRankupEnd());
		}
		return result;
	}

	public override void rankupOut()
	{
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			item.rankupOut();
		}
	}

	public override void setSynthExp(int val)
	{
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			item.setSynthExp(val);
		}
	}

	protected int _calcInsertIndex()
	{
		for (int i = 0; i < _aSynthesizeParam.Count; i++)
		{
			if ((_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster == null)
			{
				return i;
			}
		}
		// With all ten slots filled this returns the last index, so setMonster targets slot 9.
		return _aSynthesizeParam.Count - 1;
	}

	public int calcSize()
	{
		int num = 0;
		for (int i = 0; i < _aSynthesizeParam.Count; i++)
		{
			if ((_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster != null)
			{
				num++;
			}
		}
		return num;
	}

	public int calcRestSize()
	{
		// Free slots left; 0 when all ten are filled.
		return 10 - calcSize();
	}

	/// <summary>
	/// Compares each slot's monster by reference and returns -1 when none matches.
	/// </summary>
	public int indexOf(MonsterIconProf target)
	{
		for (int i = 0; i < _aSynthesizeParam.Count; i++)
		{
			if ((_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster == target)
			{
				return i;
			}
		}
		return -1;
	}

	public MonsterSynthesizeParam findIndex(int index)
	{
		if (index < 0 || _aSynthesizeParam.Count <= index)
		{
			return null;
		}
		return _aSynthesizeParam[index] as MonsterSynthesizeParam;
	}

	public int emptyIndex()
	{
		return _calcInsertIndex();
	}

	public ArrayList selectSynthesizeParam(bool bEnableNullMonster)
	{
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < _aSynthesizeParam.Count; i++)
		{
			// Passing true includes empty slots, returning all ten.
			if (!((_aSynthesizeParam[i] as MonsterSynthesizeParam).m_monster == null) || bEnableNullMonster)
			{
				arrayList.Add(_aSynthesizeParam[i] as MonsterSynthesizeParam);
			}
		}
		return arrayList;
	}

	public SynthesizeIcon findHitMonster(AsPoint pos, object keyObj)
	{
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			// Returns the monster of the first slot in list order whose checkHit is true.
			if (item.checkHit(pos, keyObj))
			{
				return item.m_monster;
			}
		}
		return null;
	}

	public override SynthesizeIcon m_monster
	{
		get
		{
			// For this list, m_monster means the most recently added monster.
			return m_lastMonster;
		}
	}

	public ArrayList m_aMonster
	{
		get
		{
			ArrayList arrayList = new ArrayList();
			ArrayList arrayList2 = selectSynthesizeParam(false);
			foreach (MonsterSynthesizeParam item in arrayList2)
			{
				arrayList.Add(item.m_monster);
			}
			return arrayList;
		}
	}

	public SynthesizeIcon m_lastMonster
	{
		get
		{
			if (calcSize() == 0)
			{
				return null;
			}
			// Relies on filled slots being packed at the front, so calcSize() - 1 is the last
			// filled slot.
			return (_aSynthesizeParam[calcSize() - 1] as MonsterSynthesizeParam).m_monster;
		}
	}

	public SynthesizeIcon m_topMonster
	{
		get
		{
			if (calcSize() == 0)
			{
				return null;
			}
			return (_aSynthesizeParam[0] as MonsterSynthesizeParam).m_monster;
		}
	}

	/// <summary>
	/// Only slot 0 receives the reverse flag.
	/// </summary>
	public override bool m_bReverse
	{
		set
		{
			(_aSynthesizeParam[0] as MonsterSynthesizeParam).m_bReverse = value;
		}
	}

	private void _visibleBaloon(bool bVisible)
	{
		// The balloon is forced hidden while no slot holds a monster.
		if (!_isSetMosnster())
		{
			bVisible = false;
		}
		// The in or out label, the metal bonus clip and the team balloon are updated only when
		// visibility actually changes.
		if (_bInfo != bVisible)
		{
			_animTaskManager.forceEnd();
			_animTaskManager.release();
			if (bVisible)
			{
				ZnUtils.playLabel(_infoMc, "in");
			}
			else
			{
				ZnUtils.playLabel(_infoMc, "out");
			}
			_bInfo = bVisible;
			_infoMc.visible = bVisible;
			_metalBonusMc.visible = ((0 < m_calculator.calcMetalBonus(selectSynthesizeParam(false)) && bVisible) ? true : false);
			_updateTeamBalloon(_infoMc, _teamExpProb, _teamGreatSuccessAddProb);
		}
		// The base clip's text and rank are hidden on every call.
		_updateInfo();
	}

	public void clearAnimCache()
	{
		if (_aSynthesizeParam[0] != null)
		{
			(_aSynthesizeParam[0] as MonsterSynthesizeParamAddOne).clearAnimCache();
		}
	}

	private void _updateLeaderName()
	{
		_baseMc.getChildByName("TextMc").visible = false;
		_baseMc.getChildByName("rankMc").visible = false;
	}

	private void _updateIconDisp()
	{
		ArrayList arrayList = selectSynthesizeParam(false);
		for (int i = 0; i < arrayList.Count; i++)
		{
			MonsterSynthesizeParam monsterSynthesizeParam = (MonsterSynthesizeParam)arrayList[i];
			monsterSynthesizeParam.m_monster.m_bDispRank = false;
			monsterSynthesizeParam.m_monster.m_bDispNameLv = false;
		}
		// Rank and name level are shown for every selected monster except the first.
		for (int j = 1; j < arrayList.Count; j++)
		{
			MonsterSynthesizeParam monsterSynthesizeParam2 = (MonsterSynthesizeParam)arrayList[j];
			monsterSynthesizeParam2.m_monster.m_bDispRank = true;
			monsterSynthesizeParam2.m_monster.m_bDispNameLv = true;
		}
	}

	private void _updateTeamBalloon(MovieClip infoMc, double teamExpProb, double teamSuccessAddProb)
	{
		// Small margins keep the team bubbles hidden for neutral values of 1.0 and 0.0 despite
		// rounding.
		bool flag = 1.001 < teamExpProb;
		bool flag2 = 0.0001 < teamSuccessAddProb;
		DisplayObject child = infoMc.getChildByName("teamSkill2Mc");
		if (flag)
		{
			string message = MessageManager.getInstance().getMessage(425);
			double num = teamExpProb - 1.0;
			// The bubble shows only the excess over 1.0; e.g. 1.15 gives "15%" and 1.125 gives
			// "12.5%".
			message = message.Replace("/percentage/", num.ToString("0.#%"));
			TextControl.setText(child.getChildByTree("textMc.textDt"), message, false, true, null, false);
			child.visible = true;
		}
		else
		{
			child.visible = false;
		}
		infoMc.getChildByName("teamSkill1Mc").visible = flag2;
	}

	private bool _isSetMosnster()
	{
		foreach (MonsterSynthesizeParam item in _aSynthesizeParam)
		{
			if (item.m_monster != null)
			{
				return true;
			}
		}
		return false;
	}

	protected override string _getName()
	{
		return string.Empty;
	}

	protected override void _updateNameInfo()
	{
	}

	public double m_campainExpProb
	{
		set
		{
			_campainExpProb = value;
		}
	}

	public double m_teamExpProb
	{
		set
		{
			_teamExpProb = value;
		}
	}

	public double m_teamGreatSuccessAddProb
	{
		set
		{
			_teamGreatSuccessAddProb = value;
		}
	}

	public int getPosIndexLastAdd()
	{
		// Position of the last filled slot, or 0 when empty.
		int num = calcSize();
		if (num == 0)
		{
			return 0;
		}
		return (_aSynthesizeParam[num - 1] as MonsterSynthesizeParamAddOne).m_posIndex;
	}

	public int getPosIndexAt(int index)
	{
		// An out-of-range index gives position 0.
		if (index < 0 || _aSynthesizeParam.Count <= index)
		{
			return 0;
		}
		return (_aSynthesizeParam[index] as MonsterSynthesizeParamAddOne).m_posIndex;
	}

	private int _findEmptyPosIndex()
	{
		// Returns the lowest position 0–9 not held by a filled slot.
		for (int i = 0; i < 10; i++)
		{
			bool flag = true;
			for (int j = 0; j < _aSynthesizeParam.Count; j++)
			{
				if ((_aSynthesizeParam[j] as MonsterSynthesizeParam).m_monster != null && (_aSynthesizeParam[j] as MonsterSynthesizeParamAddOne).m_posIndex == i)
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				return i;
			}
		}
		return _aSynthesizeParam.Count - 1;
	}
}
