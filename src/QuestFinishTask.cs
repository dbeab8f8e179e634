using System.Collections;

/// <summary>
/// Stands in for the missing task that reports the quests just cleared (EquestManager's finished
/// quests): one after the other, a delivery quest first tells the server the delivery is done
/// (m_bCheckEquestFinishDelivery), then its completion report (QuestDetailWindow) is shown until
/// it is closed. isDone when all have been shown.
/// </summary>
public class QuestFinishTask
{
	private ArrayList _aQuest = new ArrayList();
	private QuestDetailWindow _window;
	private bool _bDone = false;

	public bool m_bCheckEquestFinishDelivery = true;

	public QuestFinishTask(object owner)
	{
	}

	public void run()
	{
		_aQuest = EquestManager.getInstance().getFinishedEquestAry();
		_next();
	}

	private void _next()
	{
		if (_aQuest.Count == 0) {
			_bDone = true;
			return;
		}
		Equest equest = _aQuest[0] as Equest;
		_aQuest.RemoveAt(0);
		if (m_bCheckEquestFinishDelivery && equest.m_currentPhaseData != null && equest.m_currentPhaseData.m_attainData is EquestAttainDeliveryData) {
			EquestManager.getInstance().sendFinishDelivery(equest.m_id);
		}
		_window = new QuestDetailWindow(ProcessMain.getInstance().getPriority(PRIORITY.Priority5));
		_window.open(equest, equest.m_previousPhaseData, 0, 1, 2, 2, null);
	}

	public void control()
	{
		if (_window == null || !EquestManager.getInstance().isEndFinishDelivery()) return;
		_window.control();
		if (_window.isDone()) {
			_window.release();
			_window = null;
			_next();
		}
	}

	public bool isDone()
	{
		return _bDone;
	}

	public void release()
	{
		if (_window != null) _window.release();
		_window = null;
	}
}
