using UnityEngine;


/**
* 冒険に重要なアイテム
*/
public class ProfileItemImportant : ProfileItemData
{
	/**
	* XMLをプロフィールに設定し、名前引きできる形にして返す
	*
	* @param dataXml アイテムデータxml
	*
	*/
	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);
	}
}
