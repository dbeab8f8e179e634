/*
 * Walks the party forward for 150 frames' worth of SPEED, leaving dead monsters in place, after
 * scaling the background to 1.25.
 */
using UnityEngine;

public class DirectQuestOut : DirectQuestWalkAll {

	private BGManager _bgManager;

	/**
	 * コンストラクタ
	 * @param creatureManager クリーチャーマネージャー
	 **/
	public DirectQuestOut( CreatureManager creatureManager, BGManager bgManager ) : base( creatureManager ) {
		_bDeadWalk = false;

		_scrollLength = DirectQuestWalkAll.SPEED * 30 * 5;

		_bgManager = bgManager;
		_bgManager.setScale( 1.25f );
	}

	protected override void _control() {
		base._control();
	}
}
