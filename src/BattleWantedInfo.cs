/*
 * Shows a caption panel for a list of quests and cycles through them one at a time. The panel is
 * run by a phase machine that advances on each control() call. start() loads the caption SWF, and
 * once it is loaded the panel is built and plays "in", then holds. Every 75 progress frames the
 * shown quest index advances, and a change animation swaps the panel's text and icon. close()
 * plays "out" and open() replays "in" on the same clip. _aIcon keeps one icon per target clip:
 * slot 0 for the front panel and slot 1 for the nested change clip.
 */
using pumpkin.display;
using System;
using System.Collections;
using UnityEngine;

public class BattleWantedInfo
{
	protected const int ID_CAPTION_SUBDUE_ACHIEVE = 0;

	protected const int _PHASE_NONE = 0;

	protected const int _PHASE_LOADING = 1;

	protected const int _PHASE_IN = 2;

	protected const int _PHASE_EXEC = 3;

	protected const int _PHASE_CHANGE = 4;

	protected const int _PHASE_OUT = 5;

	protected const int _PHASE_END = 6;

	protected const int _FRONT_ICON = 0;

	protected const int _CHANGE_ICON = 1;

	protected int _phase;

	protected DisplayObjectContainer _parent;

	protected ArrayList _aEquest;

	protected MovieClip _infoMc;

	protected int _iconIdx;

	protected int _tempIdx;

	protected int _iconWait;

	protected ArrayList _aIcon;

	private ItemIcon _itemIcon;

	/// <summary>
	/// Collects the icon resource paths for the held quests: a monster icon path for attain type 0
	/// and an item file name for type 2. Quests of any other type add nothing, so the result can be
	/// shorter than the quest list.
	/// </summary>
	public ArrayList aRegistFileName
	{
		get
		{
			ArrayList arrayList = new ArrayList();
			foreach (Equest current in this._aEquest)
			{
				EquestPhaseData currentPhaseData = current.m_currentPhaseData;
				switch (currentPhaseData.m_attainData.m_attainType)
				{
				case 0:
				{
					int monsId = ((EquestAttainHuntData)currentPhaseData.m_attainData).m_monsId;
					ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(monsId);
					arrayList.Add("monsterIcon/" + speciesData.m_imageName);
					break;
				}
				case 2:
					arrayList.Add(ProfileSystem.m_pItemDataManager.getFileNameFromId(((EquestAttainDeliveryData)currentPhaseData.m_attainData).m_dropItem.m_category, ((EquestAttainDeliveryData)currentPhaseData.m_attainData).m_dropItem.m_id, 0, true));
					break;
				}
			}
			return arrayList;
		}
	}

	/// <summary>
	/// The caller's list is shallow-cloned so that sorting does not reorder it. Both icon slots
	/// start as null, so index 0 and index 1 exist before _updateIcon writes them.
	/// </summary>
	public BattleWantedInfo(DisplayObjectContainer parent, ArrayList aEquest)
	{
		this._phase = 0;
		this._parent = parent;
		this._iconWait = -1;
		this._tempIdx = -1;
		this._iconIdx = 0;
		this._aIcon = new ArrayList();
		this._aIcon.Add(null);
		this._aIcon.Add(null);
		this._aEquest = (aEquest.Clone() as ArrayList);
		// Sorts the quests by ascending m_id by exchanging pairs. For example, ids [5,2,9] become
		// [2,5,9] on the first pass, and nothing moves after that. This makes the cycling order
		// independent of the caller's order.
		for (int i = 0; i < this._aEquest.Count - 1; i++)
		{
			Equest equest = this._aEquest[i] as Equest;
			for (int j = i + 1; j < this._aEquest.Count; j++)
			{
				Equest equest2 = this._aEquest[j] as Equest;
				if (equest.m_id > equest2.m_id)
				{
					this._aEquest[j] = equest;
					this._aEquest[i] = equest2;
					equest = equest2;
				}
			}
		}
	}

	protected static ArrayList _getSwfPath()
	{
		// Holds a single path, and _stepIn reads element 0 of it when creating the panel clip.
		ArrayList arrayList = new ArrayList(new string[]
		{
			"Caption/CaptionSubdueAchieve.swf"
		});
		return arrayList;
	}

