
// 気まぐれスキル: メッセージを自動設定する特殊スキル (マルチバトルで命令から作る)
public class WhimsySkill
{
	// 命令のスキル ID がこれなら、スキル表を引かずに気まぐれスキルを作る
	public const int ID = 9999;
}
