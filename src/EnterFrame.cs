using pumpkin.events;

/// <summary>
/// ProcessMain のフレーム処理の最後に ENTER_FRAME を配る、全体で一つの配信元。
/// </summary>
public static class EnterFrame
{
	public static readonly EventDispatcher m_dispatcher = new EventDispatcher();

	public static void dispatchEvent()
	{
		m_dispatcher.dispatchEvent(new CEvent(CEvent.ENTER_FRAME));
	}
}
