/*
 * Slides a flying monster in from 1024 to the right of its place over
 * DirectQuestOutBreak.ANIME_FRAME frames, while its sky height changes from its current y to 80.
 */
using UnityEngine;

using pumpkin.display;

public class DirectQuestOutBreakSky : DirectBase {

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
	public DirectQuestOutBreakSky( BattleMonster monster ) {
		_monster = monster;

		// The y values of _startPos and _endPos feed m_skyHeight, not the position. For a monster
		// at (300, 400), x goes from 1324 to 300 and the height from 400 to 80, while y stays 400.
		_endPos = new AsPoint( monster.m_pos.x, 80 );
		_startPos = new AsPoint( _endPos.x + 1024,
								 _monster.m_pos.y );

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
		position.y = _monster.m_pos.y;

		//ステータスに位置をセット。これによってMCも同じ位置に移動する
		_monster.m_pos = position;
		monsterMc.x = position.x;
		monsterMc.y = position.y;

		//高さ
		monsterMc.m_skyHeight = Interpolate.GetF( 0, DirectQuestOutBreak.ANIME_FRAME, _startPos.y, _endPos.y, 0, _count );

		if( _count >= DirectQuestOutBreak.ANIME_FRAME ) {
			_bEnd = true;
		}
	}
}
