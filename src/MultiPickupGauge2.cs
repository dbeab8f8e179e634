/*
 * Pickup gauge that holds between 0 and 3 seconds. It drains while the player's own monster is
 * dragged and refills in real time when the monster is not dragged. Refill waits for a 1.5 second
 * cooldown after a drag stops. If the gauge reaches 0 during a drag, the drag is ended through the
 * creature manager. m_pickupPowRatio is the gauge divided by 3.
 */
using UnityEngine;

/// <summary>
/// マルチバトル拾い上げゲージシステムの改訂版
/// </summary>
public class MultiPickupGauge2 : MultiPickupGauge
{
	//============================================================
	//  メンバー
	//============================================================
	private float _pickupGaugePow;
	private float _pickupCost;
	private float _pickupCoolTime;
	private MultiBattleMonster _myMons;
	private MultiCreatureManager _creatureManager;

	//============================================================
	//  getter
	//============================================================
	public override float m_pickupPowRatio {
		get { return Mathf.Max(Mathf.Min(_pickupGaugePow / 3f, 1f), 0f); }// 振り回す力は 0.0 から 1.0 の小数
	}

	//============================================================
	//  メソッド
	//============================================================
	public MultiPickupGauge2 (MultiCreatureManager creatureManager) : base(creatureManager) {
		_pickupCoolTime = 0f;
		_creatureManager = creatureManager;
		_myMons = _creatureManager.getMyMonster();
		int inc = _myMons.m_profMons.m_cost;
		// The drain multiplier comes from the monster cost. Cost 9 gives 3 / 5 = 0.6, and any
		// lower cost gives a larger divisor and clamps to 0.6. Cost 20 gives 3 / 4.604, about
		// 0.65.
		_pickupCost = 5.0f + (9 - inc) * 0.036f;
		_pickupCost = 3f / _pickupCost;
		_pickupCost = Mathf.Min(1.5f, _pickupCost);// コストが重すぎるのは抑える
		_pickupCost = Mathf.Max(0.6f, _pickupCost);// コストが軽すぎるのは抑える
		_pickupGaugePow = 3f;
	}

	public override void release() {
		_myMons = null;
		_creatureManager = null;
	}

	public override void updatePickupProcess(float progressSec) {
		float inc = 0f;
		bool bDrag = _myMons.isDrag();

		if (!bDrag) {
			if (_pickupCoolTime > 0f) {
				// 拾い上げを放棄して最大まで回復するまでのディレイ
				_pickupCoolTime -= progressSec;
				_pickupCoolTime = Mathf.Max(0f, _pickupCoolTime);
				return;
			} else {
				// ゲージ回復
				inc = progressSec;
			}
		} else {
			// ゲージ減衰
			inc = -(progressSec * _pickupCost);
			// クールタイム追加
			_pickupCoolTime = 1.5f;
		}
		// ゲージ増減
		_pickupGaugePow += inc;
		_pickupGaugePow = Mathf.Max(0, _pickupGaugePow);
		// At the 0.6 minimum rate, a full gauge lasts 3 / 0.6 = 5 seconds of dragging.
		_pickupGaugePow = Mathf.Min(3, _pickupGaugePow);
		// ゲージが0になったら自動的にドラッグを解除する
		if (_pickupGaugePow <= 0 && bDrag) {
			_creatureManager.endDrag();
		}
	}
}
