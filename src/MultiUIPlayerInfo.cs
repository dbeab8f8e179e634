/*
 * Builds and updates one battle participant's panel: HP and MP bars and numbers, name, level,
 * player number, VIP frame, monster icon, rotating condition icons, a disconnect notice and a
 * touch button for choosing the panel as a skill target. infoNew picks the subclass: the local
 * player's own monster also gets an action menu and the "normal" panel label instead of "other".
 * Changes arrive through onEvent, which ignores events carrying another unique id, and the stored
 * HP, MP and bad-condition flag are shared by the bar, alert-label and target-button updates.
 * Child containers for emotes and condition icons are added in the constructor and receive events
 * and control ticks through the base container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using pumpkin.display;
using UnityEngine;

public class MultiUIPlayerInfo : MultiUIContainer
{
	/// <summary>
	/// Panel for the local player's own monster; besides the base panel it adds an action menu
	/// built from the given skills, placed on the panel clip's parent.
	/// </summary>
	public class MultiUIMyInfo : MultiUIPlayerInfo
	{
		private ButtonManager _buttonManager;

		public MultiUIMyInfo(MultiUIEvent.IMultiUIEventTrigger trigger, MovieClip playerMc, int uniqId, int playerIndex, string name, int vipRank, int level, int hp, int maxHp, int mp, int maxMp, int symbolId, List<SkillBase> skillBaseList)
			: base(trigger, playerMc, uniqId, playerIndex, name, vipRank, level, hp, maxHp, mp, maxMp, symbolId)
		{
			_buttonManager = new ButtonManager();
			_buttonManager.initialize(0);
			_buttonManager.enable(true);
			addUI(new MultiUIActionMenu(m_trigger, playerMc.parent, playerMc.parent, skillBaseList.ToArray()));
		}

		public override void release()
		{
			if (_buttonManager != null)
			{
				_buttonManager.finalize();
			}
			_buttonManager = null;
			base.release();
		}

		public override bool onEvent(MultiUIEvent.IMultiUIEvent e)
		{
			return base.onEvent(e);
		}

		/// <summary>
		/// Runs from the base constructor, after _playerMc is assigned, so the own panel starts on
		/// "normal" instead of the base "other" label.
		/// </summary>
		protected override void initialize()
		{
			ZnUtils.StopLabel(_playerMc, "normal");
		}

		private void _updateActionGauge(float ratio, bool bMind)
		{
			MovieClip movieClip = _playerMc.getChildByTree("playerMc.atBarMc") as MovieClip;
			// Clamps the width to 0..1; a ratio of 1.3 gives 1 and -0.2 gives 0.
			movieClip.scaleX = Mathf.Max(Mathf.Min(ratio, 1f), 0f);
			// Switches only from the opposite label, so a bar already showing the wanted label, or
			// any other label, is left as it is.
			if (movieClip.currentLabel == "normal" && bMind)
			{
				ZnUtils.StopLabel(movieClip, "mind");
			}
			else if (movieClip.currentLabel == "mind" && !bMind)
			{
				ZnUtils.StopLabel(movieClip, "normal");
			}
		}
	}

	private class EmoteView : MultiUIContainer
	{
		public EmoteView(MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent)
			: base(trigger)
		{
		}

		public void addEmote(int emoteId)
		{
		}
	}

	/// <summary>
	/// Shows one condition icon at a time under the given parent and moves to the next one after
	/// each second of display.
	/// </summary>
	private class ConditionIconAnimator : MultiUIContainer
	{
		private DisplayObjectContainer _parent;

		private List<ConditionInfo> _conditionInfoList = new List<ConditionInfo>();

		/// <summary>
		/// Icon clips keyed by condition id; clips are kept while off screen and only one is
		/// attached to the parent at a time.
		/// </summary>
		private Dictionary<int, MovieClip> _conditionMcDic = new Dictionary<int, MovieClip>();

		/// <summary>
		/// Index into _conditionInfoList of the icon currently shown; _updateIcon advances it
		/// before use.
		/// </summary>
		private int _lastDispConditionIndex;

		private Stopwatch _sw;

		public ConditionIconAnimator(MultiUIEvent.IMultiUIEventTrigger trigger, DisplayObjectContainer parent)
			: base(trigger)
		{
			_parent = parent;
			_sw = Stopwatch.StartNew();
		}

		public override void release()
		{
			base.release();
			foreach (MovieClip value in _conditionMcDic.Values)
			{
				ZnUtils.removeParent(value);
			}
			_conditionMcDic.Clear();
			_parent = null;
		}

		public override void control()
		{
			// Only steps to the next icon once a full second has passed since the last switch;
			// _updateIcon restarts the stopwatch.
			if (_sw.ElapsedMilliseconds < 1000)
			{
				return;
			}
			_updateIcon();
		}

		public void update(List<ConditionInfo> conditionInfoList)
		{
			// True when nothing was shown before, so the new icons appear at once instead of on
			// the next one-second tick.
			bool flag = _conditionInfoList.Count == 0;
			List<ConditionInfo> list = _conditionInfoList;
			_conditionInfoList = conditionInfoList;
			_normalizeConditionInfoList();
			List<int> removeConditionKeyList = new List<int>();
			foreach (int conditionId2 in _conditionMcDic.Keys)
			{
				int conditionId = conditionId2;
				// Clips whose condition is gone from the new list are queued for removal.
				if (!_conditionInfoList.Any((ConditionInfo a) => a.m_id == conditionId))
				{
					removeConditionKeyList.Add(conditionId);
				}
			}
			list.ForEach(delegate(ConditionInfo a)
			{
				// A condition still present but no longer isEqual to the old entry is queued too,
				// so its clip is rebuilt below with the new power and near-end state.
				if (_conditionInfoList.Any((ConditionInfo b) => a.m_id == b.m_id && !b.isEqual(a)))
				{
					removeConditionKeyList.Add(a.m_id);
				}
			});
			removeConditionKeyList.ForEach(delegate(int a)
			{
				// The same id can be queued by both checks, so only ids that still have a clip are
				// removed.
				if (_conditionMcDic.ContainsKey(a))
				{
					ZnUtils.removeParent(_conditionMcDic[a]);
					_conditionMcDic.Remove(a);
				}
			});
			bool flag2 = removeConditionKeyList.Count != 0;
			_conditionInfoList.ForEach(delegate(ConditionInfo a)
			{
				// Kept clips only get their near-end effect refreshed.
				if (_conditionMcDic.ContainsKey(a.m_id))
				{
					DisplayObject childByTreeNullable3 = ((DisplayObjectContainer)_conditionMcDic[a.m_id]).getChildByTreeNullable("timeAlertEffect");
					if (childByTreeNullable3 != null)
					{
						childByTreeNullable3.visible = a.m_bNearEnd;
					}
				}
				else
				{
					// New conditions without a multi symbol, or whose resource fails to load, get
					// no clip and are skipped.
					ConditionData conditionData = ConditionDataManager.getInstance().getConditionData(a.m_id);
					if (!string.IsNullOrEmpty(conditionData.m_multiSymbol))
					{
						McManager.NoErrorCheck();
						MovieClip movieClip = ResourceManager.getInstance().createResource(conditionData.m_multiSymbol, "Effect/StateChange.swf");
						if (!(movieClip == null))
						{
							// Power picks the level label on whichever arrow child exists; power 2
							// stops it at "lv2".
							if (a.m_power > 0)
							{
								if (((DisplayObjectContainer)movieClip).getChildByNameNullable("downIcon") != null)
								{
									ZnUtils.StopLabel(((DisplayObjectContainer)movieClip).getChildByName("downIcon"), "lv" + a.m_power);
								}
								else if (((DisplayObjectContainer)movieClip).getChildByNameNullable("upIcon") != null)
								{
									ZnUtils.StopLabel(((DisplayObjectContainer)movieClip).getChildByName("upIcon"), "lv" + a.m_power);
								}
							}
							DisplayObject childByTreeNullable = ((DisplayObjectContainer)movieClip).getChildByTreeNullable("timeAlertEffect");
							if (childByTreeNullable != null)
							{
								childByTreeNullable.visible = a.m_bNearEnd;
							}
							_conditionMcDic.Add(a.m_id, movieClip);
						}
					}
				}
			});
			// With no removal and a non-empty previous list, the current icon stays until the next
			// timed switch.
			if (flag || flag2)
			{
				_updateIcon();
			}
		}

		private void _normalizeConditionInfoList()
		{
			// When conditions 1 and 2 are both present, entries with id 2 are dropped so only
			// condition 1 is shown.
			if (_conditionInfoList.Any((ConditionInfo a) => a.m_id == 1) && _conditionInfoList.Any((ConditionInfo a) => a.m_id == 2))
			{
				_conditionInfoList = _conditionInfoList.Where((ConditionInfo a) => a.m_id != 2).ToList();
			}
		}

		private void _updateIcon()
		{
			// The parent is always cleared; with an empty list nothing is added and the stopwatch
			// is not restarted, so each later control tick just clears it again.
			ZnUtils.removeMcAllChild(_parent);
			if (_conditionInfoList.Count > 0)
			{
				_lastDispConditionIndex++;
				// Wraps the index; with 3 entries, index 2 becomes 3 and then wraps to 0. Starting
				// from 0, a first list of two shows its second entry first.
				if (_conditionInfoList.Count <= _lastDispConditionIndex)
				{
					_lastDispConditionIndex = 0;
				}
				// An entry that was skipped above for having no symbol or resource has no clip,
				// so no icon is shown for its turn.
				MovieClip conditionMc;
				if (_conditionMcDic.TryGetValue(_conditionInfoList[_lastDispConditionIndex].m_id, out conditionMc))
				{
					_parent.addChild(conditionMc);
				}
				_sw.Reset();
				_sw.Start();
			}
		}
	}

	private const long _DISCONNECT_ANIME_MILISEC = 3000L;

	protected MovieClip _playerMc;

	private int _uniqId;

	private int _hp;

	private int _maxHp;

	private int _mp;

	private int _maxMp;

	private bool _bBadCondition;

	private MonsterImageIcon _symbolImage;

	private ConditionIconAnimator _iconAnimator;

	private ButtonManager _buttonManager;

	private SkillParam _selectTargetSkill;

	private InStayOutClip _isoDisconnect;

	/// <summary>
	/// Battle-timer time after which the disconnect notice starts leaving; set only when its
	/// in-animation finishes.
	/// </summary>
	private long _disconnectAnimeEndMilisec;

	private MultiUIPlayerInfo(MultiUIEvent.IMultiUIEventTrigger trigger, MovieClip playerMc, int uniqId, int playerIndex, string name, int vipRank, int level, int hp, int maxHp, int mp, int maxMp, int symbolId)
		: base(trigger)
	{
		_playerMc = playerMc;
		_uniqId = uniqId;
		initialize();
		_updateHp(hp, maxHp);
		_updateMp(mp, maxMp);
		_updateVipFrame(vipRank);
		// Player index 0 selects the "1p" label on both the number icon and background colour
		// clips.
		string text = $"{playerIndex + 1}p";
		ZnUtils.StopLabel(_playerMc.getChildByTree("playerMc.playerNumIconMc"), text);
		ZnUtils.StopLabel(_playerMc.getChildByTree("playerMc.playerBgColorMc"), text);
		TextControl.setText(_playerMc.getChildByTree("playerMc.playerNameMc.textDt"), name);
		TextControl.setText(_playerMc.getChildByTree("playerMc.lvNumMc.textDt"), "" + level);
		((DisplayObjectContainer)_playerMc.getChildByTree("playerMc.iconNull")).setMask(_playerMc.getChildByTree("playerMc.maskMc"));
		TextControl.setIdText(_playerMc.getChildByTree("playerMc.npcMc.textDt"), 2560);
		_playerMc.getChildByTree("playerMc.npcMc").visible = false;
		MovieClip movieClip = ((DisplayObjectContainer)_playerMc.getChildByTree("playerMc.monsters")) as MovieClip;
		MovieClip movieClip2 = movieClip.getChildByName("monstersMask") as MovieClip;
		_symbolImage = new MonsterImageIcon(symbolId);
		// The icon is sized from the mask's width, then the mask is hidden so it only serves as a
		// size guide.
		_symbolImage.setIconSize(AScomp.toInt(movieClip2.width));
		_symbolImage.setParent(movieClip, -1);
		movieClip2.visible = false;
		addUI(new EmoteView(trigger, ((DisplayObjectContainer)_playerMc).getChildByTreeNullable("emotesIconNull") as DisplayObjectContainer));
		addUI(new ConditionIconAnimator(trigger, ((DisplayObjectContainer)_playerMc).getChildByTree("stateChangeNull") as DisplayObjectContainer));
		_buttonManager = new ButtonManager();
		_buttonManager.initialize(0);
		// Starts disabled; _updateSelectTarget turns it on only while a friend-bound skill waits
		// for a target.
		_buttonManager.enable(false);
		_buttonManager.addButton(new ButtonBase(_playerMc, delegate
		{
			// Tapping the panel names this unique id as the target, decides the action, then
			// clears the pending skill so the button turns off.
			fireEvent(new MultiUIEvent.TargetResetEvent(-1, false, false, _uniqId));
			fireEvent(new MultiUIEvent.DecideActionEvent());
			_enableTouch(false, -1);
		}), 0);
	}

	/// <summary>
	/// Returns the own-monster subclass, with the monster's available skills copied into a list,
	/// when bMyMonster is true; otherwise the plain panel.
	/// </summary>
	public static MultiUIPlayerInfo infoNew(MultiUIEvent.IMultiUIEventTrigger trigger, MovieClip playerMc, int playerIndex, int symbolId, string playerName, int vipRank, BattleMonster bm, bool bMyMonster)
	{
		if (bMyMonster)
		{
			List<SkillBase> list = new List<SkillBase>();
			var availableSkillAry = bm.getAvailableSkillAry();
			foreach (SkillBase item in availableSkillAry)
			{
				list.Add(item);
			}
			return new MultiUIMyInfo(trigger, playerMc, bm.m_uniqId, playerIndex, playerName, vipRank, bm.m_level, bm.m_hp, bm.m_hpMax, bm.m_mp, bm.m_mpMax, symbolId, list);
		}
		return new MultiUIPlayerInfo(trigger, playerMc, bm.m_uniqId, playerIndex, playerName, vipRank, bm.m_level, bm.m_hp, bm.m_hpMax, bm.m_mp, bm.m_mpMax, symbolId);
	}

	public override void release()
	{
		if (_isoDisconnect != null)
		{
			_isoDisconnect.release();
		}
		_isoDisconnect = null;
		if (_buttonManager != null)
		{
			_buttonManager.finalize();
		}
		_buttonManager = null;
		base.release();
		if (_symbolImage != null)
		{
			_symbolImage.release();
		}
		_symbolImage = null;
		_playerMc = null;
	}

	public override void control()
	{
		// Starts the exit animation once the notice has stayed past its end time.
		if (_isoDisconnect != null && _isoDisconnect.m_bStay && _disconnectAnimeEndMilisec < MultiBattleTimer.getInstance().m_elapsedMilisec)
		{
			_isoDisconnect.startOut();
		}
		base.control();
	}

	public override bool onEvent(MultiUIEvent.IMultiUIEvent e)
	{
		if (e is MultiUIEvent.UpdateHpEvent)
		{
			MultiUIEvent.UpdateHpEvent updateHpEvent = e as MultiUIEvent.UpdateHpEvent;
			if (updateHpEvent.m_uniqId != _uniqId)
			{
				// Events for other participants return true without reaching base.onEvent, so this
				// panel's children never see them.
				return true;
			}
			_updateHp(updateHpEvent.m_hp, updateHpEvent.m_maxHp);
			// A change in HP can change whether a revive or heal target is valid, so the button
			// state is rechecked.
			_updateSelectTarget();
		}
		else if (e is MultiUIEvent.UpdateMpEvent)
		{
			MultiUIEvent.UpdateMpEvent updateMpEvent = e as MultiUIEvent.UpdateMpEvent;
			if (updateMpEvent.m_uniqId != _uniqId)
			{
				return true;
			}
			_updateMp(updateMpEvent.m_mp, updateMpEvent.m_maxMp);
		}
		else if (e is MultiUIEvent.UpdateDisconnectEvent)
		{
			MultiUIEvent.UpdateDisconnectEvent updateDisconnectEvent = e as MultiUIEvent.UpdateDisconnectEvent;
			if (updateDisconnectEvent.m_uniqId != _uniqId)
			{
				return true;
			}
			_dispDisconnect();
		}
		else if (e is MultiUIEvent.DispEmoteEvent)
		{
			MultiUIEvent.DispEmoteEvent dispEmoteEvent = e as MultiUIEvent.DispEmoteEvent;
			if (dispEmoteEvent.m_uniqId != _uniqId)
			{
				return true;
			}
			_dispEmote(dispEmoteEvent.m_emoteId);
		}
		else if (e is MultiUIEvent.UpdateConditionEvent)
		{
			MultiUIEvent.UpdateConditionEvent updateConditionEvent = e as MultiUIEvent.UpdateConditionEvent;
			if (updateConditionEvent.m_uniqId != _uniqId)
			{
				return true;
			}
			_updateCondition(updateConditionEvent.m_conditionInfoList);
		}
		else if (e is MultiUIEvent.TargetSelectWaitEvent)
		{
			MultiUIEvent.TargetSelectWaitEvent targetSelectWaitEvent = e as MultiUIEvent.TargetSelectWaitEvent;
			// Physical attacks do not enable this panel as a target.
			if (!targetSelectWaitEvent.m_bPhysicalAttack)
			{
				_enableTouch(true, targetSelectWaitEvent.m_skillId);
			}
		}
		else if (e is MultiUIEvent.OpenActionSkillMenuCommandEvent)
		{
			// Passing -1 clears the pending skill, which leaves the target button disabled.
			_enableTouch(false, -1);
		}
		return base.onEvent(e);
	}

	protected virtual void initialize()
	{
		ZnUtils.StopLabel(_playerMc, "other");
	}

	private void _updateHp(int hp, int maxHp)
	{
		_hp = hp;
		// A max HP of 0 is raised to 1 so the ratio below and in _updateHpAlert never divides by
		// zero.
		_maxHp = Mathf.Max(1, maxHp);
		_updateHpAlert();
		TextControl.setText(_playerMc.getChildByTree("playerMc.hpNumMc.textDt"), $"{hp}");
		// For 30 HP out of 120 the bar scale is 0.25.
		_playerMc.getChildByTree("playerMc.hpBarMc").scaleX = (float)((_hp != 0) ? _hp : 0) / (float)_maxHp;
		// Redraws MP with its stored values after every HP change.
		_updateMp(_mp, _maxMp);
	}

	private void _updateMp(int mp, int maxMp)
	{
		_mp = mp;
		_maxMp = maxMp;
		TextControl.setText(_playerMc.getChildByTree("playerMc.mpNumMc.textDt"), $"{mp}");
		// MP is not clamped; a max MP of 0 is only replaced by 1 as the divisor.
		_playerMc.getChildByTree("playerMc.mpBarMc").scaleX = (float)((_mp != 0) ? _mp : 0) / (float)Mathf.Max(1, _maxMp);
	}

	private void _dispEmote(int emoteId)
	{
		findUI((IMultiUI a) => a is EmoteView).ForEach(delegate(IMultiUI a)
		{
			(a as EmoteView).addEmote(emoteId);
		});
	}

	private void _updateCondition(List<ConditionInfo> conditionInfoList)
	{
		findUI((IMultiUI a) => a is ConditionIconAnimator).ForEach(delegate(IMultiUI a)
		{
			(a as ConditionIconAnimator).update(conditionInfoList);
		});
		// Conditions 1 and 2 count as bad conditions for the HP alert label.
		_updateBadCondition(conditionInfoList.Any((ConditionInfo a) => a.m_id == 1 || a.m_id == 2));
	}

	private void _updateBadCondition(bool bBadCondition)
	{
		_bBadCondition = bBadCondition;
		_updateHpAlert();
		_updateHp(_hp, _maxHp);
		_updateMp(_mp, _maxMp);
	}

	private void _updateVipFrame(int vipRank)
	{
		VipRank.Color color = VipRank.VipRankToColor(vipRank);
		string label = color.ToString();
		ZnUtils.StopLabel(_playerMc.getChildByTree("playerMc.vipFrame"), label);
	}

	private void _updateHpAlert()
	{
		string label = "normal";
		// Later checks override earlier ones: bad condition beats zero HP, which beats low HP. 30
		// of 120 HP gives a ratio of 0.25, so "damage1".
		if ((float)_hp / (float)_maxHp <= 0.25f)
		{
			label = "damage1";
		}
		if (_hp == 0)
		{
			label = "damage2";
		}
		if (_bBadCondition)
		{
			label = "damage3";
		}
		ZnUtils.StopLabel(_playerMc.getChildByTree("playerMc"), label);
	}

	private void _enableTouch(bool bEnable, int skillId)
	{
		// Whether the button turns on depends only on skillId and current HP; -1 clears the
		// pending skill.
		if (skillId == -1)
		{
			_selectTargetSkill = null;
		}
		else
		{
			_selectTargetSkill = SkillManager.getInstance().getSkillParam(skillId);
		}
		_updateSelectTarget();
	}

	private void _dispDisconnect()
	{
		_playerMc.getChildByTree("playerMc.npcMc").visible = true;
		_isoDisconnect = new InStayOutClip(_playerMc.getChildByTree("playerMc.npcMessageMc"));
		// Text id 2564 is set on the message clip before its in-animation starts.
		TextControl.setIdText(((DisplayObjectContainer)_isoDisconnect.m_mc).getChildByTree("textMc.textDt"), 2564);
		_isoDisconnect.startIn(delegate
		{
			// The notice then stays for 3000 ms of battle time before control starts its exit.
			_disconnectAnimeEndMilisec = MultiBattleTimer.getInstance().m_elapsedMilisec + _DISCONNECT_ANIME_MILISEC;
		});
	}

	public void _updateSelectTarget()
	{
		_buttonManager.enable(false);
		// The button stays disabled unless a pending skill can target friends.
		if (_selectTargetSkill == null || !_selectTargetSkill.isBoundFriend())
		{
			return;
		}
		// Revive skills may only target a panel at 0 HP; other friend skills only one with HP
		// left.
		if (_selectTargetSkill.isBoundRivivable())
		{
			if (_hp == 0)
			{
				_buttonManager.enable(true);
			}
		}
		else if (_hp != 0)
		{
			_buttonManager.enable(true);
		}
	}
}
