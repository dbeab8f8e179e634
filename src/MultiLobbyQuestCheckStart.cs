/*
 * Checks whether the player may start a multiplayer quest and walks them through anything blocking
 * it: a full monster box, more equipment than the equipment limit, or, when creating a room, too
 * little stamina. The constructor runs `_checkStart` immediately, and the owner then calls
 * `control()` each frame and reads `m_result` once `isEnd()` is true. Each blocker opens a window
 * whose callback either ends with a result or moves to a gem purchase, stamina heal or item-use
 * phase. Finishing those calls `_checkStart` again, so every check is repeated; with nothing
 * blocking, the result is the type passed in.
 */
using pumpkin.display;

public class MultiLobbyQuestCheckStart : EventDispatcherEx
{
	private enum _PHASE
	{
		NONE = 0,
		MONSTERFULL,
		ADDCART,
		EQUIPFULL,
		ADDBOX,
		STAMINA,
		HEAL,
		SELECT_ITEM,
		SELECT_ITEM_LOADING,
		END,
	}

	/// <summary>
	/// Starts at NONE, so the first `_setPhase` call always runs an enter handler.
	/// </summary>
	private _PHASE _phase = _PHASE.NONE;

	private MultiQuestEventData _profile;
	/// <summary>
	/// Stays CANCEL until a check finishes or a window ends the flow.
	/// </summary>
	private MultiLobbyQuestList.RESULT _result;
	private MultiLobbyQuestList.RESULT _type;
	private SelectUseItem _selectUseItem;

	private WindowYesNoWindow _shortageStaminaWindow;
	private HasMonsterFullWindow _monsterFullWindow;
	private GemRequestExtend _addCart;
	private GemRequestExtend _addEquip;
	private WindowYesNoWindow _commonWindow;
	private GemRequestStaminaRecover _staminaRecover;

	/// <summary>
	/// Because `_checkStart` runs here, `isEnd()` can already be true right after construction when
	/// nothing blocks.
	/// </summary>
	public MultiLobbyQuestCheckStart(Sprite parentMc,
		MultiQuestEventData profile,
		MultiLobbyQuestList.RESULT type)
	{
		this._profile = profile;
		this._type = type;
		this._result = MultiLobbyQuestList.RESULT.CANCEL;

		this._checkStart(this._type);
	}

	public MultiLobbyQuestList.RESULT m_result
	{
		get { return this._result; }
	}

	/// <summary>
	/// Only `_selectUseItem` is released here; the other windows are released by their phase exit
	/// handlers.
	/// </summary>
	public override void release()
	{
		if (this._selectUseItem != null)
		{
			this._selectUseItem.release();
		}
		this._selectUseItem = null;

		base.release();
	}

	public bool isEnd()
	{
		return this._phase == _PHASE.END;
	}

	private void _resultEnd(MultiLobbyQuestList.RESULT result)
	{
		this._result = result;
		this._setPhase(_PHASE.END);
	}

	/// <summary>
	/// END, SELECT_ITEM and SELECT_ITEM_LOADING have no exit handler. Callbacks and `_checkStart`
	/// call this from inside `control()`, so the window of the phase being left is released during
	/// that frame.
	/// </summary>
	private void _setPhase(_PHASE phase)
	{
		if (this._phase != phase)
		{
			// Exit処理
			switch (this._phase)
			{
				case _PHASE.MONSTERFULL:
					this._exitMonsterFull();
					break;
				case _PHASE.ADDCART:
					this._exitAddCart();
					break;
				case _PHASE.EQUIPFULL:
					this._exitEquipFull();
					break;
				case _PHASE.ADDBOX:
					this._exitlAddEquipBox();
					break;
				case _PHASE.STAMINA:
					this._exitStamina();
					break;
				case _PHASE.HEAL:
					this._exitHeal();
					break;
			}

			this._phase = phase;

			// Enter処理
			switch (this._phase)
			{
				case _PHASE.MONSTERFULL:
					this._phaseMonsterFull();
					break;
				case _PHASE.ADDCART:
					this._phaseAddCart();
					break;
				case _PHASE.EQUIPFULL:
					this._phaseEquipFull();
					break;
				case _PHASE.ADDBOX:
					this._phaselAddEquipBox();
					break;
				case _PHASE.STAMINA:
					this._phaseStamina();
					break;
				case _PHASE.HEAL:
					this._phaseHeal();
					break;
				case _PHASE.SELECT_ITEM:
					this._phaseSelectItem();
					break;
				case _PHASE.SELECT_ITEM_LOADING:
					this._stepSelectItemLoading();
					break;
			}
		}
	}

