/*
 * Chooses which scout-window subclass to build from the event's payment bits. Gold is checked
 * first, then gem, then item; when no bit matches, a gold window is built.
 */
using System;

public class ExpeditionTopScoutWindowBuilder
{
	/// <summary>
	/// Private, so the class is used only through its static method.
	/// </summary>
	private ExpeditionTopScoutWindowBuilder()
	{
	}

	public static ExpeditionTopScoutWindowBase getScoutWindow(ExpeditionInfoParam infoParam, Action<ExpeditionSelectInfo> cbSelected, Action<ExpeditionTopScoutWindowBase> cbInfoSelected, Action<ExpeditionTopScoutWindowBase, bool> cbMonsStatusWnd, Action<ExpeditionInfoParam> cbPublished)
	{
		if (ExpeditionBitInterpreter.isValidGold(infoParam))
		{
			// A gold or gem event becomes a ticket window when the item bit is valid and the user
			// holds enough items. For example, with m_needItemNum 3 and 2 items held, the result
			// is the plain gold or gem window.
			if (ExpeditionBitInterpreter.isValidItem(infoParam) && ProfileSystem.m_profileUser.getItemNum(infoParam.m_needItemCategory, infoParam.m_needItemId) >= infoParam.m_needItemNum)
			{
				return new ExpeditionTopScoutWindowTicket(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbPublished);
			}
			return new ExpeditionTopScoutWindowGold(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbPublished);
		}
		if (ExpeditionBitInterpreter.isValidGem(infoParam))
		{
			if (ExpeditionBitInterpreter.isValidItem(infoParam) && ProfileSystem.m_profileUser.getItemNum(infoParam.m_needItemCategory, infoParam.m_needItemId) >= infoParam.m_needItemNum)
			{
				return new ExpeditionTopScoutWindowTicket(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbPublished);
			}
			return new ExpeditionTopScoutWindowGem(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbPublished);
		}
		if (ExpeditionBitInterpreter.isValidItem(infoParam))
		{
			return new ExpeditionTopScoutWindowTicket(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbPublished);
		}
		return new ExpeditionTopScoutWindowGold(infoParam, cbSelected, cbInfoSelected, cbMonsStatusWnd, cbPublished);
	}
}