	/// <summary>
	/// Releases both icon slots and empties the slot list, then detaches and drops the panel clip
	/// if one exists.
	/// </summary>
	public void release()
	{
		for (int i = 0; i < this._aIcon.Count; i++)
		{
			if (this._aIcon[i] != null)
			{
				if (this._aIcon[i] is MonsterImageIcon)
				{
					(this._aIcon[i] as MonsterImageIcon).release();
				}
				if (this._aIcon[i] is ItemIcon)
				{
					(this._aIcon[i] as ItemIcon).Release();
				}
			}
		}
		this._aIcon.Clear();
		if (this._infoMc != null)
		{
			this._parent.removeChild(this._infoMc);
			this._infoMc = null;
		}
	}

	/// <summary>
	/// Has an effect only from phase 0, so repeated calls do not reload anything.
	/// </summary>
	public virtual void start()
	{
		if (this._phase == 0)
		{
			this._step(1);
		}
	}

	/// <summary>
	/// Accepted only while the panel is going out or has finished going out. The existing clip is
	/// reused and plays "in" again.
	/// </summary>
	public void open()
	{
		if (this._phase == 5 || this._phase == 6)
		{
			this._step(2);
		}
	}

	/// <summary>
	/// Accepted only in the exec phase, so a close during a change animation is ignored.
	/// </summary>
	public void close()
	{
		if (this._phase == 3)
		{
			this._step(5);
		}
	}

	/// <summary>
	/// Returns early when the phase is unchanged, so each entry action runs once per transition.
	/// Phases 0 and 6 have no entry action.
	/// </summary>
	protected void _step(int phase)
	{
		if (this._phase == phase)
		{
			return;
		}
		this._phase = phase;
		switch (this._phase)
		{
		case 1:
			this._stepLoading();
			break;
		case 2:
			this._stepIn();
			break;
		case 3:
			this._stepExec();
			break;
		case 4:
			this._stepChange();
			break;
		case 5:
			this._stepOut();
			break;
		}
	}

	/// <summary>
	/// Called every frame. Phases 0 and 6 do nothing here.
	/// </summary>
	public void control()
	{
		switch (this._phase)
		{
		case 1:
			this._controlLoading();
			break;
		case 2:
			this._controlIn();
			break;
		case 3:
			this._controlExec();
			break;
		case 4:
			this._controlChange();
			break;
		case 5:
			this._controlOut();
			break;
		}
	}

	public void draw()
	{
		if (this._infoMc == null)
		{
			return;
		}
		// Converts the stage origin into parent coordinates so the panel stays at the screen's
		// top-left corner.
		Vector2 pos = this._parent.globalToLocal(new Vector2(0f, 0f));
		this._infoMc.x = pos.x;
		this._infoMc.y = pos.y;
		// Applies the inverse of the scale of the container three levels above _parent, so the
		// panel keeps its on-screen size when that container zooms.
		float scaleX = 1f / this._parent.parent.parent.scaleX;
		this._infoMc.scaleX = (this._infoMc.scaleY = scaleX);
	}

	/// <summary>
	/// Replaces each held quest with the incoming entry that has the same m_id, and ignores ids it
	/// does not hold. Afterwards only the remaining counts on the front clip are redrawn.
	/// </summary>
	public void update(ArrayList aEquest)
	{
		foreach (Equest current in aEquest)
		{
			for (int i = 0; i < this._aEquest.Count; i++)
			{
				Equest equest = this._aEquest[i] as Equest;
				if (equest.m_id == current.m_id)
				{
					this._aEquest[i] = current;
					break;
				}
			}
		}
		this._updateDisp(false, this._infoMc, 0);
	}

	protected void _stepLoading()
	{
		ResourceManager.getInstance().loadArray(BattleWantedInfo._getSwfPath());
	}

	/// <summary>
	/// Polled while loading, and switches to the "in" phase once the resource manager reports the
	/// load as complete.
	/// </summary>
	protected void _controlLoading()
	{
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{
			this._step(2);
		}
	}

	/// <summary>
	/// The clip is created and fully filled only the first time. A later open() replays "in" with
	/// the content it already has.
	/// </summary>
	protected virtual void _stepIn()
	{
		if (this._infoMc == null)
		{
			this._infoMc = ResourceManager.getInstance().createResource("wantedMc", (string)BattleWantedInfo._getSwfPath()[0], null, null);
			this._parent.addChild(this._infoMc);
			this._updateDisp(true, this._infoMc, 0);
		}
		ZnUtils.playLabel(this._infoMc, "in");
	}

