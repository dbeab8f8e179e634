/*
 * Shows a telop whose text follows the selection state. initialize builds it in a container with
 * message 2583. notify switches to 2584 once the selection is complete and back to 2583 otherwise,
 * and stop hides it. initialize must run before start or control.
 */
using System;
using UnityEngine;
using pumpkin.display;

public class SkillSynthesizePerformanceTelop
	: ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
	, ISkillSynthesizePerformance
{
	SkillSynthesizeSelectMonsterStatus _status;
	Telop _telop = new Telop();
	
	public SkillSynthesizePerformanceTelop()
	{
	}

	public event Action m_performEnded;

	public void initialize( DisplayObjectContainer container )
	{
		Telop.ITelopSetting setting = Telop.createDefaultSetting(
			  container
			, MessageManager.getInstance().getMessage( 2583 ));
		_telop.initialize( setting );
	}

	public void start()
	{
		if ( _telop != null ) {
			_telop.start();
		}
	}
	public void release()
	{
	}

	public void control()
	{
		if ( _telop != null ) {
			_telop.control();
		}
	}

	// 選択状態に応じてテロップのメッセージを変更する処理
	public void notify( SkillSynthesizeSelectMonsterStatus status )
	{
		if ( _telop == null ) {
			return;
		}

		// This is re-evaluated on every notification, so deselecting after completion restores the
		// first message.
		if ( status.m_bSelectCompleted ) {
			_telop.changeText( MessageManager.getInstance().getMessage( 2584 ) );
		} else {
			_telop.changeText( MessageManager.getInstance().getMessage( 2583 ) );
		}
	}

	public void stop()
	{
		_telop.visible( false );
	}
}
