/// <summary>
/// Holds one read-only scroll step. m_subtractedPagesPoint removes the whole pages passed: a point
/// of 250 after 2 pages of width 100 gives 50.
/// </summary>
public class SideScrollTransitionTransitionData
{
    private readonly float _pageAmmount;
    public SideScrollTransitionTransitionData(float point, int movedPage, float pageAmmount, bool bEnded)
    {
        m_point = point;
        m_movedPage = movedPage;
        _pageAmmount = pageAmmount;
        m_bEnded = bEnded;
    }

    public bool m_bEnded { get; private set; }
    public int m_movedPage { get; private set; }
    public float m_point { get; private set; }
    public float m_subtractedPagesPoint { get { return m_point - m_movedPage*_pageAmmount; } }
}
