using System.Collections;
using Xunit;

// The expedition's payment rules: what a scout costs with the free use and the pass, whether the
// player can pay it, and the payment code sent to the server (ExpeditionSelectInfo,
// ExpeditionInfoParam, the payment codes of UseMoneyType and Ability).
[Collection("engine")]
public class ExpeditionPaymentTests
{
	private static ExpeditionInfoParam _offer()
	{
		ExpeditionInfoParam info = new ExpeditionInfoParam();
		info.setInfo(new Hashtable {
			{ "id", 1 }, { "payment", 0x0B }, { "gold", 100 }, { "gem", 5 },
			{ "ticket", new Hashtable { { "category", ProfileItem.CATEGORY_CONSUMED }, { "id", 77 }, { "num", 2 } } },
		});
		return info;
	}

	private static ExpeditionSelectInfo _select(int payment, int times, bool bFree, bool bPass)
	{
		ExpeditionSelectInfo select = new ExpeditionSelectInfo();
		select.select(_offer(), times > 1 ? ExpeditionScoutTimesType.Repeat : ExpeditionScoutTimesType.Single,
			new ExpeditionUserSelectInfo(payment, times, bFree, bPass));
		return select;
	}

	[Fact]
	public void priceIsPerScoutLessOneForTheFreeUseAndOneForThePass()
	{
		Assert.Equal(1000, _select(UseMoneyType.GOLD, 10, false, false).totalPrice());
		Assert.Equal(800, _select(UseMoneyType.GOLD, 10, true, true).totalPrice());
		Assert.Equal(45, _select(UseMoneyType.GEM, 10, true, false).totalPrice());
		Assert.Equal(2, _select(UseMoneyType.CAMPAIGN_TICKET, 1, false, false).totalPrice());
		// The code sent to the server: the payment with the pass (16) and free (32) bits on top.
		Assert.Equal(UseMoneyType.GEM + 16 + 32, _select(UseMoneyType.GEM, 10, true, true).getPaymentBit());
		Assert.Equal(Ability.KIND_GOLD, _select(UseMoneyType.GOLD, 1, false, false).getPaymentBit());
	}

	[Fact]
	public void thePlayerPaysWithWhatTheOfferAsksFor()
	{
		// The profile system is up and the server's user data gave no items.
		ProfileSystem.getInstance();
		ProfileSystem.m_profileUser.setItemProfile(new Hashtable { { "aItemList", new ArrayList() } });
		ProfileSystem.m_profileUser.m_gold = 100;
		ProfileSystem.m_profileUser.verifyGem(4);
		Assert.True(_select(UseMoneyType.GOLD, 1, false, false).isPurchasable());
		Assert.False(_select(UseMoneyType.GOLD, 2, false, false).isPurchasable());
		Assert.False(_select(UseMoneyType.GEM, 1, false, false).isPurchasable());
		Assert.True(_select(UseMoneyType.GEM, 2, true, true).isPurchasable());
		// Tickets are counted in the item inventory; none are owned.
		Assert.False(_select(UseMoneyType.CAMPAIGN_TICKET, 1, false, false).isPurchasable());
		Assert.Equal("item/Icon/meat_001s.png", _select(UseMoneyType.GOLD, 1, false, false).getExpeditionMeatFile());
		Assert.Equal("item/Icon/meat_003s.png", _select(UseMoneyType.GEM, 1, false, false).getExpeditionMeatFile());
	}
}
