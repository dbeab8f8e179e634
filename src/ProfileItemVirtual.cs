/*
 * Virtual synthesis item profile. setXml keeps the base parsing and stores the icon attribute
 * string in the public m_swfFile field.
 */
using UnityEngine;


//-----------------------------------------
// 仮想合成アイテム
//-----------------------------------------
public class ProfileItemVirtual : ProfileItemData
{
	public string m_swfFile;
	
	/**
	* XMLをプロフィールに設定し、名前引きできる形にして返す
	*
	* @param dataXml アイテムデータxml
	*
	*/
	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);
		
		m_swfFile = AScomp.toString(dataXml["@icon"]);
	}
}
