/*
 * Runs the DirectQuestOut timing, scaling the background and counting down the same distance, but
 * its empty _walk leaves every position and alpha unchanged; the base constructor still starts the
 * walk motions.
 */
using UnityEngine;

public class DirectQuestOutStop : DirectQuestWalkAll {

	private BGManager _bgManager;

	/**
	 * コンストラクタ
	 * @param creatureManager クリーチャーマネージャー
	 **/
	public DirectQuestOutStop( CreatureManager creatureManager, BGManager bgManager ) : base( creatureManager ) {
		_bDeadWalk = false;

		_scrollLength = DirectQuestWalkAll.SPEED * 30 * 5;

		_bgManager = bgManager;
		_bgManager.setScale( 1.25f );
	}

	protected override void _control() {
		base._control();
	}

	public override void _walk ( float scroll, float alpha ) {

	}
}
