/*
 * Keeps the mission list sorted by id. setProfile converts a received list. If nothing is stored
 * yet, the converted list replaces it; otherwise each entry is merged by id. The list is then
 * sorted and the update event is raised. The query methods read this list to report whether one
 * mission, all missions or the first uncleared one is cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ProfileMission
{
    private List<ProfileMissionData> _aMissonData;

    public ProfileMission()
    {
        _aMissonData = new List<ProfileMissionData>();
    }

    /// <summary>
    /// Starts with an empty delegate, so it can be raised without a null check.
    /// </summary>
    public event Action<ProfileMission> m_eventUpdateMissionHandler = delegate (ProfileMission a) { };

    public List<ProfileMissionData> m_aMissionData
    {
        get { return new List<ProfileMissionData>(_aMissonData); }
    }

    public void setProfile(ArrayList aMission)
    {
        // Null or empty input changes nothing and does not raise the event.
        if(aMission == null || 
           aMission.Count <= 0)
        {
            return;
        }

        // -- 今回受信した内容
        var aReceived = _convertProfileMissionDataList(aMission);
        
        // -- 今までの内容が存在しない場合
        if(_aMissonData.Count <= 0)
        {
            // -- そのまま差し替え
            _aMissonData = aReceived;
        }
        else
        {
            // -- あったので
            _upsert(aReceived);
        }

        // Uses ProfileMissionData.CompareTo, which orders by ascending id.
        _aMissonData.Sort();

        // -- イベントを登録していればハンドラを読んであげる
        m_eventUpdateMissionHandler(this);
    }

    /// <summary>
    ///  指定された情報で辞書を補完する関数です
    ///  存在しないエントリなら新規に作成し
    ///  存在していた場合は書き換える
    /// </summary>
    /// <param name="aReceived"></param>
    private void _upsert(List<ProfileMissionData> aReceived)
    {
        foreach (var received in aReceived)
        {
            bool bOverwrite = true;
            foreach (var now in _aMissonData)
            {
                // Matched by id. The stored object is updated in place through varify, so
                // references held elsewhere see the new values.
                if (now.m_id == received.m_id)
                {
                    now.varify(received);
                    bOverwrite = false;
                    break;
                }
            }

            if(bOverwrite == true)
            {
                // -- 存在しなかったのでprofileに追加 
                _aMissonData.Add(received); 
            }
        }
    }

    /// <summary>
    /// アリストを引数でもらいProfileMissonData型の
    /// リストとして返却する
    /// </summary>
    /// <param name="aMission"></param>
    /// <returns></returns>
    private List<ProfileMissionData> _convertProfileMissionDataList(ArrayList aMission)
    {
        var aReceived = new List<ProfileMissionData>();

        foreach (Hashtable data in aMission)
        {
            ProfileMissionData mission = new ProfileMissionData();
            mission.setProfile(data);
            aReceived.Add(mission);
        }

        return aReceived;

    }

    /// <summary>
    /// True only when a mission with that id exists and is cleared; an unknown id gives false.
    /// </summary>
    public bool isClearMission(int missionId)
    {
        if (_aMissonData == null)
        {
            return false;
        }

        foreach (ProfileMissionData data in _aMissonData)
        {
            if (data.m_id == missionId)
            {
                if (data.m_bClear == true)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// isAllClear 
    /// 呼出し元にてnullチェックがない場合があったのでtrueで返すようにしたが
    /// 仕様に準ずる内容とは思えない
    /// </summary>
    /// <returns></returns>
    public bool isAllClear()
    {
        if (_aMissonData == null)
        {
            return true;
        }

        // True when no mission is uncleared, which includes an empty list.
        return _aMissonData.Where(mission => !mission.m_bClear).ToList().Count <= 0;
    }

    public ProfileMissionData getUnClearedMissionFirstOrDefault()
    {
        // m_aMissionData builds a new list on every access and is never null. The loop returns the
        // first uncleared mission in id order.
        if (m_aMissionData == null)
        {
            return null;
        }
        foreach (var mission in m_aMissionData)
        {
            if (!mission.m_bClear)
            {
                return mission;
            }
        }

        return null;
    }

}
