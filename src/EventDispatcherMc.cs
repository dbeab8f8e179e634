using pumpkin.display;

/// <summary>
/// イベントを配る MovieClip (CreatureManager の土台)。release は派生クラスが後始末を足すところ。
/// </summary>
public class EventDispatcherMc : MovieClip
{
	public virtual void release()
	{
	}
}
