/*
 * Describes an item needed to take part in a multiplayer quest: its category, id, required count,
 * and the item data looked up from them. Values are read from a Hashtable, and clone builds a new
 * instance through that same constructor.
 */
using System.Collections;



/**

 * 	マルチクエストに乱入するためのアイテム情報
 */



public class MultiRequireItemInfo {

	// =======================================================

	// メンバ変数

	// =======================================================

	

	public MultiRequireItemInfo( Hashtable data ){

		// A null table leaves every field at its default, with 0 for the ints and null for
		// m_itemData.
		if(data == null) {

			return;

		}



		// The direct (int) casts unbox, so each value must be a boxed int. A boxed long or a
		// missing key would throw.
		m_category = (int)data["category"];

		m_id = (int)data["id"];

		m_num = (int)data["num"];

		m_itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromId(m_category, m_id);

	}

	

	public int m_category { get; private set; }

	public int m_id { get; private set; }

	public int m_num { get; private set; }

	public ProfileItemData	m_itemData { get; private set; }



	/// <summary>
	/// Only the three numbers are copied. m_itemData is looked up again by the constructor rather
	/// than shared.
	/// </summary>
	public MultiRequireItemInfo clone() {

		Hashtable clone = new Hashtable();

		

		clone["category"]	= this.m_category;

		clone["id"]			= this.m_id;

		clone["num"]		= this.m_num;



		return new MultiRequireItemInfo(clone);

	}

};
