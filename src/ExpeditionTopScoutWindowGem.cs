/*
 * Gem-paid scout window. It shows the gem price, swaps the single-scout button for a free variant
 * when a free scout is valid, and shows the coupon and SS campaign icons. It also listens for the
 * gem shop closing to refresh those icons, and release removes that listener.
 */
using System;
using pumpkin.display;
using pumpkin.events;

public class ExpeditionTopScoutWindowGem : ExpeditionTopScoutWindowBase
{
	private ButtonBase _btnOnceFree;

	/// <summary>
	/// Field initializers run before the base constructor, so this value is already set when the
	/// base constructor calls the overridden _initialize.
	/// </summary>
	private int FIXED_SS_10SEQ_GACHA_COUNT = 5;

	protected override int _paymentType
	{
		get
		{
			return 2;
		}
	}

	public ExpeditionTopScoutWindowGem(ExpeditionInfoParam infoParam, Action<ExpeditionSelectInfo> cbSelected, Action<ExpeditionTopScoutWindowBase> cbInfoSelected, Action<ExpeditionTopScoutWindowBase, bool> cbMonsStatusWnd, Action<ExpeditionInfoParam> cbHeld)
		: base(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbHeld)
	{
	}

	protected override string _getLabel()
	{
		return "oyabun";
	}

	protected override string _getBtnOnceText()
	{
		return MessageManager.getInstance().getMessage(1441);
	}

	protected override string _getBtnRepeatText()
	{
		return MessageManager.getInstance().getMessage(1442);
	}

	protected override void _initialize(ExpeditionInfoParam infoParam)
	{
		base._initialize(infoParam);
		TextControl.setText(_mc.getChildByTree("infoMc.textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1450), m_expeditionInfo.getPrice(_paymentType)));
		_mc.getChildByTree("infoMc.itemNull").visible = false;
		_mc.getChildByTree("infoMc.iconJem").visible = true;
		_mc.getChildByTree("infoMc.iconGold").visible = false;
		if (_bHeld)
		{
			// The free-time countdown clip is shown only for type 2 events.
			_mc.getChildByName("gachaFreeTimeMc").visible = m_expeditionInfo.m_type == 2;
		}
		_updateDailyIcon();
		ProcessMain.getInstance().addEventListener("APPEVENT_GEMSHOP_CLOSE", _cbGemshopClose);
	}

	protected override void _setupButton()
	{
		base._setupButton();
		if (_bHeld)
		{
			// Uses the same handler as the paid single button, so whether the scout is free is
			// decided by _isValidFree in the selection info.
			_btnOnceFree = _createAddButton(_mc.getChildByName("onceFreeScoutBtn") as MovieClip, MessageManager.getInstance().getMessage(1441), _cbScoutSingle);
		}
	}

	public override void release()
	{
		base.release();
		ProcessMain.getInstance().removeEventListener("APPEVENT_GEMSHOP_CLOSE", _cbGemshopClose);
	}

	protected override void _releaseButton()
	{
		base._releaseButton();
		_btnOnceFree = null;
	}

	/// <summary>
	/// Runs after the base rules, so exactly one of the paid and free single buttons shows while
	/// held, depending on _isValidFree.
	/// </summary>
	protected override void _updateButton()
	{
		base._updateButton();
		if (_btnOnce != null)
		{
			_btnOnce.visible(!_isValidFree() && _bHeld);
		}
		if (_btnOnceFree != null)
		{
			_btnOnceFree.visible(_isValidFree() && _bHeld);
		}
	}

	protected override void _onHeld()
	{
		base._onHeld();
		_updateDailyIcon();
	}

	public override void enable(bool b)
	{
		base.enable(b);
	}

	private void _cbGemshopClose(CEvent e)
	{
		_updateDailyIcon();
	}

	private void _updateDailyIcon()
	{
		// Lets the profile check for a day change before the coupon and free flags are read; icons
		// are updated only while held.
		ProfileSystem.getInstance().m_profileExpedition.checkNexyDay();
		if (_bHeld)
		{
			_updateCouponIcon();
			_updateSSGetIcon();
		}
	}

	private void _updateCouponIcon()
	{
		MovieClip movieClip = _mc.getChildByName("ticketCountMc") as MovieClip;
		if (movieClip != null)
		{
			movieClip.visible = _isValidCoupon();
			TextControl.setText(movieClip.getChildByTree("textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1439), ProfileSystem.getInstance().m_profileExpedition.m_numCoupon));
			// The counter shows whenever a coupon is valid, but it switches to the "disable" label
			// when the user has not chosen to use coupons.
			ZnUtils.StopLabel(movieClip, (!_isAllowUseCoupon()) ? "disable" : "normal");
		}
	}

	private void _updateSSGetIcon()
	{
		MovieClip movieClip = _mc.getChildByName("remainingFixedSSMc") as MovieClip;
		bool flag = m_expeditionInfo.isValidCampaign(2);
		// With the count of 5, the remaining-count text shows while m_count is below 4. For
		// example, m_count 1 shows 4. Otherwise the clip is hidden.
		if (flag && m_expeditionInfo.m_count < FIXED_SS_10SEQ_GACHA_COUNT - 1)
		{
			string text = MessageManager.getInstance().getMessage(2684);
			int num = FIXED_SS_10SEQ_GACHA_COUNT - m_expeditionInfo.m_count;
			string text2 = string.Format(text, new object[1]
			{
				num
			});
			TextControl.setText(movieClip.getChildByTree("textMc.textDt"), text2);
		}
		else
		{
			movieClip.visible = false;
		}
		MovieClip movieClip2 = _mc.getChildByName("ssGetIconMc") as MovieClip;
		bool flag2 = m_expeditionInfo.isValidCampaign(1);
		// flag3 marks the last count before the fixed SS, where m_count equals 4.
		bool flag3 = flag && m_expeditionInfo.m_count == FIXED_SS_10SEQ_GACHA_COUNT - 1;
		if (movieClip2 != null)
		{
			movieClip2.visible = (flag2 || flag3);
		}
	}
}
