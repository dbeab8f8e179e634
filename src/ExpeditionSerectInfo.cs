/// <summary>
/// Records a player's expedition scout choice and derives from it the price, an affordability check
/// and the payment flags. select stores the expedition info, the repeat type and an
/// ExpeditionUserSelectInfo. It must run before any member that reads _userSelect or _info, since
/// both start out null. isPurchasable compares totalPrice against the friend-meat inventory, the
/// gems or the gold, depending on the payment code.
/// </summary>
public class ExpeditionSelectInfo
{
	/// <summary>
	/// Payment codes and flag bits: getPaymentBit adds the flags 16 and 32 onto the chosen payment
	/// code.
	/// </summary>
	private const int _PAYMENT_GEM              = 2;
	private const int _PAYMENT_FRIENDMEAT       = 8;
	private const int _BIT_USE_EXPEDITION_PASS  = 16;
	private const int _BIT_USE_FREE             = 32;

	private ExpeditionInfoParam  _info;
	private ExpeditionUserSelectInfo  _userSelect;
	
	public ExpeditionSelectInfo()
	{
	}

	/// <summary>
	/// totalPrice, isPurchasable and getUnitString's checks read through this getter, so every
	/// access makes a fresh clone; before select it returns null.
	/// </summary>
	public ExpeditionInfoParam m_info
	{
		get
		{
			// スカウト情報を返す時はインスタンスさえ返せれば中身は見せない
			return _info == null ? null : (ExpeditionInfoParam)_info.Clone();
		}
	}

	public ExpeditionScoutTimesType m_timesType { get; private set; }

	public int m_times
	{
        get { return _userSelect.m_times;}
	}

	public bool m_bRepert
	{
        get
        {
            return m_timesType == ExpeditionScoutTimesType.Repeat;
        }
	}

	public bool m_bIsUseFree
	{
        get
        {
            return _userSelect.m_bIsUseFree;
        }
	}

	public bool m_bIsUseExpeditionPass
	{
		get
		{
			return _userSelect.m_bIsUseExpeditionPass;
		}
	}

	public int m_selectedPayment
	{
		get
		{
			return _userSelect.m_payment;
		}
	}

	public void select(ExpeditionInfoParam info, ExpeditionScoutTimesType type, ExpeditionUserSelectInfo userSelect)
	{
		_info = info;
		m_timesType = type;
		_userSelect = userSelect; 
	}

	public bool isPurchasable()
	{
		int price = totalPrice();
		switch(m_selectedPayment)
		{
		// Friend meat is paid from the inventory of the expedition's required item, and a missing
		// inventory entry counts as not affordable.
		case _PAYMENT_FRIENDMEAT:
			ProfileItemInventory inventory = ProfileSystem.m_profileUser.getProfileItemInventory(m_info.m_needItemCategory, m_info.m_needItemId, false);
			if(inventory == null || inventory.m_num - price < 0) return false;
			break;
		case _PAYMENT_GEM:
			if(ProfileSystem.m_profileUser.m_gem - price < 0) return false;
			break;
		// Any other payment code, including unknown ones, is checked against gold.
		default:
			if(ProfileSystem.m_profileUser.m_gold - price < 0) return false;
			break;
		}

		return true;
	}

    /// <summary>
    /// Example: gem payment 2 with free use and a pass gives 2 + 32 + 16 = 50.
    /// </summary>
    public int getPaymentBit()
    {
        int paymentBit = 0;
        paymentBit = m_selectedPayment;

        if (_userSelect.m_bIsUseFree)
        {
            paymentBit += _BIT_USE_FREE;
        }

        if (_userSelect.m_bIsUseExpeditionPass)
        {
            paymentBit += _BIT_USE_EXPEDITION_PASS;    
        }

        return paymentBit;
    }


	// フリーや回数券を使っている時はかかる価格にも考慮しないといけないので，それを計算する
	public int totalPrice()
	{
        // Example: a price of 100 and 10 times give 1000; free use and a pass each subtract one
        // run's price, giving 800.
        int price = m_info.getPrice(m_selectedPayment);
        int total = price * _userSelect.m_times;


        if(_userSelect.m_bIsUseFree)
        {
			total -= price;
		}

		if(_userSelect.m_bIsUseExpeditionPass)
		{
			total -= price;
		}

		return total;
	}
    
    public int getUseCampaignId()
    {
        return _userSelect.m_useCampaignId; 
    }

	public string getUnitString() 
	{
		// Returns empty for payment codes that ExpeditionBitInterpreter does not treat as items,
		// so _unitString runs only for item payments.
		if( ! ExpeditionBitInterpreter.isValidItem(m_selectedPayment) ) return string.Empty;
		return _unitString(); 
	}

	// お肉のファイル名を返す
	public string getExpeditionMeatFile()
	{
		switch(m_selectedPayment)
		{
		case _PAYMENT_FRIENDMEAT:
			return "item/Icon/meat_003s.png";
		case _PAYMENT_GEM:
			return "item/Icon/meat_003s.png";
		default:
			return "item/Icon/meat_001s.png";
		}
	}

	private string _unitString()
	{
		ProfileItemData data = ProfileSystem.m_pItemDataManager.getItemObjectFromId(_info.m_needItemCategory, _info.m_needItemId);
		ProfileItemTicket item = data as ProfileItemTicket;
		// The required item is expected to be a ProfileItemTicket; the as cast yields null for any
		// other item type.
		return item.m_unit;
	}
}

public class ExpeditionUserSelectInfo
{
    /// <summary>
    /// Immutable snapshot of the player's choice; useCampaignId is -1 when the caller passes none.
    /// </summary>
    public ExpeditionUserSelectInfo(int payment, int times, bool bIsUseFree, bool bIsUseExpeditionPass, int useCampaignId = -1)
	{
		m_payment = payment;
        m_bIsUseFree = bIsUseFree;
        m_bIsUseExpeditionPass = bIsUseExpeditionPass;
       
		m_times   = times;
        m_useCampaignId = useCampaignId;
	}
	
    public bool m_bIsUseFree { get; private set; }
    public bool m_bIsUseExpeditionPass { get; private set; }
    public int m_payment { get; private set; }
    public int m_times { get; private set; }
    public int m_useCampaignId { get; private set; }
}
