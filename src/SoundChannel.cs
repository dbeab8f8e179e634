/// <summary>
/// 効果音を鳴らすプレイヤーの番号
/// Written from ExpeditionDirect; the expedition icons play their sounds on player 2.
/// </summary>
public static class SoundChannel
{
	public const int EXPEDITOIN = 2;
}
