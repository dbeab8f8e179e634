/*
 * Drives a hand cursor whose clip loads asynchronously, stepping a phase machine from control()
 * once loading finishes. In battle it waits a while, picks a random alive skill target, and moves
 * onto it. It then either lifts and bobs the target until the creature using the skill stops
 * acting, or circles the target, before returning to its default spot. startMove tweens the
 * position and then switches to _nextPhase, which callers may override after calling it. Each
 * frame it also emits trail particles and follows any picked-up monster.
 */
using pumpkin.display;
using pumpkin.geom;
using System;
using System.Collections;
using UnityEngine;

public class BlackHand
{
	private const float _CATCH = 0.8f;

	private const float _CIRCLE = 0.1f;

	private const float _MOVE = 0.1f;

	private const float _FARME_MOVE = 7f;

	private const float _FARME_CIRCLE = 30f;

	private const int _CIRCLE_SIZE = 40;

	private const int _DEF_POSITION_X = 840;

	private const int _DEF_POSITION_Y = 150;

	public const string m_swfFile = "Cursor/cursor_black.swf";

	private const int PHASE_NONE = 0;

	private const int PHASE_NORMAL = 1;

	private const int PHASE_MOVE = 2;

	private const int PHASE_BATTLE = 3;

	private const int PHASE_CIRCLE = 4;

	private const int PHASE_CATCH_IN = 5;

	private const int PHASE_CATCH_WAIT = 6;

	private const int PHASE_CATCH_OUT = 7;

	private const int PHASE_IN = 10;

	private const int PHASE_OUT = 11;

	private const int _CATCH_IN_FRAME = 15;

	private const int _IN_POS = 120;

	private DisplayObjectContainer _parent;

	private MovieClip _mc;

	private bool _bLoad;

	private CreatureManager _creatureManager;

	private int _nextPhase;

	private ArrayList _aParticle;

	private int _particleWait;

	private int _phase;

	private int _frame;

	private int _count;

	private int _waitCount;

	private AsPoint _pos;

	private AsPoint _startPos;

	private AsPoint _endPos;

	private int _moveFrame;

	private int _moveMax;

	private Action _cbEndMove;

	private BattleMonster _pickupMonster;

	private BattleMonster _target;

	private BattleMonster _skillMonster;

	private bool _bAnime;

	private Action _cbEndAnime;

	private float _prevPos;

	private float _nextPos;

	private AsPoint _pickupDiffPos;

	public bool m_bLoad
	{
		get
		{
			return this._bLoad;
		}
	}

	/// <summary>
	/// The hand starts off-screen right at (1024,0). _mc stays null until _cbLoadEnd runs, and
	/// control() waits on _bLoad.
	/// </summary>
	public BlackHand(DisplayObjectContainer parent, CreatureManager creatureManager)
	{
		this._parent = parent;
		this._creatureManager = creatureManager;
		this._bLoad = false;
		this._pos = new AsPoint(1024f, 0f);
		this._aParticle = new ArrayList();
		this._particleWait = 30;
		this._bAnime = false;
		this._phase = 0;
		ResourceManager.getInstance().load("Cursor/cursor_black.swf", new Action<ResourceManager.IResourceLoader>(this._cbLoadEnd), null, false);
	}

	private void _cbLoadEnd(ResourceManager.IResourceLoader loader)
	{
		// Mirrors the clip horizontally and builds 16 particles. The ready flag is set last, after
		// the clip exists.
		this._mc = ResourceManager.getInstance().createResource("blackHandMc", "Cursor/cursor_black.swf", null, null);
		this._mc.scaleX = -1f;
		this._createParticle();
		this._bLoad = true;
	}

	/// <summary>
	/// True only during a tween (phase 2).
	/// </summary>
	public bool isMove()
	{
		return this._phase == 2;
	}

	/// <summary>
	/// After the phase step, particle emission, pickup following and the animation-end check run
	/// every frame whatever the phase.
	/// </summary>
	public void control()
	{
		if (!this._bLoad)
		{
			return;
		}
		switch (this._phase)
		{
		case 1:
			this._controlNormal();
			break;
		case 2:
			this._controlMove();
			break;
		case 3:
			this._controlBattle();
			break;
		case 4:
			this._controlCircle();
			break;
		case 5:
			this._controlCatchIn();
			break;
		case 6:
			this._controlCatchWait();
			break;
		case 7:
			this._controlCatchOut();
			break;
		case 10:
			this._controlIn();
			break;
		case 11:
			this._controlOut();
			break;
		}
		this._controlParticle();
		this._controlMoveCatch();
		this._controlAnime();
	}

