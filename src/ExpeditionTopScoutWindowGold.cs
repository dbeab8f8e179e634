/*
 * Gold-paid scout window. It uses the "sittapa" label, shows the gold price and the gold icon, and
 * hides the probability button when the event has no monsters.
 */
using System;
using pumpkin.display;

public class ExpeditionTopScoutWindowGold : ExpeditionTopScoutWindowBase
{
	protected override int _paymentType
	{
		get
		{
			return 1;
		}
	}

	public ExpeditionTopScoutWindowGold(ExpeditionInfoParam infoParam, Action<ExpeditionSelectInfo> cbSelected, Action<ExpeditionTopScoutWindowBase> cbInfoSelected, Action<ExpeditionTopScoutWindowBase, bool> cbMonsStatusWnd, Action<ExpeditionInfoParam> cbHeld)
		: base(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbHeld)
	{
	}

	protected override string _getLabel()
	{
		return "sittapa";
	}

	protected override string _getBtnOnceText()
	{
		return MessageManager.getInstance().getMessage(1443);
	}

	protected override string _getBtnRepeatText()
	{
		return MessageManager.getInstance().getMessage(1444);
	}

	protected override void _initialize(ExpeditionInfoParam infoParam)
	{
		base._initialize(infoParam);
		TextControl.setText(_mc.getChildByTree("infoMc.textMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(1449), m_expeditionInfo.getPrice(_paymentType)));
		_mc.getChildByTree("infoMc.itemNull").visible = false;
		_mc.getChildByTree("infoMc.iconJem").visible = false;
		_mc.getChildByTree("infoMc.iconGold").visible = true;
		if (m_expeditionInfo.m_aMonster.Count == 0)
		{
			// _btnProbability is null when the clip has no probabilityBtn child.
			_btnProbability.visible(false);
		}
	}
}
