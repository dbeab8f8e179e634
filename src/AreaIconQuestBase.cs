using pumpkin.display;

/// <summary>
/// Stands in for the missing icon of an accepted quest on the area map: a click goes to the
/// quest callback, and open shows the quest's details (EquestDetailDisp) until their close button
/// calls back.
/// </summary>
public class AreaIconQuestBase : AreaIconBase
{
	public delegate bool QuestCallback(AreaIconBase icon);

	protected string _symbolFile;
	private MovieClip _infoMc;
	private EquestDetailDisp _detail;
	private ButtonBase _closeButton;

	public AreaIconQuestBase(Equest quest, PriorityAreaMap priority, string symbolFile, QuestCallback cbInfo) : base(priority)
	{
		m_quest = quest;
		m_id = quest.m_id;
		m_iconType = AreaIcon.ID_QUEST;
		_symbolFile = symbolFile;
		_setIconMc(ResourceManager.getInstance().createResource("questIconMc", symbolFile));
		_setButton(_iconMc, delegate(ButtonBase b, AsPoint p) {
			if (cbInfo != null) cbInfo(this);
		});
	}

	public Equest m_quest { get; private set; }

	public void open(ZnCallback.DefaultCallback cbClose)
	{
		close();
		_infoMc = ResourceManager.getInstance().createResource("questInfoMc", _symbolFile);
		_detail = new EquestDetailDisp(_infoMc.getChildByName("detailMc") as MovieClip, _infoMc.getChildByName("termsMc") as MovieClip);
		_detail.setEquest(m_quest);
		_priority.getPriorityMc(PriorityAreaMap.PRIO_MENU).addChild(_infoMc);
		_closeButton = new ButtonBase(_infoMc.getChildByName("closeBtn"), delegate(ButtonBase b, AsPoint p) {
			if (cbClose != null) cbClose();
		});
		ButtonManager.getInstance().addButton(_closeButton);
	}

	public void close()
	{
		if (_closeButton != null) ButtonManager.getInstance().delButton(_closeButton, true);
		_closeButton = null;
		if (_detail != null) _detail.release();
		_detail = null;
		if (_infoMc != null && _infoMc.parent != null) _infoMc.parent.removeChild(_infoMc);
		_infoMc = null;
	}

	public override void release()
	{
		close();
		base.release();
	}
}
