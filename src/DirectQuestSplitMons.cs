/*
 * Shows a message and moves the splitting monster 50 to the right with a small hop while the
 * battle is paused, then fades out. start puts the monster in direct mode with a walk motion and a
 * DirectQuestSplitMonsMove. _exec drives the message and the mover each frame; when the mover
 * ends, it releases the mover, starts the monster's action delay and begins the fade. release
 * takes the monster out of direct mode.
 */
using System.Collections;

using pumpkin.display;

public class DirectQuestSplitMons : DirectBaseFade {

	//------------------------------------------------------
	// Protected.

	/**
	 * Captionキャプションページ：出現メッセージ
	 */
	protected const int ID_CAPTION_OUTBREAK_MESSAGE = 0;

	/**
	 * 分裂できるモンスターのプロファイル
	 */
	protected ProfileMonster _splitMons;

	/**
	 * ダイレクトモンスター
	 **/
	protected DirectBase _directMonster;

	/**
	 * エフェクトメッセージ
	 */
	protected EffectOneMcAndMessage _effMessage;

	public static readonly int ANIME_FRAME = ASutil.Calc15FrameRateTo( 5 );

	public static ArrayList getSwfPath() {
		ArrayList aPath = new ArrayList( new string[] {
			"Caption/CaptionEncountMessage.swf"
		} );
		return aPath;
	}

	/**
	 * コンストラクタ
	 **/
	public DirectQuestSplitMons( CreatureManager creatureManager, ProfileMonster splitMons, string message ) : base( creatureManager ) {
		_splitMons = splitMons;
		_bPause = true;

		_effMessage = new EffectOneMcAndMessage( message,
												 ResourceManager.getInstance().createResource( "OutbreakMessageMc", (string)( getSwfPath()[0] ) ),
												 _creatureManager.m_battleParam.getPrioritySpr( 113 ),
												 null );
		_effMessage.playIn();
	}

	public override void start() {
		base.start();

		// The monster must still exist here and at release, because both use the lookup without a
		// null check.
		BattleMonster battleMonster = _creatureManager.getMonster( _splitMons.m_uniqId );

		_directMonster = new DirectQuestSplitMonsMove( battleMonster );

		battleMonster.setDirectMode( true );
		battleMonster.setMotion( "walk", false, false );

		_aIgnoreId.Add( _splitMons.m_uniqId );
	}

	public override void release() {
		BattleMonster battleMonster = _creatureManager.getMonster( _splitMons.m_uniqId );
		battleMonster.setDirectMode( false );

		base.release();
	}

	protected override void _exec() {
		if( _effMessage != null ) {
			_effMessage.control();

			if( _effMessage.m_bRequestRelease == true ) {
				_effMessage.release();
				_effMessage = null;
			}
		}

		_directMonster.control();

		// The fade can begin while the message is still playing; _exec keeps driving the message
		// until it asks for release.
		if( _directMonster.isEnd() == true ) {
			_directMonster.release();

			BattleMonster battleMonster = _creatureManager.getMonster( _splitMons.m_uniqId );
			if( battleMonster != null ) {
				//毒などのアクション遅延開始
				battleMonster.startActionDelay();
			}

			_startFadeOut();
		}

		base._exec();
	}
}
