/*
 * Wraps one scout result received as a Hashtable, building a ProfileMonster from the "mons" entry
 * and a ScoutFutureStatus from the "futureStatus" entry once in the constructor. The icon and the
 * lucky flag start unset, and callers fill them in later through their setters.
 */
using System.Collections;

/**
*  探索情報のデータクラス
*/
public class ExpeditionScoutData {

    private ProfileMonster _monster;
    private ScoutFutureStatus _futureStatus;
    private MonsterIconProf _icon;  // ExpeditionUiの表示処理で使用するモンスターアイコン

    private bool _bDispLucky; // ExpeditionUiで吹き出し『ラッキー』を表示するか否か

    public ExpeditionScoutData(  Hashtable data )
    {
        this._monster = new ProfileMonster();
        this._monster.setProfile( data[ "mons" ] as Hashtable );
        this._futureStatus = new ScoutFutureStatus();
        this._futureStatus.setNetData( data[ "futureStatus" ] as Hashtable );

        // The icon stays null until a caller assigns it through m_icon.
        this._icon = null;
    }

    public ProfileMonster       m_monster  { get{return this._monster ;} }
    public ScoutFutureStatus   m_futureStatus { get{return this._futureStatus;} }
    
    public MonsterIconProf      m_icon {  get{return this._icon;}
                                          set{this._icon = value;} }
    
    public bool                 m_bDispLucky { get{return this._bDispLucky;}
                                               set{ this._bDispLucky = value; } }
    
}
