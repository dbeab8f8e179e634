/// <summary>
/// Waits a fixed number of control calls. Each control call decrements the count down to zero, and
/// the frame check in isEnd passes at zero, so a count of 0 or less imposes no wait.
/// </summary>
internal class TaskFrameWait : AnimetionTask
{
	private int _frame;

	public TaskFrameWait(int frame)
        : base(null)
    {
		_frame = frame;
	}

	public override void control()
    {
		base.control();
		if (0 < _frame)
        {
			_frame--;
		}
	}
	public override bool isEnd()
    {
		if (base.isEnd() == false)
        {
			return false;
		}
		return _frame <= 0;
	}
};
