/// <summary>
/// Owns a list of effects and updates each once per control call. Any effect that requests release
/// after its update is released and dropped from the list. It also keeps a nested pause count and
/// pushes it to every effect it holds and to each one added later.
/// </summary>
public class EffectManager
{
    protected System.Collections.ArrayList /* EffectBase */ _aEffect;
    /// <summary>
    /// Nesting depth: each pause(true) needs a matching pause(false).
    /// </summary>
    protected int _pauseCount;
    
    public EffectManager() {
        _aEffect = new System.Collections.ArrayList();
    }
    
    public void release() {
        clearEffect();
        _aEffect = null;
    }
    
    public void control() {
        // A fresh list is built instead of removing items during the foreach; released effects are
        // simply left out.
        var aEff = new System.Collections.ArrayList();
        foreach( EffectBase eff in _aEffect ) {
            eff.control();
            if( eff.m_bRequestRelease ) {
                // An effect is released in the same frame it asks for it, right after its own
                // control.
                eff.release();
            }
            else {
                aEff.Add( eff );
            }
        }
        _aEffect = aEff;
    }
    
    public void addEffect( EffectBase effect ) {
        // A new effect takes the current depth, e.g. one added while paused twice starts with
        // count 2.
        effect.m_pauseCount = _pauseCount;
        _aEffect.Add( effect );
    }
    
    public void releaseEffect( EffectBase effect ) {
        // Effects not in the list are ignored and not released.
        var idx = AScomp.indexOf( _aEffect, effect );
        if( idx >= 0 ) {
            AScomp.splice( _aEffect, idx, 1 );
            effect.release();
        }
    }
    
    public void clearEffect() {
        foreach( EffectBase eff in _aEffect ) {
            eff.release();
        }
        // After release() this list is set to null, so the manager can't be used again.
        _aEffect.Clear();
    }
    
    public bool isExist( EffectBase effect ) {
        return AScomp.indexOf( _aEffect, effect ) >= 0;
    }
    
    public bool isExsistEffectType( int type ) {
        foreach( EffectBase eff in _aEffect ) {
            if( eff.m_effectType == type ) {
                return true;
            }
        }
        return false;
    }
    
    public void setColorTransform( pumpkin.geom.ColorTransform color ) {
        foreach( EffectBase eff in _aEffect ) {
            eff.setColorTransform( color );
        }
    }
    
    public void pause( bool bPause ) {
        if( bPause ) {
            _pauseCount++;
        }
        else {
            _pauseCount--;
        }
        
        // Asserts that the count never goes below zero, which would mean more resumes than pauses.
        DebugUtil.assert( _pauseCount >= 0, "EffectManagerの ポーズ解除が必要以上に呼ばれています" );
        
        foreach( EffectBase eff in _aEffect ) {
            // The absolute count is assigned to each effect rather than adjusted by one.
            eff.m_pauseCount = _pauseCount;
        }
    }
    
    public int getPauseCount() {
        return _pauseCount;
    }
    
    public void adjustScrollObject( BGInfo bginfo ) {
        bginfo.adjustScrollObject( _aEffect );
    }
    
    public System.Collections.ArrayList findEffectAryByClass( System.Type classRef ) {
        System.Collections.ArrayList aFind = new System.Collections.ArrayList();
        foreach( EffectBase eff in _aEffect ) {
            // This is an exact type match, so subclasses of classRef are not returned.
            if( eff.GetType() == classRef ) {
                aFind.Add( eff );
            }
        }
        return aFind;
    }
}
