using UnityEngine;

//------------------------------
// 肉
//------------------------------
public class ProfileItemMeat : ProfileItemData
{
	/*** property */
	private float _scoutAv;// 出現確立変更率

	/*** getter */
	public float m_scoutAv         { get{ return _scoutAv; } }


	/**
	* 出現確立を計算して加算
	*
	* @param basePer ベース出現確立
	* @param ratio 変更率かける値
	* @param effectType 効果アップタイプ
	* @param effectValue アップ値
	*
	* @return 加算した結果
	*/
	public float addAvg(float basePer, float ratio, int effectType, int effectValue)
	{
		// Default bonus is the base appear rate times ratio; effect types 0 and 1 change it.
		float extraPer = this._scoutAv * ratio;
		
		if(effectType == 0) // 数値のアップ
		{	
			// Type 0 replaces the bonus with a flat effectValue, discarding the scoutAv-based
			// amount.
			extraPer = (float)effectValue;
		}
		else if(effectType == 1) // パーセンテージのアップ
		{	
			// Type 1 scales by percent and rounds up to one decimal. For example, 2.0 at 15 gives
			// 2.0 × 1.5 = 3.0, then ceil(3.0) / 10 = 0.3.
			extraPer *= (float)effectValue / 100.0f * 10.0f;
			extraPer = Mathf.Ceil(extraPer) / 10.0f;
		}

		
		basePer += extraPer;

		return basePer;
	}

	
	/**
	* XMLをプロフィールに設定し、名前引きできる形にして返す
	*
	* @param dataXml アイテムデータxml
	*/
	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);
		
		_scoutAv = AScomp.toFloat(dataXml["@appear_av"]);
	}
}
