using UnityEngine;
using System.Collections;

/// <summary>
/// ストーリー開始時のアイテム効果情報
/// </summary>
public class CourceItemEffect {
    /// <summary>
    /// 設定タイプ
    /// </summary>
    protected   int         _category;
    /// <summary>
    /// 対象アイテム
    /// </summary>
    protected   int         _id;
    /// <summary>
    /// ターゲットリスト
    /// </summary>
    protected   ArrayList   _aTarget;

    /// <summary>
	/// コンストラクタ
	/// </summary>
    public CourceItemEffect(int category, int id, ArrayList aTarget) {
        _category = category;
        _id = id;
        // A shallow copy is taken so later changes to the caller's list do not change the stored
        // targets.
        _aTarget = aTarget.Clone() as ArrayList;
	}

	/// <summary>
	/// 解放
	/// </summary>
	/// <returns></returns>
	public void		release() {
        // After release, m_aTarget is null and getNetCourceItemEffect would fail.
        _aTarget = null;
	}

	/// <summary>
	/// 設定タイプを取得する
	/// </summary>
	public int			m_category {
        get { return _category; }
	}

    /// <summary>
    /// アイテムＩＤを取得する
    /// </summary>
    public int          m_id {
        get { return _id; }
    }

    /// <summary>
    /// ターゲットリスト
    /// </summary>
    public ArrayList    m_aTarget {
        get { return _aTarget; }
    }

    /// <summary>
    /// ネット送信用オブジェクトを取得
    /// </summary>
    /// <returns></returns>
    public object       getNetCourceItemEffect() {
        Hashtable       table = new Hashtable();
        table["category"] = m_category;
        table["id"] = m_id;
        // Another copy is sent, so the receiver cannot alter the stored target list.
        table["aTargetMons"] = m_aTarget.Clone() as ArrayList;
        return table;
    }
}
