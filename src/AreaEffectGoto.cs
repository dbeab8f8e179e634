/// <summary>
/// Stands in for the missing jump show: the carriage fades out at the camp it leaves and fades in
/// at the destination camp, where the camera is put at once.
/// </summary>
public class AreaEffectGoto : AreaEventBase
{
	public AreaEffectGoto(AreaMapField field, pumpkin.display.MovieClip carriageMc, AreaCamp fromCamp, AreaCamp toCamp)
		: base(field, carriageMc, fromCamp, toCamp)
	{
	}

	protected override int _lastStep { get { return 1; } }

	protected override void _onStep(int step)
	{
		switch (step) {
		case 0:
			_carriageMc.visible = false;
			break;
		case 1:
			_field.setIconPosition(_toCamp);
			_carriageMc.visible = true;
			break;
		}
	}
}
