/*
 * Loads the reference book zone and area lists from two XML files and answers which book name a
 * world, area or zone belongs to. Both files load through callbacks started in the constructor,
 * and isInitialized turns true only once both record lists exist; the lookup methods read those
 * lists, so callers need isInitialized first. Zone records map a name to a set of world, area and
 * zone triples, while area records map one world and area pair to a name.
 */
using System.Collections;

public class ReferenceBookXmlManager
{
    /// <summary>
    /// Holds one ReferenceZone node: its id, name and each BelongZone triple stored as a Hashtable
    /// with worldId, areaId and zoneId keys.
    /// </summary>
    private class ReferenceBookZoneListXmlRecord
    {
        private int _id;
        private string _name;
        private ArrayList _aBelongZone;

        public int        m_id               { get { return _id; } }
        public string     m_name             { get { return _name; } }

        public ReferenceBookZoneListXmlRecord( XMLNode xml )
        {
            _id               = AScomp.toInt( xml.attribute( "id" ) );
            _name             = AScomp.toString( xml.attribute( "name" ) );

            _aBelongZone   = new ArrayList();
           
            // A node without BelongZone children leaves the list empty, so isBelong returns false
            // for every triple.
            if( xml[ "BelongZone" ] != null )
            {
                foreach( XMLNode zone in xml.GetNodeList( "BelongZone" ) )
                {
                    int worldId = AScomp.toInt( zone.attribute( "worldId" ) );
                    int areaId  = AScomp.toInt( zone.attribute( "areaId" ) );
                    int zoneId  = AScomp.toInt( zone.attribute( "zoneId" ) );
                    _aBelongZone.Add( new Hashtable() { { "worldId", worldId }, { "areaId", areaId }, { "zoneId", zoneId } } );
               }
            }

        }

        public bool isBelong( int worldId, int areaId, int zoneId )
        {
            // Linear scan; all three ids must match within the same stored triple.
            foreach( Hashtable ht in _aBelongZone )
            {
                if( AScomp.toInt( ht[ "worldId" ] ) == worldId
                    && AScomp.toInt( ht[ "areaId" ] ) == areaId
                    && AScomp.toInt( ht[ "zoneId" ] ) == zoneId )
                {
                    return true;
                }
            }
            return false;
        }
    }

    private class ReferenceBookAreaListXmlRecord
    {
        private string _name;
        private int _worldId;
        private int _areaId;

        public string     m_name             { get { return _name; } }
        public int        m_worldId          { get { return _worldId; } }
        public int        m_areaId           { get { return _areaId; } }

        public ReferenceBookAreaListXmlRecord( XMLNode xml )
        {
            _name     = AScomp.toString( xml.attribute( "name" ) );
            _worldId  = AScomp.toInt( xml.attribute( "worldId" ) );
            _areaId  = AScomp.toInt( xml.attribute( "areaId" ) );
        }
    }

    private ArrayList _aZoneRecord;
    private ArrayList _aAreaRecord;

    public ReferenceBookXmlManager()
    {
        XmlLoader xmlLoader = new XmlLoader();
        xmlLoader.load( "parameter/ReferenceBookZoneList.xml", this._cbZoneXmlLoadFinished );

        XmlLoader xmlLoader2 = new XmlLoader();
        xmlLoader2.load( "parameter/ReferenceBookAreaList.xml", this._cbAreaXmlLoadFinished );
    }

    public bool isInitialized()
    {
        return ( _aZoneRecord != null  && _aAreaRecord != null)? true:false;
    }

    public string findReferenceZoneName(int worldId,int areaId,int zoneId)
    {
        //モンスター図鑑用のデータリストから
        //指定したworldId、areaId、zoneIdに属する図鑑名を返す
        string name = string.Empty;

        // The first record in file order that contains the triple wins; with no match the empty
        // string is returned.
        foreach( ReferenceBookZoneListXmlRecord record in _aZoneRecord )
        {
            if( !record.isBelong( worldId, areaId, zoneId ) ) { continue; }
            name = record.m_name;
            break;
        }

        return name;
    }

    public string findReferenceAreaName( int worldId, int areaId )
    {

        //モンスター図鑑用のデータリストから
        //指定したworldId、areaIdに属する図鑑名を返す
        string name = string.Empty;

        foreach( ReferenceBookAreaListXmlRecord record in _aAreaRecord )
        {
            // Like the zone lookup, the first record in file order with both ids matching supplies
            // the name.
            if( record.m_worldId != worldId || record.m_areaId != areaId ) { continue; }
            name = record.m_name;
            break;
        }

        return name;
    }

    public ArrayList makeReferenceAreaListByWorldArea( int worldId, int areaId )
    {

        //モンスター図鑑用のデータリストから
        //指定したworldId、areaIdと同じ図鑑名に属するエリアの一覧を返す
        ArrayList listIndex = new ArrayList();
        // Example: areas (1,2,"X"), (1,3,"X") and (2,1,"Y"); asking for (1,2) finds "X" and
        // returns the pairs (1,2) and (1,3), including the queried pair itself.
        string referenceName = findReferenceAreaName( worldId, areaId );
        foreach( ReferenceBookAreaListXmlRecord record in _aAreaRecord )
        {
            if( referenceName != record.m_name ) continue;
            listIndex.Add( new Hashtable() { { "worldId", record.m_worldId }, { "areaId", record.m_areaId } } );
        }

        return listIndex;
    }

    private void _cbZoneXmlLoadFinished( XmlLoader loader )
    {
        // Creating the list here is what marks the zone half of isInitialized as done.
        _aZoneRecord = new ArrayList();
        XMLNode xml = loader.m_xml;
        foreach( XMLNode node in xml.GetNodeList( "ReferenceZone" ) )
        {
            _aZoneRecord.Add( new ReferenceBookZoneListXmlRecord( node ) );
        }

        loader.release();
    }

    private void _cbAreaXmlLoadFinished( XmlLoader loader )
    {
        _aAreaRecord = new ArrayList();
        XMLNode xml = loader.m_xml;
        // Each ReferenceArea node becomes one area record in file order, which fixes the
        // first-match order of the area lookups.
        foreach( XMLNode node in xml.GetNodeList( "ReferenceArea" ) )
        {
            _aAreaRecord.Add( new ReferenceBookAreaListXmlRecord( node ) );
        }

        loader.release();
    }
}
