/*
 * Shows a bonus balloon above each enemy-division monster, one after another, spacing the starts
 * across frames. initialize maps each enemy's unique id to a pair of monster and balloon, and
 * hands the same balloons to a priority manager. popup creates an iterator, and control advances
 * it by one step per call, so the sequence only moves while control is called every frame. control
 * also updates each balloon and rebuilds their display order. hide drops the running sequence and
 * asks every balloon to play its out animation.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MultiBattleActionGaugeBonusPopupper
{
	/// <summary>
	/// Extra frames waited after each popup. With the one yield before the loop, consecutive
	/// balloons start 16 control calls apart: the first at call 1 and the second at call 17.
	/// </summary>
	private const int _FRAME_NEXT = 15;

	private BonusGaugeDisplayPriorityManager	_priorityManager;
	/// <summary>
	/// Keyed by unique id so popup can order the sequence by id.
	/// </summary>
	private Dictionary<int/*unique id*/, MonsterAndGaugeBonus>	_monsAndBonuses;
	private IEnumerator							_routine;
	private bool								_bInitialized;
	/// <summary>
	/// Starts true so the first popup() is accepted. It stays false while a sequence is running.
	/// </summary>
	private	bool								_bIsRoutineEnd = true;

	public MultiBattleActionGaugeBonusPopupper()
	{

	}

	public void	initialize(MultiCreatureManager creatureManager, pumpkin.display.Sprite attachLayer)
	{
		// The creature list is converted to a typed array so LINQ can filter it.
		MultiBattleMonster[]	anMons = (MultiBattleMonster[])creatureManager.getCreatureList().ToArray(typeof(MultiBattleMonster));

		// Only enemy-division monsters get a balloon, and ToDictionary throws if two share a
		// unique id. The balloon clips themselves are built on their first popup.
		_monsAndBonuses = anMons
			.Where(mons => mons.m_division == BattleConfig.DIVISION_ENEMY)
			.Select(mons => new MonsterAndGaugeBonus()
			{
				m_monster = mons, 
				m_gaugeBonus = new MultiUIActionGaugeBonus(attachLayer, mons.m_mcMons),
			})
			.ToDictionary(p => p.m_uniqueId);

		_bInitialized = true;

		// The priority manager holds the same balloon objects, so it can reorder their clips on
		// the display list.
		List<MultiUIActionGaugeBonus>	aGaugeBonus = _monsAndBonuses.Values.Select(p => p.m_gaugeBonus).ToList();

		_priorityManager = new BonusGaugeDisplayPriorityManager(aGaugeBonus);
	}
	
	public void	release()
	{
		if(_monsAndBonuses != null){
			foreach(MonsterAndGaugeBonus p in _monsAndBonuses.Values){
				p.release();
			}
			_monsAndBonuses.Clear();
		}
		
		if(_priorityManager != null){
			_priorityManager.release();
			_priorityManager = null;
		}
		
		_routine = null;
	}

	/// <summary>
	/// Each call updates the balloons first, then the draw order, then one step of the popup
	/// sequence.
	/// </summary>
	public void	control()
	{
		if(!_bInitialized || _monsAndBonuses == null){return;}

		foreach(MonsterAndGaugeBonus p in _monsAndBonuses.Values){
			p.control();
		}

		_priorityManager.control();

		if(_bIsRoutineEnd || _routine == null){return;}
		// MoveNext returning false means the loop has run out of live monsters. The flag then lets
		// popup start a new sequence.
		_bIsRoutineEnd = !_routine.MoveNext();
		if(_bIsRoutineEnd) {
			_routine = null;
		}
	}

	public void	popup()
	{
		// Calls made while a sequence runs are ignored, so the sequence never restarts midway.
		// hide resets the flag.
		if(!_bIsRoutineEnd){return;}
		_bIsRoutineEnd = false;

		// Ascending id order: ids 7, 3 and 5 pop in the order 3, 5, 7.
		List<MonsterAndGaugeBonus>	aMons = _monsAndBonuses.OrderBy(p => p.Key).Select(p => p.Value).ToList();
		
		_routine = _popupCoRoutine(aMons);
	}

	public void	hide()
	{
		// After this, control no longer advances the iterator, so monsters not yet shown never
		// pop.
		_bIsRoutineEnd = true;
		_routine = null;

		_monsAndBonuses.Values.ToList().ForEach(p => {
			p.hide();
		});
	}

	private IEnumerator	_popupCoRoutine(List<MonsterAndGaugeBonus> aMonsAndBonus)
	{
		// Where is evaluated lazily while the iterator advances, so a monster that dies before its
		// turn is skipped.
		foreach(MonsterAndGaugeBonus bonus in aMonsAndBonus.Where(p => p.m_bAlive)){
			bonus.m_gaugeBonus.popup(bonus.getBonusValue());

			yield return null;

			for(int i = 0;i < _FRAME_NEXT;i ++){
				yield return null;
			}
		}
	}

	private float	_getBonusValue(MultiBattleMonster monster)
	{
		MultiProfileMonster	profMonster = monster.m_profMons as MultiProfileMonster;
		return profMonster.getActionDelayMax() - profMonster.m_actionDelay;
	}
	
	private class MonsterAndGaugeBonus
	{
		public MonsterAndGaugeBonus()
		{
		}

		public int	m_uniqueId{get{return m_monster.m_uniqId;}}
		public bool	m_bAlive{get{return m_monster.m_bAlive;}}

		public MultiBattleMonster	m_monster{get; set;}
		public MultiUIActionGaugeBonus	m_gaugeBonus{get; set;}

		public void	release()
		{
			m_monster = null;
			if(m_gaugeBonus != null){
				m_gaugeBonus.release();
				m_gaugeBonus = null;
			}
		}

		public void	control()
		{
			if(m_gaugeBonus == null){return;}
			m_gaugeBonus.control();
		}

		/// <summary>
		/// Maximum delay minus current delay. For example, a maximum of 120 and a current delay of
		/// 90 gives 30, which the balloon maps to the BONUS2 label.
		/// </summary>
		public float	getBonusValue()
		{
			MultiProfileMonster	profMonster = m_monster.m_profMons as MultiProfileMonster;
			return profMonster.getActionDelayMax() - profMonster.m_actionDelay;
		}

		public void	hide()
		{
			if(m_gaugeBonus == null){return;}
			m_gaugeBonus.hide();
		}
	}

	/// <summary>
	/// Rebuilds the draw order of the balloons every frame by removing all of them and adding them
	/// back in ascending y order.
	/// </summary>
	private class BonusGaugeDisplayPriorityManager
	{
		private List<MultiUIActionGaugeBonus>	_aBonus;

		public BonusGaugeDisplayPriorityManager(List<MultiUIActionGaugeBonus> aBonus)
		{
			_aBonus = aBonus;
		}

		public void release()
		{
			// Clears the list shared with the popupper. The balloons themselves are released
			// through their pairs.
			_aBonus.Clear();
		}

		public void control()
		{
			_aBonus.ForEach(p => {
				p.detach();
			});

			_aBonus.OrderBy(p => p.m_point.y).ToList().ForEach(p => {
				p.reattach();
			});
		}
	}
}
