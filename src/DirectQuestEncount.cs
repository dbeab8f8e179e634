/*
 * Shows a level-and-name caption over each listed monster after a wait, holds it, then plays it
 * out and detaches it. The constructor builds one icon per profile, in the same order as
 * _aMonsterId. After start, each _control call moves the phase from COUNT to STAY to OUT to EXIT.
 * Every phase looks monsters up again by id, so one that has left the manager is skipped. The
 * direction ends once _phaseOut has no icon left to watch.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.text;

public class DirectQuestEncount : DirectBase {

	//------------------------------------------------------
	// Private.

	/**
	 * フェーズ：なし
	 */
	private const int _PHASE_NONE = 0;

	/**
	 * フェーズ：カウント中
	 */
	private const int _PHASE_COUNT = 1;

	/**
	 * フェーズ：表示中
	 */
	private const int _PHASE_STAY = 2;

	/**
	 * フェーズ：退場中
	 */
	private const int _PHASE_OUT = 3;

	/**
	 * フェーズ：終了
	 */
	private const int _PHASE_EXIT = 4;

	/**
	 * クリーチャーマネージャー
	 */
	private CreatureManager _creatureManager;

	/**
	 * モンスターID
	 */
	private ArrayList _aMonsterId;

	/**
	 * アイコン
	 */
	private ArrayList _aIcon;

	/**
	 * カウント
	 */
	private int _count;

	/**
	 * フェーズ
	 */
	private int _phase;

	/**
	 * カウント
	 */
	private int _waitCount;

	private static readonly int _WAIT_COUNT = ASutil.Calc15FrameRateTo(15);
	private static readonly int _STAY_COUNT = ASutil.Calc15FrameRateTo(30);
	/**
	 * コンストラクタ
	 */
	public DirectQuestEncount(CreatureManager creatureManager, ArrayList aProfile, int waitCount = -1) {
		_creatureManager = creatureManager;

		_aMonsterId = new ArrayList();
		_aIcon = new ArrayList();

		_phase = _PHASE_NONE;

		_waitCount = waitCount;
		// Only -1 selects the default wait; 0 or a negative value makes the captions appear on the
		// first update after start.
		if( _waitCount == -1 ) {
			_waitCount = _WAIT_COUNT;
		}

		// Each element must be a ProfileMonster, or the foreach cast throws. An empty list gives
		// no icons, and the direction then ends on the first _phaseOut call.
		foreach( ProfileMonster profileMonster in aProfile ) {
			_aMonsterId.Add( profileMonster.m_uniqId );

			MovieClip icon = ResourceManager.getInstance().createResource( "StatusIconMc", "UserInterface/UI_ParadeMenu.swf" ) as MovieClip;
			// Icons stay unattached until _phaseCount adds them to a monster's caption sprite.
			icon.StopLabel( "MonsLvName" );

			_aIcon.Add( icon );
		}
	}

	public override void start() {
		base.start();

		// Counters are set here, not in the constructor, so _control does nothing until start has
		// moved the phase off _PHASE_NONE.
		_count = _waitCount;
		_phase = _PHASE_COUNT;
	}

	protected override void _control() {
		switch( _phase ) {
			case _PHASE_COUNT :
				_phaseCount();
				break;

			case _PHASE_STAY :
				_phaseStay();
				break;

			case _PHASE_OUT :
				_phaseOut();
				break;
		}
	}

	private void _phaseCount() {
		// GetProgressFrame can subtract more than one per call, so _count may drop below zero;
		// that is why the test is <= 0.
		_count -= ASutil.GetProgressFrame();
		if( _count <= 0 ) {
			int max = _aMonsterId.Count;
			for( int i = 0; i < max; i++ ) {
				MovieClip icon = _aIcon[i] as MovieClip;

				BattleMonster battleMonster = _creatureManager.getMonster( AScomp.toInt( _aMonsterId[i] ) );
				// A monster that is gone by now keeps its icon detached; _phaseOut later drops
				// such an icon, since its parent is null.
				if( battleMonster != null ) {
					icon.getChildByName( "MonsLvNameMc" ).playLabel( "_in" );

					// The white color tag is put in front of all three text fields, and the level
					// tag field is refilled from its own current text.
					string colorTagText = TextControl.createColorTag( 0xFFFFFF );

					TextControl.setText( icon.getChildByTree( "MonsLvNameMc.LvAndName.LevelTagDt" ), colorTagText + (( icon.getChildByName( "MonsLvNameMc" ).getChildByName( "LvAndName" ).getChildByName( "LevelTagDt" ) as TextField).text ) );

					TextControl.setText( icon.getChildByTree( "MonsLvNameMc.LvAndName.nameTextMc.TextDt" ), colorTagText + (battleMonster.m_nick) );

					TextControl.setText( icon.getChildByTree( "MonsLvNameMc.LvAndName.LvTextMc.TextDt" ), colorTagText + (battleMonster.m_status.m_level.ToString() ) );

					MCMonster mcMonster = battleMonster.m_mcMons;
					// Attaching the icon is what _phaseOut later reads as shown, and
					// m_bDispEncountName stays true until _phaseOut removes the icon.
					mcMonster.m_sprCaption.addChild( icon );
					battleMonster.m_bDispEncountName = true;
				}
			}

			// The stay length is set here, so it is counted from the moment the captions appear.
			_count = _STAY_COUNT;
			_phase = _PHASE_STAY;
		}
	}

	private void _phaseStay() {
		_count -= ASutil.GetProgressFrame();
		if( _count <= 0 ) {
			int max = _aMonsterId.Count;
			for( int i = 0; i < max; i++ ) {
				MovieClip icon = _aIcon[i] as MovieClip;
				// "_out" is played on every icon. Text and parent are set again for each monster
				// still present, so a monster missing in the count phase but found now is attached
				// here too.
				icon.getChildByName( "MonsLvNameMc" ).playLabel( "_out" );

				BattleMonster battleMonster = _creatureManager.getMonster( AScomp.toInt( _aMonsterId[i] ) );
				if( battleMonster != null ) {
					string colorTagText = TextControl.createColorTag( 0xFFFFFF );

					TextControl.setText( icon.getChildByTree( "MonsLvNameMc.LvAndName.LevelTagDt" ), colorTagText + ( ( icon.getChildByName( "MonsLvNameMc" ).getChildByName( "LvAndName" ).getChildByName( "LevelTagDt" ) as TextField ).text ) );

					TextControl.setText( icon.getChildByTree( "MonsLvNameMc.LvAndName.nameTextMc.TextDt" ), colorTagText + (battleMonster.m_nick) );

					TextControl.setText( icon.getChildByTree( "MonsLvNameMc.LvAndName.LvTextMc.TextDt" ), colorTagText + ( battleMonster.m_status.m_level.ToString() ) );

					MCMonster mcMonster = battleMonster.m_mcMons;
					mcMonster.m_sprCaption.addChild( icon );
					battleMonster.m_bDispEncountName = true;
				}
			}

			// _count is not reset, because _phaseOut runs on every call from now on and waits on
			// the animation labels instead of a counter.
			_phase = _PHASE_OUT;
		}
	}

	private void _phaseOut() {
		// The icon list is rebuilt on each call, keeping only icons that are still attached and
		// not yet at "_end".
		ArrayList aIcon = new ArrayList();

		int max = _aIcon.Count;
		for( int i = 0; i < max; i++ ) {
			MovieClip icon = _aIcon[i] as MovieClip;
			// A detached icon is dropped; an attached one is removed once its out animation
			// has reached "_end".
			if( icon.parent == null ) {
				// Nothing is shown for this icon.
			} else if( (icon.getChildByName( "MonsLvNameMc" ) as MovieClip).currentLabel == "_end" ) {
				// Removing the icon and clearing m_bDispEncountName happen together, so the flag
				// drops exactly when the caption leaves the monster.
				icon.parent.removeChild( icon );
				BattleMonster battleMonster = _creatureManager.getMonster( AScomp.toInt(_aMonsterId[i])  );
				if( battleMonster != null ) {
					battleMonster.m_bDispEncountName = false;
				}
			} else {
				aIcon.Add( icon );
			}
		}

		_aIcon = aIcon;
		// Setting _bEnd marks the direction done; _PHASE_EXIT has no case in _control, so later
		// calls do nothing.
		if( _aIcon.Count == 0 ) {
			_bEnd = true;
			_phase = _PHASE_EXIT;
		}
	}
}
