// Stand-in for the display library "pumpkin" (pumpkin.text.TextField): a text box that keeps its
// text and format; its width and height are the box's, as set. No glyphs are drawn. It is a
// container, as name lookups hand every child on as one.
using pumpkin.display;
using pumpkin.geom;

namespace pumpkin.text
{
	public class TextField : DisplayObjectContainer
	{
		public string text = "";
		public TextFormat textFormat = new TextFormat();
		public bool displayAsPassword;
		private float m_boxWidth, m_boxHeight;

		protected internal override Rectangle _localBounds()
		{
			return new Rectangle( 0f, 0f, m_boxWidth, m_boxHeight );
		}

		// 拡大前の箱の幅
		public float srcWidth
		{
			get { return m_boxWidth; }
		}

		public override float width
		{
			get { return m_boxWidth * System.Math.Abs( scaleX ); }
			set { m_boxWidth = value; }
		}

		public override float height
		{
			get { return m_boxHeight * System.Math.Abs( scaleY ); }
			set { m_boxHeight = value; }
		}
	}
}
