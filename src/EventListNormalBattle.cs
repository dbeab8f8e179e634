/*
 * Parade battle over several journey areas in which one monster may be flagged as a hunt boss. At
 * load it scans the first group of every area for a boss and, if it finds one, preloads the boss
 * effect. When an encountered enemy group contains that boss, the UI is disabled and a
 * BossBattleEffect encounter plays, driven from control() through a two-value phase. Once that
 * effect exists, every ending waits for both its stage-out and the network end reply; otherwise
 * the base endings run.
 */
using System.Collections;

/// <summary>
/// 隊列形式の通常パレードバトル
/// </summary>
public class EventListNormalBattle : BattleParadeBase
{
	/// <summary>
	/// _bossPhase starts at -1, which matches neither phase, so control() does nothing for it until
	/// a boss is met.
	/// </summary>
	protected const int BOSS_PHASE_ENCOUNT_START = 0;
	protected const int BOSS_PHASE_ENCOUNT_END = 1;

	protected int _bossPhase;
	private BossBattleEffect _bossBattleEffect;
	protected int _bossId;
	protected ArrayList _aEndPartyMons;

	public EventListNormalBattle() : base()
	{
		_bossPhase = -1;
		_bossBattleEffect = null;
	}

	public override void release()
	{
		if (_bossBattleEffect != null)
		{
			_bossBattleEffect.release();
			_bossBattleEffect = null;
		}
		
		base.release();
	}

	//////////////////////////////////////////////////////////////////
	// パブリック
	//////////////////////////////////////////////////////////////////
	public override int m_processId
	{
		get { return(57);}
	}
	
	/// <summary>
	/// Static and shared by every instance. It stays at 100 until setNextProcessId is called.
	/// </summary>
	private static int _nextProcessId = 100;
	public static void setNextProcessId(int id)
	{
		_nextProcessId = id;
	}

	public override int m_nextProcessId
	{
		get { return(_nextProcessId); }
	}

	//////////////////////////////////////////////////////////////////
	// 通信処理
	//////////////////////////////////////////////////////////////////
	protected override bool _requestNetTaskBattleStart()
	{
		// レインボー・キャンセル情報を前のサーバー結果から再度セットするため、再読み込み
		ProfileSystem.getInstance().m_battleResumData.load();
		NetMediator.getInstance().request(new NetTaskEventListBossStart(this._cbNetworkReceive));
		return(false);
	}

	protected override void _cbNetworkReceive(NetResult res)
	{
		// The journey data has to be in place before the base callback continues.
		_battleParam.setupJourney(res.data);
		base._cbNetworkReceive(res);
	}

	protected override void _requesttNetTaskBattleEnd()
	{
		NetMediator.getInstance().request(new NetTaskEventListBossEnd(this._cbRecieveBattleEnd, _createSendParam()));
	}

	protected override void _cbRecieveBattleEnd(NetResult res)
	{
		// Kept from the end reply and passed to verifyMonster in _stepDone.
		_aEndPartyMons = res.data["aMonsterList"] as ArrayList;
		base._cbRecieveBattleEnd(res);
	}

	//////////////////////////////////////////////////////////////////
	// BattleParadeBase
	//////////////////////////////////////////////////////////////////
	protected override void _load()
	{
		base._load();

		// The break leaves only the inner loop, so later areas are still scanned. If areas 0 and 2
		// both contain a boss, _bossId ends up as area 2's boss.
		_bossId = -1;
		foreach (ProfileJourneyArea profJourneyArea in _battleParam.m_profJourney.m_aArea)
		{
			ProfileJourneyGroup profJourneyGroup = profJourneyArea.m_aGroup[0] as ProfileJourneyGroup;
			
			foreach (ProfileMonster profMonster in profJourneyGroup.m_aMonster)
			{
				if (profMonster.m_bBoss)
				{
					_bossId = profMonster.m_uniqId;
					break;
				}
			}
		}

		// Effect resources are loaded only when some area has a boss.
		if (_bossId != -1)
		{
			ResourceManager.getInstance().loadArray(BossBattleEffect.getSwfPath());
			BossBattleEffect.loadSe();
		}
	}

	/// <summary>
	/// A phase change runs its entry action once. ENCOUNT_END has no action and simply stops the
	/// polling.
	/// </summary>
	private void _BossStep(int phase)
	{
		if (_bossPhase != phase)
		{
			_bossPhase = phase;
			
			switch (_bossPhase)
			{
			case BOSS_PHASE_ENCOUNT_START:
				_stepEncountStart();
				break;
			case BOSS_PHASE_ENCOUNT_END:
				break;
			}
		}
	}

	/// <summary>
	/// The boss phase and the effect are updated before the base, and the base's return value is
	/// passed through.
	/// </summary>
	public override bool control()
	{
		bool bRet = true;

		switch (_bossPhase)
		{
		case BOSS_PHASE_ENCOUNT_START:
			_controlEncountStart();
			break;
		case BOSS_PHASE_ENCOUNT_END:
			break;
		}

		if (_bossBattleEffect != null)
		{
			_bossBattleEffect.control();
		}

		bRet = base.control();

		return(bRet);
	}