	protected void _controlIn()
	{
		// Moves to exec once the "in" animation reaches its "stay" label.
		if (AScomp.currentFrameLabel(this._infoMc) == "stay")
		{
			this._step(3);
		}
	}

	protected void _stepExec()
	{
		// Starts the countdown before the next quest is shown.
		this._iconWait = 75;
	}

	protected void _controlExec()
	{
		// Subtracts the progress frames reported for this update, so the wait follows elapsed
		// frames. The index wraps to the start, so with three quests index 2 becomes 0.
		this._iconWait -= ASutil.GetProgressFrame();
		if (this._iconWait <= 0)
		{
			this._iconIdx++;
			if (this._iconIdx >= this._aEquest.Count)
			{
				this._iconIdx = 0;
			}
			this._step(4);
		}
	}

	/// <summary>
	/// Fills the nested change clip (slot 1) with the next quest. _updateDisp overwrites _tempIdx,
	/// so "in" plays only when the shown index actually changed.
	/// </summary>
	protected void _stepChange()
	{
		MovieClip movieClip = ((DisplayObjectContainer)this._infoMc).getChildByName("changeAnimMc") as MovieClip;
		int tempIdx = this._tempIdx;
		this._updateDisp(true, movieClip, 1);
		if (tempIdx != this._tempIdx)
		{
			ZnUtils.playLabel(movieClip, "in");
		}
	}

	/// <summary>
	/// While the change clip is on its "change" label, the front clip (slot 0) is refilled so the
	/// swap happens under the animation. On "end" the panel returns to exec, and the 75-frame wait
	/// restarts.
	/// </summary>
	protected void _controlChange()
	{
		MovieClip movieClip = ((DisplayObjectContainer)this._infoMc).getChildByName("changeAnimMc") as MovieClip;
		if (movieClip.currentLabel == "change")
		{
			this._updateDisp(true, this._infoMc, 0);
		}
		if (movieClip.currentLabel == "end")
		{
			this._step(3);
		}
	}

	protected void _stepOut()
	{
		ZnUtils.playLabel(this._infoMc, "out");
	}

	protected void _controlOut()
	{
		// The clip stays attached after "out" ends, which lets open() replay it.
		if (AScomp.currentFrameLabel(this._infoMc) == "end")
		{
			this._step(6);
		}
	}

	/// <summary>
	/// Always shows the quest at _iconIdx. The guide clip is hidden but its width sets the monster
	/// icon size. The previous icon in the same slot is released before the new one is made. Any
	/// quest that is not type 0 is treated as a delivery.
	/// </summary>
	protected void _updateIcon(MovieClip mc, int idx)
	{
		Equest equest = this._aEquest[this._iconIdx] as Equest;
		EquestPhaseData currentPhaseData = equest.m_currentPhaseData;
		DisplayObject childByTree = ((DisplayObjectContainer)mc).getChildByTree("wantedMonsMc.symbolMc.guideMc");
		childByTree.visible = false;
		this._releaseIcon(this._aIcon[idx]);
		this._aIcon[idx] = null;
		if (this._isDispMonster(this._iconIdx))
		{
			ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(((EquestAttainHuntData)currentPhaseData.m_attainData).m_monsId);
			MonsterImageIcon monsterImageIcon = new MonsterImageIcon(speciesData.m_speciesId);
			monsterImageIcon.m_bFlipX = true;
			monsterImageIcon.setIconCenter();
			monsterImageIcon.setIconSize((int)childByTree.width);
			this._aIcon[idx] = monsterImageIcon;
			monsterImageIcon.setParent(((DisplayObjectContainer)mc).getChildByTree("wantedMonsMc.symbolMc") as DisplayObjectContainer, -1);
		}
		else
		{
			ItemSpec dropItem = ((EquestAttainDeliveryData)currentPhaseData.m_attainData).m_dropItem;
			ItemIcon itemIcon = new ItemIcon(dropItem, 0);
			this._aIcon[idx] = itemIcon;
			(((DisplayObjectContainer)mc).getChildByTree("wantedMonsMc.symbolMc") as DisplayObjectContainer).addChild(itemIcon);
		}
	}

