/*
 * Rank-up stone profile. After the base parsing, setXml stores the bg attribute as m_bgLabel,
 * which only this class sets.
 */
using UnityEngine;

//------------------------------
// ランクアップ用の石
//------------------------------
internal class ProfileItemRankup : ProfileItemData
{
	public string m_bgLabel{ private set; get; }

	
	/**
	* XMLをプロフィールに設定し、名前引きできる形にして返す
	*
	* @param dataXml アイテムデータxml
	*
	*/
	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);
		
		this.m_bgLabel = AScomp.toString(dataXml["@bg"]);
	}
}
