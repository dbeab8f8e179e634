/*
 * Moves one monster up into its place along a jump, starting below the screen and to the right,
 * over DirectQuestOutBreak.ANIME_FRAME frames. The constructor stores the current position as the
 * end, puts the monster at the start and redraws it. Each control call then sets the position and
 * jump height until the frame count is reached.
 */
using UnityEngine;

using pumpkin.display;

public class DirectQuestOutBreakGround : DirectBase {

	//------------------------------------------------------
	// Protected.

	/**
	 * 出現跳躍数
	 **/
	protected const int OUTBREAK_JUMP_NUM = 128;

	/**
	 * 開始位置
	 */
	protected AsPoint _startPos;

	/**
	 * 終了位置
	 */
	protected AsPoint _endPos;

	/**
	 * バトルモンスター
	 */
	protected BattleMonster _monster;

	/**
	 * カウント
	 */
	protected int _count;

	/**
	 * コンストラクタ
	 **/
	public DirectQuestOutBreakGround( BattleMonster monster ) {
		_monster = monster;

		_endPos = monster.m_pos.clone();
		_startPos = new AsPoint( _endPos.x + 100,
								 576 + monster.getMc().height + 50 );

		_monster.m_pos = _startPos.clone();
		_monster.controlAft();
		_monster.draw();

		_count = 0;
	}

	public override void control() {
		_count += ASutil.GetProgressFrame();

		// モンスターのMCを取得
		MCMonster monsterMc = _monster.m_mcMons;

		// 座標移動
		AsPoint position = new AsPoint();
		position.x = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, _startPos.x, _endPos.x, 0, _count );
		position.y = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, _startPos.y, _endPos.y, ( _endPos.y - _startPos.y ) / 4f, _count );

		// モンスターMCの移動量を計算
		float radians = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, 0f, Mathf.PI, ( - Mathf.PI / 4f ), _count );
		// The height is the sine of the interpolated angle times 128, so an angle of 0 gives 0 and
		// an angle of π/2 gives 128.
		float move = Mathf.Sin( radians ) * OUTBREAK_JUMP_NUM;

		//ステータスに位置をセット。これによってMCも同じ位置に移動する
		_monster.m_pos = position;
		monsterMc.x = position.x;
		monsterMc.y = position.y;

		//ジャンプの高さを与える
		monsterMc.m_skyHeight = move;

		if( _count >= DirectQuestOutBreak.ANIME_FRAME ) {
			_bEnd = true;
		}
	}
}
