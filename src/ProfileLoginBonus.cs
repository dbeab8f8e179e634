/*
 * Keeps the login bonus state from the server: today's day of the month and the month, taken from
 * a Unix timestamp in local time, plus a bitmask of received days, a gem cost, a remaining count,
 * this month's reward list and sheet name. Next month's list and sheet name are read only when
 * today is the last entry of the current list. Day numbers are 1-based throughout: reward lookups
 * use index day-1, and receipt flags use bit day-1.
 */
using System;
using System.Linq;
using System.Collections;

public class ProfileLoginBonus
{
    private ArrayList _aList;
    private int _getDay;

    /// <summary>
    /// Filled only on the last day of the current list; empty on other days.
    /// </summary>
    private ArrayList _aNextList;

    private string _sheetName;

    private string _nextSheetName;

	// パラメータ受け取りのプロトコル.
	public bool m_bReceivable;


    // 受け取り済みの報酬を管理するフラグ
    private int m_receiveDayFlags;

    //-----------------------------------------------

    public ProfileLoginBonus()
    {
		m_bReceivable = false;
        _aList = new ArrayList();
        _aNextList = new ArrayList();
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool m_bChange
    {
        get { return false; }
    }
    
    public ArrayList m_aList
    {
        // Returns a copy of the list, so callers cannot add or remove entries in the stored list;
        // the reward objects inside are shared.
        get { return _aList.Clone() as ArrayList; }
    }
    
    public int m_getDay
    {
        get { return _getDay; }
    }
    
    public ArrayList m_aNextList
    {
        get { return _aNextList.Clone() as ArrayList; }
    }    

    public string m_sheetName
    {
        get { return _sheetName; }
    }

    public string m_nextSheetName
    {
        get { return _nextSheetName; }
    }

    public int m_currentMonth
    {
        get; private set;
    }

    public bool isCurrentMonthLastDay
    {
        // True when today's day number equals the number of rewards, the same test setProfile uses
        // to load next month's list.
        get { return _getDay == _aList.Count; }
    }

    public bool isEarnedTodaysBonus
    {
        get { return isEarnedBonus(m_getDay); }
    }

    public int m_cost
    {
        get; private set;
    }

    public int m_remainingResignNum
    {
        get; private set;
    }

    //-----------------------------------------------

    public virtual void setProfile(Hashtable objectData)
    {
        // getDay holds seconds since the Unix epoch. It is converted to local time and only the
        // day and month are kept, e.g. a timestamp falling on the 15th local gives _getDay 15.
        DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		DateTime utcTime = baseTime.AddSeconds(AScomp.toInt(objectData["getDay"]));
		DateTime localTime = utcTime.ToLocalTime();
        _getDay = localTime.Day;

        m_currentMonth = localTime.Month;

        m_receiveDayFlags = AScomp.toInt(objectData["receiveDays"]);

        m_cost = AScomp.toInt(objectData["gem"]);
        m_remainingResignNum = AScomp.toInt(objectData["limit"]);

        //--

        _aList.Clear();
        ArrayList aList = objectData["aNowList"] as ArrayList;
        foreach (Hashtable item in aList) {
            ProfileRewardItem reward = new ProfileRewardItem(item);
            _aList.Add(reward);
        }
        _sheetName = AScomp.toString(objectData["sheetName"]);
        
        _aNextList.Clear();
        // Example: with 30 rewards, day 30 loads aNextList and nextSheetName. On other days the
        // next list stays empty and _nextSheetName keeps any earlier value.
        if (_getDay == aList.Count) {
            ArrayList aNextList = objectData["aNextList"] as ArrayList;
            foreach (Hashtable nextItem in aNextList) {
                ProfileRewardItem nextReward = new ProfileRewardItem(nextItem);
                _aNextList.Add(nextReward);
            }
            _nextSheetName  = AScomp.toString(objectData["nextSheetName"]);
        }
    }

    /// <summary>
    /// Day 1 maps to index 0; a day beyond the list length throws.
    /// </summary>
    public ProfileRewardItem getDayItem()
    {
        // 今日のlist.index-1
        return _aList[_getDay - 1] as ProfileRewardItem;
    }

    public ProfileRewardItem getDayItem(int day)
    {
        return _aList [day - 1] as ProfileRewardItem;
    }

    /// <summary>
    /// Example: day 3 checks 1 &lt;&lt; 2 = 4, and flags 0b101 mean days 1 and 3 were received.
    /// </summary>
    public bool isEarnedBonus(int day)
    {
        // 各bitがofsetのためフラグは +1 する
        int flags = 1 << (day - 1);

        return !((m_receiveDayFlags & flags) == 0);
    }

    public void setReceiveDayFlag(int day)
    {
        // Only marking today's day clears the user's event UI notice at slot 0.
        if(day == _getDay)
        {
            ProfileSystem.m_profileUser.setEventUIContentNotify(0, false);
        }

        int flags = 1 << (day - 1);
        m_receiveDayFlags = m_receiveDayFlags | flags;
    }


    public virtual void reset()
    {
        m_bReceivable = false;
    }
}
