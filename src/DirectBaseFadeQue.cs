/*
 * Keeps concurrent fades from fighting over the screen tint. When _bMultiFade is set, start()
 * registers the fade in one static FadeQueManager, and _end() removes it. Each send then goes
 * through the queue, and only the fade the queue ranks highest sends a transform. That transform
 * is the darkest one among the queued fades, not necessarily its own. The queue holds weak
 * references, so collected fades are pruned whenever a scan meets a dead entry.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// フェード系クラスを継承しているクラスです。
/// 複数のフェードクラスが走った場合キュー管理されます。
/// </summary>
public class DirectBaseFadeQue : DirectBaseFade
{
	// 複数フェードを実行するかどうか
	protected bool _bMultiFade;

	/// <summary>
	/// Backing field for _que; it is created on first access and set back to null by
	/// multiFadeQueClear().
	/// </summary>
	private static FadeQueManager _queInstance;

	private class FadeQueManager
	{
		// フェードのプライオリティの概念は以下の優先順位です。
		//	DirectMultiTargetChoiceFade(一点集中) > DirectMultiFadeWait > DirectBaseFade(そのままのフェード)
		private List<WeakReference> _aQueue;

		public FadeQueManager()
		{
			_aQueue = new List<WeakReference>();
		}

		//指定されたフェードクラスをキューに登録します。
		public void add(DirectBaseFadeQue fade)
		{
			//キューに登録済みの場合は登録しない。
			if (_aQueue.Any(a => { return a.Target == fade; }))
			{
				return;
			}

			_aQueue.Add(new WeakReference(fade));
		}

		//指定されたフェードクラスをキューから除外します。
		public void remove(DirectBaseFadeQue fade)
		{
			// Rebuilds the list without this fade and drops dead references in the same pass.
			_aQueue = _aQueue.Where(a => a.IsAlive && a.Target != fade).ToList();
		}

		//フェードクラスを整理します。
		public void cleanup()
		{
			_aQueue = _aQueue.Where(a => a.IsAlive).ToList();
		}

		//フェードキューを空にします。
		public void clear()
		{
			_aQueue.Clear();
		}
		/// <summary>
		/// 自身のフェードクラスが最も優先度が高いか判定します。
		/// 例)DirectMultiTargetChoiceFade(一点集中) > DirectMultiFadeWait > DirectBaseFade(そのままのフェード)
		/// </summary>
		/// <param name="fade">判定にかける<see cref="DirectBaseFadeQue"/>オブジェクト。</param>
		/// <returns>最も優先度が高い場合は真</returns>
		public bool isHighestPriority(DirectBaseFadeQue fade)
		{
			// With nothing queued, any caller counts as highest.
			if (_aQueue.Count == 0)
			{
				return true;
			}
			// 死んでいるフェードクラスはクリーンアップを実行
			bool bCleanup = false;
			// 優先度が高いフェードクラスを保持しておくロカール変数
			DirectBaseFadeQue highPrioFade = null;
			// The scan keeps the first live entry unless a later one beats it, and on a tie the
			// earlier entry stays. Example: a plain fade that is fading out, followed by a
			// DirectMultiFadeWait in exec, gives the second by the fade-out rule. A
			// DirectMultiFadeWait followed by a DirectMultiTargetChoiceFade gives the second by
			// priority, 1 < 2.
			_aQueue.ForEach(a =>
			            {
				if (!a.IsAlive)
				{
					bCleanup = true;
					return;
				}
				DirectBaseFadeQue _fade = (a.Target as DirectBaseFadeQue);
				// 初回は無条件に登録
				if (highPrioFade == null)
				{
					highPrioFade = _fade;
					return;
				}
				// 最初に見つけたフェードが暗転からの暗転途中だった場合、他のフェードを優先する
				if (_fade._phase != _PHASE_FADEOUT && highPrioFade._phase == _PHASE_FADEOUT)
				{
					highPrioFade = _fade;
					return;
				}
				// 上記以外でプライオリティが高い物が見つかった場合、置き換え
				if (getFadePriority(_fade) > getFadePriority(highPrioFade))
				{
					highPrioFade = _fade;
					return;
				}
			});
			if (bCleanup)
			{
				cleanup();
			}
			// The winner is found by reference, so a fade absent from the queue gets false
			// whenever any live entry exists.
			return highPrioFade == fade;
		}
		/// <summary>
		/// 指定された<see cref="DirectBaseFadeQue"/>の優先度を算出します。
		/// 優先度は以下の通りです。
		/// DirectMultiTargetChoiceFade > DirectMultiFadeWait > (その他)
		/// </summary>
		/// <param name="fade">指定された<see cref="DirectBaseFadeQue"/></param>
		/// <returns>優先度</returns>
		private int getFadePriority(DirectBaseFadeQue fade)
		{
			if (fade is DirectMultiTargetChoiceFade)
			{
				return 2;
			}
			else if (fade is DirectMultiFadeWait)
			{
				return 1;
			}
			return 0;
		}
		/// <summary>
		/// 複数のフェードクラスが走っている場合、
		/// 暗くした方のColorTransformを取得します。
		/// ColorTransformはフェードクラスを実行する場合に表示で使用するpumpkin.geom.ColorTransformクラスです。
		/// </summary>
		/// <returns>暗くしている方の<see cref="pumpkin.geom.ColorTransform"/>.</returns>
		public pumpkin.geom.ColorTransform getColorTransform()
		{
			// 死んでいるフェードクラスはクリーンアップを実行
			bool bCleanup = false;
			// 最も暗いフェードを取得するロカール変数
			ColorRGBA color = null;
			_aQueue.ForEach(a =>
			            {
				if (!a.IsAlive)
				{
					bCleanup = true;
					return;
				}
				// Takes the first live entry, then any entry with a non-null _colorTrans and a
				// higher alpha; the first entry counts even before it has sent anything.
				if (color == null ||
					((a.Target as DirectBaseFadeQue)._colorTrans != null && color.a < (a.Target as DirectBaseFadeQue)._colorBase.a))
				{
					// Keeps the fade's own _colorBase object, so the result uses that fade's alpha
					// at the moment of this call.
					color = (a.Target as DirectBaseFadeQue)._colorBase;
				}
			});
			if (bCleanup)
			{
				cleanup();
			}
			// Null only when no live entry exists; otherwise the transform is built the same way
			// as in DirectBaseFade._fade.
			return color == null ? null : ZnUtils.createColorTransform((uint)(color.RGB & 0xFFFFFF), color.a);
		}
	}

	public DirectBaseFadeQue(CreatureManager creatureManager)
		: base(creatureManager)
	{
	}

	//	開始
	public override void start()
	{
		// 複数フェード中はオブジェクトをキューに登録
		if (_bMultiFade)
		{
			_que.add(this);
		}
		base.start();
	}
	//	終了
	protected override void _end()
	{
		// 複数フェードの場合はキューから自身を外す
		if (_bMultiFade)
		{
			_que.remove(this);
		}
		base._end();
	}

	/// <summary>
	/// Fades outside the queue use the plain send.
	/// </summary>
	protected override void _dispatchColorTransEvent(ColorTransform colorTrans)
	{
		// 複数フェードの場合は優先度を判定
		if (_bMultiFade)
		{
			_dispatchColorTransEventQue(colorTrans);
			return;
		}
		base._dispatchColorTransEvent(colorTrans);
	}

	private static FadeQueManager _que{
		get{
			if (_queInstance == null)
			{
				_queInstance = new FadeQueManager();
			}
			return _queInstance;
		}
	}

	protected void _dispatchColorTransEventQue(ColorTransform colorTrans)
	{
		// 自分が一番優先度高い暗転であるか判定
		// 自分が一番優先度高いなら自分の暗転実行
		if (_que.isHighestPriority(this))
		{
			// The passed transform is ignored: the winner sends the queue's darkest transform,
			// even the null from _fadeEnd is replaced by it, and lower-ranked fades send nothing
			// this tick.
			base._dispatchColorTransEvent(_que.getColorTransform());
		}
	}

	//ステートマシンで遷移時に削除する
	public static void multiFadeQueClear()
	{
		// After the manager is dropped, the next _que access creates a new, empty one.
		_que.clear();
		_queInstance = null;
	}
}
