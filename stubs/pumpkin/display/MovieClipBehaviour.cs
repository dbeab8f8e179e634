// Stand-in for the display library "pumpkin" (pumpkin.display.MovieClipBehaviour): the engine
// component that holds a stage. On each Update it moves the playing clips of its stage on by one
// frame (accelerateFrame frames when fast-forwarding) and sends ENTER_FRAME to every listener
// (once a frame, however many behaviours there are). The drawing settings are kept only.
using UnityEngine;
using pumpkin.events;
using pumpkin.swf;

namespace pumpkin.display
{
	public class MovieClipBehaviour : MonoBehaviour
	{
		public Stage stage = new Stage();

		public int gotoAndStopFrame;
		public bool flipY;
		public bool loop = true;
		public Vector2 drawScale = new Vector2( 1f, 1f );
		public bool useSmoothTime;
		public bool useAccurateTiming;
		public bool renderOnAwake = true;
		// 1 回の Update で進めるコマ数 (早送り)
		public float accelerateFrame = 1f;
		private float m_fps = 30f;

		private static int s_lastFrame = -1;

		public void setFps( float fps )
		{
			m_fps = fps;
		}

		protected virtual void Update()
		{
			for( int i = 0; i < System.Math.Max( 1, (int)accelerateFrame ); i++ ) {
				_advance( stage );
			}
			if( s_lastFrame != Time.frameCount ) {
				s_lastFrame = Time.frameCount;
				EventDispatcher.dispatchEnterFrameAll();
			}
		}

		private static void _advance( DisplayObjectContainer doc )
		{
			MovieClipPlayer mc = doc as MovieClipPlayer;
			if( mc != null ) {
				mc.advanceFrame();
			}
			for( int i = 0; i < doc.numChildren; i++ ) {
				DisplayObjectContainer child = doc.getChildAt( i ) as DisplayObjectContainer;
				if( child != null ) {
					_advance( child );
				}
			}
		}
	}
}
