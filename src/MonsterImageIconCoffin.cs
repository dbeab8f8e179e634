/// <summary>
/// 棺桶 (倒れたモンスター) のアイコン画像
/// Written from MonsterSelectItemBase, which shows it in place of a dead monster's icon: the
/// coffin's image in the monster icon folder, placed and sized as MonsterImageIcon's.
/// </summary>
public class MonsterImageIconCoffin : MonsterImageIcon {
	public MonsterImageIconCoffin() {
		_load("monsterIcon/kanoke.png");
	}
}
