/*
 * Supplies delay bonus values. Players get the four player table values in random order, and
 * enemies get the fixed enemy table. Once setResumeData stores non-null data, the next
 * getPlayerDelays call returns a copy of it if it is non-empty and then drops the flag, so later
 * calls shuffle again.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class MultiActionDelayBonusManager
{
	private static float[] _PLAYER_TABLE = new float[] {
		0.05f,
		0.2f,
		0.5f,
		1f,
	};

	private static float[] _ENEMY_TABLE = new float[] {
		0f,
		0.15f,
		0.3f,
	};

	//====================
	// 再開データ保持用
	//====================
	private MultiActionDelayContainer resumed;

	// 再開情報を受信したときに取得できるかどうか
	private bool _bIsAvailableResumeData;

	//====================
	// 処理
	//====================
	public MultiActionDelayBonusManager()
	{
	}

	public void setResumeData(MultiBattleResumeDataContainer data)
	{
		if (data.m_actionDelayBonus != null) {
			resumed = data.m_actionDelayBonus;
			_bIsAvailableResumeData = true;
		}
	}

	// テーブルから適当な値を取得して返す
	public List<float> getPlayerDelays(ZnRandom random)
	{
		// 再開情報をもっていたら
		if (_bIsAvailableResumeData && resumed != null && resumed.Count > 0) {
			// 再開情報から取得できたのであればフラグを下げる
			_bIsAvailableResumeData = false;
			return resumed.ToList<float>();
		}

		// 再開情報をもってない場合
		var retlist = new List<float>();
		// Builds a shuffled order by seeding the list with the first value. Each later value is
		// inserted at a position drawn from random within the current list.
		retlist.Add(_PLAYER_TABLE[0]);
		for (int i = 1; i < _PLAYER_TABLE.Length; ++i) {
			retlist.Insert(random.getRange16(0, retlist.Count), _PLAYER_TABLE[i]);
		}
		return retlist;
	}

	public float[] getEnemyDelays()
	{
		// Returns the static array itself, so every caller shares one array.
		return _ENEMY_TABLE;
	}
}
