/*
 * Keeps one shared list of quests built from the quest tables in server replies.
 * updateAcceptEquest adds a quest or refreshes it by id and may raise its clear flag. The list
 * queries filter the same list by place, state or attain kind. Loading ends at once because the
 * data comes with the replies. A clear flag stays set until resetClearFlag, so
 * getFinishedEquestAry reports every quest cleared since the last reset.
 */
using System.Collections;

/// <summary>
/// Stands in for the missing manager of the map's quests: it keeps the quests that the server
/// reports (each reply's quest tables carry the quest's data and state), marks the ones cleared
/// by the latest reply, and answers the map, the battle result and the scripts about them.
/// </summary>
public class EquestManager
{
	/// <summary>
	/// Created on the first getInstance call; initialize empties the list but keeps this same
	/// instance.
	/// </summary>
	private static EquestManager _instance = null;

	/// <summary>
	/// Equest objects in the order they were first seen; findEquest searches them one by one.
	/// </summary>
	private ArrayList _aEquest = new ArrayList();
	private bool _bLoadEnd = true;
	/// <summary>
	/// False while the request from sendFinishDelivery is out, and set back to true in its reply
	/// callback.
	/// </summary>
	private bool _bFinishDeliveryEnd = true;

	public static EquestManager getInstance()
	{
		if (_instance == null) {
			_instance = new EquestManager();
		}
		return _instance;
	}

	public void initialize()
	{
		_aEquest = new ArrayList();
		_bLoadEnd = true;
		_bFinishDeliveryEnd = true;
	}

	//! クエストの情報は返信に含まれるので、読み込みはすぐ終わる
	public void loadEquestData(ZnCallback.DefaultCallback cbEnd)
	{
		// The callback runs before this method returns, not on a later frame.
		_bLoadEnd = true;
		if (cbEnd != null) cbEnd();
	}

	public bool isEndLoadEeuqstData()
	{
		return _bLoadEnd;
	}

	public Equest findEquest(int id)
	{
		foreach (Equest equest in _aEquest) {
			// Returns the first quest with the id, or null when none matches.
			if (equest.m_id == id) return equest;
		}
		return null;
	}

	//==============================================================================
	// サーバーの情報
	//------------------------------------------------------------------------------
	/// <summary>
	/// Adds the quest or updates it from the reply. It counts as cleared by this reply when bAttain
	/// says so or its state is finished.
	/// </summary>
	public void updateAcceptEquest(Hashtable o, bool bAttain = false)
	{
		// The reply's id decides whether a new quest is made or the existing one is refreshed
		// through setProfile.
		Equest equest = findEquest(AScomp.toInt(o["id"]));
		if (equest == null) {
			equest = new Equest(o);
			_aEquest.Add(equest);
		} else {
			equest.setProfile(o);
		}
		// The flag is only ever raised here; a later update whose state is no longer finished
		// leaves an earlier true in place until resetClearFlag.
		if (bAttain || equest.m_state == (int)Equest.STATE.eSTATE_FINISHED) {
			equest.m_clearFlag = true;
		}
	}

	public void overwriteAcceptEquest(Hashtable o)
	{
		// Same as updateAcceptEquest without bAttain, so the quest is marked cleared only when its
		// state is finished.
		updateAcceptEquest(o);
	}

	//! 返信の進行度で討伐の条件を満たすか
	public bool checkEQuestAttainHunt(Hashtable o)
	{
		Equest equest = findEquest(AScomp.toInt(o["id"]));
		// A quest that is not in the list, or has no current phase, never meets the hunt
		// condition.
		if (equest == null || equest.m_currentPhaseData == null) return false;
		EquestAttainHuntData hunt = equest.m_currentPhaseData.m_attainData as EquestAttainHuntData;
		// Example: with m_numMons 5, a reply progress of 5 or more returns true and 4 returns
		// false; an attain condition that is not a hunt returns false.
		return hunt != null && AScomp.toInt(o["progress"]) >= hunt.m_numMons;
	}

	//! 報酬を持ち物に加える
	public void addAcceptEQuestReward(ArrayList aReward)
	{
		foreach (Hashtable reward in aReward) {
			ProfileSystem.m_profileUser.addItemProfile(reward);
		}
	}

	//! 借りていた品物を返す
	public void subAcceptEQuestItems(ArrayList aItem)
	{
		foreach (Hashtable item in aItem) {
			// The clone leaves the reply table unchanged while its num is negated; num 3 becomes
			// -3, so addItemProfile takes three away.
			Hashtable sub = item.Clone() as Hashtable;
			sub["num"] = -AScomp.toInt(item["num"]);
			ProfileSystem.m_profileUser.addItemProfile(sub);
		}
	}

