/*
 * Owns the single current selection and raises m_updateSelectData after every change. Setters and
 * setSelectItemData pass a clone to listeners, while reset passes the live instance.
 */
using System;

/**
 * 販売データマネージャ
 */
public class MultiShopDataManager
{
	MultiShopData _selectData = new MultiShopData();
	/// <summary>
	/// Starts with a no-op handler, so raising the event never hits a null delegate.
	/// </summary>
	public event Action<MultiShopData> m_updateSelectData = (MultiShopData a) => { };

	public MultiShopDataManager()
	{
	}

	public MultiShopData m_selectData
	{
		get
		{
			// Each read returns a new clone, so callers cannot modify the stored selection.
			return _selectData.Clone() as MultiShopData;
		}
	}

	public void reset()
	{
		_selectData.reset();
		m_updateSelectData(_selectData);
	}

	public void setSelectItemData(MultiShopSelectItemData selectItemData, int maxNum)
	{
		_selectData.updateSelectItemData(selectItemData);
		_selectData.updateMaxNum(maxNum);
		m_updateSelectData(m_selectData);
	}

	/// <summary>
	/// Total points for the trade, for example a price of 300 and a quantity of 4 give 1200.
	/// </summary>
	public int m_dealingPoint { get { return _selectData.m_price * m_selectNum; } }

	public int m_selectNum
	{
		get
		{
			return _selectData.m_num;
		}
		set
		{
			_selectData.updateNum(value);
			m_updateSelectData(m_selectData);
		}
	}

	public int m_dealingType
	{
		get
		{
			return _selectData.m_type;
		}
		set
		{
			_selectData.updateType(value);
			m_updateSelectData(m_selectData);
		}
	}
}
