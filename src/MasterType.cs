/// <summary>
/// 対戦の進行役: SERVER はこの端末が全員分を進める (切断した仲間をローカルで動かす)
/// </summary>
public enum MasterType
{
	CLIENT,
	SERVER,
}
