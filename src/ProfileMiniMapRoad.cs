/*
 * Holds a world id, an area id and a list of road ids. setProfile rebuilds the list from a table,
 * addRoad appends to it and m_aRoadId hands out copies.
 */
using System.Collections;

public class ProfileMiniMapRoad
{
    private int _worldId;
    private int _areaId;
    private ArrayList _aRoadId;

    public ProfileMiniMapRoad()
    {
	}

    public int m_worldId
    {
        get { return _worldId; }
    }

    public int m_areaId
    {
        get { return _areaId; }
    }

    public ArrayList m_aRoadId
    {
        get { return _aRoadId.Clone() as ArrayList; }
    }

    public void setProfile(Hashtable objectData)
    {
        _worldId = AScomp.toInt(objectData["worldId"]);
        _areaId = AScomp.toInt(objectData["areaId"]);

        _aRoadId = new ArrayList();
        // Each id is cast to int; a missing aRoadId list makes the loop throw.
        foreach (int id in objectData["aRoadId"] as ArrayList)
        {
            _aRoadId.Add(id);
        }
    }

    public void addRoad(int roadId)
    {
        _aRoadId.Add(roadId);
    }
}  
