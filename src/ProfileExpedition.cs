/*
 * Holds the expedition state sent by the server: whether a free attempt is available, coupon use
 * and count, the current challenge campaign, a new flag, seconds left on the free attempt, and the
 * set of running campaign ids. setProfile overwrites all of these from one Hashtable, and the
 * getters only read them, so values stay as of the last load. isValidCampaign checks an id against
 * the set that setProfile refills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ProfileExpedition
{
	private bool _bFree;				// 無料で挑戦出来る
	private bool _bUseCoupon;			// クーポン使用
	private int _numCoupon;				// クーポン枚数
	private int _campaignId;			// チャレンジキャンペーン
	private int _freeLastTime;			//無料だったらあと何秒か
	
	private readonly HashSet<int> _aCampaignId = new HashSet<int>();	//開催中のチャレンジキャンペーン

	// Constructor.
	public ProfileExpedition()
	{
		this._bFree = false;
        this._bUseCoupon = false;
	}

	public bool m_bFree{
		get{
			return _bFree;
		}
	}

	public bool m_bUseCoupon{
		get{
			return _bUseCoupon;
		}
	}

	public int m_numCoupon{
		get{
			return _numCoupon;
		}
	}

	public bool m_bNew{
		get;
        private set;
	}

	public int m_campaignId{
		get{
			return _campaignId;
		}
	}

	public int m_freeLastTime{
		get{
			return _freeLastTime;
		}
	}

	public HashSet<int> m_aCampaignId {
		get {
			return _aCampaignId;
		}
	}
	
	/// <summary>
	/// True only for a positive count, so 0 or a negative count both read as having no coupon.
	/// </summary>
	public bool m_bHasCoupon {
		get {
			return 0 < _numCoupon;
		}
	}
	
	// Server → Client
	public void	setProfile(Hashtable data)
	{
		this._bFree = AScomp.toBoolean(data["bFree"]);
		this._bUseCoupon = AScomp.toBoolean(data["bUseCoupon"]);

		this._numCoupon = AScomp.toInt(data["numCoupon"]);
		// Coupon use is forced off when the count is exactly 0, whatever the server's bUseCoupon
		// said.
		if (_numCoupon == 0) {
			this._bUseCoupon = false;
		}
		this._campaignId = AScomp.toInt(data["campaignId"]);

		this.m_bNew = AScomp.toBoolean(data["bNew"]);
		this._freeLastTime = AScomp.toInt(data["freeLastTime"]);
		
		// Cleared first so ids from an earlier load don't linger; if aCampaignId is absent the set
		// stays empty.
		m_aCampaignId.Clear();
		if (data["aCampaignId"] != null) {
			var list = data["aCampaignId"] as ArrayList;
			// Each element is unboxed to int, and a repeated id is stored once.
			foreach (int id in list) {
				m_aCampaignId.Add(id);
			}
		}
	}
	
	public void checkNexyDay(){
	}

	public bool isValidCampaign(int campaignId) {
		// True only if the id was in the aCampaignId list of the last setProfile call.
		return m_aCampaignId.Any (p => p == campaignId);
	}
}