	//! type 2: ひとつ前のフェイズの受注可能状態に戻す
	public void updateSystemEquest(int id, int type)
	{
		Equest equest = findEquest(id);
		// Other types are ignored; type 2 changes only the state and leaves the clear flag as it
		// is.
		if (equest != null && type == 2) {
			equest.m_state = (int)Equest.STATE.eSTATE_BEFORE_START;
		}
	}

	//! 納品の完了を送る
	public void sendFinishDelivery(int id)
	{
		// Callers poll isEndFinishDelivery, which returns false from here until the reply arrives,
		// whatever the result.
		_bFinishDeliveryEnd = false;
		NetMediator.getInstance().request(new NetTaskEQuestOrderEntry(delegate(NetResult res) {
			_bFinishDeliveryEnd = true;
		}, id, true));
	}

	public bool isEndFinishDelivery()
	{
		return _bFinishDeliveryEnd;
	}

	//==============================================================================
	// 一覧
	//------------------------------------------------------------------------------
	public ArrayList getFinishedEquestAry()
	{
		ArrayList aFinished = new ArrayList();
		foreach (Equest equest in _aEquest) {
			if (equest.m_clearFlag) aFinished.Add(equest);
		}
		return aFinished;
	}

	public void resetClearFlag()
	{
		foreach (Equest equest in _aEquest) {
			equest.m_clearFlag = false;
		}
	}

	//! その拠点で受けられる依頼
	public ArrayList getDishonorEquestList(PlaceSpec place)
	{
		ArrayList aList = new ArrayList();
		foreach (Equest equest in _aEquest) {
			// Every quest whose data names this place is listed, whatever its state.
			if (equest.m_data.m_placeId == place.m_placeId) aList.Add(equest);
		}
		return aList;
	}

	private ArrayList _getAcceptQuest(PlaceSpec place, bool bHunt)
	{
		ArrayList aList = new ArrayList();
		foreach (Equest equest in _aEquest) {
			// Both kinds of search look only at quests in progress that have a current phase.
			if (equest.m_state != (int)Equest.STATE.eSTATE_UNDER_PROGRESS || equest.m_currentPhaseData == null) continue;
			EquestAttainData attain = equest.m_currentPhaseData.m_attainData;
			if (bHunt) {
				EquestAttainHuntData hunt = attain as EquestAttainHuntData;
				// A hunt matches on the world and area of its field, not on the exact place.
				if (hunt != null && hunt.m_fieldSpec.world == place.world && hunt.m_fieldSpec.area == place.area) aList.Add(equest);
			} else {
				EquestAttainMoveData move = attain as EquestAttainMoveData;
				EquestAttainDeliveryData delivery = attain as EquestAttainDeliveryData;
				// A move condition's place is used first and a delivery's place otherwise; any
				// other attain kind gives null and is skipped.
				PlaceSpec spec = (move != null) ? move.m_placeSpec : (delivery != null) ? delivery.m_placeSpec : null;
				if (spec != null && spec.isArea(place)) aList.Add(equest);
			}
		}
		return aList;
	}

	//! 受注中の討伐クエスト(そのエリア)
	public ArrayList getAcceptHuntQuest(PlaceSpec place)
	{
		return _getAcceptQuest(place, true);
	}

	//! 受注中の移動・納品クエスト(そのエリア)
	public ArrayList getAcceptMoveQuest(PlaceSpec place)
	{
		return _getAcceptQuest(place, false);
	}

	//! 今いるエリアの討伐クエスト
	public ArrayList getCurrentCourseWanted()
	{
		return getAcceptHuntQuest(ProfileSystem.m_profileUser.m_placeSpec);
	}

	public FieldSpec getFieldSpec(Equest equest)
	{
		// The quest must have a current phase; a condition that is not a hunt gives null.
		EquestAttainHuntData hunt = equest.m_currentPhaseData.m_attainData as EquestAttainHuntData;
		return (hunt != null) ? hunt.m_fieldSpec : null;
	}

	//! 受注中でクリアしていない数
	public int getEquestNoneClearNum()
	{
		int num = 0;
		foreach (Equest equest in _aEquest) {
			// Counts every quest in progress; the clear flag plays no part.
			if (equest.m_state == (int)Equest.STATE.eSTATE_UNDER_PROGRESS) num++;
		}
		return num;
	}

	public int getEquestListMax()
	{
		return _aEquest.Count;
	}
}
