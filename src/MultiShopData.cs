/*
 * Holds one shop selection: a private copy of the chosen item's data, the quantity, the maximum
 * quantity and the trade type (0 for buying, 1 for selling, as set by the control). The
 * item-derived properties read through to that copy, and Clone gives each clone its own item copy.
 */
using System;

/**
 * 販売データ
 */
public class MultiShopData : ICloneable
{
	public MultiShopData()
	{
		m_selectItemData = new MultiShopSelectItemData();
		reset();
	}

	public MultiShopSelectItemData m_selectItemData { get; private set; }
	public int m_num { get; private set; }
	public int m_maxNum { get; private set; }
	public int m_type { get; private set; }

	public int m_category { get { return m_selectItemData.m_category; } }
	public int m_id { get { return m_selectItemData.m_id; } }
	public int m_categoryId { get { return m_selectItemData.m_categoryId; } } 
	public int m_itemId { get { return m_selectItemData.m_itemId; } }
	public int m_price { get { return m_selectItemData.m_price; } }

	/// <summary>
	/// Buying allows a quantity choice only for category 1 items; selling always allows it.
	/// </summary>
	public bool m_bNumSelect
	{
		get
		{
			bool bRet = false;

			if (m_type == 0)
			{
				bRet = m_category == 1;
			}
			else
			{
				bRet = true;
			}

			return bRet;
		}
	}

	public object Clone()
	{
		// MemberwiseClone would share the item data object, so it is replaced below with a fresh
		// copy.
		MultiShopData data = MemberwiseClone() as MultiShopData;
		data.updateSelectItemData(this.m_selectItemData);
		data.updateNum(this.m_num);
		data.updateType(this.m_type);

		return data;
	}

	/// <summary>
	/// Clears the item and sets the quantity back to 1; the type and maximum quantity are kept.
	/// </summary>
	public void reset()
	{
		m_selectItemData.reset();
		m_num = 1;
	}

	public void updateSelectItemData(MultiShopSelectItemData selectItemData)
	{
		// Stores a copy, so the caller's object can change afterwards without affecting this one.
		m_selectItemData = selectItemData.copy();
	}

	public void updateNum(int num)
	{
		m_num = num;
	}

	public void updateMaxNum(int maxNum)
	{
		m_maxNum = maxNum;
	}

	public void updateType(int type)
	{
		m_type = type;
	}
}
