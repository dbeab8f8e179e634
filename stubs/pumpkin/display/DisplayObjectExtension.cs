// Stand-in for the display library "pumpkin" (pumpkin.display): removeParent, callable on a null
// reference too, which takes the object off its parent and answers null, so that
// "mc = mc.removeParent();" also drops the reference.
namespace pumpkin.display
{
	public static class DisplayObjectExtension
	{
		public static T removeParent<T>( this T obj ) where T : DisplayObject
		{
			if( obj != null && obj.parent != null ) {
				obj.parent.removeChild( obj );
			}
			return null;
		}
	}
}
