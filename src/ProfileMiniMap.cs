/*
 * Keeps one road record per world and area pair. setProfile replaces the whole set from the
 * server. verifyProfile merges a server set into it, overwriting matching pairs and appending new
 * ones. setRoad appends a road id to an existing record, which getRoadData finds by linear search.
 */
using System.Collections;

public class ProfileMiniMap
{
    private ArrayList _aRoad;

    public ProfileMiniMap()
    {
      }

    public void setProfile(Hashtable objectData)
    {
        if (null != objectData)
        {
            // Replaces the whole list; with null input the previous list is kept.
            _aRoad = new ArrayList();
            ArrayList aRoad = objectData["aRoad"] as ArrayList;
            foreach (Hashtable map in aRoad)
            {
                ProfileMiniMapRoad data = new ProfileMiniMapRoad();
                data.setProfile(map);
                _aRoad.Add(data);
            }
        }
    }

	// locale eventも含めてデータを更新する専用関数
    public void verifyProfile(Hashtable objectData)
    {
        // Relies on setProfile having built _aRoad first, since new records are appended to it.
        if (null != objectData)
        {
            ArrayList aRoad = objectData["aRoad"] as ArrayList;
            foreach (Hashtable map in aRoad)
            {
								ProfileMiniMapRoad data = new ProfileMiniMapRoad();
								data.setProfile(map);
		

                // -- すでにデータがあれば上書き
                ProfileMiniMapRoad roadData = getRoadData(data.m_worldId, data.m_areaId);
                // A match needs both the world id and the area id; only the first match is
                // updated.
                if (roadData == null)
                {
                    // -- なかったので追加して
                    _aRoad.Add(data);
                }
                else
                {
                    // -- あれば上書き
                    roadData.setProfile(map);
                }
				
					}
        }
    }

    public void setRoad(AreaRoiuteListParam roadParam)
    {
        // The area must already have a record; otherwise data is null and addRoad throws.
        ProfileMiniMapRoad data = getRoadData(roadParam.m_place.world, roadParam.m_place.area);
        data.addRoad(roadParam.m_id);   
    }

    public ProfileMiniMapRoad getRoadData(int worldId, int areaId)
    {
        foreach (ProfileMiniMapRoad miniMap in _aRoad)
        {
            if (miniMap.m_worldId == worldId &&
                miniMap.m_areaId == areaId)
            {
                return miniMap;
            }
        }
        return null;

    }
}  
