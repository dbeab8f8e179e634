/*
 * Holds two bonus values, one for the team and one for a campaign, and sends m_update subscribers
 * a memberwise copy whenever either changes through a setter, setData or forceNotify. A value of
 * -1 means the bonus is absent, and the m_bHas properties treat only values above zero as present.
 */
using System;

public class SkillSynthesizeBuff : ICloneable
{
	// アクション.
	public event Action<SkillSynthesizeBuff> m_update = (SkillSynthesizeBuff a) => { };

	// データ.
	private float _teamAddVal = -1f;
	private float _campaignAddVal = -1f;

	// プロパティ.
	public float m_teamAddVal
	{
		get
		{
			return _teamAddVal;
		}

		set
		{
			if(_teamAddVal != value)
			{
				_teamAddVal = value;
				_onUpdate();
			}
		}
	}

	public bool m_bHasBuffTeam
	{
		get
		{
			return (m_teamAddVal > 0f);
		}
	}

	public float m_campaignAddVal
	{
		get
		{
			return _campaignAddVal;
		}

		set
		{
			if(_campaignAddVal != value)
			{
				_campaignAddVal = value;
				_onUpdate();
			}
		}
	}

	public bool m_bHasBuffCampain
	{
		get
		{
			return (m_campaignAddVal > 0f);
		}
	}

	// コンストラクタ.
	public SkillSynthesizeBuff()
	{
	}

	// データの変化があれば通知.
	public void setData(NetResult res)
	{
		// チームスキルあるかどうか.
		if(res.data["teamAddVal"] != null)
		{
			// setData writes the backing fields directly rather than through the setters, so
			// exactly one notification follows even when both values change.
			_teamAddVal = AScomp.toFloat(res.data["teamAddVal"]);
		}
		else
		{
			_teamAddVal = -1f;
		}

		// キャンペーンスキルあるかどうか.
		if(res.data["eventAddVal"] != null)
		{
			_campaignAddVal = AScomp.toFloat(res.data["eventAddVal"]);
		}
		else
		{
			_campaignAddVal = -1f;
		}
	
		// 更新を通知.
		_onUpdate();
	}

	// 強制更新をかける.
	public void forceNotify()
	{
		// 更新を通知.
		_onUpdate();
	}

	// 破棄.
	public void release()
	{
		m_update = null;
	}

	// 更新処理.
	private void _onUpdate()
	{
		// Subscribers get a MemberwiseClone copy, so its float fields do not follow later changes
		// to this instance.
		m_update((SkillSynthesizeBuff)Clone());
	}

	// クローン.
	public virtual object Clone()
	{
		object data = MemberwiseClone();
		return data;
	}
}
