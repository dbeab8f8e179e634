/// <summary>
/// Maps each resume-data key to the string used as its Hashtable key in saved data, such as "key"
/// for the version entry; any unlisted key gives an empty string.
/// </summary>
public static class MultiBattleResumeDataKeyHelper
{
    public static string toStringEx(this MultiBattleResumeDataKey key)
    {
        switch (key)
        {
            case MultiBattleResumeDataKey.VERSION_KEY:
                return "key";
            case MultiBattleResumeDataKey.ROOM_DATA:
                return "roomData";
            case MultiBattleResumeDataKey.PLAYER:
                return "player";
            case MultiBattleResumeDataKey.ACTION_DELAY_BONUS:
                return "actionDelayBonus";
            default:
                return string.Empty;
        }
    }
}
