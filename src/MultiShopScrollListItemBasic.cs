/// <summary>
/// Holds a list entry's name and price; m_price returns the price joined with message 2641, rebuilt
/// on each read.
/// </summary>
public class MultiShopScrollListItemBasic
{
	private string _name;
	private int _price;

	public MultiShopScrollListItemBasic()
	{}

	public void setName(string name)
	{
		_name = name;
	}

	public void setPrice(int price)
	{
		_price = price;
	}

	public string m_name
	{
		get
		{
			return _name;
		}
	}

	public string m_price
	{
		get
		{
			return _price + MessageManager.getInstance().getMessage(2641);
		}
	}
}
