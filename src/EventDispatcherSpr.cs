using pumpkin.display;

/// <summary>
/// イベントを配る Sprite (ProcessMain の土台)。
/// </summary>
public class EventDispatcherSpr : Sprite
{
}
