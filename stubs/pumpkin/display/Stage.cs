// Stand-in for the display library "pumpkin" (pumpkin.display.Stage): the root of a display list.
// A stage added into another stage (MainDriver's AdjustStage) still answers itself as its stage.
namespace pumpkin.display
{
	public class Stage : DisplayObjectContainer
	{
		public override Stage stage
		{
			get { return this; }
		}
	}
}
