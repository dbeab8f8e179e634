// Stand-in for the display library "pumpkin" (pumpkin.display.MovieClip): a clip. One made from a
// symbol (the art of which is not here) is a blank placeholder: asked for a child it does not have,
// it adds a blank child of that name and keeps it (a TextField when the name is one the art gives
// its text fields: ending in "Dt", or one of TEXT_NAMES; else a blank clip of its own), so lookups
// by name or path go on.
using pumpkin.swf;
using pumpkin.text;

namespace pumpkin.display
{
	public class MovieClip : MovieClipPlayer
	{
		public readonly string symbolName;

		// "Dt" で終わらないテキストフィールドの名前 (呼び出し側がテキストとして扱うもの)
		private static readonly string[] TEXT_NAMES = { "TextMc", "colon", "TextInput", "textInput" };

		public MovieClip() {}

		public MovieClip( string symbolName )
		{
			this.symbolName = symbolName;
		}

		public MovieClip( int totalFrames, FrameLabel[] labels ) : base( totalFrames, labels ) {}

		public MovieClip( string symbolName, int totalFrames, FrameLabel[] labels ) : base( totalFrames, labels )
		{
			this.symbolName = symbolName;
		}

		// 描画の設定 (ここでは持つだけ)
		private bool m_halfTexelShift;

		public void setHalfTexelShift( bool value )
		{
			m_halfTexelShift = value;
		}

		public bool isPlaceholder
		{
			get { return symbolName != null; }
		}

		public MovieClip newInstance()
		{
			return new MovieClip( symbolName, totalFrames, currentLabels );
		}

		public override DisplayObjectContainer getChildByName( string name )
		{
			return getChildByName( name, true );
		}

		// bLeaf: the end of a path (a name in the middle of "a.b.c" holds children, so is a clip)
		internal DisplayObjectContainer getChildByName( string name, bool bLeaf )
		{
			DisplayObjectContainer child = _findChild( name );
			if( child == null && isPlaceholder ) {
				bool bText = bLeaf && ( name.EndsWith( "Dt" ) || System.Array.IndexOf( TEXT_NAMES, name ) >= 0 );
				child = bText ? (DisplayObjectContainer)new TextField() : new MovieClip( symbolName + "." + name );
				child.name = name;
				addChild( child );
			}
			return child;
		}
	}
}
