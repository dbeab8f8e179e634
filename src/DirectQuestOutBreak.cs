/*
 * Shows an appearance message and brings the listed monsters onto the field while the battle is
 * paused, then fades out. The constructor starts the message. start puts each monster in direct
 * mode with a sky or ground mover, and _exec drives the message and the movers each frame. Once no
 * mover is left, _exec starts the monsters' action delay, allows items again and begins the fade;
 * release takes the monsters out of direct mode.
 */
using System.Collections;

using pumpkin.display;

public class DirectQuestOutBreak : DirectBaseFade {

	//------------------------------------------------------
	// Protected.

	/**
	 * Captionキャプションページ：出現メッセージ
	 */
	protected const int ID_CAPTION_OUTBREAK_MESSAGE = 0;

	/**
	 * プロファイル
	 */
	protected ArrayList _aProfile;

	/**
	 * 配列：ダイレクトモンスター
	 **/
	protected ArrayList _aDirectMonster;

	/**
	 * エフェクトメッセージ
	 */
	protected EffectOneMcAndMessage _effMessage;

	public static readonly int ANIME_FRAME = ASutil.Calc15FrameRateTo(15);

	/// <summary>
	/// The constructor reads entry 0 of this list as the file that holds the message clip.
	/// </summary>
	public static ArrayList getSwfPath() {
		ArrayList aPath = new ArrayList( new string[] {
			"Caption/CaptionEncountMessage.swf"
		} );
		return aPath;
	}

	/**
	 * コンストラクタ
	 **/
	public DirectQuestOutBreak( CreatureManager creatureManager, ArrayList aProfile, string message ) : base( creatureManager ) {
		_aDirectMonster = new ArrayList();
		_aProfile = aProfile;
		_bPause = true;
		_effMessage = new EffectOneMcAndMessage( message,
												 ResourceManager.getInstance().createResource( "OutbreakMessageMc", (string)( getSwfPath()[0] ) ),
												 _creatureManager.m_battleParam.getPrioritySpr( 113 ),
												 null );
		_effMessage.playIn();
	}

	public override void start() {
		base.start();

		foreach( ProfileMonster profileMonster in _aProfile ) {
			// getMonster must find every profile here, because its result is used without a null
			// check; release and _exec do check for null.
			BattleMonster battleMonster = _creatureManager.getMonster( profileMonster.m_uniqId );

			battleMonster.setDirectMode( true );
			// m_bFormSky picks the mover: sky monsters slide in from the right at height, and
			// others jump up from below the screen.
			if( profileMonster.m_profSpecies.m_bFormSky == true ) {
				_aDirectMonster.Add( new DirectQuestOutBreakSky( battleMonster ) );
			} else {
				_aDirectMonster.Add( new DirectQuestOutBreakGround( battleMonster ) );
			}
			battleMonster.setMotion( "walk", false, false );
			// Items stay forbidden for these monsters until every mover has finished in _exec.
			battleMonster.m_bItemForbid = true;

			_aIgnoreId.Add( profileMonster.m_uniqId );
		}
	}

	public override void release() {
		foreach( ProfileMonster profileMonster in _aProfile ) {
			BattleMonster battleMonster = _creatureManager.getMonster( profileMonster.m_uniqId );
			if( battleMonster != null ) {
				battleMonster.setDirectMode( false );
			}
		}
		base.release();
	}

	protected override void _startExec() {
		foreach( ProfileMonster profileMonster in _aProfile ) {
			BattleMonster battleMonster = _creatureManager.getMonster( profileMonster.m_uniqId );
			battleMonster.visible( true );
		}

		base._startExec();
	}

	protected override void _exec() {
		if( _effMessage != null ) {
			_effMessage.control();

			if( _effMessage.m_bRequestRelease == true ) {
				_effMessage.release();
				_effMessage = null;
			}
		}

		// Unfinished movers are copied into a new list each frame, and a finished one is released
		// in the same pass.
		ArrayList aDirectMonster = new ArrayList();
		foreach( DirectBase directBase in _aDirectMonster ) {
			directBase.control();

			if( directBase.isEnd() == false ) {
				aDirectMonster.Add( directBase );
			} else {
				directBase.release();
			}
		}

		// An empty profile list reaches this branch on the first _exec.
		if( aDirectMonster.Count == 0 ) {
			foreach( ProfileMonster profileMonster in _aProfile ) {
				BattleMonster battleMonster = _creatureManager.getMonster( profileMonster.m_uniqId );
				if( battleMonster != null ) {
					//毒などのアクション遅延開始
					battleMonster.startActionDelay();
					battleMonster.m_bItemForbid = false;
				}
			}

			_startFadeOut();
		} else {
			_aDirectMonster = aDirectMonster;
		}

		base._exec();
	}
}
