/*
 * Owns the parameter and supporter tables plus the effective couple limit, refreshes them from
 * server results, and passes itself to m_update subscribers after each refresh. updateBasicData
 * needs res.data to hold both table arrays, and getSupporterPercentage depends on it having run
 * first.
 */
using System;

public class SkillSynthesizeData
{
	// アクション.
	public event Action<SkillSynthesizeData> m_update = (SkillSynthesizeData a) => { };

	// プロパティ.
	public SkillSynthesizeParamTable m_paramTable { get; private set; }

	public SkillSynthesizeSupportTable m_supportTable { get; private set; }

	public int m_effectiveCoupleNum { get; private set; }

	// コンストラクタ.
	public SkillSynthesizeData()
	{
		m_paramTable = new SkillSynthesizeParamTable();
		m_supportTable = new SkillSynthesizeSupportTable();
		m_effectiveCoupleNum = 10;
	}

	// 基礎データの更新.
	public void updateBasicData(NetResult res)
	{
		// データをコピー.
		m_paramTable.update(res.data);
		m_supportTable.update(res.data);

		// 更新.
		m_update(this);
	}

	// 有効交尾数の更新.
	public void updateEffectiveCoupleNum(NetResult res)
	{
		// データをコピー.
		if(res.data["coupleMax"] != null)
		{
			// When coupleMax is absent the previous value, initially 10, is kept, but subscribers
			// are still notified.
			m_effectiveCoupleNum = AScomp.toInt(res.data["coupleMax"]);	// 上限数.
		}

		// 更新.
		m_update(this);
	}

	// 解放処理.
	public void release()
	{
		// 登録したActionをリセット.
		m_update = null;
	}

	// 強制更新を実施する.
	public void forceNotify()
	{
		// 更新を通知.
		m_update(this);
	}

	// サポーター追加値を取ってくる.
	public float getSupporterPercentage(ProfileMonster monster)
	{
		// テーブルから追加値を取得.
		return m_supportTable.getSupportAddValue(monster);
	}
}
