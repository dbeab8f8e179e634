/*
 * Drives a balloon movie clip and its meter from three observed values: the selection status, the
 * buff and the success percentage. notify stores each value and redraws only while the started
 * flag is set. start runs the one-time setup, pushes the stored values and sets the flag. The next
 * control call then raises m_performEnded once and clears the flag. After that, new values are
 * stored but not drawn until start runs again.
 */
using System;
using pumpkin.display;
using UnityEngine;

public class SkillSynthesizePerformanceBalloon
	: ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
	, ISkillSynthesizeObservable<SkillSynthesizeBuff>
	, ISkillSynthesizeObservable<float>
	, ISkillSynthesizePerformance
{
	private const int _NUM_UP_FRAME = 8;
	private const string _LABEL_TEAM_SKILL = "bigSuccess";

	private MovieClip _balloonMc;
	private InStayOutClip _balloonIso;

	private SkillSynthesizeMeter _balloonMeter;

	private SkillSynthesizeBuff _buff;
	private SkillSynthesizeSelectMonsterStatus _status;
	private float _percentage;

	private bool _bStarted;
	private bool _bSetuped;

	public SkillSynthesizePerformanceBalloon( MovieClip balloonMc, MovieClip meterMc )
	{
		_balloonMc = balloonMc;
		_balloonMeter = new SkillSynthesizeMeter( meterMc, 0.0f );
	}

	public event Action m_performEnded;

	private void _onPerformEnded(){ m_performEnded(); }

	public void notify( float percentage )
	{
		_percentage = percentage;
		if ( _bStarted ) {
			_balloonMeter.setMeter( _percentage );
			_setBalloonText();
		}
	}

	public void notify( SkillSynthesizeBuff buff )
	{
		_buff = buff;
		if ( _bStarted ) {
			_setBalloonText();
		}
	}

	public void notify( SkillSynthesizeSelectMonsterStatus status )
	{
		_status = status;
		if ( _bStarted ) {
			_setBalloonText();
		}
	}

	/// <summary>
	/// _buff and _status must already have arrived through notify, since _setBalloonText reads both
	/// without checking them.
	/// </summary>
	public void start()
	{
		if ( !_bSetuped ) {
			_setup();
		}

		_balloonMeter.setMeter( _percentage );
		_setBalloonText();
		_bStarted = true;
	}
	public void release()
	{
		if ( _balloonMeter != null ) {
			_balloonMeter.release();
		}
		_balloonMeter = null;
		_balloonMc = null;

		if ( _balloonIso != null ) {
			_balloonIso.release();
		}
		_balloonIso = null;

		m_performEnded = null;
	}

	/// <summary>
	/// The balloon's performance ends on the first control after start, while the meter keeps being
	/// stepped on every call.
	/// </summary>
	public void control()
	{
		if ( _bStarted ) {
			_onPerformEnded();
			_bStarted = false;
		}

		if ( _balloonMeter != null ) {
			_balloonMeter.control();
		}
	}
	public void visible( bool bVisible )
	{
		_balloonMc.visible = bVisible;
		_balloonMeter.setVisible( bVisible );
	}

	/// <summary>
	/// Clearing _bSetuped makes the next start repeat _setup.
	/// </summary>
	public void reset()
	{
		_bStarted = false;
		_bSetuped = false;

		if ( _balloonMeter != null ) {
			_balloonMeter.reset();
		}
	}

	private void _setup()
	{
		MovieClip mc;
		mc = _balloonMc.getChildByTree( "teamSkill1Mc" ) as MovieClip;
		ZnUtils.StopLabel( mc, _LABEL_TEAM_SKILL );

		TextControl.setIdText( _balloonMc.getChildByTree( "probabilityMc.textDt" ), 2601 );
		_bSetuped = true;
	}

	/// <summary>
	/// The team and campaign parts show their add values through a format string built from two
	/// messages. Each part is hidden when the buff lacks it.
	/// </summary>
	private void _setBalloonText()
	{
		if ( _buff.m_bHasBuffTeam ) {
			TextControl.setText( _balloonMc.getChildByTree( "teamSkill1Mc.textMc.textDt" ), _buff.m_teamAddVal.ToString( MessageManager.getInstance().getMessage( 2602 ) + MessageManager.getInstance().getMessage( 2580 ) ) );
		} else {
			_balloonMc.getChildByName( "teamSkill1Mc" ).visible = false;
		}
		if ( _buff.m_bHasBuffCampain ) {
			TextControl.setText( _balloonMc.getChildByTree( "expMultiplyBonusMc.expMultiplyBonusNumMc.textDt" ), _buff.m_campaignAddVal.ToString( MessageManager.getInstance().getMessage( 2603 ) + MessageManager.getInstance().getMessage( 2580 ) ) );
		} else {
			_balloonMc.getChildByName( "expMultiplyBonusMc" ).visible = false;
		}

		// The seat clip stops at the label converted from the selected slot, so m_skillSlot must
		// hold a value here.
		ZnUtils.StopLabel( _balloonMc.getChildByName( "skillSeatMc" ), SkillSynthesizeSkillSlotHelper.toDefineInt( _status.m_skillSlot.Value ) );
		TextControl.setText( _balloonMc.getChildByTree( "probabilityNumMc.textDt" ), _status.m_selectedSkillName );

		//戦力特性発動時のみ表示
		if ( _status.hasSpecialMonster() ) {
			TextControl.setText( _balloonMc.getChildByTree( "teamSkill2Mc.textMc.textDt" ), Printf.printf( "成功率+%s%", _percentage ) );
			_balloonMc.getChildByName( "teamSkill2Mc" ).visible = true;
		} else {
			_balloonMc.getChildByName( "teamSkill2Mc" ).visible = false;
		}
	}
}
