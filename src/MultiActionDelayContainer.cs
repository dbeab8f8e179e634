/*
 * Holds a list of float action delays that can be enumerated and counted, and round-trips it
 * through a Hashtable under the action-delay resume key: convertToResumeData copies the list into
 * a new ArrayList, and convert refills the same list from one.
 */
using System.Collections;
using System.Collections.Generic;

public class MultiActionDelayContainer : IEnumerable<float>, IMultiBattleResumeData
{
    public MultiActionDelayContainer()
    {
    }

    public MultiActionDelayContainer(List<float> aDelay)
    {
        // Keeps the caller's list itself, so a later convert clears and refills that list.
        _aDelay = aDelay;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public int Count
    {
        get
        {
            return _aDelay.Count;
        }
    }

    public IEnumerator<float> GetEnumerator()
    {
        return _aDelay.GetEnumerator();
    }

    public MultiBattleResumeDataKey m_resumeDatakey
    {
        get
        {
            return MultiBattleResumeDataKey.ACTION_DELAY_BONUS;
        }
    }

    public Hashtable convertToResumeData()
    {
        Hashtable hashtable = new Hashtable();
        hashtable["aActionDelay"] = new ArrayList(_aDelay);
        return hashtable;
    }

    public void convert(Hashtable data)
    {
        ArrayList arrayList = data["aActionDelay"] as ArrayList;
        _aDelay.Clear();
        foreach (object obj in arrayList)
        {
            // Each stored element must be a boxed double, because unboxing a boxed float as double
            // would throw.
            double num = (double)obj;
            _aDelay.Add((float)num);
        }
    }

    private List<float> _aDelay = new List<float>();
}
