/// <summary>
/// Stands in for the missing wing move show: the carriage flies up from the camp (then the out
/// callback), the camera goes to the destination camp, and the carriage lands there. With
/// m_jumpEnd the show ends after the flight up (the map is left); startMovementIn plays only the
/// landing.
/// </summary>
public class AreaEffectWingMove : AreaEventBase
{
	private ZnCallback.DefaultCallback _cbOut;

	public bool m_jumpEnd = false;

	public AreaEffectWingMove(AreaMapField field, pumpkin.display.MovieClip carriageMc, AreaCamp fromCamp, AreaCamp toCamp, ZnCallback.DefaultCallback cbOut)
		: base(field, carriageMc, fromCamp, toCamp)
	{
		_cbOut = cbOut;
	}

	//! 着地だけ
	public void startMovementIn()
	{
		_setStep(2);
	}

	protected override int _lastStep { get { return m_jumpEnd ? 0 : 2; } }

	protected override void _onStep(int step)
	{
		switch (step) {
		case 0:		// 飛び立つ
			ZnUtils.playLabel(_carriageMc, "wingOut");
			break;
		case 1:		// 行き先へ
			if (_cbOut != null) _cbOut();
			_field.startMoveToIcon(_toCamp);
			break;
		case 2:		// 着地
			_field.setIconPosition(_toCamp);
			ZnUtils.playLabel(_carriageMc, "wingIn");
			break;
		}
	}
}
