/// <summary>
/// Stands in for the missing move show: the camera travels from the camp the party leaves to the
/// destination camp, with the carriage.
/// </summary>
public class AreaEffectMove : AreaEventBase
{
	public AreaEffectMove(AreaMapField field, pumpkin.display.MovieClip carriageMc, AreaCamp fromCamp, AreaCamp toCamp)
		: base(field, carriageMc, fromCamp, toCamp)
	{
	}

	protected override void _onStep(int step)
	{
		if (step == 0) {
			_field.setIconPosition(_fromCamp);
			_field.startMoveToIcon(_toCamp);
		}
	}
}
