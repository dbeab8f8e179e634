/*
 * Moves one monster 50 to the right of its current position over DirectQuestSplitMons.ANIME_FRAME
 * frames, with a hop given through m_skyHeight. The constructor fixes the start and end and
 * redraws the monster at the start. Each control call recomputes the position and height until the
 * frame count is reached.
 */
using UnityEngine;

using pumpkin.display;

public class DirectQuestSplitMonsMove : DirectBase {

	//------------------------------------------------------
	// Protected.

	/**
	 * 分裂跳躍数
	 **/
	protected const int SPLIT_JUMP_NUM = 64;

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
	public DirectQuestSplitMonsMove( BattleMonster monster ) {
		_monster = monster;

		_startPos = monster.m_pos.clone();
		_endPos = new AsPoint( _startPos.x + 50,
								 _startPos.y );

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
		position.x = Interpolate.GetF( 0, DirectQuestSplitMons.ANIME_FRAME, _startPos.x, _endPos.x, 0, _count );
		position.y = Interpolate.GetF( 0, DirectQuestSplitMons.ANIME_FRAME, _startPos.y, _endPos.y, ( _endPos.y - _startPos.y ) / 4f, _count );

		// モンスターMCの移動量を計算
		float radians = Interpolate.GetF( 0, DirectQuestSplitMons.ANIME_FRAME, 0f, Mathf.PI, ( - Mathf.PI / 4f ), _count );
		// Start and end share y, so the y offset term is 0 and the hop comes only from the sine of
		// the interpolated angle times 64, which is 64 at π/2.
		float move = Mathf.Sin( radians ) * SPLIT_JUMP_NUM;

		//ステータスに位置をセット。これによってMCも同じ位置に移動する
		_monster.m_pos = position;
		monsterMc.x = position.x;
		monsterMc.y = position.y;

		//ジャンプの高さを与える
		monsterMc.m_skyHeight = move;

		if( _count >= DirectQuestSplitMons.ANIME_FRAME ) {
			_bEnd = true;
		}
	}
}
