// Stand-in for the display library "pumpkin" (pumpkin.swf.MovieClipPlayer): the timeline of a clip:
// frame counter, labels, play and stop. No art is loaded here, so a clip has only the frames and
// labels it is given; a jump to a label it does not know takes that label as its current one, and
// a clip with no further frames stops at once when played.
using System;
using pumpkin.display;

namespace pumpkin.swf
{
	public class MovieClipPlayer : Sprite
	{
		public static MovieClipLoggingOptions swfLoggingOptions = MovieClipLoggingOptions.NONE;

		private FrameLabel[] m_labels = new FrameLabel[0];
		private int m_totalFrames = 1;
		private int m_currentFrame = 1;
		private string m_currentLabel;
		private string m_frameLabel;
		private bool m_playing;

		public MovieClipPlayer() {}

		// コマ数とラベルを持つクリップ
		public MovieClipPlayer( int totalFrames, FrameLabel[] labels )
		{
			m_totalFrames = Math.Max( 1, totalFrames );
			m_labels = labels;
			_setFrame( 1 );
		}

		public int currentFrame { get { return m_currentFrame; } }
		public int totalFrames { get { return m_totalFrames; } }
		public FrameLabel[] currentLabels { get { return m_labels; } }
		public string currentLabel { get { return m_currentLabel; } }
		public bool isPlaying { get { return m_playing; } }

		public int getTotalFrames()
		{
			return m_totalFrames;
		}

		// コマだけ移り、再生中かどうかは変えない
		public void setFrame( int frame )
		{
			_setFrame( frame );
		}

		internal string _frameLabel()
		{
			return m_frameLabel;
		}

		public void play()
		{
			m_playing = m_currentFrame < m_totalFrames;
		}

		public void stop()
		{
			m_playing = false;
		}

		public void gotoAndStop( int frame )
		{
			_setFrame( frame );
			stop();
		}

		public void gotoAndStop( string label )
		{
			_gotoLabel( label );
			stop();
		}

		public void gotoAndPlay( int frame )
		{
			_setFrame( frame );
			play();
		}

		public void gotoAndPlay( string label )
		{
			_gotoLabel( label );
			play();
		}

		// 1 コマ進める; 最後のコマで止まる
		public void advanceFrame()
		{
			if( !m_playing ) { return; }
			_setFrame( m_currentFrame + 1 );
			if( m_currentFrame >= m_totalFrames ) {
				m_playing = false;
			}
		}

		private void _gotoLabel( string label )
		{
			foreach( FrameLabel l in m_labels ) {
				if( l.name == label ) {
					_setFrame( l.frame );
					return;
				}
			}
			m_currentLabel = label;
			m_frameLabel = label;
		}

		// 今のコマ以前で一番近いラベルが今のラベル
		private void _setFrame( int frame )
		{
			m_currentFrame = Math.Min( Math.Max( frame, 1 ), m_totalFrames );
			FrameLabel found = null;
			m_frameLabel = null;
			foreach( FrameLabel l in m_labels ) {
				if( l.frame <= m_currentFrame && ( found == null || l.frame >= found.frame ) ) {
					found = l;
				}
				if( l.frame == m_currentFrame ) {
					m_frameLabel = l.name;
				}
			}
			if( found != null ) {
				m_currentLabel = found.name;
			}
		}
	}
}
