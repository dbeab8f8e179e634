/*
 * Holds one collision area for a monster: a rectangle, its center point, a size and a touch
 * counter that callers read and write through m_touchNum.
 */
using UnityEngine;

public class MonsterCollisionHitParam {
	/// 当たり判定を取った回数.
	private int				_touchNum;
	
	/// 当たり判定矩形.
	private pumpkin.geom.Rectangle	_rect;
	/// 位置.
	private AsPoint					_pos;
	/// サイズ.
	private float					_size;

	/** コンストラクタ.
		@param rect	判定矩形
	*/
	public MonsterCollisionHitParam( pumpkin.geom.Rectangle rect ) {
		_touchNum			= 0;
		_rect				= rect.clone();
		_pos				= new AsPoint( _rect.x +_rect.width / 2, _rect.y +_rect.height / 2 );
		_size				= _rect.width;
	}
	
	/// 当たり判定を取った回数
	public int		m_touchNum {
		set {
			_touchNum = value;
		}
		get {
			return _touchNum;
		}
	}

	/// 当たり判定矩形.
	public pumpkin.geom.Rectangle		m_rect {
		get { return _rect; }
	}
	
	/// 位置.
	public AsPoint		m_pos {
		get { return _pos; }
	}
	
	/// サイズ.
	public float		m_size {
		get { return _size; }
	}
	
	/// 判定位置とサイズの設定.
	public void		setCollision( float ix, float iy, float size ) {
		_pos			= new AsPoint( ix, iy );
		// For example, size 100 gives _size 80 and a 100 by 80 rectangle at (ix-50, iy-40), while
		// size 20 gives _size 32 but a 20 by 16 rectangle.
		_size			= Mathf.Max( AScomp.toFloat( size *0.8f ), AScomp.toFloat( 32f ) );
		float sizeY		= size *0.8f;
		_rect			= new pumpkin.geom.Rectangle( ix -size /2, iy -sizeY /2, size, sizeY );
	}
}