	/// <summary>
	/// Passing the current object does nothing. Otherwise it plays sound 34 when grabbing or 35
	/// when letting go, then switches the animation to "catch" or "wait".
	/// </summary>
	public void setPickupObject(BattleMonster pickupObject)
	{
		if (this._pickupMonster == pickupObject)
		{
			return;
		}
		this._pickupMonster = pickupObject;
		AsSoundManager.getInstance().playSe((this._pickupMonster == null) ? 35 : 34, 1f, 2, 0);
		if (this._pickupMonster != null)
		{
			this._changeAnime("catch");
		}
		else
		{
			this._changeAnime("wait");
		}
	}

	/// <summary>
	/// Only reacts in the battle phase.
	/// </summary>
	public void damageShock()
	{
		if (this._phase != 3)
		{
			return;
		}
		this.changeAnime("shock", null);
	}

	/// <summary>
	/// Tracks one animation at a time and ignores calls while one is pending. If baseMc does not
	/// end up on "shock", the animation ends at once and cbEnd runs synchronously. Only "shock"
	/// waits for the sandy clip's "end" label.
	/// </summary>
	public void changeAnime(string label, Action cbEnd)
	{
		if (this._bAnime)
		{
			return;
		}
		this._cbEndAnime = cbEnd;
		this._changeAnime(label);
		this._bAnime = true;
		if (((MovieClip)this._mc.getChildByTree("baseMc")).currentLabel != "shock")
		{
			this._endAnime();
		}
	}

	/// <summary>
	/// Runs every frame. When the sandy clip reaches "end", it returns to "wait" and completes any
	/// pending animation.
	/// </summary>
	private void _controlAnime()
	{
		if (((MovieClip)this._mc.getChildByTree("baseMc.sandyMc")).currentLabel == "end")
		{
			this._changeAnime("wait");
			this._endAnime();
		}
	}

	private void _endAnime()
	{
		if (this._cbEndAnime != null)
		{
			this._cbEndAnime();
		}
		this._bAnime = false;
	}

	/// <summary>
	/// Acts only on a label change and resets the rotation. Switching away while a tracked
	/// animation is pending completes it, unless the new label is "shock".
	/// </summary>
	private void _changeAnime(string label)
	{
		if (label != ((MovieClip)this._mc.getChildByTree("baseMc")).currentLabel)
		{
			ZnUtils.playLabel(this._mc.getChildByTree("baseMc"), label);
			this._mc.rotation = 0f;
			if (this._bAnime && ((MovieClip)this._mc.getChildByTree("baseMc")).currentLabel != "shock")
			{
				this._endAnime();
			}
		}
	}

	private void _changeAnimeInCursor(string label)
	{
		MovieClip childByName = ((DisplayObject)this._mc).getChildByName<MovieClip>("baseMc.sandyMc");
		if (childByName.currentLabel != label)
		{
			ZnUtils.StopLabel(childByName, label);
		}
	}

	public void show()
	{
		this._setPhase(10);
	}

	/// <summary>
	/// With frame 0 the hand jumps, the callback runs immediately, and the phase is kept. Otherwise
	/// the current phase is stored as the phase to return to and the tween starts.
	/// </summary>
	public void startMove(AsPoint pos, int frame = 0, Action cbEnd = null)
	{
		this._startPos = this._pos.clone();
		this._endPos = pos.clone();
		this._cbEndMove = cbEnd;
		this._moveFrame = 0;
		this._moveMax = frame;
		if (this._moveMax == 0)
		{
			this._pos = this._endPos.clone();
			this._mc.x = this._pos.x;
			this._mc.y = this._pos.y;
			this._callEndMoveCallback();
		}
		else
		{
			this._nextPhase = this._phase;
			this._setPhase(2);
		}
	}

	public void startBattle()
	{
		// For example, this moves to (840,150) over 7 frames, then overrides the stored return
		// phase with battle.
		this.startMove(new AsPoint(840f, 150f), 7, null);
		this._nextPhase = 3;
	}

	public void endBattle()
	{
		this._setPhase(1);
	}

	/// <summary>
	/// Adds the clip only when the parent actually changes. _show later attaches the clip to this
	/// parent.
	/// </summary>
	public void setParent(DisplayObjectContainer parent)
	{
		if (this._parent == parent)
		{
			return;
		}
		this._parent = parent;
		this._parent.addChild(this._mc);
	}

