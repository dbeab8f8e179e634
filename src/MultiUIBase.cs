/*
 * Base and container types for multiplayer UI pieces. MultiUIBase forwards events to its trigger
 * and ignores them when no trigger is set. MultiUIContainer keeps child UIs in insertion order and
 * passes release, control, events, the enabled flag and the initialization check down to them.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public abstract class MultiUIBase : IMultiUI {
	public MultiUIBase(MultiUIEvent.IMultiUIEventTrigger trigger) {
		m_trigger = trigger;
	}

	public void fireEvent(MultiUIEvent.IMultiUIEvent e) {
		if(m_trigger != null) {
			m_trigger.fire(e);
		}
	}

	public virtual bool m_bEnabled { get; set; }
	public virtual MultiUIEvent.IMultiUIEventTrigger m_trigger { get; set; }
	public abstract bool m_bInitialized { get; }

	public abstract void release();
	public abstract void control();
	public abstract bool onEvent(MultiUIEvent.IMultiUIEvent e);
}

/// <summary>
/// Multiplayの作りこみのコンテナUI
/// 子UIのノード順に関しては考慮していない
/// </summary>
public abstract class MultiUIContainer : MultiUIBase {
	public MultiUIContainer(MultiUIEvent.IMultiUIEventTrigger trigger) : base(trigger) {}

	// 開放処理
	public override void release() {
		// Children are released in reverse of the order they were added, then the list is cleared
		// and the trigger dropped.
		_uiList.Reverse();
		_uiList.ForEach((a)=> { a.release(); });
		_uiList.Clear();
		m_trigger = null;
	}

	// 更新処理
	public override void control() {
		// Disabled children are not updated.
		_uiList.ForEach((a)=> { if(a.m_bEnabled) a.control(); });
	}

	// イベントを子UIへ通知
	public override bool onEvent(MultiUIEvent.IMultiUIEvent e) {
		bool bContinue = true;
		// Delivery stops at the first child that returns false, and later children never see the
		// event. An empty list returns true.
		_uiList.ForEach((a)=> { if(bContinue) { bContinue &= a.onEvent(e); } });
		return bContinue;
	}

	// 初期化完了
	public override bool m_bInitialized {
		// True only when every child is initialized; an empty container counts as initialized.
		get { bool bInitialized = true; _uiList.ForEach((a)=> { bInitialized &= a.m_bInitialized; }); return bInitialized; }
	}

	// 非表示かどうか
	public override bool m_bEnabled {
		get { return base.m_bEnabled; }
		// Setting the flag pushes the same value to every current child.
		set { base.m_bEnabled = value; _uiList.ForEach((a)=> { a.m_bEnabled = value; }); }
	}

	// UIの追加
	public virtual void addUI(IMultiUI ui) {
		_uiList.Add(ui);
	}

	// UIの削除
	public virtual void removeUI(IMultiUI ui) {
		_uiList.Remove(ui);
	}

	public virtual List<IMultiUI> findUI(Func<IMultiUI, bool> func) {
		return _uiList.Where(a=>func(a)).ToList();
	}
	

	protected List<IMultiUI>	_uiList		= new List<IMultiUI>();
}