	/// <summary>
	/// Shows the remaining count as required minus progress. For example, m_numMons 5 with progress
	/// 2 prints 3 and 5 through message 838. With bFirst false it stops after the counts. A full
	/// refresh also sets the quest number, title, target name and icon, and records the shown index
	/// in _tempIdx.
	/// </summary>
	protected void _updateDisp(bool bFirst, MovieClip mc, int idx)
	{
		if (this._aEquest.Count == 0)
		{
			return;
		}
		int iconIdx = this._iconIdx;
		Equest equest = this._aEquest[iconIdx] as Equest;
		if (this._isDispMonster(iconIdx))
		{
			EquestAttainHuntData equestAttainHuntData = equest.m_currentPhaseData.m_attainData as EquestAttainHuntData;
			if (equestAttainHuntData != null)
			{
				int num = equestAttainHuntData.m_numMons - equest.m_phaseProgressNow;
				int numMons = equestAttainHuntData.m_numMons;
				TextControl.setText(((DisplayObjectContainer)mc).getChildByTree("numberMc.textDt"), Printf.printf(new object[]
				{
					MessageManager.getInstance().getMessage(838),
					num,
					numMons
				}), false, true, null, false);
				TextControl.setIdText(((DisplayObjectContainer)mc).getChildByTree("subjugationMc.textDt"), 1037, false, true);
			}
		}
		else
		{
			EquestAttainDeliveryData equestAttainDeliveryData = equest.m_currentPhaseData.m_attainData as EquestAttainDeliveryData;
			if (equestAttainDeliveryData != null)
			{
				int num = equestAttainDeliveryData.m_numItem - equest.m_phaseProgressNow;
				int numItem = equestAttainDeliveryData.m_numItem;
				TextControl.setText(((DisplayObjectContainer)mc).getChildByTree("numberMc.textDt"), Printf.printf(new object[]
				{
					MessageManager.getInstance().getMessage(840),
					num,
					numItem
				}), false, true, null, false);
				TextControl.setIdText(((DisplayObjectContainer)mc).getChildByTree("subjugationMc.textDt"), 1038, false, true);
			}
		}
		if (!bFirst)
		{
			return;
		}
		TextControl.setText(((DisplayObjectContainer)mc).getChildByTree("questMc.questNumDt"), equest.m_data.m_questNo.ToString(), false, true, null, false);
		EquestPhaseData currentPhaseData = equest.m_currentPhaseData;
		TextControl.setText(((DisplayObjectContainer)mc).getChildByTree("questMc.questTitleDt"), currentPhaseData.m_title, false, true, null, false);
		if (this._isDispMonster(iconIdx))
		{
			int monsId = ((EquestAttainHuntData)currentPhaseData.m_attainData).m_monsId;
			ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(monsId);
			TextControl.setText(((DisplayObjectContainer)mc).getChildByTree("monsterNameMC.textDt"), speciesData.m_name, false, true, null, false);
		}
		else
		{
			int category = ((EquestAttainDeliveryData)currentPhaseData.m_attainData).m_dropItem.m_category;
			int id = ((EquestAttainDeliveryData)currentPhaseData.m_attainData).m_dropItem.m_id;
			TextControl.setText(((DisplayObjectContainer)mc).getChildByTree("monsterNameMC.textDt"), ProfileSystem.m_pItemDataManager.getItemNameFromId(category, id), false, true, null, false);
		}
		this._tempIdx = this._iconIdx;
		this._updateIcon(mc, idx);
	}

	/// <summary>
	/// True only for attain type 0, the hunt data used by the monster branches.
	/// </summary>
	private bool _isDispMonster(int index)
	{
		Equest equest = this._aEquest[index] as Equest;
		return (equest.m_currentPhaseData.m_attainData.m_attainType == 0) ? true : false;
	}

	/// <summary>
	/// A null slot matches neither type test, so empty slots pass through without effect.
	/// </summary>
	private void _releaseIcon(object icon)
	{
		if (icon is MonsterImageIcon)
		{
			(icon as MonsterImageIcon).release();
		}
		if (icon is ItemIcon)
		{
			(icon as ItemIcon).Release();
		}
	}
}