	/// <summary>
	/// Updates every particle. While the clip is attached and visible, a counter (30 at first)
	/// counts down. At zero it starts the first idle particle at the centre of the sandy clip's
	/// stage bounds, then draws a new wait from the random range 1 to 3. If all 16 particles are
	/// busy, none starts that round.
	/// </summary>
	private void _controlParticle()
	{
		int count = this._aParticle.Count;
		for (int i = 0; i < count; i++)
		{
			TargetCursorParticle targetCursorParticle = this._aParticle[i] as TargetCursorParticle;
			targetCursorParticle.control();
		}
		if (this._mc.parent != null && this._mc.visible)
		{
			this._particleWait--;
			if (this._particleWait == 0)
			{
				for (int j = 0; j < count; j++)
				{
					TargetCursorParticle targetCursorParticle2 = this._aParticle[j] as TargetCursorParticle;
					if (!targetCursorParticle2.m_bControl)
					{
						Rectangle bounds = ((MovieClip)this._mc.getChildByTree("baseMc.sandyMc")).getBounds(this._mc.stage);
						AsPoint pos = new AsPoint(bounds.x + bounds.width / 2f, bounds.y + bounds.height / 2f);
						targetCursorParticle2.start(this._mc.parent, pos);
						break;
					}
				}
				this._particleWait = ZnRandom.globalInstance().getRange16(1, 3);
			}
		}
	}

	private void _createParticle()
	{
		for (int i = 0; i < 16; i++)
		{
			TargetCursorParticle value = new TargetCursorParticle();
			this._aParticle.Add(value);
		}
	}

	private void _releaseParticleAll()
	{
		if (this._aParticle == null)
		{
			return;
		}
		foreach (TargetCursorParticle current in this._aParticle)
		{
			current.stop();
		}
	}

	/// <summary>
	/// The callback is cleared before it is invoked, so a callback that starts a new move keeps its
	/// own callback.
	/// </summary>
	private void _callEndMoveCallback()
	{
		if (this._cbEndMove != null)
		{
			Action cbEndMove = this._cbEndMove;
			this._cbEndMove = null;
			cbEndMove();
		}
	}

	/// <summary>
	/// Detaches the clip and stops the particles. The particle list is kept, so _show does not
	/// rebuild it.
	/// </summary>
	private void _hide()
	{
		if (this._mc.parent != null)
		{
			this._mc.parent.removeChild(this._mc);
		}
		this._releaseParticleAll();
	}

	private void _show()
	{
		this._parent.addChild(this._mc);
		this._mc.visible = true;
		if (this._aParticle.Count == 0)
		{
			this._createParticle();
		}
	}

	/// <summary>
	/// Snaps the position without running a callback or changing the phase.
	/// </summary>
	public void setPosition(AsPoint pos)
	{
		this._pos = pos.clone();
		this._mc.x = this._pos.x;
		this._mc.y = this._pos.y;
	}

	public AsPoint m_pos
	{
		get
		{
			return this._pos;
		}
	}

	private void _setPhase(int phase)
	{
		if (this._phase == phase)
		{
			return;
		}
		this._phase = phase;
		switch (phase)
		{
		case 1:
			this._changeNormal();
			break;
		case 2:
			this._changeMove();
			break;
		case 3:
			this._changeBattle();
			break;
		case 4:
			this._changeCircle();
			break;
		case 5:
			this._changeCatchIn();
			break;
		case 6:
			this._changeCatchWait();
			break;
		case 7:
			this._changeCatchOut();
			break;
		case 10:
			this._changeIn();
			break;
		case 11:
			this._changeOut();
			break;
		}
	}

	private void _changeNormal()
	{
		this._changeAnime("wait");
	}

	private void _controlNormal()
	{
	}

	private void _changeMove()
	{
	}

	/// <summary>
	/// Steps frames 1 to _moveMax between the start and end points. On the last frame the callback
	/// runs before the phase changes, so it still sees phase 2.
	/// </summary>
	private void _controlMove()
	{
		this._moveFrame++;
		this._pos.x = Interpolate.GetF(0, this._moveMax, this._startPos.x, this._endPos.x, 0f, this._moveFrame);
		this._pos.y = Interpolate.GetF(0, this._moveMax, this._startPos.y, this._endPos.y, 0f, this._moveFrame);
		if (this._moveFrame == this._moveMax)
		{
			this._callEndMoveCallback();
			this._setPhase(this._nextPhase);
		}
		this._mc.x = this._pos.x;
		this._mc.y = this._pos.y;
	}

