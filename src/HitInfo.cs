/// <summary>
/// One target of a skill hit that Emission waits to land: who hits whom, in which frame, and the
/// result of the hit check (HitInfoHelper.CHECK_*).
/// </summary>
public class HitInfo
{
	public int monsId;		// 攻撃したモンスター
	public int targetId;	// 受けるモンスター
	public int frame;		// ヒットするフレーム
	public int hitType;		// 命中判定の結果
	public bool bHit;		// 命中した
}
