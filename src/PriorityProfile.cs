//============================================================
// プライオリティ PriorityProfile
//============================================================
public class PriorityProfile : PriorityBase
{
    /// <summary>
    /// The levels are 0, 1 and 2, from back to main popup.
    /// </summary>
    public static int PRIO_BACK = 0;
    public static int PRIO_MAIN = PRIO_BACK + 1;
    public static int PRIO_MAIN_POP = PRIO_MAIN + 1;

    //一番大きな値　処理の最後に置くこと
    static int PRIO_MAX = PRIO_MAIN_POP + 1;

    /// <summary>
    /// The base is sized with PRIO_MAX, which is 3.
    /// </summary>
    public PriorityProfile() : base(PRIO_MAX) { }

};