	private void _changeBattle()
	{
		// Truncates 90 × the chant scale / 2 − 1. For example, a scale of 1 gives 44 frames and a
		// scale of 2 gives 89.
		this._waitCount = (int)(90f * ProfileSystem.m_profileBattle.m_chantWaitScale / 2f - 1f);
	}

	/// <summary>
	/// The countdown pauses while the creature manager waits on an action. At zero it resets the
	/// wait and gathers each alive target with m_division 1 from the skill targets of group 0,
	/// without duplicates, then picks one at random.
	/// </summary>
	private void _controlBattle()
	{
		if (this._creatureManager.m_bWaitAction)
		{
			return;
		}
		this._waitCount--;
		if (this._waitCount > 0)
		{
			return;
		}
		this._changeBattle();
		ArrayList arrayList = new ArrayList();
		ArrayList creatures = this._creatureManager.getCreatures(0);
		foreach (BattleMonster battleMonster in creatures)
		{
			ArrayList aSkillTargets = battleMonster.m_aSkillTargets;
			foreach (BattleMonster battleMonster2 in aSkillTargets)
			{
				if (battleMonster2.m_division == 1 && battleMonster2.m_bAlive && arrayList.IndexOf(battleMonster2) == -1)
				{
					arrayList.Add(battleMonster2);
				}
			}
		}
		this._target = null;
		if (arrayList.Count > 0)
		{
			this._target = (arrayList[ZnRandom.globalInstance().getRange16(0, arrayList.Count - 1)] as BattleMonster);
		}
		System.Random random = new System.Random();
		int num = 3;
		if (this._target != null)
		{
			// A roll under 0.8 catches, but only if the target has neither condition 3 nor 5. A
			// roll under 0.9 circles. Anything else drops the target. For example, a roll of 0.5
			// on a target with condition 3 fails the first test and passes the second, so it
			// circles.
			float num2 = (float)random.NextDouble() * 1f;
			if (num2 < 0.8f && !this._target.isCondition(3) && !this._target.isCondition(5))
			{
				num = 5;
			}
			else if (num2 < 0.8f + 0.1f)
			{
				num = 4;
			}
			else
			{
				this._target = null;
			}
		}
		if (this._target != null)
		{
			// Overrides the return phase that startMove stored, so arrival enters catch or circle.
			this.startMove(this._target.m_catchGlobalPos, 7, null);
			this._nextPhase = num;
		}
	}

	/// <summary>
	/// Finds the first group-0 creature whose skill targets include _target. Keeping the
	/// hand-to-monster offset lets the monster follow the hand, and _prevPos saves the start height
	/// for the return. If no such creature exists, the hand drops back to "wait" and returns to its
	/// default spot.
	/// </summary>
	private void _changeCatchIn()
	{
		this._skillMonster = null;
		ArrayList creatures = this._creatureManager.getCreatures(0);
		foreach (BattleMonster battleMonster in creatures)
		{
			ArrayList aSkillTargets = battleMonster.m_aSkillTargets;
			if (aSkillTargets.IndexOf(this._target) != -1)
			{
				this._skillMonster = battleMonster;
				break;
			}
		}
		if (this._skillMonster != null)
		{
			this._changeAnime("catch");
			DebugUtil.printf(new object[]
			{
				"_changeCatchIn _skillMonster " + this._skillMonster.m_profMons.m_nick + " / " + this._target.m_profMons.m_nick
			});
			this._pickupMonster = this._target;
			AsPoint globalPos = this._pickupMonster.m_globalPos;
			this._pickupDiffPos = new AsPoint(globalPos.x - this._pos.x, globalPos.y - this._pos.y);
			this._pickupMonster.m_dragTargetPos = new AsPoint(this._pos.x + this._pickupDiffPos.x, this._pos.y + this._pickupDiffPos.y);
			this._pickupMonster.startEnemyDrag();
			this._prevPos = this._pickupMonster.m_catchGlobalPos.y;
			// The hand is lifted to y 120 over 15 frames only when the target sits below that
			// line.
			if (120f < this._pickupMonster.m_catchGlobalPos.y)
			{
				this._nextPos = 120f;
				this._count = 15;
			}
			else
			{
				this._setPhase(6);
			}
		}
		else
		{
			DebugUtil.printf(new object[]
			{
				"_changeCatchIn _skillMonster null "
			});
			this._pickupMonster = null;
			this._changeAnime("wait");
			this.startBattle();
		}
	}

