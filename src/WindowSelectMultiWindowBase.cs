/// <summary>
/// 子ウィンドウを重ねて開く選択ウィンドウの基底
/// Written from MonsterSortWindow: an entry with a child window opens it over the first one
/// (the close button of a child goes back one), an entry that decides closes them all; this is
/// what WindowSelectSingleWindowBase does with entries that have children.
/// </summary>
public class WindowSelectMultiWindowBase : WindowSelectSingleWindowBase {
}
