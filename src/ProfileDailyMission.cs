/*
 * Builds the daily mission list from a Hashtable. Each entry of its dailyMissionList array becomes
 * a DailyMission. The list is sorted once after loading, using DailyMission's own ordering.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// デイリーミッションプロファイル
/// </summary>
public class ProfileDailyMission
{
    public List<DailyMission> dailyMissionList { get; private set; }

    public ProfileDailyMission(Hashtable missions)
    {
        // This empty list is replaced at once by the one built on the next line.
        dailyMissionList = new List<DailyMission>();

        dailyMissionList = hashtableToDailyMissionList(missions);

        // ソートする
        dailyMissionList.Sort();
    }

    /// <summary>
    /// ハッシュからデイリーミッションリストに構築する
    /// </summary>
    /// <param name="hashtable">ハッシュデータ</param>
    /// <returns></returns>
    private List<DailyMission> hashtableToDailyMissionList(Hashtable hashtable)
    {
        // Logs the raw Hashtable before it is parsed.
        DebugUtil.printf("----------DailyMission Hashtable");
        ASutil.HashLog(hashtable);

        // ハッシュテーブルからdailyMissionList配列を呼び出す
        ArrayList list = hashtable["dailyMissionList"] as ArrayList;

        // デイリーミッションリスト
        List<DailyMission> tmpDailyMissionList = new List<DailyMission>();

        // デイリーミッションリストにデイリーミッションを追加していく
        foreach (Hashtable clearWork in list)
        {
            // デイリーミッション
            DailyMission dailyMission = new DailyMission(clearWork);
            // A missing dailyMissionList key leaves list null and makes the foreach above throw.
            tmpDailyMissionList.Add(dailyMission);
        }

        return tmpDailyMissionList;
    }
} 
