/// <summary>
/// バトルプライオリティ
/// </summary>
public class PriorityMultiBattle : PriorityBattle
{
    public PriorityMultiBattle()
        : base()
    {
        // Renames the game layer set up by the base constructor.
        _lpPrioGame.name = "PrioGame";
        // Adds an offset to the layer's current y rather than setting a fixed y.
        _lpPrioGame.y += BattleConfig.BATTLE_PRIORITY_GAME_LAYER_OFFSET_Y;
    }
}
