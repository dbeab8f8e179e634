/// <summary>
/// 協力対戦の UI に流すイベントの印 (MultiUIEvent の各イベントが実装する)
/// </summary>
public sealed partial class MultiUIEvent
{
	public interface IMultiUIEvent
	{
	}
}
