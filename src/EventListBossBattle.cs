/*
 * Boss battle variant with its own start and end network requests and its own result type. The
 * monster list from the start response is kept and handed to the user profile's verifyMonster
 * after _stepDone. The base AI configuration is skipped, the retire prompt uses message 439, and
 * the following process comes from a static value that can be set before the battle.
 */
using System.Collections;

public class EventListBossBattle : BossBattle
{
	protected ArrayList _aEndPartyMons;

	public EventListBossBattle() : base()
	{
	}

	//////////////////////////////////////////////////////////////////
	// パブリック
	//////////////////////////////////////////////////////////////////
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
		NetMediator.getInstance().request(new NetTaskEventListBossStart(this._cbNetworkReceive));
		return(false);
	}

	protected override void _cbNetworkReceive(NetResult res)
	{
		// Taken from the start response, before the base callback runs. It is held until
		// _stepDone.
		_aEndPartyMons = res.data["aMonsterList"] as ArrayList;
		base._cbNetworkReceive(res);
	}

	protected override void _requesttNetTaskBattleEnd()
	{
		NetMediator.getInstance().request(new NetTaskEventListBossEnd(this._cbRecieveBattleEnd, _createSendParam()));
	}

	protected override void _cbRecieveBattleEnd(NetResult res)
	{
		base._cbRecieveBattleEnd(res);
	}

	//////////////////////////////////////////////////////////////////
	// BossBattle
	//////////////////////////////////////////////////////////////////
	protected override void _setAiConfig()
	{
		// 通常アルゴリズムを使わない
		return;
	}

	protected override void _createResult()
	{
		_result = new EventListBossResult(_battleParam, _creatureManager.getCreatures(0), _createCaptureResult());
	}

	//////////////////////////////////////////////////////////////////
	// BattleParadeBase
	//////////////////////////////////////////////////////////////////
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