	/// <summary>
	/// Counts from 15 down to 0, moving y from _prevPos toward 120, and the monster's y follows at
	/// its offset.
	/// </summary>
	private void _controlCatchIn()
	{
		this._count--;
		this._pos.y = Interpolate.GetF(15, 0, this._prevPos, this._nextPos, 0f, this._count);
		this._mc.y = this._pos.y;
		this._pickupMonster.m_posY = this._pos.y + this._pickupDiffPos.y;
		if (this._count <= 0)
		{
			this._setPhase(6);
		}
	}

	private void _changeCatchWait()
	{
		this._nextPos = this._pos.y;
		this._count = 0;
	}

	/// <summary>
	/// Bobs ±32 pixels around the height captured on entry, with a 30-frame period. For example, at
	/// _count 8 the angle is about 1.68 rad and the offset about +31.8. It ends when the skill user
	/// stops acting.
	/// </summary>
	private void _controlCatchWait()
	{
		this._count++;
		float num = (float)((double)(this._count % 30) / 30.0 * 3.1415926535897931 * 2.0);
		this._pos.y = this._nextPos + Mathf.Sin(num) * 32f;
		this._mc.y = this._pos.y;
		this._pickupMonster.m_posY = this._pos.y + this._pickupDiffPos.y;
		if (!this._skillMonster.isAction())
		{
			this._setPhase(7);
		}
	}

	/// <summary>
	/// Starts from the current height and returns to _prevPos over 15 frames.
	/// </summary>
	private void _changeCatchOut()
	{
		this._nextPos = this._pos.y;
		this._count = 15;
	}

	private void _controlCatchOut()
	{
		this._count--;
		this._pos.y = Interpolate.GetF(15, 0, this._nextPos, this._prevPos, 0f, this._count);
		this._mc.y = this._pos.y;
		this._pickupMonster.m_posY = this._pos.y + this._pickupDiffPos.y;
		if (this._count == 0)
		{
			// Ends the drag and clears the pickup before going back to battle. Entering the battle
			// phase also resets the wait.
			this._target.endDrag(null);
			DebugUtil.printf(new object[]
			{
				"_controlCatchOut null"
			});
			this._pickupMonster = null;
			this._changeAnime("wait");
			this._setPhase(3);
		}
	}

	/// <summary>
	/// 60 frames gives two 30-frame laps.
	/// </summary>
	private void _changeCircle()
	{
		DebugUtil.printf(new object[]
		{
			"_changeCircle null"
		});
		this._pickupMonster = null;
		this._count = 60;
	}

	/// <summary>
	/// Moves only the clip, on an ellipse 40 pixels wide and 20 pixels tall around _pos, which
	/// stays unchanged. For example, _count 52 uses 22/30 of a lap. When the count ends,
	/// startBattle returns the hand to its default spot.
	/// </summary>
	private void _controlCircle()
	{
		this._count--;
		AsPoint asPoint = new AsPoint(40f, 0f);
		float num = (float)((float)(this._count % 30) * 3.1415926535897931 * 2.0 / 30.0);
		this._mc.x = this._pos.x + Mathf.Cos(num) * asPoint.x;
		this._mc.y = this._pos.y + Mathf.Sin(num) * asPoint.x / 2f;
		if (this._count == 0)
		{
			this.startBattle();
		}
	}

	/// <summary>
	/// Pins the hand to the held monster's catch point every frame until that monster requests
	/// release.
	/// </summary>
	private void _controlMoveCatch()
	{
		if (this._pickupMonster != null && !this._pickupMonster.m_bRequestRelease)
		{
			this._pos = this._pickupMonster.m_catchGlobalPos.clone();
			this._mc.x = this._pos.x;
			this._mc.y = this._pos.y;
		}
	}

	/// <summary>
	/// Plays "in" on both clips and attaches the cursor through _show.
	/// </summary>
	private void _changeIn()
	{
		this._changeAnime("in");
		ZnUtils.playLabel(this._mc.getChildByTree("baseMc.sandyMc"), "start");
		this._mc.visible = true;
		this._show();
	}

	private void _controlIn()
	{
		if (((MovieClip)this._mc.getChildByTree("baseMc.sandyMc")).currentLabel == "end")
		{
			this._setPhase(1);
		}
	}

	private void _changeOut()
	{
		this._changeAnime("out");
		ZnUtils.playLabel(this._mc.getChildByTree("baseMc.sandyMc"), "start");
	}

	/// <summary>
	/// Once the sandy clip ends, the cursor is detached and goes idle in phase 0.
	/// </summary>
	private void _controlOut()
	{
		if (((MovieClip)this._mc.getChildByTree("baseMc.sandyMc")).currentLabel == "end")
		{
			this._hide();
			this._setPhase(0);
		}
	}
}
