/*
 * Drives a page-scroll animation frame by frame. The constructor fixes how many pages to move and
 * how long it takes. start(point) sets the start and end points, and must run before update, since
 * it resets the frame. Each update advances one frame and returns a
 * SideScrollTransitionTransitionData snapshot holding the scroll point, whole pages passed, page
 * width and an ended flag.
 */
using UnityEngine;
public class SideScrollLogicTransition : ISideScrollLogic
{
    public SideScrollLogicTransition(int page, float moveAmmount)
    {
        _movePage = page;
        _moveAmmount = moveAmmount;
        // Length grows with distance: moving 3 pages (or -3) lasts 6 + 2×3 = 12 frames.
        _moveFrame = _FRAME_TRANSITION_BASE + _FRAME_TRANSITION_EACH_PAGE*Mathf.Abs(page);
    }

    //================================================================
    #region Private

    private const int _FRAME_TRANSITION_BASE = 6;
    private const int _FRAME_TRANSITION_EACH_PAGE = 2;
    private readonly int _movePage;
    private readonly float _moveAmmount;
    private readonly int _moveFrame;
    private int _frame;
    private float _startPoint;
    private float _endPoint;

    private float _getScrollPoint()
    {
        // Passes the frame range 0.._moveFrame, the start and end points and the current frame to
        // Interpolate.GetF, then negates the result.
        return -Interpolate.GetF(0, _moveFrame, _startPoint, _endPoint, 0f, _frame);
    }

    private int _nowPage()
    {
        float point = _getScrollPoint();
        // The cast truncates toward zero. A point of 250 with a page width of 100 gives page 2.
        return (int)(point / _moveAmmount);
    }

    private bool _isEnd()
    {
        // _frame reaches _moveFrame + 1, which makes this true, because update increments while
        // _frame is still ≤ _moveFrame.
        return _frame > _moveFrame;
    }

    #endregion //Private
    //================================================================
    #region Public

    public void start(float startPoint)
    {
        _frame = 0;
        _startPoint = startPoint;
        // A negative page count moves the end point backward from the start.
        _endPoint = _startPoint + _moveAmmount*_movePage;
    }

    public SideScrollTransitionTransitionData update()
    {
        // Stops counting once past the end, so later calls keep returning the final, ended
        // snapshot.
        if(_frame <= _moveFrame)
        {
            _frame++;
        }
        return getTransitionData();
    }

    public SideScrollTransitionTransitionData getTransitionData()
    {
        float point = _getScrollPoint();
        int page = _nowPage();
        return new SideScrollTransitionTransitionData(point, page, _moveAmmount, _isEnd());
    }

    #endregion //Public
}
