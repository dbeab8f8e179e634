// Stand-in for the display library "pumpkin" (pumpkin.swf.FrameLabel): a named frame of a clip.
namespace pumpkin.swf
{
	public class FrameLabel
	{
		public string name;
		public int frame;

		public FrameLabel( string name, int frame )
		{
			this.name = name;
			this.frame = frame;
		}
	}
}