	public void control()
	{
		switch (this._phase)
		{
			case _PHASE.MONSTERFULL:
				this._controlMonsterFull();
				break;
			case _PHASE.ADDCART:
				this._controlAddCart();
				break;
			case _PHASE.EQUIPFULL:
				this._controlEquipFull();
				break;
			case _PHASE.ADDBOX:
				this._controlAddEquipBox();
				break;
			case _PHASE.STAMINA:
				this._controlStamina();
				break;
			case _PHASE.HEAL:
				this._controlHeal();
				break;
			case _PHASE.SELECT_ITEM:
				this._controlSelectItem();
				break;
			case _PHASE.SELECT_ITEM_LOADING:
				this._controlSelectItemLoading();
				break;
		}

		// Updated after the phase handler in every phase, as long as an item selection is open.
		if (this._selectUseItem != null)
		{
			this._selectUseItem.control();
		}
	}

	private void _phaseMonsterFull()
	{
		this._monsterFullWindow =
			new HasMonsterFullWindow(
			this._cbCloseBoxFullPopup,
			MessageManager.getInstance().getMessage(1898)
			);
	}

	private void _controlMonsterFull()
	{
	}

	private void _exitMonsterFull()
	{
		this._monsterFullWindow.release();
		this._monsterFullWindow = null;
	}

	/// <summary>
	/// The flags are tested in order and the first true one wins. If none is set, nothing changes
	/// and the phase stays MONSTERFULL.
	/// </summary>
	private void _cbCloseBoxFullPopup(
		bool wasExtendBox,
		bool wasSynthe,
		bool wasSell,
		bool wasClose)
	{
		if (wasExtendBox)
		{
			this._setPhase(_PHASE.ADDCART);
		}
		else if (wasSynthe)
		{
			this._resultEnd(MultiLobbyQuestList.RESULT.SYNTH_MONSTER);
		}
		else if (wasSell)
		{
			this._resultEnd(MultiLobbyQuestList.RESULT.SELL);
		}
		else if (wasClose)
		{
			this._resultEnd(MultiLobbyQuestList.RESULT.CANCEL);
		}
	}

	private void _phaseAddCart()
	{
		this._addCart =
			new GemRequestExtend(this._cbEndAddCarriage, 0);
	}

	/// <summary>
	/// When the purchase ends, every check runs again; `_checkStart` never picks ADDCART, so this
	/// phase is left and `_addCart` released.
	/// </summary>
	private void _controlAddCart()
	{
		this._addCart.control();

		if (this._addCart.m_bEnd)
		{
			this._checkStart(this._type);
		}
	}

	private void _exitAddCart()
	{
		this._addCart.release();
		this._addCart = null;
	}

	private void _cbEndAddCarriage()
	{
	}

	// Phase: EQUIPFULL
	private void _phaseEquipFull()
	{
		// `_isMimic` picks both the text and the button layout. Three buttons map A to equipment
		// synthesis, B to box extension and C to cancel; two buttons map A to cancel and B to box
		// extension, as `_cbClosedEquipBuff` reads them.
		WindowYesNoWindowConfig param =
			new WindowYesNoWindowConfig()
			.addTitle(2119)
			.addTexts(new int[] { this._isMimic() ? 2120 : 2121 })
			.addClosedCallback(this._cbClosedEquipBuff);

		if (this._isMimic() == true)
		{
			param.add3ChoiceButton(
				2000,
				708,
				10);
		}
		else
		{
			param.add2ChoiceButton(
				10,
				708);
		}

		this._commonWindow = new WindowYesNoWindow(param);
	}

	private void _controlEquipFull()
	{
		this._commonWindow.control();
	}

	private void _exitEquipFull()
	{
		this._releaseCommonWindow();
	}

	private bool _isEquipFull()
	{
		return (this._profile.isRewardEquip() && (ProfileSystem.m_profileUser.m_aEquipItem.Count > ProfileSystem.m_profileUser.m_equipMax));
	}

	private void _cbClosedEquipBuff(WindowYesNoWindow window)
	{
		if (this._isMimic() == true)
		{
			// 合成
			if (window.m_bWasChoiceA == true)
			{
				this._resultEnd(MultiLobbyQuestList.RESULT.SYNTH_EQUIP);
			}
			// 装備BOX拡張
			else if (window.m_bWasChoiceB == true)
			{
				this._setPhase(_PHASE.ADDBOX);
			}
			// やめる
			else if (window.m_bWasChoiceC == true)
			{
				this._resultEnd(MultiLobbyQuestList.RESULT.CANCEL);
			}
		}
		else
		{
			// 装備BOX拡張
			if (window.m_bWasChoiceB == true)
			{
				this._setPhase(_PHASE.ADDBOX);
			}
			// やめる
			else if (window.m_bWasChoiceA == true)
			{
				this._resultEnd(MultiLobbyQuestList.RESULT.CANCEL);
			}
		}
	}

	/// <summary>
	/// True when system switch 1 is off.
	/// </summary>
	private bool _isMimic()
	{
		return !ProfileSystem.getInstance().isSystemSwitch(1);
	}

