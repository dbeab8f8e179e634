/*
 * Ticket item profile. After the base parsing, setXml reads the unit attribute into m_unit, which
 * only this class sets.
 */
using UnityEngine;


//-----------------------------------------
// チケット
//-----------------------------------------
public class ProfileItemTicket: ProfileItemData
{
	public string m_unit { get; private set; }
	
	/**
	* XMLをプロフィールに設定し、名前引きできる形にして返す
	*
	* @param dataXml アイテムデータxml
	*
	*/
	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);
		
		m_unit = AScomp.toString(dataXml["@unit"]);
	}
}
