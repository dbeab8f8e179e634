/*
 * Drops a monster figure from above while fading it in, and shows a list of monsters with rank,
 * name and image. ExpeditionMonsterIcon places a MonsterIcon inside a holder sprite, and setFall
 * arms a delayed drop of that sprite. Each control call then steps the drop and advances the
 * monster's own animation, and the completed drop plays an effect and sound. The scroll list wraps
 * each ExpeditionMonsterInfoData entry in a row. Each row starts as a sized placeholder and builds
 * its real clip, rank label, name and image in _afterLoad.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;

/// <summary>
/// 探索モンスターアイコン
/// </summary>
public class ExpeditionMonsterIcon
{
	/// <summary>開始位置</summary>
	private const float	_START_POS		= -150.0f;
	/// <summary>終了位置</summary>
	private const float _END_POS		= 0.0f;
	/// <summary>終了フレーム数</summary>
	private static readonly int _END_FRAME = ASutil.Calc15FrameRateTo( 3 );
	/// <summary>待機フェーズ</summary>
	private const int	_PHASE_WAIT		= 0;
	/// <summary>落下フェーズ</summary>
	private const int	_PHASE_FALL		= 1;

	// 現在のフェーズ
	private int			_phase;

	// 親DisplayObjectContainer
	private DisplayObjectContainer _parent = null;
	// 位置計算用Spr
	private Sprite _sprBase				   = null;

	/// <summary>
	/// Frames elapsed since the drop began; only its initializer zeroes it, and setFall does not
	/// reset it.
	/// </summary>
	private int _animFrame = 0;
	/// <summary>
	/// Remaining start delay in frames, reduced by elapsed frames in _controlFall.
	/// </summary>
	private int _waitFrame = 0;
	private MovieClip _mcEff				= null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">親DisplayObjectContainer</param>
	/// <param name="bFlipX">左右反転するか</param>
	public ExpeditionMonsterIcon(
		DisplayObjectContainer parent,
		bool bFlipX = false )
	{
		_parent = parent;
		_sprBase = new Sprite();

		//親を指定
		setParent( _parent );

		// モンスターアイコン作成
		_icon = new MonsterIcon( (int)eResourceId.MONSTER_SMALL, false );
		// Parenting the monster icon to the holder sprite makes it follow the sprite's y and alpha
		// during the drop.
		_icon.setParent( _sprBase );
		_icon.setMotion( "stay", false, false );
		_icon.m_bIcon = false;

		// 左右反転
		if( bFlipX )
		{
			// The flag is only written when true, so a false argument leaves whatever value
			// MonsterIcon starts with.
			_icon.m_bFlipX = bFlipX;
		}
	}

	/// <summary>
	/// 落下アニメが終わったか
	/// </summary>
	public bool m_bFallEnd
	{
		// The phase field starts at 0, equal to _PHASE_WAIT, so this is true before setFall as
		// well as after the drop.
		get { return _phase == _PHASE_WAIT; }
	}

	/// <summary>
	/// アイコンの描画座標を初期化する
	/// </summary>
	public void resetPos()
	{
		// Replaces the monster icon's position with a freshly constructed AsPoint.
		_icon.m_pos = new AsPoint();
	}

	/// <summary>
	/// 親を変更
	/// </summary>
	/// <param name="parent"></param>
	public void setParent( DisplayObjectContainer parent )
	{
		_parent = parent;
		if( parent == null )
		{
			//Viewから外れる
			if( _sprBase.parent != null )
			{
				_sprBase.parent.removeChild( _sprBase );
			}
		}
		else
		{
			//Viewを変更
			_parent.addChild( _sprBase );
		}
	}

	/// <summary>
	/// 破棄
	/// </summary>
	public void release() {
		// Releases the monster icon and clears the parent; the holder sprite and any running
		// effect are not detached here.
		if( _icon != null ) {
			_icon.release();
		}
		_icon = null;

		_parent = null;
	}

	/// <summary>
	/// フェーズセット
	/// </summary>
	/// <param name="phase"></param>
	private void _setPhase( int phase )
	{
		_phase = phase;

		switch( _phase )
		{
		case _PHASE_WAIT:
			break;
		case _PHASE_FALL:
			_phaseFall();
			break;
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	public void control()
	{
		// Effect cleanup runs before the phase switch, so an effect that ends after the drop is
		// still removed while the icon waits.
		if( _mcEff != null && _mcEff.currentLabel == "end" )
		{
			if( _mcEff.parent != null )
			{
				_mcEff.parent.removeChild( _mcEff );
			}
			_mcEff = null;
		}

		// The monster icon is advanced after the phase step on every call, whatever the phase, so
		// _icon must be non-null and control cannot follow release.
		switch( _phase )
		{
		case _PHASE_WAIT:
			break;
		case _PHASE_FALL:
			_controlFall();
			break;
		}

		// モンスターアイコンを制御
		_icon.control();
	}

	/// <summary>
	/// 落下セット
	/// </summary>
	/// <param name="wait"></param>
	public void setFall( int wait )
	{
		_waitFrame = wait;

		_setPhase( _PHASE_FALL );
	}

	/// <summary>
	/// 落下フェーズ
	/// </summary>
	private void _phaseFall()
	{
		// 初期位置、アルファ値設定
		_sprBase.y = _START_POS;
		_sprBase.alpha = 0;
	}

	/// <summary>
	/// 落下フェーズ制御
	/// </summary>
	private void _controlFall()
	{
		// After the delay, y is interpolated over frames 0 to _END_FRAME with a speed argument of
		// _START_POS / (_END_FRAME - 1), a float division; for an _END_FRAME of 6 that is -150 / 5
		// = -30.
		_waitFrame -= ASutil.GetProgressFrame();
		if( _waitFrame > 0 )
		{
			return;
		}

		// 座標計算
		_sprBase.y = Interpolate.GetF(
			0,
			_END_FRAME,
			_START_POS,
			_END_POS,
			_START_POS / ( ExpeditionMonsterIcon._END_FRAME - 1 ),
			_animFrame
		);

		// アルファ値計算
		_sprBase.alpha = Interpolate.GetF(
			0,
			2,
			0.0f,
			1.0f,
			0,
			_animFrame
		);

		// フレームカウンタインクリメント
		_animFrame += ASutil.GetProgressFrame();

		// フレームが終端を超えた
		if( _animFrame > _END_FRAME )
		{
			// 値を終端値に合わせる
			_sprBase.y = Interpolate.GetF(
				0,
				_END_FRAME,
				_START_POS,
				_END_POS,
				_START_POS / ( ExpeditionMonsterIcon._END_FRAME - 1 ),
				_END_FRAME
			);
			// Alpha uses a fixed frame range of 0 to 2 rather than a share of _END_FRAME, so it
			// spans the same two frames whatever the frame-rate scaling.
			_sprBase.alpha = Interpolate.GetF(
				0,
				2,
				0.0f,
				1.0f,
				0,
				_END_FRAME
			);
			
			// 演出終了
			_mcEff = ResourceManager.getInstance().createResource( "MystifyEffectMc", "Effect/mystifyEffect.swf" );
			_mcEff.scaleX = 0.5f;
			_mcEff.scaleY = 0.5f;
			// _parent must still be set here; setParent(null) or release before the drop ends
			// leaves it null.
			_parent.addChild( _mcEff );
			// Completion matches the treasure icon except for the sound id played.
			AsSoundManager.getInstance().playSe( (int)AsSoundManager.SEID.INFO_SCOUT_MAX, 1.0f, 2 );

			// 待機処理に移行
			_setPhase( _PHASE_WAIT );
		}
	}
	/// <summary>
	/// Created in the constructor; control and resetPos use it without a null check.
	/// </summary>
	private MonsterIcon _icon	= null;	// モンスターアイコン
}

/// <summary>
/// モンスター情報データ
/// </summary>
public class ExpeditionMonsterInfoData {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="name">表示名</param>
	/// <param name="rank">ランク</param>
	/// <param name="prof">参照プロフィール</param>
	/// <param name="probability">発生確率</param>
	public ExpeditionMonsterInfoData( string name , int rank , ProfileMonsterSpecies prof , float probability  )
	{
		// Values are stored once and exposed only through read-only properties.
		_name = name;
		_rank = rank;
		_profile = prof;
		_probability = probability;
	}
	/// <summary>ランク</summary>
	public int m_rank{
		get{ return _rank; }
	}
	/// <summary>表示名</summary>
	public string  m_name{
		get{ return	_name; }
	}
	/// <summary>参照プロフィール</summary>
	public ProfileMonsterSpecies  m_profile{
		get{ return	_profile; }
	}
	/// <summary>発生確率</summary>
	public float  m_probability{
		get{ return _probability; }
	}

	private	int		_rank;					// ランク
	private	string	_name;					// 表示名
	private ProfileMonsterSpecies _profile  = null;	// 分布モンスタープロフィール
	private float _probability	= 0f;		// 発生確率
}

/// <summary>
/// モンスター表示スクロールView.
/// </summary>
public class ExpeditionMonsterInfoScroll: ScrollViewBase
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="aMons">見るモンスター群</param>
	/// <param name="baseMc">親コンテンツ</param>
	/// <param name="cbTouch">タッチ時のコールバック</param>
	/// <param name="cbLongTouch">ロングタッチ時のコールバック</param>
	public ExpeditionMonsterInfoScroll
	(
		List<ExpeditionMonsterInfoData>	aMons,
		DisplayObjectContainer baseMc,
		CallbackFunc		cbTouch,
		CallbackFunc		cbLongTouch,
		ExpeditionInfoParam	param
	)
		: base ( baseMc, cbTouch, cbLongTouch, null, 0 )
	{
		// The template clip is created only to read its height and is not added to any container.
		MovieClip a = ResourceManager.getInstance().createResource( ExpeditionMonsterInfoScrollItem.SYMBOL_NAME, "Expedition/UI_Expedition.swf" );

		foreach( ExpeditionMonsterInfoData b in aMons )
		{
			MovieClip d = new MovieClip();
			
			// Each row begins as a zero-width rectangle as tall as the template, filled with
			// default(Color), whose components are all zero.
			d.graphics.beginFill( default( UnityEngine.Color ) );
			d.graphics.drawRect(0, 0, 0, a.height );
			d.graphics.endFill();

			// Every row receives the same param, though the row constructor does not store it.
			_addItem( new ExpeditionMonsterInfoScrollItem( b, d, param ) );
		}
	}
	public delegate	Object	ExpeditionMonsterInfoScroll_cbTouchCallback( ScrollViewItemBase item );
}

/// <summary>
/// ExpeditionMonsterInfoScrollのアイテム.
/// </summary>
public class ExpeditionMonsterInfoScrollItem : ScrollViewItemBase
{
	/// <summary>
	/// Symbol loaded from Expedition/UI_Expedition.swf both for the placeholder height and for the
	/// real row clip.
	/// </summary>
	public	const	string	SYMBOL_NAME	= "probListBtn";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="mons">表示モンスター</param>
	/// <param name="mcDummy">シンボル名probListBtn</param>
	public ExpeditionMonsterInfoScrollItem( ExpeditionMonsterInfoData mons, MovieClip mcDummy, ExpeditionInfoParam param )
	{
		_monsInfo = mons;
		// The row is built on the placeholder first; _afterLoad swaps in the real clip.
		construct( mcDummy );
	}
	/// <summary>
	/// 破棄
	/// </summary>
	public override void release()
	{
		_monsInfo = null;
		// The image icon is released before the base release runs.
		if( _monsIcon != null ) {
			_monsIcon.release();
		}
		_monsIcon = null;
		base.release();
	}
	/// <summary>
	/// ロード時に呼ばれる
	/// </summary>
	protected override void _afterLoad()
	{
		// The null check makes the build run once per load; release clears the icon, so a later
		// load would build again.
		if( _monsIcon == null ) {
			// The placeholder is removed from _baseSpr before construct receives the real clip.
			_baseSpr.removeChild( _mc );

			MovieClip a = ResourceManager.getInstance().createResource( ExpeditionMonsterInfoScrollItem.SYMBOL_NAME, "Expedition/UI_Expedition.swf" );
			construct( a );

			// _monsInfo.m_rank is an index into A_LABEL_RANK and must lie within that array's
			// bounds.
			ZnUtils.StopLabel( _mc.getChildByName( "rankMc" ), AScomp.toString( MonsterCommon.A_LABEL_RANK[ _monsInfo.m_rank ] ) );

			// The name is converted to full-width characters before being written into
			// textMc.textDt.
			string aText = ZnUtils.str2zenkaku( _monsInfo.m_name );
			TextControl.setText(	_mc.getChildByTree( "textMc.textDt" ) , aText , false , true , (ColorTransform)null , false );

			_monsIcon = new MonsterImageIcon( _monsInfo.m_profile.m_speciesId );
			_monsIcon.setIconCenter();
			_monsIcon.setIconSize( 64 );

			MovieClip aCont = _mc.getChildByName( "monsnull" ) as MovieClip;
			_monsIcon.setParent( aCont , -1 );
		}
	}
	/// <summary>
	/// ゲストアイテムクリック条件
	/// </summary>
	override protected bool _touch()
	{
		// Returning false from this and the long-click and touch-down conditions means none of
		// them ever holds for these rows.
		return false;
	}
	/// <summary>
	/// ゲストアイテムロングクリック条件
	/// </summary>
	override protected bool _longTouch()
	{
		return false;
	}
	/// <summary>
	/// ゲストアイテムタッチ条件
	/// </summary>
	override protected bool _touchDown()
	{
		return false;
	}

	private ExpeditionMonsterInfoData	_monsInfo	= null;
	private MonsterImageIcon			_monsIcon	= null;
}
