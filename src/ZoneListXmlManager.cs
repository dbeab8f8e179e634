/*
 * Loads map/zone_list.xml into one ZoneRecord per child element of the root and answers zone
 * queries from those records once isInitialized is true.
 */
using System.Collections;

public class ZoneListXmlManager
{
    private ArrayList _aRecord;


    public ZoneListXmlManager()
    {
        XmlLoader xmlLoader = new XmlLoader();
        xmlLoader.load( "map/zone_list.xml", this._cdXmlLoadFinished );
    }

    public bool isInitialized()
    {
        return ( _aRecord != null ) ? true : false;
    }

    public ArrayList createWorldTree()
    {
        ArrayList worldTree = new ArrayList();
        // Zone ids keep file order within each area list.
        foreach( ZoneRecord zone in _aRecord )
        {
            int worldId = zone.m_worldId;
            int areaId  = zone.m_areaId;
            int zoneId  = zone.m_zoneId;

            // Pads with nulls so lists can be indexed directly by id; zones (0,1,5), (0,1,6) and
            // (2,0,3) give [[null,[5,6]],null,[[3]]].
            while( worldTree.Count <= worldId ) { worldTree.Add( null ); }
            if( worldTree[ worldId ] == null ) { worldTree[ worldId ] = new ArrayList(); }
            while( ( worldTree[ worldId ] as ArrayList ).Count <= areaId ) { ( worldTree[ worldId ] as ArrayList ).Add( null ); }
            if( ( worldTree[ worldId ] as ArrayList )[ areaId ] == null ) { ( worldTree[ worldId ] as ArrayList )[ areaId ] = new ArrayList(); }

            ( ( worldTree[ worldId ] as ArrayList )[ areaId ] as ArrayList ).Add( zoneId );
        }

        return worldTree;
    }

    public ArrayList createZoneByMonsterId( int monsterId )
    {
        ArrayList list = new ArrayList();

        foreach( ZoneRecord zone in _aRecord )
        {
            ArrayList aMonsterId = zone.m_aMonsId;
            foreach( int element in aMonsterId )
            {
                // A zone listing the monster id twice is added twice; zones are returned in file
                // order.
                if( element != monsterId ) { continue; }
                list.Add( zone );
            }
        }

        return list;
    }
    private void _cdXmlLoadFinished( XmlLoader loader )
    {
        // Assigning the list first is what makes isInitialized return true.
        _aRecord = new ArrayList();
        
        XMLNode xmlRoot = loader.m_xml;

        XMLNodeList xmlZoneList = xmlRoot.elements();

        foreach( XMLNode zoneData in xmlZoneList )
        {
            _aRecord.Add( new ZoneRecord( zoneData ) );
        }

        loader.release();
    }
}
