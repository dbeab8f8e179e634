/*
 * Cycles a monster icon through a fixed motion sequence while it is focused, and loads a monster
 * profile together with an optional future status. control runs every frame. Timed entries end
 * after their frame count, the attack entry ends when the icon reports its motion finished, and
 * each advance sets the next motion and resets the frame counter. A full pass fires the round
 * callback before the sequence restarts.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using UnityEngine;
using System;
using System.Collections.ObjectModel;

/// <summary>
/// 探索ピックアップモンスターアイコン.
/// </summary>
public class ExpeditionPickupMonsterIcon {

	private struct Motion {
		public string			motion;
		public int				waitFrame;

		public Motion( string m, int frame ) {
			motion		= m;
			waitFrame	= frame;
		}
	}
	/// <summary>
	/// A waitFrame of -1 means wait for the icon's m_bEndMotion instead of counting frames.
	/// </summary>
	private static readonly ReadOnlyCollection<Motion>	_aMotionOrder = new List<Motion> {
		//停止        2.5秒停止
		new Motion( "stay",     ASutil.CalcSecondToFrame( 2.5f ) ),
		//歩行        歩行1サイクル
		new Motion( "walk",     ASutil.CalcSecondToFrame( 2.0f ) ),
		//よわがり    よわがりサイクル
		new Motion( "fight",    ASutil.CalcSecondToFrame( 2.0f ) ),
		//攻撃        （攻撃どまり）
		new Motion( "attack", -1 ),
		//停止（停止 0.5秒）
		new Motion( "stay",     ASutil.CalcSecondToFrame( 0.5f ) )
	}.AsReadOnly();

	public MonsterIcon m_monsIcon { get; private set; }

	private bool		_bFocused;			//フォーカスされているか.
	private int			_motionIndex;
	private int			_progressFrame;

	private	DisplayObjectContainer	_parent		= null;
	private Motion						_nowMotion;

	private System.Action				_cbMotionRound;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="monsIcon">モンスターアイコン.</param>
	/// <param name="cbMotionRound">モーション一巡時のコールバック.</param>
	public ExpeditionPickupMonsterIcon( MonsterIcon monsIcon, System.Action cbMotionRound )
	{
		m_monsIcon      = monsIcon;
		_progressFrame  = 0;
		_motionIndex    = 0;
		_nowMotion      = _aMotionOrder[ _motionIndex ];
		_cbMotionRound  = cbMotionRound;
	}

	/// <summary>
	/// 破棄.
	/// </summary>
	public void release() {

		if( m_monsIcon != null ) {
			m_monsIcon.release();
		}
		m_monsIcon = null;
		_cbMotionRound = null;
	}

	/// <summary>
	/// 制御.
	/// </summary>
	public void control()
	{
		// モーション終了待ち
		if( _nowMotion.waitFrame == -1 ) {

			if( m_monsIcon.m_bEndMotion ) {
				_nextMotion();
			}

		} else {

			_progressFrame += ASutil.GetProgressFrame();

			if( _progressFrame >= _nowMotion.waitFrame ) {
				_nextMotion();
			}
		}
		

		m_monsIcon.control();
	}

	private void _nextMotion() {

		// While unfocused, only _nowMotion is pointed back at the first entry; the icon's motion,
		// _motionIndex and _progressFrame stay as they are.
		if( !_bFocused ) {
			_nowMotion = _aMotionOrder.First();
			return;
		}

		_motionIndex++;

		// After the fifth entry the callback runs, then the index wraps to 0 so the first "stay"
		// plays again.
		if( _motionIndex >= _aMotionOrder.Count ) {

			if( _cbMotionRound != null ) {
				_cbMotionRound();
			}
			_motionIndex = 0;
		}

		_nowMotion = _aMotionOrder[ _motionIndex ];
		m_monsIcon.setMotion( _nowMotion.motion, false, false );
		_progressFrame = 0;
	}

	public void focus() {
		_bFocused = true;
	}

	public void unfocus() {
		_bFocused = false;
		// Setting -1 makes the first advance after refocusing increment to index 0, restarting the
		// sequence from the first "stay".
		_motionIndex = -1;
	}
}
public class ExpeditionPickupMonsterStatus {

	public ProfileMonster			m_status	{ get; private set; }
	public ProfileMonsBasicStatus	m_futureStatus	{ get; private set; }

	public ExpeditionPickupMonsterStatus() {
	}

	public void setParam( Hashtable data ) {

		m_status = new ProfileMonster();
		m_status.setProfile( data[ "mons" ] as Hashtable );

		// Without a futureStatus table, m_futureStatus keeps its previous value, which is null on
		// the first call.
		if( data[ "futureStatus" ] is Hashtable ) {

			ProfileMonsterSpecies species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( m_status.m_speciesId );
			m_futureStatus = new ProfileMonsBasicStatus( data[ "futureStatus" ] as Hashtable, m_status.m_levelMax, m_status.m_rank, species.m_rank, m_status.m_capRank );
			m_status.setFutureBasicStatus( m_futureStatus );
		}
	}
}