	/// <summary>
	/// The boss path is taken when any enemy's uniqId equals _bossId. Otherwise the group's profile
	/// list goes to the normal encounter as a shallow Clone, not the list itself.
	/// </summary>
	protected override void _checkDirectEncount(ProfileJourneyGroup profileGroup, ArrayList aEnemy, string encountName)
	{
		bool bBossEncount = false;
		foreach (BattleMonster mons in aEnemy)
		{
			if (mons.m_uniqId == _bossId)
			{
				bBossEncount = true;
				break;
			}
		}

		if (bBossEncount)
		{
			_directEncountBossMonster(aEnemy, encountName);
		}
		else
		{
			ArrayList aMonster = (profileGroup.m_aMonster.Clone() as ArrayList);
			_directEncountNormal(aMonster, encountName);
		}
	}

	protected void _directEncountBossMonster(ArrayList aEnemy, string encountName)
	{
		// エンカウント演出
		_setUiEnable(false);

		// The UI comes back when the effect calls _cbWait.
		_BossStep(BOSS_PHASE_ENCOUNT_START);
	}

	//////////////////////////////////////////////////////////////////
	// エンカウント演出
	//////////////////////////////////////////////////////////////////
	private void _stepEncountStart()
	{
		// Created only on a boss encounter. The ending handlers test this field to decide between
		// the effect and the base behavior.
		_bossBattleEffect = new BossBattleEffect(_bossId, _creatureManager, _directManager, _cbWait, _calcBattleBgScaleOffset);
		_bossBattleEffect.setBossInfo();

		_bossBattleEffect.startEncount();
	}

	private void _controlEncountStart()
	{
		if (_bossBattleEffect.isEncountEnd())
		{
			_BossStep(BOSS_PHASE_ENCOUNT_END);
		}
	}

	private void _cbWait()
	{
		// Unlike EventBossBattle, this callback re-enables the UI unconditionally.
		_setUiEnable(true);
		_paradeRuleView.down();
	}

	////////////////////////////////////////////////////
	// ゲーム終了演出
	////////////////////////////////////////////////////
	protected override int _decideResultFlagJourney(bool bCheckScroll)
	{
		int result = base._decideResultFlagJourney(bCheckScroll);
		if (result == 0)
		{
			// ハントボスが存在しているなら引き分けに変更して
			// 最後まで倒すかゲームオーバーになるまで継続する
			if (_bossId != -1 && !_isBossKilled())
			{
				result = 1;
			}
		}

		return(result);
	}

	protected override void _changeGameEndSuccess()
	{
		if (_bossBattleEffect != null)
		{
			// 成功演出開始
			_bossBattleEffect.startSuccess();
		}
		else
		{
			base._changeGameEndSuccess();
		}
	}

	protected override void _controlGameEndSuccess()
	{
		if (_bossBattleEffect != null)
		{
			if (_isResultChange())
			{
				_setStep(40);
			}
		}
		else
		{
			base._controlGameEndSuccess();
		}
	}

	protected override void _changeGameEndFailed()
	{
		if (_bossBattleEffect != null)
		{
			// ボス本人が生きてるか、パーティモンスターが生きてるか、母艦が生きてるか
			bool isInvade = (!_isBossKilled() && !_creatureManager.isRetireMonsters(0) && !_creatureManager.getCarriage().m_bDead);

			_bossBattleEffect.startFailed(_nextBtnMc, _nextWnd, isInvade, _failedStatus);
		}
		else
		{
			base._changeGameEndFailed();
		}
	}

	protected override void _controlGameEndFailed()
	{
		if (_bossBattleEffect != null)
		{
			if (_isResultChange())
			{
				_setStep(40);
			}
		}
		else
		{
			base._controlGameEndFailed();
		}
	}

	protected override void _changeGameEndStageOut()
	{
		if (_bossBattleEffect != null)
		{
			_bossBattleEffect.startStageOut();
		}
		else
		{
			base._changeGameEndStageOut();
		}
	}

	protected override void _controlGameEndStageOut()
	{
		if (_bossBattleEffect != null)
		{
			if (_isResultChange())
			{
				_setStep(40);
			}
		}
		else
		{
			base._controlGameEndStageOut();
		}
	}

	private bool _isResultChange()
	{
		// Both must be true: the effect has finished its stage-out and the end reply has arrived.
		// Whichever comes last decides when step 40 is reached.
		return(_bossBattleEffect.isStageOutEnd() && _bNetResultFinished);
	}

	protected override void _createResult()
	{
		_result = new EventListNormalResult(_battleParam, _creatureManager.getCreatures(0), _createCaptureResult());
	}

	protected override void _stepDone()
	{
		base._stepDone();

		// モンスターを有効化する
		ProfileSystem.m_profileUser.verifyMonster(_aEndPartyMons);
	}

	protected override void _initialize()
	{
		base._initialize();
		
		// Set after base._initialize, which the assignment relies on to have created _pauseMenu.
		_pauseMenu.m_retireYnMessageId = 439; 
	}
}

//////////////////////////////////////////////////
// バトルリザルト
//////////////////////////////////////////////////
class EventListNormalResult : BattleResult
{
	public EventListNormalResult(BattleParam battleParam, ArrayList aFriendMonster, pumpkin.display.Sprite backSp) : base(battleParam, aFriendMonster, backSp)
	{
	}

	public override void release()
	{
		base.release();
	}
}
