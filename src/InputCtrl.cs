/// <summary>
/// Stands in for the missing input event kinds (MonsterTraitSelect), passed to
/// InputManager.addMouseCallback as the input level: a click is level 0, the level the screens
/// register their mouse callbacks on.
/// </summary>
public enum InputCtrl
{
	INPUT_EVENT_CLICK = 0,
}
