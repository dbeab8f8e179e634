/// <summary>
/// Each method tests one bit of a payment flag word: bit 0 for isValidGold, bit 1 for isValidGem,
/// bit 2 for isValidFreeGem, bit 3 for isValidItem, bit 4 for isValidCoupon and bit 5 for
/// isValidFreeOnceADay. The overloads take either an ExpeditionInfoParam's m_payment or a raw int.
/// For example, payment 5 (binary 101) makes only isValidGold and isValidFreeGem return true.
/// </summary>
public class ExpeditionBitInterpreter 
{
    public static bool isValidGold(ExpeditionInfoParam info) { return isValidGold(info.m_payment); }
    public static bool isValidGold(int payment) { return ((payment & (0x01 << 0)) != 0);}

    public static bool isValidGem(ExpeditionInfoParam info){ return isValidGem(info.m_payment);}
    public static bool isValidGem(int payment) { return ((payment & (0x01 << 1)) != 0); }

    public static bool isValidFreeGem(ExpeditionInfoParam info){ return isValidFreeGem(info.m_payment);}
    public static bool isValidFreeGem(int payment) { return ((payment & (0x01 << 2)) != 0); }
        
    public static bool isValidItem(ExpeditionInfoParam info){ return isValidItem(info.m_payment);}
    public static bool isValidItem(int payment) { return ((payment & (0x01 << 3)) != 0); }

    public static bool isValidCoupon(ExpeditionInfoParam info){ return isValidCoupon(info.m_payment);}
    public static bool isValidCoupon(int payment) { return ((payment & (0x01 << 4)) != 0); }

    public static bool isValidFreeOnceADay(ExpeditionInfoParam info) { return isValidFreeOnceADay(info.m_payment); }
    public static bool isValidFreeOnceADay(int payment) { return ((payment & (0x01 << 5)) != 0); }
}
