/*
 * Keeps the monsters shown on the edit screen, rebuilt from the user profile's monster list. It
 * also keeps two counts derived from that list: monsters in the carriage party, and how many of
 * those are dead. initialize() and removeMonsters() both recount through _update(), while
 * varifySkills changes one monster's skills in place without recounting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SkillSynthesizeEditData
{
	// コンストラクタ.
	public SkillSynthesizeEditData()
	{
		m_aMonster = new List<ProfileMonster>();
	}

	// プロパティ.
	public List<ProfileMonster> m_aMonster { get; private set; }

	public int Count { get { return m_aMonster.Count; } }

	public int m_numStartingMember { get; private set; }

	public int m_numStartingMemberDead { get; private set; }

	// 初期化処理.
	public void initialize()
	{
		// ユーザデータからモンスターの配列を作り直します.
		m_aMonster = new List<ProfileMonster>(
			ProfileSystem.m_profileUser.m_aMonsterList.ToArray(typeof(ProfileMonster)) as ProfileMonster[]
		);

		// 情報更新.
		this._update();
	}

	// 解放処理.
	public void release()
	{
		// 要素クリア.
		m_aMonster.Clear();
		m_aMonster = null;
	}

	// モンスターを更新する.
	public void varifySkills(Hashtable updateHash)
	{
		int id = AScomp.toInt(updateHash["id"]);
		// Unknown ids are ignored, and if ids repeat only the first match is updated.
		ProfileMonster targetMonster = m_aMonster.FirstOrDefault(p => p.m_uniqId == id);
		if (targetMonster != null)
		{
			ArrayList skillArray = updateHash["aSkill"] as ArrayList;
			targetMonster.setSkillArray(skillArray);
		}
	}

	// レスポンスから来た情報通りにモンスターを削除します.
	public void removeMonsters(List<ProfileMonster> aDeleteMonster)
	{
		// 削除モンスターのIDを抽出して、ユーザーデータから削除.
		HashSet<int> aUniqueId = new HashSet<int>(
			aDeleteMonster.Select(p => p.m_uniqId).ToList()
		);
		// Ids go into a set first, so each monster is removed from the user profile once even if
		// the list repeats it.
		foreach (int targetId in aUniqueId)
		{
			ProfileSystem.m_profileUser.removeMonster(targetId);
		}

		// 現在の画面に表示されているモンスターから削除した情報を消す.
		m_aMonster = m_aMonster.Where(p => !aUniqueId.Contains(p.m_uniqId)).ToList();

		// 情報更新.
		this._update();
	}

	// 情報の更新.
	private void _update()
	{
		// 合成装着対象の数を確認しておく.
		m_numStartingMember = 0;
		// Example: three party monsters with one dead give 3 and 1. Monsters outside the party
		// count toward neither total.
		m_numStartingMemberDead = 0;

		// 出撃枠にいるモンスターを調べる.
		var members = from p in m_aMonster
					  where p.m_bCarriageParty
					  select p;
		foreach (var member in members)
		{
			// 参加枠にいるモンスターを数える.
			m_numStartingMember++;

			// 失神枠かどうか.
			if (member.m_bDead)
			{
				m_numStartingMemberDead++;
			}
		}
	}
}
