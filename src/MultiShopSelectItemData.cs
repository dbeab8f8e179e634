/// <summary>
/// Holds five integer values for one selected shop item, which can only be set together through
/// setParameter. The constructor calls reset, so a new instance has -1 in each of the four
/// identifiers and 1 as price. Copy creates a fresh instance and passes it the current values
/// through setParameter.
/// </summary>
public class MultiShopSelectItemData {

    public MultiShopSelectItemData() {
        this.reset();
    }

    public int m_category {
        get;
        private set;
    }

    public int m_id {
        get;
        private set;
    }

    public int m_categoryId {
        get;
        private set;
    }

    public int m_itemId {
        get;
        private set;
    }

    public int m_price {
        get;
        private set;
    }

    public void reset() {
        this.m_category = -1;
        this.m_id = -1;
        this.m_categoryId = -1;
        this.m_itemId = -1;
        this.m_price = 1;
    }

    /// <summary>
    /// Values are stored as given, with no range or sign checks, so passing -1 gives the same state
    /// as reset.
    /// </summary>
    public void setParameter(int category, int id, int categoryId, int itemId, int price) {
        this.m_category = category;
        this.m_id = id;
        this.m_categoryId = categoryId;
        this.m_itemId = itemId;
        this.m_price = price;
    }

    public MultiShopSelectItemData copy() {
        MultiShopSelectItemData multiShopSelectItemData = new MultiShopSelectItemData();
        multiShopSelectItemData.setParameter(this.m_category, this.m_id, this.m_categoryId, this.m_itemId, this.m_price);
        return multiShopSelectItemData;
    }
}
