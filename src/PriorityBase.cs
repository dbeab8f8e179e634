/*
 * Builds num child sprites named prio0, prio1, … in order, so later ones are drawn over earlier
 * ones. Callers place content by index through getPriorityMc.
 */
using pumpkin.display;

/// <summary>
/// 描画の優先度 (レイヤー)。番号の小さいものほど奥に、同じ数の Sprite を重ねて持つ。
/// </summary>
public class PriorityBase : Sprite
{
	private Sprite[] _aPriorityMc;

	public PriorityBase(int num)
	{
		_aPriorityMc = new Sprite[num];
		for (int i = 0; i < num; i++) {
			_aPriorityMc[i] = new Sprite();
			_aPriorityMc[i].name = "prio" + i;
			addChild(_aPriorityMc[i]);
		}
	}

	public Sprite getPriorityMc(int prio)
	{
		// The index must lie in 0 to num-1, otherwise the array access throws.
		return _aPriorityMc[prio];
	}

	//! レイヤーの中身ごと外す
	public virtual void release()
	{
		foreach (Sprite mc in _aPriorityMc) {
			// Empties each layer before this sprite itself is detached.
			ZnUtils.removeMcAllChild(mc);
		}
		if (parent != null) {
			parent.removeChild(this);
		}
	}
}
