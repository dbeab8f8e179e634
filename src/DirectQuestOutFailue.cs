/*
 * Fades out every creature, the carriage shadow and the ground and effect layers over _FADE_COUNT
 * frames, then hides the creatures and the shadow. _count runs down from _FADE_COUNT, and its
 * ratio to _FADE_COUNT is the alpha.
 */
using System.Collections;

public class DirectQuestOutFailue : DirectBase {

	//------------------------------------------------------
	// Protected.

	/**
	 * 表示カウント
	 **/
	protected static readonly int _FADE_COUNT = ASutil.CalcSecondToFrame( 0.5f );

	/**
	 * クリーチャーマネージャー
	 */
	protected CreatureManager _creatureManager;

	/**
	 * カウント
	 */
	protected int _count;

	/**
	 * コンストラクタ
	 **/
	public DirectQuestOutFailue( CreatureManager creatureManager ) {
		_creatureManager = creatureManager;

		_count = _FADE_COUNT;
	}

	protected override void _control() {
		if( !_bEnd ) {
			_count -= ASutil.GetProgressFrame();

			// The test is < 0, so a frame that lands exactly on 0 still fades with alpha 0, and
			// hiding comes on the next call. The ground and effect layers are only faded, never
			// hidden.
			if( _count < 0 ) {
				_out();
				_bEnd = true;
			} else {
				_fade();
			}
		}
	}

	protected void _fade() {
		ArrayList aCreature = _creatureManager.getCreatureList();
		// For example, with _FADE_COUNT 30 and _count 15, the alpha is 0.5.
		float alpha = (float)_count / _FADE_COUNT;

		foreach( CreatureBase creature in aCreature ) {
			creature.getMc().alpha = alpha;
		}

		CreatureCarriage carriage = _creatureManager.getCarriage();
		if( carriage != null ) {
			carriage.m_shadowSpr.alpha = alpha;
		}

		_creatureManager.m_battleParam.m_sprGround.alpha = alpha;
		_creatureManager.m_battleParam.m_sprEffectBack.alpha = alpha;
		_creatureManager.m_battleParam.m_sprEffect.alpha = alpha;
		_creatureManager.m_battleParam.m_sprEffectFront.alpha = alpha;
	}

	protected void _out() {
		ArrayList aCreature = _creatureManager.getCreatureList();

		foreach( CreatureBase creature in aCreature ) {
			creature.getMc().visible = false;
		}

		CreatureCarriage carriage = _creatureManager.getCarriage();
		if( carriage != null ) {
			carriage.m_shadowSpr.visible = false;
		}
	}
}
