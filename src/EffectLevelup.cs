/// <summary>
/// Shows a level-up or level-max caption above a monster. It keeps the manager and the monster's
/// unique id instead of the monster object. Each control looks the monster up again and moves the
/// caption to its caption position, so the caption follows the monster and stays put once the
/// monster can't be found.
/// </summary>
public class EffectLevelup : EffectOneMc
{
    protected const int ID_CAPTION_LEVEL_UP = 0;
    
    CreatureManager _manager;
    int             _monsUniqId;
    
    public EffectLevelup( pumpkin.display.DisplayObjectContainer parent, BattleMonster monster, int numLevelup ) {
        _manager    = monster.m_manager;
        _monsUniqId = monster.m_uniqId;
        
        var mcName = "levelUpAnimeMc";
        // At the maximum level the max clip is shown, and the count text below is skipped.
        if( monster.m_level == monster.m_profMons.m_levelMax ) {
            mcName = "levelMaxAnimeMc";
        }
        // The clip is loaded from the first entry of getSwfPath.
        var mc = ResourceManager.getInstance().createResource( mcName, (string)EffectLevelup.getSwfPath()[ 0 ] );
        base.construct( mc, parent, null, false );
        
        ZnUtils.playLabel( _mcEffect, "in" );
        if( monster.m_level != monster.m_profMons.m_levelMax ) {
            string numberText = string.Empty;
            // A single level shows no number; three levels show "＋3".
            if( numLevelup > 1 ) {
                numberText = "＋" + numLevelup;
            }
            TextControl.setText( ( _mcEffect.getChildByTree("Lvupnum.TextMc.textDt") as pumpkin.text.TextField ), numberText );
        }
        
        _updatePos();
    }
    
    public static System.Collections.ArrayList getSwfPath() {
        var aPath = new System.Collections.ArrayList( new string[] {
            "Caption/CaptionLevelUp.swf"
        });

        return aPath;
    }
    
    public override void release() {
        base.release();
    }
    
    public override void control() {
        if( _bIgnorePause == false && _pauseCount > 0 ) {
            return;
        }
        
        _updatePos();
    }
    
    protected void _updatePos() {
        // If the monster is no longer found, the caption keeps its last position.
        var monster = _manager.getMonster( _monsUniqId );
        if( monster != null ) {
            var mcmons = monster.m_mcMons;
            setGlobalPos( mcmons.m_captionGlobalPos, true );
        }
    }
}
