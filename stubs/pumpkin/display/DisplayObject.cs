// Stand-in for the display library "pumpkin" (pumpkin.display.DisplayObject): a node of the display
// list with position, scale, rotation (degrees), alpha, visibility, name lookups by path, bounds,
// local/global conversion and the mask hook (arkDrawMask, see ArkDrawMask). Nothing is drawn.
using System;
using UnityEngine;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;

namespace pumpkin.display
{
	public class DisplayObject : EventDispatcher
	{
		public string name = "";
		public float x, y;
		public float scaleX = 1f, scaleY = 1f;
		public float rotation;
		public float alpha = 1f;
		public bool visible = true;
		public ColorTransform colorTransform = new ColorTransform();

		// マスクの情報 (ArkDrawMask / ArkMaskedInfo が置く)
		public object arkDrawMask;
		private FilterMode m_maskTextureFilterMode = FilterMode.Bilinear;

		public DisplayObjectContainer parent { get; internal set; }

		public virtual Stage stage
		{
			get { return ( parent != null ) ? parent.stage : null; }
		}

		#region 名前で引く
		// 子はどれも入れ物 (TextField も) なので、入れ物として返す
		public virtual DisplayObjectContainer getChildByName( string name )
		{
			return null;
		}

		public virtual DisplayObjectContainer getChildByNameNullable( string name )
		{
			return null;
		}

		public T getChildByName<T>( string name ) where T : DisplayObject
		{
			return getChildByName( name ) as T;
		}

		// "a.b.c" の形で子を順にたどる
		public DisplayObjectContainer getChildByTree( string path )
		{
			DisplayObject cur = this;
			DisplayObjectContainer obj = null;
			string[] names = path.Split( '.' );
			for( int i = 0; i < names.Length; i++ ) {
				obj = ( cur is MovieClip ) ? ( (MovieClip)cur ).getChildByName( names[i], i == names.Length - 1 ) : cur.getChildByName( names[i] );
				if( obj == null ) { return null; }
				cur = obj;
			}
			return obj;
		}

		public DisplayObjectContainer getChildByTreeNullable( string path )
		{
			DisplayObject cur = this;
			DisplayObjectContainer obj = null;
			foreach( string n in path.Split( '.' ) ) {
				obj = cur.getChildByNameNullable( n );
				if( obj == null ) { return null; }
				cur = obj;
			}
			return obj;
		}
		#endregion

		#region ラベル
		public void StopLabel( string label )
		{
			MovieClipPlayer mc = this as MovieClipPlayer;
			if( mc != null ) { mc.gotoAndStop( label ); }
		}

		// フレーム番号で止める
		public void StopLabel( int frame )
		{
			MovieClipPlayer mc = this as MovieClipPlayer;
			if( mc != null ) { mc.gotoAndStop( frame ); }
		}

		public void playLabel( string label )
		{
			MovieClipPlayer mc = this as MovieClipPlayer;
			if( mc != null ) { mc.gotoAndPlay( label ); }
		}

		// 今のコマちょうどのラベル (無ければ null)
		public string currentFrameLabel()
		{
			MovieClipPlayer mc = this as MovieClipPlayer;
			return ( mc != null ) ? mc._frameLabel() : null;
		}
		#endregion

		#region マスク
		public DisplayObject setMask( DisplayObject mask )
		{
			return ArkDrawMask.SetMask( this, mask );
		}

		// マスクのテクスチャの補間も決めてかける
		public DisplayObject setMask( DisplayObject mask, FilterMode mode )
		{
			setMaskTextureFilterMode( mode );
			return setMask( mask );
		}

		public void setMaskTextureFilterMode( FilterMode mode )
		{
			m_maskTextureFilterMode = mode;
		}

		public FilterMode getsetMaskTextureFilterMode()
		{
			return m_maskTextureFilterMode;
		}
		#endregion

		#region 座標
		// 親の座標へ: 拡大、回転、移動の順
		public Matrix getMatrix()
		{
			double rad = rotation * Math.PI / 180.0;
			float cos = (float)Math.Cos( rad ), sin = (float)Math.Sin( rad );
			return new Matrix( scaleX * cos, scaleX * sin, -scaleY * sin, scaleY * cos, x, y );
		}

		// 表示リストの根の座標へ
		public Matrix getFullMatrix()
		{
			Matrix m = getMatrix();
			for( DisplayObject p = parent; p != null; p = p.parent ) {
				m.concat( p.getMatrix() );
			}
			return m;
		}

		public Vector2 localToGlobal( Vector2 pt = default( Vector2 ) )
		{
			return getFullMatrix().transformPoint( pt );
		}

		public Vector2 globalToLocal( Vector2 pt )
		{
			Matrix m = getFullMatrix();
			m.invert();
			return m.transformPoint( pt );
		}

		// 自分の座標での中身の範囲; 子も描画もなければ null
		protected internal virtual Rectangle _localBounds()
		{
			return null;
		}

		// 幅 0 の範囲も高さとして数える
		internal static Rectangle _join( Rectangle a, Rectangle b )
		{
			if( a == null ) { return b; }
			if( b == null ) { return a; }
			float l = Math.Min( a.x, b.x ), t = Math.Min( a.y, b.y );
			return new Rectangle( l, t, Math.Max( a.right, b.right ) - l, Math.Max( a.bottom, b.bottom ) - t );
		}

		// targetCoordinateSpace が null なら根の座標
		public Rectangle getBounds( DisplayObject targetCoordinateSpace )
		{
			Matrix m = getFullMatrix();
			if( targetCoordinateSpace != null ) {
				Matrix inv = targetCoordinateSpace.getFullMatrix();
				inv.invert();
				m.concat( inv );
			}
			return _transformBounds( _localBounds() ?? new Rectangle(), m );
		}

		protected static Rectangle _transformBounds( Rectangle r, Matrix m )
		{
			Vector2 p0 = m.transformPoint( new Vector2( r.left, r.top ) );
			Vector2 p1 = m.transformPoint( new Vector2( r.right, r.top ) );
			Vector2 p2 = m.transformPoint( new Vector2( r.left, r.bottom ) );
			Vector2 p3 = m.transformPoint( new Vector2( r.right, r.bottom ) );
			float l = Math.Min( Math.Min( p0.x, p1.x ), Math.Min( p2.x, p3.x ) );
			float t = Math.Min( Math.Min( p0.y, p1.y ), Math.Min( p2.y, p3.y ) );
			float rr = Math.Max( Math.Max( p0.x, p1.x ), Math.Max( p2.x, p3.x ) );
			float b = Math.Max( Math.Max( p0.y, p1.y ), Math.Max( p2.y, p3.y ) );
			return new Rectangle( l, t, rr - l, b - t );
		}

		public bool hitTestPoint( float px, float py, bool shapeFlag = false )
		{
			return getBounds( null ).contains( px, py );
		}

		// 親の座標での幅・高さ; 設定は拡大率で合わせる
		public virtual float width
		{
			get { Rectangle r = _localBounds(); return ( r != null ) ? _transformBounds( r, getMatrix() ).width : 0f; }
			set { Rectangle r = _localBounds(); if( r != null && r.width != 0f ) { scaleX = value / r.width; } }
		}

		public virtual float height
		{
			get { Rectangle r = _localBounds(); return ( r != null ) ? _transformBounds( r, getMatrix() ).height : 0f; }
			set { Rectangle r = _localBounds(); if( r != null && r.height != 0f ) { scaleY = value / r.height; } }
		}
		#endregion
	}
}
