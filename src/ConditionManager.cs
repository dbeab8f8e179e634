/*
 * Tracks the conditions active on one BattleMonster in a Hashtable keyed by id. A removed
 * condition's entry is set to null rather than deleted, and lookups and loops treat null as
 * absent. Callers only queue changes through addCondition, removeCondition and clearCondition.
 * control() applies the queued changes first, then ticks each condition and removes those whose
 * auto-end timer ran out unless they are permanent. Paired stage conditions stack and cancel each
 * other, opposing rank conditions cancel on contact, and the monster is told of each start, end
 * and stage change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ConditionManager  {
	public ConditionManager (BattleMonster mons, ConditionFactory cf)
	{
		_mons = mons;
		_conditionFactory = cf;
		_aCondition = new Hashtable();
		_aAddedConditionId	= new ArrayList();
		_aRemovedConditionId = new ArrayList();
		_aPermanenceConditionId = new ArrayList();
		_bRequestClear = false;
	}

	public virtual void		release()
	{
		_conditionFactory = null;
	}

	public BattleMonster	m_mons			{get{return _mons;}}

	public virtual void		control(bool	bPause, bool bEventMode)
	{
		// 状態異常のOn/Off
		_addRemoveCondition();

		// 終了判定
		_endCheckCondition(bPause, bEventMode);
	}

	// 自動終了判定
	protected virtual ArrayList	_endCheckCondition(bool bPause, bool bEventMode)
	{
		// Nothing ticks while the game is paused or in event mode, so timers freeze instead of
		// running.
		ArrayList endCondIdArray = new ArrayList();

		if(!bPause && !bEventMode){
			// 各コンディションのフレーム処理
			foreach(Condition cond in _aCondition.Values){
				if(cond != null){
					int	id = cond.m_id;
					cond.control();
					if(cond.m_bEnd){
						if(_aPermanenceConditionId.IndexOf(cond.m_id) < 0){
							// 自動消滅
							if(cond.m_bDiffAutoEndFrameScale && cond.m_bBadCondition){
								// Bad conditions that timed out under a changed duration scale
								// stay in this list for the monster to read until
								// clearAutoEndBadConditionId replaces it.
								_aAutoEndBadConditionId.Add(cond.m_id);
							}
							cond.release();
							endCondIdArray.Add(id);
						}else{
							// 永続コンディションは終わることはない
							cond.resetAutoEndFrame();
						}
					}
				}
			}

			// コンディションの除去
			foreach(int id in endCondIdArray){
				// Removal writes into _aCondition, which would invalidate the enumeration above,
				// so ended ids are gathered first and removed here afterwards.
				_removeNowCondition(id);
			}
		}

		return endCondIdArray;
	}

	/// <summary>
	/// Immediately removes, without using the queue, every active condition whose data sets
	/// m_bNextTurnEnd; it does not check the permanence list.
	/// </summary>
	public virtual ArrayList	endCheckConditionNextTurn()
	{
		ArrayList endCondIdArray = new ArrayList();
		
		// 各コンディションのフレーム処理
		foreach(Condition cond in _aCondition.Values){
			if(cond != null){
				int	id = cond.m_id;
				ConditionData data = ConditionDataManager.getInstance().getConditionData(id);
				if(data != null && data.m_bNextTurnEnd) {
					endCondIdArray.Add(cond.m_id);
				}
			}
		}
		// コンディションの除去
		foreach(int id in endCondIdArray) {
			_removeNowCondition(id);
		}

		return endCondIdArray;
	}

	// 行動終了処理
	public virtual void		actionEnd()
	{
		foreach(Condition cond in _aCondition.Values){
			if(cond != null){
				cond.actionEnd();
			}
		}
	}

	// 各種状態取得
	public virtual bool		m_bSwoon	{get{return isCondition(5) || isCondition(3);}}		// 自分にとって意識がない状態
	public virtual bool		m_bDeActive	{get{return m_bSwoon || isMind();}}			// 自分の行動が期待する結果を生まない状態

	public	bool			isMind()
	{
		ArrayList	mindConditions = ConditionDataManager.getInstance().getMindConditionArray();
		foreach(int conditionId in mindConditions){
			if(isCondition(conditionId)){
				return	true;
			}
		}
		return	false;
	}

	public virtual bool		isCondition(int conditionId)
	{
		bool ret = (ASutil.GetHash(_aCondition, conditionId) != null);
		return		ret;
	}

	/// <summary>
	/// Returns -1 when the condition is absent, 0 for a non-stage condition, and otherwise the
	/// stage value capped at 2, so a value of 3 reads as 2.
	/// </summary>
	public virtual int	getConditionStageNum(int conditionId)
	{
		if(!isCondition(conditionId)){
			return -1;
		}
		int value = 0;
		ConditionStage cond = _aCondition[conditionId] as ConditionStage;
		if(cond != null && cond is ConditionStage){
			value = (cond as ConditionStage).m_stageValue;
		}
		if(value == -1){
			return -1;
		}

		int stage = 0;
		stage += (value == -1)? 0 : value;

		return Mathf.Min(stage, 2);
	}

	public virtual bool	isEtarnal(int conditionId)
	{
		return false;
	}

	public virtual void		addCondition(int conditionId)
	{
		_aAddedConditionId.Add(conditionId);
	}

	/// <summary>
	/// Permanent ids are refused and return false. Other ids are queued and removed in the next
	/// pass, after that pass's queued additions.
	/// </summary>
	public virtual bool		removeCondition(int conditionId)
	{
		// 永続コンディションなら、リストから削除しない
		if(_aPermanenceConditionId.IndexOf(conditionId) >= 0){
			return false;
		}

		// 要求リストへ
		_aRemovedConditionId.Add(conditionId);
		return true;
	}

	// 実行待ちコンディションを全て破棄
	public virtual void		clearCondition()
	{
		// The next pass handles this flag before anything else and discards both queues.
		_bRequestClear = true;
	}

	/// <summary>
	/// Duplicates are not checked. Permanent ids reach the monster only once applyPermanence queues
	/// them as additions.
	/// </summary>
	public void	addPermanence(int conditionId)
	{
		_aPermanenceConditionId.Add(conditionId);
	}

	// 永続コンディションを反映
	public void	applyPermanence()
	{
		foreach(int id in _aPermanenceConditionId){
			addCondition(id);
		}
	}

	public bool	isPermanence(int conditionId)
	{
		return _aPermanenceConditionId.Contains(conditionId);
	}

	// いずれかのグッドなステートがかかっているか
	public virtual bool		isGoodCondition()
	{
		List<int>	goodArray = ConditionDataManager.getInstance().getGoodConditionArray();
		int goodCount = 0;
		foreach(int id in goodArray){
			if(isCondition(id)){
				goodCount++;
			}
		}
		return	0 < goodCount;
	}

	// 被ダメージの変化
	public DamageInfo	calcDamageDeffence(DamageInfo dmg, AbilityParam ability)
	{
		// Each condition's own hook runs first, then the reductions of ids 31 and 27 in that fixed
		// order, so those percentages apply to damage that has already been adjusted.
		foreach(Condition cond in _aCondition.Values){
			if(cond != null){
				dmg = cond.calcDamageDeffence(dmg, ability);
			}
		}

		if(isCondition(31)){
			ConditionDaibougyo daibougyo = _aCondition[31] as ConditionDaibougyo;
			if(daibougyo != null){
				dmg = daibougyo.calcDamageDaibougyo(dmg, ability);
			}
		}
		if(isCondition(27)){
			ConditionFubaha fuubaha= _aCondition[27] as ConditionFubaha;
			if(fuubaha != null){
				dmg = fuubaha.calcDamageFubaha(dmg, ability);
			}
		}
		return dmg;
	}

	// 各ステータス上昇値
	// 強化
	public int m_atkUpStage{get{return _calcStage( 21, 12);}}
	public int m_defUpStage{get{return _calcStage( 22, 13);}}
	public int m_aglUpStage{get{return _calcStage( 23, 14);}}
	public int m_intUpStage{get{return _calcStage( 24, 15);}}
	
	public int m_fubahaUpStage{get{
		int value = getConditionStageNum(27);
		return (value == -1)? 0 : value;
		}}

	// 独自の計算を持つコンディションのステージステータス計算
	public virtual int		getResistStage(int resistType)
	{
		int result = 0;
		foreach(Condition cond in _aCondition.Values){
			if(cond != null){
				ConditionResist resist = cond as ConditionResist;
				if(resist != null){
					result += resist.getResistStage(resistType);
				}
			}
		}
		return result;
	}

	public ArrayList m_aAutoEndBadConditionId{get{return _aAutoEndBadConditionId;}}
	public void clearAutoEndBadConditionId()
	{
		_aAutoEndBadConditionId = new ArrayList();
	}
	private ArrayList _aAutoEndBadConditionId = new ArrayList();

	/// <summary>
	/// A new list is built on every read.
	/// </summary>
	public virtual List<int> m_aNearEndConditionId{
		get {
			List<int> _aConditionId = new List<int>();

			foreach (Condition cond in _aCondition.Values) {
				if (cond != null && cond.m_bNearEnd) {
					_aConditionId.Add(cond.m_id);
				}
			}
			return _aConditionId;
		}
	}

	protected Hashtable	m_aCondition{
		get{ return _aCondition;}
	}

	/// <summary>
	/// A new snapshot is built on each read; null entries left by removed conditions are skipped.
	/// </summary>
	public List<ConditionInfo>	m_availableConditionInfo{
		get{
			List<ConditionInfo> list = new List<ConditionInfo>();
			foreach (int id in m_aCondition.Keys) {
				if (m_aCondition [id] != null) {
					list.Add (new ConditionInfo(id,
					                            getConditionStageNum (id),
					                            (m_aCondition [id] as Condition).m_bNearEnd));
				}
			}
			return list;
		}
	}

	/// <summary>
	/// Ids stored as opposing pairs, which _getInvCondition reads as index 0 with 1, 2 with 3, and
	/// so on.
	/// </summary>
	protected static ArrayList _A_RANK_CONDITION_ID = new ArrayList(new int[]{
		28,
		18,
    });
	/// <summary>
	/// Up and down stage ids stored in pairs; 27 is paired with -1, so it has no opposite and only
	/// stacks.
	/// </summary>
	protected static ArrayList _A_RANK_CONDITION_ID_STAGE = new ArrayList(new int[]{
		21,
		12,
		22,
		13,
		23,
		14,
		24,
		15,
		27,
		-1,
	});
	public void		_addRemoveCondition()
	{
		// 全てのコンディションをクリア
		if(_bRequestClear){
			// A clear request takes the whole pass: queued additions and removals are discarded,
			// and nothing is added this frame.
			_bRequestClear = false;
			_clearAllCondition();
			return;
		}

		// コンディションの追加
		if(_aAddedConditionId.Count > 0){
			foreach(int addCond in _aAddedConditionId){
				// _addConditionStage fully handles stage ids; other ids continue here.
				bool	bConditionStage = _addConditionStage(addCond);
				if(!bConditionStage){
					Condition hasCond = ASutil.GetHash(_aCondition, addCond) as Condition;
					if(hasCond == null){
						
						// 特殊コンディションの処理
						bool bExChenge = false;
						switch(addCond){
						case 1:		// 毒
							// Id 1 is not added while id 2 is active, and adding id 2 removes id 1
							// without an end message.
							if(isCondition(2)){
								bExChenge = true;
							}
							break;
						case 2:		// 猛毒
							_removeNowCondition(1, false);
							break;
						case 4:		// 混乱
							// 思考ロジックが変わるので再更新する
							m_mons.m_aiProf.resetAIThink();
							break;
						default:
							// コンディションの相性を表し、相性が良い対抗コンディションがかかってます場合は、提示されたコンディションをつけず、既にあるコンディションを消す
							int invCondition = _getInvCondition(addCond, _A_RANK_CONDITION_ID);
							if(invCondition >= 0 && isCondition(invCondition)){
								_removeNowCondition(invCondition);
								bExChenge = true;
							}
							break;
						}

						// コンディションをセット
						if(!bExChenge){
							_addNowCondition(addCond);
						}
					}else{
						// Reapplying an active condition only restarts its auto-end timer.
						hasCond.resetAutoEndFrame();
					}
				}
			}
			// The queue is replaced with a new list once the loop over it has finished.
			_aAddedConditionId = new ArrayList();
		}

		// コンディションの除去
		if(_aRemovedConditionId.Count > 0) {
			foreach(int removeCond in _aRemovedConditionId){
				_removeNowCondition(removeCond);
			}
			_aRemovedConditionId = new ArrayList();
		}
	}

	protected void	_clearAllCondition()
	{
		_aAddedConditionId = new ArrayList();
		_aRemovedConditionId = new ArrayList();
		ArrayList removeConditionArray = new ArrayList();
		foreach(Condition cond in _aCondition.Values) {
			if(cond != null){
				removeConditionArray.Add(cond.m_id);
			}
		}

		// Ids are copied out first for the same enumeration reason as in _endCheckCondition.
		foreach(int removeId in removeConditionArray){
			_removeNowCondition(removeId);
		}
	}

	// ステージコンディションの掛け重ね処理
	protected bool _addConditionStage(int conditionId)
	{
		// 逆コンディションの有無
		int invConditionId = _getInvCondition(conditionId, _A_RANK_CONDITION_ID_STAGE);
		// Only ids that appear in the stage list take the stage path.
		if(invConditionId < 0 && AScomp.indexOf(_A_RANK_CONDITION_ID_STAGE, conditionId) < 0) {
			return false;	// ステージでなかった -> 通常処理へ
		}

		// 逆コンディションがあるか
		ConditionStage invCond = ASutil.GetHash(_aCondition, invConditionId) as ConditionStage;
		// An active opposite absorbs the new stage. With 13 at stage 1, adding 22 drops 13 to 0
		// and removes it, and 22 is not added.
		if(invCond != null) {
			// あった
			invCond.addStageValue(-1);
			
			if( invCond.m_stageValue == 0) {
				_removeNowCondition(invConditionId);
			}else{
				_mons.updateConditionStage();
			}
		}else{
			// なかった：自分のステージを調べる
			ConditionStage cond = ASutil.GetHash(_aCondition, conditionId) as ConditionStage;
			// Reapplying a stage condition that is already active restarts its timer and adds one
			// stage; callers of getConditionStageNum read at most 2.
			if(cond != null) {
				// あった
				cond.resetAutoEndFrame();
				cond.addStageValue(1);
				_mons.updateConditionStage();
			}else {
				// なかった
				_addNowCondition(conditionId);
			}
		}

		return true;
	}

	protected int _getInvCondition(int conditionId, ArrayList list)
	{
		int index = AScomp.indexOf(list, conditionId);
		if(index < 0) {
			return -1;	// ステージでなかった -> 通常処理へ
		}

		// Swaps to the partner index: index 3 gives par 1 and 3 - 1 + 0 = 2, while index 2 gives 2
		// - 0 + 1 = 3.
		int par = index % 2;
		index = index - par + (1-par);
		return AScomp.toInt(list[index]);
	}

	protected Condition		_addNowCondition(int conditionId)
	{
		Condition condition = ASutil.GetHash(_aCondition, conditionId) as Condition;
		// An id that is already active returns null and is left untouched.
		if(condition != null){
			return null;
		}

		// Existing conditions learn of the new id before it is created, so any removal they queue
		// in response runs after this add.
		foreach(Condition	cond in _aCondition.Values){
			if(cond != null){
				cond.addNewCondition(conditionId);
			}
		}

		// 状態異常コンディションオブジェクト生成
		condition = _createCondition(conditionId);

		// 追加
		_aCondition[condition.m_id] = condition;

		// 発動
		_mons.startCondition(condition.m_id);

		return condition;
	}

	/// <summary>
	/// Releases the condition and keeps its key with a null value, which isCondition and every loop
	/// here treat as absent. It then tells the monster, which shows an end message only when
	/// bEndMes is true.
	/// </summary>
	protected void		_removeNowCondition(int conditionId, bool bEndMes = true)
	{
		Condition condition = ASutil.GetHash(_aCondition, conditionId) as Condition;
		if(condition != null){
			condition.release();

			switch(conditionId) {
			case 4:		// 混乱
				// 思考ロジックが変わるので再更新する
				m_mons.m_aiProf.resetAIThink();
				break;
			}

			// キャンセル
			_aCondition[conditionId] = null;

			// 終了
			_mons.endCondition(conditionId, bEndMes);
		}
	}

	protected virtual Condition	_createCondition(int conditionId)
	{
		Condition 	condition = _conditionFactory.create(this, conditionId);

		_mons.conditionMessage(conditionId);

		float valueScale = 1.0f;
		// バッドコンディションは回復力強化/低下の恩恵を受ける
		if(condition.m_bBadCondition){
			valueScale = _mons.calcBadConditionHealFrameScale(valueScale);
		}

		// The scale must be set before resetAutoEndFrame, which re-rolls the timer with it and
		// replaces the constructor's unscaled roll.
		condition.m_autoEndFrameScale = valueScale;
        // コンディションの設定
		condition.resetAutoEndFrame();

		return condition;
	}

    /// <summary>
    /// The up stage minus the down stage, clamped to -2..2: id 21 at 2 and id 12 at 1 gives 1.
    /// </summary>
    private int _calcStage(int upConditionId, int downConditionId)
    {
        int value = getConditionStageNum(upConditionId);
        value = (value == -1)? 0 : value;
		int down = getConditionStageNum(downConditionId);
		down = (down == -1)? 0 : -down;

        int stage = value + down;
        return Mathf.Max(Mathf.Min(stage, 2), -2);
    }

	protected BattleMonster		_mons;
	protected ArrayList			_aAddedConditionId;
	protected ArrayList			_aRemovedConditionId;
	protected ArrayList			_aPermanenceConditionId;
	private   bool				_bRequestClear;
	/// <summary>
	/// Active conditions keyed by id; values may be null after removal.
	/// </summary>
	private Hashtable			_aCondition;

	protected ConditionFactory	_conditionFactory;
}
