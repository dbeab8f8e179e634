// Stand-in for the display library "pumpkin" (pumpkin.events.CEvent): an event with its type
// string, the object it was sent to and whether it bubbles up the display list.
namespace pumpkin.events
{
	public class CEvent
	{
		public const string ENTER_FRAME = "enterFrame";

		public string type;
		public bool bubbles;
		// 最初に送られた先と、今呼んでいるリスナーの持ち主
		public object target;
		public object currentTarget;

		public CEvent( string type, bool bubbles = false )
		{
			this.type = type;
			this.bubbles = bubbles;
		}

		public CEvent( CEvent source )
		{
			type = source.type;
			bubbles = source.bubbles;
			target = source.target;
			currentTarget = source.currentTarget;
		}
	}

	// 別名でだけ使われる
	public class Event : CEvent
	{
		public Event( string type, bool bubbles = false ) : base( type, bubbles ) {}
	}
}
