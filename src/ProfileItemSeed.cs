/*
 * Seed item profile. setXml stores the effect attribute in m_statusId, and m_statusText maps that
 * id to a seed message id and fetches the text on every read.
 */
using UnityEngine;


//---------------------
// 種
//---------------------
public class ProfileItemSeed : ProfileItemData
{
	public int m_statusId;
	
	/**
	* 効果のテキストを取得
	*/
	public string m_statusText
	{
		get
		{
			int textId = MessageManager.MGID_SEED_0;

			switch(this.m_statusId)
			{
			case 0:
				textId = MessageManager.MGID_SEED_0;
				break;
				
			case 1:
				textId = MessageManager.MGID_SEED_1;
				break;
				
			case 2:
				textId = MessageManager.MGID_SEED_2;
				break;

			case 3:
				textId = MessageManager.MGID_SEED_3;
				break;

			case 4:
				textId = MessageManager.MGID_SEED_4;
				break;

			case 5:
				textId = MessageManager.MGID_SEED_5;
				break;

			// Ids 0 to 5 map one-to-one; any other value, negative included, falls back to the
			// id-0 message.
			default:
				textId = MessageManager.MGID_SEED_0;
				break;
			}

			return MessageManager.getInstance().getMessage(textId);
		}
	}
	
	
	/**
	* XMLをプロフィールに設定し、名前引きできる形にして返す
	*
	* @param dataXml アイテムデータxml
	*/
	public override void setXml(XMLNode dataXml)
	{
		base.setXml(dataXml);
		
		m_statusId = AScomp.toInt(dataXml["@effect"]);
	}
}
