/*
 * Inventory entry for an owned item: a ProfileItem plus held count, expiry and the amount added in
 * the latest grant. It is filled from server data by setProfile or duplicated with clone.
 */
using System.Collections;
using UnityEngine;

/**
 * アイテム実体 (ProfileItem継承)
 */
public class ProfileItemInventory : ProfileItem
{
	protected int _num = 0;
	protected int _expire = -1;
	protected int _latestAdd;
	
	
	/**
	* コンストラクタ
	* @param id アイテムID
	* @param num 所持アイテム数
	*/
	public ProfileItemInventory(int category = -1, int id = -1, int num = 0, int expire = -1, int latestAdd = 0) : base(category, id)
	{
		_num = num;
		_expire = expire;
		_latestAdd = latestAdd;
	}
	
	// 該当アイテム数
	public int m_num { 
		get{ return _num; } 
		set{ _num = value; }
	}
	public int m_expire { get{ return _expire; } set{ _expire = value; } }
	/* 一度に追加されたアイテム数 */
	public int m_latestAdd { get{ return _latestAdd; } }


	/**
	* プロフィールを設定
	*
	* @param objectData ロードしたプロフィール
	*
	*/
	public override void setProfile(Hashtable objectData)
	{
		base.setProfile(objectData);
		// ランクアップ石は999まで、それ以外は99まで
		int stackMax = 99;
		// Caps the stored count: 1200 rank-up stones become 999, and 150 of any other category
		// become 99. Mathf.Min only limits from above, so low values are kept as they are.
		if(m_category == ProfileItem.CATEGORY_RANKUP)
		{ 
			stackMax = 999;
		}

		_num = Mathf.Min(AScomp.toInt(objectData["num"]), stackMax);
		_expire = AScomp.toInt(objectData["expireDate"]);
		_latestAdd = AScomp.toInt(objectData["latestAdd"]);
	}


	/**
	* クローンの作成
	*
	* @return 新しく情報をコピーしたインスタンス
	*/
	public ProfileItemInventory clone()
	{
		// Builds a new instance from the spec's category and id plus the three counters.
		ProfileItemInventory ret = new ProfileItemInventory(
			this._spec.m_category,
			this._spec.m_id,
			this._num,
			this._expire,
			this._latestAdd
			);
		
		return ret;
	}
}
