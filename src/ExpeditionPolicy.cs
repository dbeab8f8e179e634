/// <summary>
/// isHeld is false for null info, true when m_startTimeSec is -1 or the current epoch second has
/// reached it. A probability is shown only above zero.
/// </summary>
public class ExpeditionPolicy
{
    public static bool isHeld(ExpeditionInfoParam info)
    {
        if (info == null) { return false; }
        if (info.m_startTimeSec != -1)
        {
            int nowEpochTimeSec = ProfileSystem.getInstance().getNowEpochTime();
            return nowEpochTimeSec >= info.m_startTimeSec;
        }

        return true;
    }

    public static bool isDispMonsterProbability(float prob)
    {
        return prob > 0f;
    }
}
