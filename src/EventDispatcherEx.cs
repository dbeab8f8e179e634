using pumpkin.events;

/// <summary>
/// 表示物でないイベント配信元。release は派生クラスが後始末を足すところ。
/// </summary>
public class EventDispatcherEx : EventDispatcher
{
	public virtual void release()
	{
	}
}
