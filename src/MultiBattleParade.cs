/*
 * Runs a multiplayer parade battle in three stages. First a stage-in: the local monster walks in,
 * gets an appeal marker, then the other players' monsters walk in, and all peers sync before the
 * main loop starts. Then a phase loop driven by _controlMultiParadeExec: an interval countdown, an
 * encounter, the battle, a post-battle sync and a short fast march, repeated until the field runs
 * out of encounters. Last, the game-end steps add boss and timer handling. The host counts sync
 * arrivals and broadcasts MultiComSynchronize, while other peers only report their own id.
 */
using pumpkin.display;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class MultiBattleParade : MultiBattleParadeBase
{
	/// <summary>
	/// Passed as a literal to _bgManager.setScaleImmediately in _changeStartStageIn.
	/// </summary>
	public const float BG_SCALE = 0.9f;

	/// <summary>
	/// Passed as a literal to _bgManager.setOffsetImmediately in _changeStartStageIn.
	/// </summary>
	public const float BG_OFFSET = 300f;

	/// <summary>
	/// Matches the magnitude of the -400 offset given to DirectMultiParadeEncount in
	/// _checkDirectEncount.
	/// </summary>
	public const float ENEMY_OFFSET = 400f;

	/// <summary>
	/// Matches the 800 offset given to DirectMultiParadeEncount in _checkDirectEncount.
	/// </summary>
	public const float ENEMY_OFFSET2 = 800f;

	/// <summary>
	/// Matches the literal 3f passed to MultiBattleIntervalUI in _stepInitialize.
	/// </summary>
	protected const float _INTERVAL_SECOND = 3f;

	/// <summary>
	/// Current step of the main loop. It changes only through _setMultiParadeExecPhase, which runs
	/// the matching _change handler once per real change.
	/// </summary>
	protected MultiBattleParade._MULTI_PARADE_EXEC_PHASE _multiParadeExecPhase;

	protected MultiBattleIntervalUI _multiBattleIntervalUI;

	/// <summary>
	/// Frames the appeal marker must spend in its stay state before the other monsters walk in.
	/// </summary>
	protected static readonly int _MY_MONSTER_EFFECT_FRAME = ASutil.Calc15FrameRateTo(12);

	public static readonly int STAGE_IN_FRAME = ASutil.CalcSecondToFrame(2f);

	public static readonly int STAGE_IN_OTHER_FRAME = ASutil.CalcSecondToFrame(1f);

	public static readonly int MARCH_FRAME = ASutil.CalcSecondToFrame(1f);

	public static readonly float MARCH_SCALE = 6f;

	/// <summary>
	/// Shared by the appeal-marker phase and the march phase; each resets it to 0 on entry.
	/// </summary>
	private int _frameCount;

	private BossBattleEffect _bossBattleEffect;

	private MultiBattleMonster _bossMonster;

	/// <summary>
	/// Set to -1 in _load and stays -1 when the journey has no boss. Many checks below use it as
	/// the "boss quest" test.
	/// </summary>
	private int _bossId;

	/// <summary>
	/// The local player's monster, picked out of side 0 in _stageInMyMonsterInStep; _otherMons gets
	/// the rest.
	/// </summary>
	private MultiBattleMonster _myMons;

	private List<MultiBattleMonster> _otherMons = new List<MultiBattleMonster>();

	protected InStayOutClip _isoIcon;

	private MultiBattleParade._STARGE_IN_PHASE _stageInPhase;

	private DirectMultiAngerTurn _directAngerTurn;

	private bool _bStartedTimeCount;

	private MultiBattleActionGaugeBonusPopupper _gaugeBonusPopupper = new MultiBattleActionGaugeBonusPopupper();

	/// <summary>
	/// int.MaxValue means "not scheduled or already fired". _changeStartStageIn sets it to 15
	/// frames.
	/// </summary>
	private int _questStartEffectDelay = 2147483647;

	/// <summary>
	/// Times the post-battle sync so the parade can move on after 5000 ms even while monsters are
	/// still acting.
	/// </summary>
	private MultiBattleStopwatch _paradeSyncStopwatch = new MultiBattleStopwatch();
	/// <summary>
	/// Releases the anger-turn direct before base.release and the rest after it, nulling each
	/// reference so a second call skips them.
	/// </summary>
	public override void release()
	{
		if (this._directAngerTurn != null)
		{
			this._directAngerTurn.release();
		}
		this._directAngerTurn = null;
		base.release();
		if (this._bossBattleEffect != null)
		{
			this._bossBattleEffect.release();
		}
		this._bossBattleEffect = null;
		if (this._multiBattleIntervalUI != null)
		{
			this._multiBattleIntervalUI.release();
		}
		this._multiBattleIntervalUI = null;
		if (this._gaugeBonusPopupper != null)
		{
			this._gaugeBonusPopupper.release();
		}
		if (this._isoIcon != null)
		{
			this._isoIcon.release();
		}
		this._isoIcon = null;
	}

	/// <summary>
	/// Scans the first group of every area for a monster flagged as boss. The break exits only the
	/// inner loop, so when several areas have a boss, the last area's id is kept.
	/// </summary>
	protected override void _load()
	{
		base._load();
		this._bossId = -1;
		foreach (ProfileJourneyArea current in this._battleParam.m_profJourney.m_aArea)
		{
			ProfileJourneyGroup profileJourneyGroup = current.m_aGroup[0] as ProfileJourneyGroup;
			foreach (ProfileMonster current2 in profileJourneyGroup.m_aMonster)
			{
				if (current2.m_bBoss)
				{
					this._bossId = current2.m_uniqId;
					break;
				}
			}
		}
		// Boss effect resources and sounds are loaded only when a boss was found; both captions
		// are always loaded.
		if (this._bossId != -1)
		{
			ResourceManager.getInstance().loadArray(MultiBossBattleEffect.getSwfPathMulti());
			MultiBossBattleEffect.loadSeMulti();
		}
		ResourceManager.getInstance().load(EffectCaptionMultiQuestStart.getSwfPath(), null, null, false);
		ResourceManager.getInstance().load("Caption/CaptionMultiParade.swf", null, null, false);
	}

	/// <summary>
	/// Ticks the boss effect and the gauge-bonus popups every frame before the base control.
	/// </summary>
	public override bool control()
	{
		if (this._bossBattleEffect != null)
		{
			this._bossBattleEffect.control();
		}
		// Builds the anger-turn direct once, and only when the regulation enables it, the boss has
		// appeared and a direct manager exists. Side 1 monsters go into the list ahead of side 0.
		if (this.m_multiBattleParam.m_regulation.m_bAngerTurn && this._directAngerTurn == null && this._bossMonster != null && this._directManager != null)
		{
			List<MultiBattleMonster> list = new List<MultiBattleMonster>();
			foreach (MultiBattleMonster current in this.m_multiCreatureManager.getMonsters(1))
			{
				list.Add(current);
			}
			foreach (MultiBattleMonster current2 in this.m_multiCreatureManager.getMonsters(0))
			{
				list.Add(current2);
			}
			this._directAngerTurn = new DirectMultiAngerTurn(this._priority.getPriorityMc(113), list);
			this._directManager.addDirect(this._directAngerTurn);
		}
		if (this._gaugeBonusPopupper != null)
		{
			this._gaugeBonusPopupper.control();
		}
		return base.control();
	}

	/// <summary>
	/// Parade mode has no carriage, so loading and creating it do nothing.
	/// </summary>
	protected override void _loadCarriage()
	{
	}

	protected override void _createCarriage()
	{
	}

	/// <summary>
	/// Creates the interval UI only on the first call and hides it on every call. It also rebinds
	/// the bonus popups and clears the sync flag so a stale value cannot end the stage-in sync
	/// early.
	/// </summary>
	protected override void _stepInitialize()
	{
		base._stepInitialize();
		if (this._multiBattleIntervalUI == null)
		{
			this._multiBattleIntervalUI = new MultiBattleIntervalUI(this, 3f);
			this.addChild(this._multiBattleIntervalUI);
		}
		this._multiBattleIntervalUI.visible = false;
		this._gaugeBonusPopupper.initialize(this.m_multiCreatureManager, this._battleParam.m_sprEffectFront);
		this.m_multiBattleParam.m_bSyncPhase = false;
	}

	/// <summary>
	/// Sets up the opening stage-in. It fixes the background scale and offset, lays the party out
	/// in formation, and starts the local monster's walk-in, unless a failed battle is being
	/// resumed.
	/// </summary>
	protected override void _changeStartStageIn()
	{
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
		this._battleParam.m_bgInfo.setScrollPos(0f);
		this._bgManager.setScaleImmediately(0.9f);
		this._bgManager.setOffsetImmediately(300f);
		this._creatureManager.bEnableAI = false;
		this._creatureManager.resetPlayerMonsterTacticalFormation(true, true);
		// Front column x derived from the fixed background: with scale 0.9 and offset 300,
		// 1024/0.9/2 ≈ 568.9, plus 300/3*2 = 200, minus 1024, gives about -255.1.
		float num = 1024f * (1f / this._bgManager.m_scale) / 2f + this._bgManager.m_offset / 3f * 2f - 1024f;
		List<UnityEngine.Vector2> list = new List<UnityEngine.Vector2>();
		int count = this._creatureManager.getCreatures(0).Count;
		// Layouts exist for one to four creatures. The first two share the front column, split
		// evenly above and below BACKGROUND_CENTER; the third and fourth stand 256 units further
		// back.
		switch (count)
		{
		case 1:
			list = new List<UnityEngine.Vector2>
			{
				new UnityEngine.Vector2(num, (float)BattleConfig.BACKGROUND_CENTER)
			};
			break;
		case 2:
			list = new List<UnityEngine.Vector2>
			{
				new UnityEngine.Vector2(num, (float)BattleConfig.BACKGROUND_CENTER - (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f),
				new UnityEngine.Vector2(num, (float)BattleConfig.BACKGROUND_CENTER + (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f)
			};
			break;
		case 3:
			list = new List<UnityEngine.Vector2>
			{
				new UnityEngine.Vector2(num, (float)BattleConfig.BACKGROUND_CENTER - (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f),
				new UnityEngine.Vector2(num, (float)BattleConfig.BACKGROUND_CENTER + (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f),
				new UnityEngine.Vector2(num - 256f, (float)BattleConfig.BACKGROUND_CENTER)
			};
			break;
		case 4:
			list = new List<UnityEngine.Vector2>
			{
				new UnityEngine.Vector2(num, (float)BattleConfig.BACKGROUND_CENTER - (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f),
				new UnityEngine.Vector2(num, (float)BattleConfig.BACKGROUND_CENTER + (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f),
				new UnityEngine.Vector2(num - 256f, (float)BattleConfig.BACKGROUND_CENTER - (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f),
				new UnityEngine.Vector2(num - 256f, (float)BattleConfig.BACKGROUND_CENTER + (float)BattleConfig.BACKGROUND_FEAR_NEAR_DIFF / 2f)
			};
			break;
		}
		int num2 = 0;
		// Each monster is placed at its slot, then run through control, controlAft and draw once,
		// so it shows in place before any walk-in direct runs.
		foreach (MultiBattleMonster multiBattleMonster in this._creatureManager.getCreatures(0))
		{
			multiBattleMonster.m_bMarchStopStay = true;
			multiBattleMonster.m_profMons.m_formationPos = new AsPoint(list[num2]);
			multiBattleMonster.resetFormationPos(true, 1f);
			multiBattleMonster.m_posX = multiBattleMonster.m_profMons.m_formationPos.x;
			multiBattleMonster.m_posY = multiBattleMonster.m_profMons.m_formationPos.y;
			multiBattleMonster.control();
			multiBattleMonster.controlAft();
			multiBattleMonster.draw();
			num2++;
		}
		// A resumed failed battle skips the stage-in entirely. It is recorded as an annihilation
		// with result flag 1 and goes to step 30.
		if (this._bResumeFailedBattle)
		{
			this._failedStatus = BattleFailedCaption.FAIL_STATE.ANNIHILATION;
			this._battleParam.m_resultFlag = 1;
			this._setStep(30);
			return;
		}
		// The quest-start caption appears 15 progress frames into the walk-in.
		this._questStartEffectDelay = 15;
		this._stageInMyMonsterInStep();
	}

	/// <summary>
	/// The END check is sampled before dispatching, so the step change happens one frame after the
	/// phase reaches END.
	/// </summary>
	protected override void _controlStartStageIn()
	{
		bool flag = this._stageInPhase == MultiBattleParade._STARGE_IN_PHASE.END;
		switch (this._stageInPhase)
		{
		case MultiBattleParade._STARGE_IN_PHASE.MY_MONS_IN:
			this._stageInMyMonsterInControl();
			break;
		case MultiBattleParade._STARGE_IN_PHASE.MY_MONS_EFFECT:
			this._stageInMyMonsterEffectControl();
			break;
		case MultiBattleParade._STARGE_IN_PHASE.OTHER_MONS_IN:
			this._stageInOtherMonsterInControl();
			break;
		case MultiBattleParade._STARGE_IN_PHASE.START_IN_OK_SYNC:
			this._stageInStartInOkSyncControl();
			break;
		}
		if (flag)
		{
			this._setStartPhase(0);
			this._setStep(14);
		}
	}

	/// <summary>
	/// Starts the stage-in walk, sorting side 0 into the local monster and the others.
	/// </summary>
	protected void _stageInMyMonsterInStep()
	{
		this._stageInPhase = MultiBattleParade._STARGE_IN_PHASE.MY_MONS_IN;
		ArrayList creatures = this._creatureManager.getCreatures(0);
		MultiBattleMonster myMonster = this.m_multiCreatureManager.getMyMonster();
		foreach (MultiBattleMonster multiBattleMonster in creatures)
		{
			multiBattleMonster.setDirectMode(true);
			if (multiBattleMonster.m_uniqId == myMonster.m_uniqId)
			{
				this._myMons = multiBattleMonster;
			}
			else
			{
				this._otherMons.Add(multiBattleMonster);
			}
		}
		// The player icon stays hidden until _stageInOtherMonsterInStep shows the appeal marker
		// instead.
		this._myMons.visiblePlayerIcon(false);
		// Only the local monster walks in here, from x 1024 over STAGE_IN_FRAME (2 seconds).
		this._directManager.addDirect(new DirectOneMonsterWalkIn(this._myMons, 0, 1024f, MultiBattleParade.STAGE_IN_FRAME));
	}

	/// <summary>
	/// Counts the caption delay down by elapsed frames. For example, 15 minus 1 per frame fires on
	/// the fifteenth call; the sentinel is then restored, and later subtractions leave it far above
	/// 0.
	/// </summary>
	protected void _stageInMyMonsterInControl()
	{
		this._questStartEffectDelay -= ASutil.GetProgressFrame();
		if (this._questStartEffectDelay != 2147483647 && this._questStartEffectDelay <= 0)
		{
			if (this._battleParam.m_bTeamSkill)
			{
				this._teamSkillIcon = new BattleTeamSkillIcon(this._priority.getPriorityMc(102), this._battleParam.m_bTeamSkill, this._battleParam.m_bSpTeamSkill);
				this._teamSkillIcon.startIn();
			}
			// When the quest-start caption ends, its callback starts the team skill icon's exit,
			// if that icon was created.
			this._effectStartTitle = new EffectCaptionMultiQuestStart(this._priority.getPriorityMc(113), delegate
			{
				if (this._teamSkillIcon != null)
				{
					this._teamSkillIcon.reserveOut();
				}
			});
			this._effectManager.addEffect(this._effectStartTitle);
			this._questStartEffectDelay = 2147483647;
		}
		// Moves on only when the walk-in direct has finished and the quest-start caption effect is
		// gone.
		if (!this._directManager.isPlaying() && this._effectStartTitle != null && !this._effectManager.isExist(this._effectStartTitle))
		{
			this._stageInMyMonsterEffectStep();
		}
	}

	/// <summary>
	/// Attaches the appeal marker to the local monster's caption sprite, offset to 50% of the
	/// monster's width and 40% of its height.
	/// </summary>
	protected void _stageInMyMonsterEffectStep()
	{
		this._stageInPhase = MultiBattleParade._STARGE_IN_PHASE.MY_MONS_EFFECT;
		this._frameCount = 0;
		MovieClip movieClip = ResourceManager.getInstance().createResource("OwnMonsAppealMc", "MultiBattle/UI_MultiParade.swf");
		movieClip.x += this._myMons.m_mcMons.width * 0.5f;
		movieClip.y += this._myMons.m_mcMons.height * 0.4f;
		this._myMons.m_mcMons.m_sprCaption.addChild(movieClip);
		this._isoIcon = new InStayOutClip(movieClip, false);
		// Label names are one-based: m_playerId 0 stops the arrow and number clips at "1p".
		ZnUtils.StopLabel(movieClip.getChildByName("playerArrowIconMc"), this._myMons.m_multiProf.m_playerId + 1 + "p");
		ZnUtils.StopLabel(movieClip.getChildByName("playerNumIconMc"), this._myMons.m_multiProf.m_playerId + 1 + "p");
		TextControl.setIdText(movieClip.getChildByTree("playerNameMc.textDt"), 2565, false, true);
		this._isoIcon.startIn(null, false);
	}

	/// <summary>
	/// Frames count only while the marker is in its stay state, so its entry animation does not use
	/// up the display time.
	/// </summary>
	protected void _stageInMyMonsterEffectControl()
	{
		if (this._isoIcon.m_bStay)
		{
			this._frameCount += ASutil.GetProgressFrame();
		}
		if (this._frameCount >= MultiBattleParade._MY_MONSTER_EFFECT_FRAME)
		{
			this._stageInOtherMonsterInStep();
		}
	}

	/// <summary>
	/// Shows the player icon again, fades out the marker, and starts every other monster's walk-in
	/// together over STAGE_IN_OTHER_FRAME.
	/// </summary>
	protected void _stageInOtherMonsterInStep()
	{
		this._stageInPhase = MultiBattleParade._STARGE_IN_PHASE.OTHER_MONS_IN;
		this._myMons.visiblePlayerIcon(true);
		this._isoIcon.startOut(null, false);
		for (int i = 0; i < this._otherMons.Count; i++)
		{
			MultiBattleMonster child = this._otherMons[i];
			this._directManager.addDirect(new DirectOneMonsterWalkIn(child, 0, 1024f, MultiBattleParade.STAGE_IN_OTHER_FRAME));
		}
	}

	/// <summary>
	/// Waits for all walk-in directs to finish before releasing the marker and starting the sync.
	/// </summary>
	protected void _stageInOtherMonsterInControl()
	{
		if (this._directManager.isPlaying())
		{
			return;
		}
		if (this._isoIcon != null)
		{
			this._isoIcon.release();
		}
		this._isoIcon = null;
		this._stageInStartInOkSyncStep();
	}

	/// <summary>
	/// The host records its own arrival locally; a guest reports its id to the host with a
	/// MultiComSynchronize.
	/// </summary>
	protected void _stageInStartInOkSyncStep()
	{
		this._stageInPhase = MultiBattleParade._STARGE_IN_PHASE.START_IN_OK_SYNC;
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			this.m_multiBattleParam.addSyncPhasePlayerId(MultiNetworkManager.getInstance().m_myId);
		}
		else
		{
			MultiNetworkManager.getInstance().sendCommand(new MultiComSynchronize(MultiNetworkManager.getInstance().m_myId));
		}
	}

	/// <summary>
	/// Finishes the stage-in once m_bSyncPhase is set. The host sets it after counting arrivals;
	/// the player list is cleared so the next sync starts empty.
	/// </summary>
	protected void _stageInStartInOkSyncControl()
	{
		if (this.m_multiBattleParam.m_bSyncPhase)
		{
			this.m_multiBattleParam.clearSyncPhasePlayer();
			this._stageInPhase = MultiBattleParade._STARGE_IN_PHASE.END;
			return;
		}
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			// Disconnected players count as arrived unless they are already in the list. For
			// example, with 4 room players, 2 synced and 1 disconnected gives 3, so the host
			// waits; one more arrival makes 4 and the host broadcasts.
			int num = this.m_multiBattleParam.m_aSyncPhasePlayerId.Count;
			int num2 = this.m_multiBattleParam.m_aDisconnectPlayerId.Count((int id) => !this.m_multiBattleParam.m_aSyncPhasePlayerId.Contains(id));
			num += num2;
			if (num >= MultiNetworkManager.getInstance().m_roomData.m_aPlayerData.Count)
			{
				MultiNetworkManager.getInstance().sendCommand(new MultiComSynchronize());
				this.m_multiBattleParam.m_bSyncPhase = true;
			}
		}
	}

	/// <summary>
	/// Encounters stay off here; _changeMultiParadeEncount turns them on after the interval
	/// countdown.
	/// </summary>
	protected override void _execStart()
	{
		base._execStart();
		this._fieldManager.setEnableEncount(false);
		this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.BATTLE_INTERVAL);
		this._multiUI.fireEvent(new MultiUIEvent.EnableRetireMenuEvent(true));
		this._multiUI.fireEvent(new MultiUIEvent.EnableEmoteMenuEvent(true));
	}

	protected override void _exec()
	{
		base._exec();
		this._controlMultiParadeExec();
	}

	/// <summary>
	/// Handles an encounter. A boss among the enemies starts the boss effect; otherwise the
	/// encounter caption shows the 1-based area number and the area count.
	/// </summary>
	protected override void _checkDirectEncount(ProfileJourneyGroup profileGroup, ArrayList aEnemy, string encountName)
	{
		foreach (MultiBattleMonster multiBattleMonster in aEnemy)
		{
			if (multiBattleMonster.m_uniqId == this._bossId)
			{
				this._bossMonster = multiBattleMonster;
				this._bossMonster.visibleGauge(false);
				break;
			}
		}
		// Both paths clear m_bEncountWait from a callback at the end of their direct;
		// _changeMultiParadeBattleInterval is where it was set.
		if (this._bossMonster != null)
		{
			this._directEncountBossMonster();
		}
		else
		{
			int num = this._fieldManager.m_encountAreaIdx + 1;
			int count = this._battleParam.m_profJourney.m_aArea.Count;
			string str = ZnUtils.str2zenkaku(Printf.printf(new object[] { MessageManager.getInstance().getMessage(445), num, count }));
			string text = Printf.printf(new object[] { MessageManager.getInstance().getMessage(444), encountName });
			this._directManager.addDirect(new DirectMultiParadeEncount(this._creatureManager, text, str, 800f, -400f, 10, delegate
			{
				(this._creatureManager as MultiCreatureManager).m_bEncountWait = false;
			}));
		}
		// Turns encounters off again so each ENCOUNT phase yields a single encounter.
		this._fieldManager.setEnableEncount(false);
	}

	/// <summary>
	/// Keeps the UI disabled until the boss effect calls _cbWait. Its third callback picks the
	/// speed-clear timer event when bTimerIn is true and the mission event with the time text
	/// otherwise.
	/// </summary>
	private void _directEncountBossMonster()
	{
		this._setUiEnable(false);
		this._calcBattleBgScaleOffset(false);
		this._bossBattleEffect = new MultiBossBattleEffect(this._bossId, this._creatureManager, this._directManager, new BossBattleEffect.waitCallbackFunc(this._cbWait), new BossBattleEffect.calcBattleBgScaleOffset(this._calcBattleBgScaleOffset), delegate(bool bTimerIn)
		{
			if (bTimerIn)
			{
				this._multiUI.fireEvent(new MultiUIEvent.SpeedClearTimerInEvent());
			}
			else
			{
				this._multiUI.fireEvent(new MultiUIEvent.SpeedClearMissionInEvent(this.m_multiBattleParam.m_regulation.m_speedClearTimeSecText));
			}
		}, delegate
		{
			(this._creatureManager as MultiCreatureManager).m_bEncountWait = false;
		});
		this._bossBattleEffect.startEncount();
	}

	/// <summary>
	/// Boss effect callback that restores the UI and the boss gauge hidden in _checkDirectEncount.
	/// </summary>
	private void _cbWait()
	{
		this._setUiEnable(true);
		this._bossMonster.visibleGauge(true);
	}

	/// <summary>
	/// Entering BATTLE rerolls enemy action delays. The regulation timer runs only in a boss battle
	/// and is tracked by _bStartedTimeCount so _cbBattleEnd stops it once.
	/// </summary>
	protected override void _cbBattleStart()
	{
		base._cbBattleStart();
		this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.BATTLE);
		if (this._bossMonster != null)
		{
			this._bStartedTimeCount = true;
			this.m_multiBattleParam.m_regulation.startTimeCount();
		}
	}

	/// <summary>
	/// The host broadcasts the battle end before the base handling runs.
	/// </summary>
	protected override void _cbBattleEnd(int status)
	{
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			MultiNetworkManager.getInstance().sendCommand(new MultiComBattleEnd());
		}
		base._cbBattleEnd(status);
		// Statuses 0 and 2 end the parade. Other statuses leave the phase as is, and
		// _procBattleEndResumeScroll then picks SYNC or END.
		switch (status)
		{
		case 0:
		case 2:
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.END);
			break;
		}
		if (this._bStartedTimeCount)
		{
			this._bStartedTimeCount = false;
			this.m_multiBattleParam.m_regulation.stopTimeCount();
			this._multiUI.fireEvent(new MultiUIEvent.OpenActionSkillMenuCommandEvent(false));
			this._multiUI.fireEvent(new MultiUIEvent.UpdateActionGaugeEvent(0f, true));
			this._multiUI.fireEvent(new MultiUIEvent.EnableRetireMenuEvent(false));
		}
		// Only the host removes bad conditions from the party. It works on a copy of the condition
		// array.
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			ArrayList arrayList = new ArrayList(ConditionDataManager.getInstance().getBadConditionArray());
			foreach (MultiBattleMonster multiBattleMonster in this._creatureManager.getMonsters(0))
			{
				multiBattleMonster.removeConditionByArray(arrayList);
			}
		}
	}

	/// <summary>
	/// Clears every drag left from the battle. It then ends the parade when no encounters remain,
	/// and syncs all peers before marching on otherwise.
	/// </summary>
	protected override void _procBattleEndResumeScroll()
	{
		base._procBattleEndResumeScroll();
		this._creatureManager.endDrag();
		base._dragEndMonster();
		foreach (MultiBattleMonster multiBattleMonster in this._creatureManager.getMonsters(0))
		{
			multiBattleMonster.endDrag(null);
		}
		if (this._fieldManager.isEncountEnd())
		{
			this._battleParam.StopScroll();
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.END);
		}
		else
		{
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.SYNC);
		}
	}

	/// <summary>
	/// Background scale and offset stay where _changeStartStageIn fixed them, so these overrides do
	/// nothing.
	/// </summary>
	protected override void _controlBgScaleOffset(bool bBattling, bool bChangeScale)
	{
	}

	protected override void _changeGameScreenScale(float pos, bool bOutScreen, bool bBattling)
	{
	}

	/// <summary>
	/// Game-end checks are held back until the loop reaches END.
	/// </summary>
	protected override void _checkGameEnd()
	{
		if (this._multiParadeExecPhase != MultiBattleParade._MULTI_PARADE_EXEC_PHASE.END)
		{
			return;
		}
		base._checkGameEnd();
	}

	/// <summary>
	/// Setting the current phase again does nothing. A change handler may itself set another phase,
	/// such as BATTLE_INTERVAL or MARCH jumping to END; the nested call works because the field is
	/// already assigned. END has no handler here.
	/// </summary>
	protected void _setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE phase)
	{
		if (this._multiParadeExecPhase != phase)
		{
			this._multiParadeExecPhase = phase;
			switch (this._multiParadeExecPhase)
			{
			case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.BATTLE_INTERVAL:
				this._changeMultiParadeBattleInterval();
				break;
			case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.ENCOUNT:
				this._changeMultiParadeEncount();
				break;
			case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.BATTLE:
				this._changeMultiParadeBattle();
				break;
			case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.SYNC:
				this._changeMultiParadeSync();
				break;
			case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.MARCH:
				this._changeMultiParadeMarch();
				break;
			}
		}
	}

	/// <summary>
	/// Per-frame dispatch; NONE and END do nothing.
	/// </summary>
	protected void _controlMultiParadeExec()
	{
		switch (this._multiParadeExecPhase)
		{
		case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.BATTLE_INTERVAL:
			this._controlMultiParadeBattleInterval();
			break;
		case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.ENCOUNT:
			this._controlMultiParadeEncount();
			break;
		case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.BATTLE:
			this._controlMultiParadeBattle();
			break;
		case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.SYNC:
			this._controlMultiParadeSync();
			break;
		case MultiBattleParade._MULTI_PARADE_EXEC_PHASE.MARCH:
			this._controlMultiParadeMarch();
			break;
		}
	}

	/// <summary>
	/// Starts the pre-encounter countdown, or goes straight to END when the field has no encounters
	/// left.
	/// </summary>
	protected void _changeMultiParadeBattleInterval()
	{
		if (this._fieldManager.isEncountEnd())
		{
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.END);
			return;
		}
		(this._creatureManager as MultiCreatureManager).m_bEncountWait = true;
		// Rerolls the party's action delays for the coming encounter and saves them as resume
		// data.
		this._resetBonusActionGauge(0);
		this._bInInterval = true;
		this._battleParam.StopScroll();
		ArrayList creatures = this._creatureManager.getCreatures(0);
		foreach (MultiBattleMonster multiBattleMonster in creatures)
		{
			if (multiBattleMonster.m_bAlive)
			{
				multiBattleMonster.m_bMarchStopStay = true;
				multiBattleMonster.setMarch();
				multiBattleMonster.setMotion("stay", false, false);
			}
		}
		this._creatureManager.endDrag();
		base._dragEndMonster();
	}

	/// <summary>
	/// The countdown starts only after the quest-start caption effect has gone, and the bonus
	/// popups appear at the same moment.
	/// </summary>
	protected void _controlMultiParadeBattleInterval()
	{
		this._multiBattleIntervalUI.control();
		if (!this._multiBattleIntervalUI.m_bCountStart && !this._effectManager.isExist(this._effectStartTitle))
		{
			this._multiBattleIntervalUI.countStart();
			this._gaugeBonusPopupper.popup();
		}
		// Once the started count is no longer in its interval, the skill menu and target selection
		// close and the encounter opens.
		if (this._multiBattleIntervalUI.m_bCountStart && !this._multiBattleIntervalUI.m_bInterval)
		{
			this._multiBattleIntervalUI.countStop();
			this._multiUI.fireEvent(new MultiUIEvent.OpenActionSkillMenuCommandEvent(false));
			this._enableTargetSelecting(false);
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.ENCOUNT);
			return;
		}
		// Keeps monsters in march mode and lets any chanting skill finish at once during the
		// countdown.
		ArrayList creatures = this._creatureManager.getCreatures(0);
		foreach (MultiBattleMonster multiBattleMonster in creatures)
		{
			if (multiBattleMonster.isChangeModeMarch())
			{
				multiBattleMonster.setMarch();
			}
			if (multiBattleMonster.isAction())
			{
				MultiMonsterSkillChantTimer multiMonsterSkillChantTimer = multiBattleMonster.m_actionMonsterSkill as MultiMonsterSkillChantTimer;
				if (multiMonsterSkillChantTimer != null)
				{
					multiMonsterSkillChantTimer.noDelay();
				}
			}
		}
	}

	/// <summary>
	/// Enables one encounter. The phase then waits, doing nothing each frame, until _cbBattleStart
	/// switches to BATTLE.
	/// </summary>
	protected void _changeMultiParadeEncount()
	{
		this._bInInterval = false;
		this._fieldManager.setEnableEncount(true);
		this._battleParam.StopScroll();
		this._gaugeBonusPopupper.hide();
	}

	protected void _controlMultiParadeEncount()
	{
	}

	/// <summary>
	/// Division 0 sets the party's delays from a shared table and saves that table; any other value
	/// rerolls the enemies. Sorting by m_uniqId fixes the order in which table entries and m_rand
	/// draws are used.
	/// </summary>
	private void _resetBonusActionGauge(int division)
	{
		if (division == 0)
		{
			List<float> table = this._actionDelayBonusManager.getPlayerDelays(this.m_multiBattleParam.m_rand);
			int index = 0;
			this.m_multiCreatureManager.getAliveMonsters(0).OfType<MultiBattleMonster>().OrderBy((MultiBattleMonster a) => a.m_uniqId).ToList<MultiBattleMonster>().ForEach(delegate(MultiBattleMonster a)
			{
				float actionDelayMax = a.m_multiProf.getActionDelayMax();
				float actionDelayMax2 = a.m_multiProf.getActionDelayMax();
				// Both reads return the same maximum, so the delay is max times (1 minus entry).
				// For example, max 10 with entry 0.3 gives 7.
				float delay = actionDelayMax - actionDelayMax2 * table[index++];
				a.m_multiProf.initDelay(delay);
			});
			MultiActionDelayContainer data = new MultiActionDelayContainer(table);
			ProfileSystem.getInstance().m_multiBattleResumeData.save(new IMultiBattleResumeData[]
			{
				MultiNetworkManager.getInstance().m_roomData,
				data
			});
			return;
		}
		// Each enemy draws its own entry through m_rand with bounds 0 and Length - 1, so several
		// enemies can land on the same entry.
		float[] aEnemyDelayTable = this._actionDelayBonusManager.getEnemyDelays();
		this.m_multiCreatureManager.getAliveMonsters(1).OfType<MultiBattleMonster>().OrderBy((MultiBattleMonster a) => a.m_uniqId).ToList<MultiBattleMonster>().ForEach(delegate(MultiBattleMonster a)
		{
			float actionDelayMax = a.m_multiProf.getActionDelayMax();
			float delay = actionDelayMax - a.m_multiProf.getActionDelayMax() * aEnemyDelayTable[this.m_multiBattleParam.m_rand.getRange16(0, aEnemyDelayTable.Length - 1)];
			a.m_multiProf.initDelay(delay);
		});
	}

	protected void _changeMultiParadeBattle()
	{
		this._resetBonusActionGauge(1);
	}

	/// <summary>
	/// During battle, side-0 chant timers are told to skip their delay every frame.
	/// </summary>
	protected void _controlMultiParadeBattle()
	{
		ArrayList creatures = this._creatureManager.getCreatures(0);
		foreach (MultiBattleMonster multiBattleMonster in creatures)
		{
			if (multiBattleMonster.isAction())
			{
				MultiMonsterSkillChantTimer multiMonsterSkillChantTimer = multiBattleMonster.m_actionMonsterSkill as MultiMonsterSkillChantTimer;
				if (multiMonsterSkillChantTimer != null)
				{
					multiMonsterSkillChantTimer.noDelay();
				}
			}
		}
	}

	/// <summary>
	/// Opens a post-battle sync: it clears the flag, registers or reports this peer, stops the
	/// scroll, and sets idle living monsters to stay.
	/// </summary>
	protected void _changeMultiParadeSync()
	{
		this.m_multiBattleParam.m_bSyncPhase = false;
		if (MultiNetworkManager.getInstance().m_bHost)
		{
			this.m_multiBattleParam.addSyncPhasePlayerId(MultiNetworkManager.getInstance().m_myId);
		}
		else
		{
			MultiNetworkManager.getInstance().sendCommand(new MultiComSynchronize(MultiNetworkManager.getInstance().m_myId));
		}
		this._battleParam.StopScroll();
		ArrayList creatures = this._creatureManager.getCreatures(0);
		foreach (MultiBattleMonster multiBattleMonster in creatures)
		{
			if (multiBattleMonster.m_bAlive)
			{
				if (!multiBattleMonster.isAction())
				{
					multiBattleMonster.setMotion("stay", false, false);
				}
			}
		}
		this._paradeSyncStopwatch.start();
	}

	/// <summary>
	/// Moves to MARCH once the sync flag is set and either no living monster is acting or 5000 ms
	/// have passed. Until then the host keeps the same arrival count as the stage-in sync.
	/// </summary>
	protected void _controlMultiParadeSync()
	{
		bool flag = !this.m_multiCreatureManager.isActionAliveMonsters();
		bool flag2 = 5000 < this._paradeSyncStopwatch.m_elapsedMillisec;
		if (this.m_multiBattleParam.m_bSyncPhase && (flag || flag2))
		{
			this.m_multiBattleParam.clearSyncPhasePlayer();
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.MARCH);
		}
		else if (MultiNetworkManager.getInstance().m_bHost)
		{
			int num = this.m_multiBattleParam.m_aSyncPhasePlayerId.Count;
			int num2 = this.m_multiBattleParam.m_aDisconnectPlayerId.Count((int id) => !this.m_multiBattleParam.m_aSyncPhasePlayerId.Contains(id));
			num += num2;
			if (num >= MultiNetworkManager.getInstance().m_roomData.m_aPlayerData.Count)
			{
				MultiNetworkManager.getInstance().sendCommand(new MultiComSynchronize());
				this.m_multiBattleParam.m_bSyncPhase = true;
			}
		}
	}

	/// <summary>
	/// Starts a fast march of MARCH_FRAME frames with the scroll at MARCH_SCALE times speed, or
	/// goes to END when no encounters remain.
	/// </summary>
	protected void _changeMultiParadeMarch()
	{
		if (this._fieldManager.isEncountEnd())
		{
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.END);
			return;
		}
		this.m_multiCreatureManager.clearBattle();
		this._frameCount = 0;
		this._battleParam.StartScroll();
		this._battleParam.m_bgInfo.setScrollSpeedScale(MultiBattleParade.MARCH_SCALE);
		ArrayList creatures = this._creatureManager.getCreatures(0);
		foreach (MultiBattleMonster multiBattleMonster in creatures)
		{
			if (multiBattleMonster.m_bAlive)
			{
				multiBattleMonster.m_bMarchStopStay = true;
				multiBattleMonster.setMarch();
				multiBattleMonster.setMotion("walk", false, false);
			}
		}
	}

	/// <summary>
	/// When the march time is up, scroll speed returns to 1 and the loop restarts at
	/// BATTLE_INTERVAL.
	/// </summary>
	protected void _controlMultiParadeMarch()
	{
		this._frameCount += ASutil.GetProgressFrame();
		if (this._frameCount >= MultiBattleParade.MARCH_FRAME)
		{
			this._battleParam.m_bgInfo.setScrollSpeedScale(1f);
			this._setMultiParadeExecPhase(MultiBattleParade._MULTI_PARADE_EXEC_PHASE.BATTLE_INTERVAL);
		}
		else
		{
			ArrayList creatures = this._creatureManager.getCreatures(0);
			foreach (MultiBattleMonster multiBattleMonster in creatures)
			{
				if (multiBattleMonster.isChangeModeMarch())
				{
					multiBattleMonster.setMarch();
				}
			}
		}
	}

	/// <summary>
	/// Closes the retire and emote menus, stops the timer in a boss quest, and ends any drag in
	/// progress.
	/// </summary>
	protected override void _stepGameEnd()
	{
		base._stepGameEnd();
		this._multiUI.fireEvent(new MultiUIEvent.EnableRetireMenuEvent(false));
		this._multiUI.fireEvent(new MultiUIEvent.EnableEmoteMenuEvent(false));
		if (this._bossBattleEffect != null)
		{
			this.m_multiBattleParam.m_regulation.stopTimeCount();
		}
		foreach (MultiBattleMonster multiBattleMonster in this._creatureManager.getMonsters(0))
		{
			multiBattleMonster.endDrag(null);
		}
	}

	/// <summary>
	/// In a boss quest, a success result (0) becomes result 1 when the boss was not killed.
	/// </summary>
	protected override int _decideResultFlagJourney(bool bCheckScroll)
	{
		int num = base._decideResultFlagJourney(bCheckScroll);
		if (num == 0 && this._bossId != -1 && !this._isBossKilled())
		{
			num = 1;
		}
		return num;
	}

	/// <summary>
	/// Marks the user profile's parade as a success and closes any open retire window.
	/// </summary>
	protected override void _changeGameEndSuccess()
	{
		AsSoundManager.getInstance().playMe(1, 1f, false, false);
		this._createGameEndSuccessCaption();
		this._gameEndFrame = 0;
		if (this._battleParam.m_resultFlag == 0)
		{
			this._creatureManager.setMotion(0, "stay");
		}
		ProfileSystem.m_profileUser.m_bParadeSuccess = true;
		this._multiUI.fireEvent(new MultiUIEvent.CloseRetireWindowEvent());
	}

	/// <summary>
	/// Skips the base success sequence and goes straight to game-end phase 5.
	/// </summary>
	protected override void _controlGameEndSuccess()
	{
		this._setGameEndPhase(5);
	}

	protected override void _changeGameEndFailed()
	{
		this._multiUI.fireEvent(new MultiUIEvent.CloseRetireWindowEvent());
		base._changeGameEndFailed();
	}

	protected override void _controlGameEndFailed()
	{
		base._controlGameEndFailed();
	}

	/// <summary>
	/// In a boss quest, the boss effect's own stage-out replaces the base one.
	/// </summary>
	protected override void _changeGameEndStageOut()
	{
		if (this._bossBattleEffect != null)
		{
			this._bossBattleEffect.startStageOut();
			return;
		}
		base._changeGameEndStageOut();
	}

	/// <summary>
	/// With a boss, it waits for _isResultChange. A success then jumps to step 40, while other
	/// results go through the base stage-out.
	/// </summary>
	protected override void _controlGameEndStageOut()
	{
		if (this._bossBattleEffect != null)
		{
			if (this._isResultChange())
			{
				if (this._battleParam.m_resultFlag == 0)
				{
					this._setStep(40);
					return;
				}
				base._controlGameEndStageOut();
			}
			return;
		}
		base._controlGameEndStageOut();
	}

	/// <summary>
	/// True once the boss stage-out and the network result are both done, and the success caption,
	/// if one is shown, has finished.
	/// </summary>
	private bool _isResultChange()
	{
		return (this._battleParam.m_resultFlag != 0 || !(this._effectCapArrival is EffectMultiBattleSuccessCaption) || !base._effectManager.isExist(this._effectCapArrival)) && this._bossBattleEffect.isStageOutEnd() && this._bNetResultFinished;
	}

	protected override void _createGameEndSuccessCaption()
	{
		// The success caption also carries the regulation's perfect-clear and speed-clear results.
		this._effectCapArrival = new EffectMultiBattleSuccessCaption(ResourceManager.getInstance().createResource("QuestSuccessMc", "Caption/CaptionMultiParade.swf"), this._priority.getPriorityMc(113), new AsPoint(512, 288), -1, (this._battleParam as MultiBattleParam).m_regulation.m_bPerfectClearComplete, (this._battleParam as MultiBattleParam).m_regulation.m_bSpeedClearComplete);
		this._effectManager.addEffect(this._effectCapArrival);
	}

	protected override void _createGameEndFailedCaption()
	{
		// The failed caption is created stopped and hidden.
		this._effectCaptionGameEnd = new BattleFailedCaption(ResourceManager.getInstance().createResource("QuestFailedMc", "Caption/CaptionMultiParade.swf"), this._priority.getPriorityMc(113), new AsPoint(512, 288), -1, this._failedStatus);
		this._effectCaptionGameEnd.stop();
		this._effectCaptionGameEnd.visible(false);
	}

	/// <summary>
	/// Non-success results go to step 42 instead of the base game-end step.
	/// </summary>
	protected override void _setGameEndStep()
	{
		if (this._battleParam.m_resultFlag == 0)
		{
			base._setGameEndStep();
			return;
		}
		this._setStep(42);
	}

	/// <summary>
	/// Main loop order is BATTLE_INTERVAL, ENCOUNT, BATTLE, SYNC, MARCH and back, with END
	/// reachable from the interval, the battle end and the march.
	/// </summary>
	protected enum _MULTI_PARADE_EXEC_PHASE
	{
		NONE,
		BATTLE_INTERVAL,
		ENCOUNT,
		BATTLE,
		SYNC,
		MARCH,
		END
	}

	/// <summary>
	/// Runs in the order MY_MONS_IN, MY_MONS_EFFECT, OTHER_MONS_IN, START_IN_OK_SYNC, END, which is
	/// not the declaration order.
	/// </summary>
	protected enum _STARGE_IN_PHASE
	{
		NONE,
		MY_MONS_IN,
		START_IN_OK_SYNC,
		MY_MONS_EFFECT,
		OTHER_MONS_IN,
		END
	}
}
