// Stand-in for the display library "pumpkin" (pumpkin.events.MouseEvent): a pointer event in stage
// coordinates; the interactive behaviour sends it to the object under the pointer, and it bubbles.
namespace pumpkin.events
{
	public class MouseEvent : CEvent
	{
		public const string MOUSE_DOWN = "mouseDown";
		public const string MOUSE_UP = "mouseUp";
		public const string MOUSE_MOVE = "mouseMove";
		public const string CLICK = "click";

		public float stageX;
		public float stageY;

		public MouseEvent( string type, float stageX = 0f, float stageY = 0f ) : base( type, true )
		{
			this.stageX = stageX;
			this.stageY = stageY;
		}
	}
}
