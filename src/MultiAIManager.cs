/*
 * Drives multiplayer AI each update. All monsters are handed to the script manager with enemies
 * and players split out. Then each monster whose m_aiAccept is 0 or 1, and whose AI delay count is
 * not waiting, runs its own AI script.
 */
using System.Collections;

public class MultiAIManager : AIManager2
{
    public MultiAIManager(MultiCreatureManager cman) : base(cman)
    {
    }

    public override void release()
    {
        base.release();
    }

    //処理の実装
    //最初のローカルモンスターリストは全モンスター配列とする
    protected override void _updateMonsters(ArrayList monsters, ArrayList player_monsters, ArrayList enemy_monsters)
    {
        //敵味方モンスターを設定する
        _aisman.setMonsters(enemy_monsters, player_monsters, monsters);

        //キャラ思考を進める
        foreach (MultiBattleMonster mons in monsters)
        {
            int accept = mons.m_aiAccept;
            if ((accept == 0) || (accept == 1))
            {
                if (!mons.m_aiProf.isDelayCountWaiting())
                {
                    _aisman.think(mons.m_aiScriptName, mons);
                }
            }
        }
    }
}