	private void _phaselAddEquipBox()
	{
		this._addEquip =
			new GemRequestExtend(this._cbEndAddEquipBox, 2);
	}

	/// <summary>
	/// Mirrors `_controlAddCart` for the equipment box: once the purchase ends, every check runs
	/// again.
	/// </summary>
	private void _controlAddEquipBox()
	{
		this._addEquip.control();

		if (this._addEquip.m_bEnd)
		{
			this._checkStart(this._type);
		}
	}

	private void _exitlAddEquipBox()
	{
		this._addEquip.release();
		this._addEquip = null;
	}

	private void _cbEndAddEquipBox()
	{
	}

	private void _phaseStamina()
	{
		this._shortageStaminaWindow =
			SelectUseItem
			.OpenShortageStaminaWindow(this._cbCloseShortageStaminaWindow);
	}

	private void _controlStamina()
	{
		if (this._shortageStaminaWindow != null)
		{
			this._shortageStaminaWindow.control();
		}
	}

	private void _exitStamina()
	{
		this._releaseShortageStaminaWindow();
	}

	private void _releaseCommonWindow()
	{
		this._commonWindow.release();
		this._commonWindow = null;
	}

	private void _releaseShortageStaminaWindow()
	{
		this._shortageStaminaWindow.release();
		this._shortageStaminaWindow = null;
	}

	/// <summary>
	/// B goes to the gem stamina heal, A loads the item list before showing item selection, and any
	/// other close cancels the start.
	/// </summary>
	private void _cbCloseShortageStaminaWindow(WindowYesNoWindow window)
	{
		if (this._shortageStaminaWindow.m_bWasChoiceB)
		{
			this._setPhase(_PHASE.HEAL);
		}
		else if (this._shortageStaminaWindow.m_bWasChoiceA)
		{
			this._setPhase(_PHASE.SELECT_ITEM_LOADING);
		}
		else
		{
			this._resultEnd(MultiLobbyQuestList.RESULT.CANCEL);
		}
	}

	private void _phaseHeal()
	{
		this._staminaRecover =
			new GemRequestStaminaRecover(this._cbEndStaminaRecover);
	}

	/// <summary>
	/// After the heal request ends, every check runs again, so a successful heal lets the flow
	/// reach the end.
	/// </summary>
	private void _controlHeal()
	{
		this._staminaRecover.control();

		if (this._staminaRecover.m_bEnd)
		{
			this._checkStart(this._type);
		}
	}

	private void _exitHeal()
	{
		this._staminaRecover.release();
		this._staminaRecover = null;
	}

	private void _cbEndStaminaRecover()
	{
	}

	/// <summary>
	/// The checks run in a fixed order: monster box first, then an equipment count above
	/// `m_equipMax`, then stamina, which is only checked for CREATE. For example, with `m_move` 5
	/// and a quest stamina of 10, CREATE stops at STAMINA while any other type ends at once. When
	/// nothing blocks, the final result is `_type`.
	/// </summary>
	private void _checkStart(MultiLobbyQuestList.RESULT result)
	{
		this._result = result;
		if (HasMonsterFullWindow.isMonsterFull() == true)
		{
			this._setPhase(_PHASE.MONSTERFULL);
		}
		else if (ProfileSystem.m_profileUser.m_aEquipItem.Count > ProfileSystem.m_profileUser.m_equipMax)
		{
			this._setPhase(_PHASE.EQUIPFULL);
		}
		else if (result == MultiLobbyQuestList.RESULT.CREATE
		         && ProfileSystem.m_profileUser.m_move < this._profile.m_stamina)
		{
			this._setPhase(_PHASE.STAMINA);
		}
		else
		{
			this._resultEnd(this._type);
		}
	}

	private void _stepSelectItemLoading()
	{
		var path = "UserInterface/UI_UseItemList.swf";
		ResourceManager.getInstance().load(path);
	}

	/// <summary>
	/// Waits on the resource manager's overall loaded state before opening item selection.
	/// </summary>
	private void _controlSelectItemLoading()
	{
		//(ロード中)

		if(ResourceManager.getInstance().isLoaded() == true)
		{
			this._setPhase(_PHASE.SELECT_ITEM);
		}
	}

	private void _phaseSelectItem()
	{
		// The item list is created on the layer `ProcessMain` returns for priority 12.
		this._selectUseItem =
			new SelectUseItem(ProcessMain.getInstance().getPriority(12));
	}

	private void _controlSelectItem()
	{
		// The selection is released and nulled before the checks rerun, so `control()` stops
		// updating it.
		if (this._selectUseItem.m_isClose)
		{
			this._selectUseItem.release();
			this._selectUseItem = null;
			// Closing item selection runs every check again, so stamina restored by an item lets
			// the quest start.
			this._checkStart(this._type);
		}
	}
}
