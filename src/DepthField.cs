// 奥行き表現を統括する
public class DepthField
{
	// 定数
	public const int DEPTH_PICKUP = 576; //640の下
	public const int DEPTH_CHANT = 676; //600の下
	public const int DEPTH_EAT = 676; //600の下

	// メンバー変数
	private pumpkin.display.Sprite _sprMain;
	private pumpkin.display.Sprite _sprShadow;
	/// <summary>
	/// Stays 0 until initialize runs, and calcDepthScale divides by _fieldRange, so initialize must
	/// come first.
	/// </summary>
	private float _fieldBottom;
	private float _fieldRange;
	private pumpkin.geom.Rectangle _fieldRect;
	private float _min;
	private float _range;

	private bool _bDispObject;

	// コンストラクタ
	public DepthField( pumpkin.display.Sprite mainMc, pumpkin.display.Sprite shadowMc )
	{
		_sprMain = mainMc;
		_sprShadow = shadowMc;
		_bDispObject = true;
	}
	// 戦闘範囲の矩形を取得
	public pumpkin.geom.Rectangle m_fieldRect
	{
		get
		{
			pumpkin.geom.Rectangle rect = _fieldRect.clone();
			return rect;
		}
	}

	public void release() { _sprMain = null; _sprShadow = null; }
	public pumpkin.display.Sprite m_sprShadow { get { return _sprShadow; } }

	// 初期設定
	public void initialize( pumpkin.geom.Rectangle rect, float min, float max )
	{
		_fieldRect = rect.clone();
		_fieldBottom = rect.bottom;
		// Top minus bottom, which is negative when bottom has the larger y. calcDepthScale relies
		// on that sign.
		_fieldRange = rect.top - rect.bottom;
		_min = min; _range = max - min;
	}

	public float calcDepthScale( float depth )
	{
		// 手前：1 奥：0
		float ratio = 1f - (depth - _fieldBottom) / _fieldRange;
		// For example, take top 100, bottom 300, min 0.5 and max 1.0. A depth of 300 gives ratio 1
		// and scale 1.0. A depth of 100 gives ratio 0 and scale 0.5.
		return  ratio * _range + _min;
	}

	/// <summary>
	/// 移動範囲に対しての正規化した位置
	/// </summary>
	/// <param name="pos"></param>
	/// <returns></returns>
	public AsPoint calcNormalizePos( AsPoint pos )
	{
		AsPoint norPos = new AsPoint()
		{
			x = ( pos.x - _fieldRect.left ) / _fieldRect.width,
			y = ( pos.y - _fieldRect.top ) / _fieldRect.height
		};
		return norPos.clone();
	}

	/// <summary>
	/// 座標制限を矩形の範囲に収める
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="bWidthLimit">横方向も制限するかどうか</param>
	/// <returns></returns>
	public AsPoint limitPosition( AsPoint pos, bool bWidthLimit = true )
	{
		AsPoint ret = pos.clone();
		// Y is always clamped to the field. X is clamped only when bWidthLimit is true.
		if ( ret.y < _fieldRect.top ) { ret.y = _fieldRect.top; }
		if ( ret.y > _fieldRect.bottom ) { ret.y = _fieldRect.bottom; }
		if ( bWidthLimit ) {
			if ( ret.x < _fieldRect.left ) { ret.x = _fieldRect.left; }
			if ( ret.x > _fieldRect.right ) { ret.x = _fieldRect.right; }
		}
		return ret;
	}

	// 要素をフィールドに追加する
	public void addDepthObject( IDepthObject dobj )
	{
		_sprMain.addChild( dobj.getMc() );
	}

	/// <summary>
	/// 移動制限を再設定する
	/// </summary>
	/// <param name="leftPos"></param>
	/// <param name="bgScale"></param>
	public void setLimitScreenLeft( float leftPos, float bgScale )
	{
		// Changes only left and right, leaving top and bottom as initialize set them. For example,
		// leftPos 0 with bgScale 2 gives left 32 and right 512.
		_fieldRect.left = leftPos + 32f;
		_fieldRect.right = leftPos + 1024f * (1f / bgScale);
	}

	public AsPoint calcDefaultRangePosition( AsPoint pos )
	{
		AsPoint defaultPos = new AsPoint();
		// 奥行座標[ 0(最深部[約-80]) ～ 1(最前面[260]) ]
		float depth = ( pos.y - BattleConfig.BATTLE_BACKGROUND_FAR )
					/ ( BattleConfig.BATTLE_BACKGROUND_NEAR - BattleConfig.BATTLE_BACKGROUND_FAR );
		defaultPos.y = (int)ZnUtils.limit(
			AScomp.toInt( ( _fieldRect.bottom - _fieldRect.top ) * depth + _fieldRect.top ),
			AScomp.toInt( _fieldRect.top ), AScomp.toInt( _fieldRect.bottom ) );

		defaultPos.x = pos.x + _fieldRect.left;
		return defaultPos;
	}

	// Zソート
	public void zSortAndDraw( System.Collections.ArrayList aObject )
	{
		// While dispObject(false) is in effect nothing is re-added, so the existing draw order
		// stays as it is.
		if ( _bDispObject ) {
			// 自分が登録されているかをみる
			aObject = AScomp.filter(
				aObject,
				(object obj, int index, System.Collections.ArrayList arr) => {
					IDepthObject dobj = obj as IDepthObject;
					// Drops objects whose clip has been moved out of _sprMain, so only current
					// children are reordered.
					return ( dobj.getMc().parent == _sprMain );
				}
			);
			// ソート
			AScomp.sort(
				aObject,
				(object a, object b) => {
					IDepthObject dobA = a as IDepthObject;
					IDepthObject dobB = b as IDepthObject;
					int ret = AScomp.toInt( dobB.getDepth() - dobA.getDepth() );
					return ret < 0;
				}
			);

			int num = aObject.Count;
			for ( int i = 0; i < num; i++ ) {
				IDepthObject dobj = aObject[ i ] as IDepthObject;
				// 追加してくる
				_sprMain.addChild( dobj.getMc() );
			}
		}
	}
	// 表示制御
	public void dispObject( bool bDisp )
	{
		if ( bDisp != _bDispObject ) {
			_bDispObject = bDisp;
		}
	}
	/// <summary>
	/// Sets visibility directly and does not change the _bDispObject flag that zSortAndDraw checks.
	/// </summary>
	public void dispEnable( bool enable ) { _sprMain.visible = enable; _sprShadow.visible = enable; }
}
