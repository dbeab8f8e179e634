/*
 * Reads the carriage move speed from a network response's "moveSpeed" entry.
 */
using System.Collections;

public class ProfilePartyStatus{
    public ProfilePartyStatus( Hashtable netResponsePartyStatus ){
        m_carriageMoveSpeed = AScomp.toInt( netResponsePartyStatus[ "moveSpeed" ] );
    }

    public int m_carriageMoveSpeed{get;set;}
}
