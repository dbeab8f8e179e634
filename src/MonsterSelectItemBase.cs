/*
 * Base scroll-list row that shows several monster slots inside one item clip, each slot found by a
 * child name such as monster1Mc or monster2Mc. construct stores the row index, height, sort id and
 * the in-range and out-of-range callbacks, and setMc attaches the row clip. After that,
 * setMonster, setStatus and setSelectStatus fill one slot from a ProfileMonster and the selection
 * state. Scrolling into range fires the in-range callback with the 1-based row number, and
 * scrolling out fires the other callback and frees the slot icons. Touches are tested against the
 * whole row and then per slot by getMonsterIndex.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;

public class MonsterSelectItemBase : ScrollViewItem
{
	/// <summary>
	/// Frame labels for the trait count clip, chosen by _setCoupleNum.
	/// </summary>
	public static string			LABEL_COUNT_NORMAL		= "normal";
	public static string			LABEL_COUNT_REACH		= "reach";
	public static string			LABEL_COUNT_FULL		= "full";

	protected int					_index;
	private ZnCallback.IntCallback	_cbInRange;
	private ZnCallback.IntCallback	_cbOutRange;
	protected MovieClip				_itemMc;
	protected int					_sortId;
	protected ArrayList				_aMonsterIcon;
	private float					_itemHeight;

	public int m_index
	{
		get
		{
			// Callbacks receive this 1-based value; _index itself starts at 0.
			return _index + 1;
		}
	}

	public MovieClip m_itemMc
	{
		get
		{
			return _itemMc;
		}
	}

	protected override float _getScrollSize()
	{
		// The row's scroll extent is its fixed height, which _getRect also adds to the bounds.
		return _itemHeight;
	}

	public static string getMonsterInfoMcName(int index)
	{
		// Slot names are 1-based: index 0 gives "monster1Mc".
		return Printf.printf("monster%dMc", index+1);
	}

	/// <summary>
	/// Leaves all fields at their defaults; construct must run before the row is used, since the
	/// icon list is created there.
	/// </summary>
	public MonsterSelectItemBase() : base(new MovieClip())
	{}

	public MonsterSelectItemBase(
		int							index,
		float						itemHeight,
		int							sortId,
		ZnCallback.IntCallback		cbInRange,
		ZnCallback.IntCallback		cbOutRange
	)
	 : base(new MovieClip())
	{
		construct(index, itemHeight, sortId, cbInRange, cbOutRange);
	}

	/// <summary>
	/// Virtual so subclasses can extend setup; because the base constructor calls it, an override
	/// runs before the subclass constructor body.
	/// </summary>
	public virtual void construct(
		int							index,
		float						itemHeight,
		int							sortId,
		ZnCallback.IntCallback		cbInRange,
		ZnCallback.IntCallback		cbOutRange
	)
	{
		this._index			= index;
		this._itemHeight	= itemHeight;
		this._sortId		= sortId;
		this._cbInRange		= cbInRange;
		this._cbOutRange	= cbOutRange;
		this._aMonsterIcon	= new ArrayList();
	}

	public override void release()
	{
		// Clears the callbacks, detaches the row clip and releases every icon; the list is set to
		// null, so setMonster would need construct again to recreate it.
		base.release();

		this._cbInRange	= null;
		this._cbOutRange	= null;
		if(_itemMc != null && _itemMc.parent != null)
		{
			_itemMc.parent.removeChild(_itemMc);
		}
		this._itemMc = null;
		if (_aMonsterIcon != null)
		{
			foreach (MonsterImageIcon	icon in _aMonsterIcon)
			{
				icon.release();
			}
			_aMonsterIcon = null;
		}
	}

	public void setMc(MovieClip itemMc)
	{
		// A previous clip is removed from its parent before the new one goes under the base sprite
		// _mc; passing null only detaches.
		if (_itemMc != null)
		{
			ZnUtils.removeParent(_itemMc);
			_itemMc = null;
		}
		if (itemMc != null)
		{
			_mc.addChild(itemMc);
			_itemMc = itemMc;
		}
	}

	/// <summary>
	/// モンスター情報をセット
	/// </summary>
	/// <param name="monsterIndex"></param>
	/// <param name="profMons"></param>
	/// <param name="bEnable">選択可能か？</param>
	/// <param name="selectIndex">-1で非選択</param>
	/// <param name="bShowNumber">番号を表示するか？</param>
	public virtual void setMonster(int monsterIndex, ProfileMonster profMons, bool bEnable, int selectIndex, bool bShowNumber)
	{
		// Each early return leaves the slot untouched, while a null profile hides the slot
		// instead.
		if (_itemMc == null)
		{
			return;
		}

		MovieClip monsterInfo = _itemMc.getChildByNameNullable(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (monsterInfo == null)
		{
			return;
		}

		if (profMons == null)
		{
			monsterInfo.visible = false;
			return;
		}

		monsterInfo.visible = true;

		_setMonsterIcon(monsterInfo, profMons);

		_setSelect(monsterInfo, bEnable, selectIndex, bShowNumber);
	}

	/// <summary>
	/// Same steps as setMonster, but it only refreshes text and marks through _setStatus and
	/// creates no new icon.
	/// </summary>
	public void setStatus(int monsterIndex, ProfileMonster profMons, bool bEnable, int selectIndex, bool bShowNumber)
	{
		if (_itemMc == null)
		{
			return;
		}

		MovieClip monsterInfo = _itemMc.getChildByNameNullable(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (monsterInfo == null)
		{
			return;
		}

		if (profMons == null)
		{
			monsterInfo.visible = false;
			return;
		}

		monsterInfo.visible = true;

		_setStatus(monsterInfo, profMons);

		_setSelect(monsterInfo, bEnable, selectIndex, bShowNumber);
	}
	
	/// <summary>
	/// 選択情報のみセット
	/// </summary>
	/// <param name="monsterIndex"></param>
	/// <param name="bEnable" />
	/// <param name="selectIndex" />
	/// <param name="bShowNumber" />
	public void setSelectStatus(int monsterIndex, bool bEnable, int selectIndex, bool bShowNumber)
	{
		if (_itemMc == null)
		{
			return;
		}

		MovieClip monsterInfo = _itemMc.getChildByNameNullable(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (monsterInfo == null)
		{
			return;
		}

		// The profile is skipped, so the slot's visibility is left as it was.
		_setSelect(monsterInfo, bEnable, selectIndex, bShowNumber);
	}

	/// <summary>
	/// タッチ判定
	/// </summary>
	/// <param name="pos"></param>
	/// <returns>-1:false</returns>
	public int getMonsterIndex(AsPoint pos)
	{
		int		monsterIndex	= -1;
		if (_itemMc != null)
		{
			// The hit loop runs over the slots present in the clip, and after _outOfRange clears the
			// icons nothing is hit until setMonster adds them again.
			int monsterCount	= 0;
			while (_aMonsterIcon.Count > 0 && _itemMc.getChildByNameNullable(getMonsterInfoMcName(monsterCount)) != null)
			{
				monsterCount++;
			}

			// Slots are tested in order, and the first whose clip contains the point wins.
			for (int index = 0; index < monsterCount; index++)
			{
				MovieClip infoMc = _getHitInfoMc(index);
				if (infoMc != null && AScomp.hitTestPoint(infoMc, pos.x, pos.y))
				{
					monsterIndex = index;
					break;
				}
			}
		}
		return monsterIndex;
	}

	/// <summary>
	/// Overridable so subclasses can choose which clip is hit-tested for a slot.
	/// </summary>
	protected virtual MovieClip _getHitInfoMc(int index)
	{
		return _itemMc.getChildByName(getMonsterInfoMcName(index)) as MovieClip;
	}

	public override void	control()
	{
		base.control();
	}

	protected virtual void _setMonsterIcon(MovieClip infoMc, ProfileMonster profMons)
	{
		// The placeholder "monsters" clip is hidden and only supplies the icon's position, size
		// and depth.
		MovieClip monsters = infoMc.getChildByName("monsters") as MovieClip;
		monsters.visible = false;
		MonsterImageIcon	icon;
		// A dead monster gets a coffin icon instead of its species image.
		if (profMons.m_bDead)
		{
			icon	= new MonsterImageIconCoffin();
		}
		else
		{
			icon	= new MonsterImageIcon(profMons.m_speciesId);
		}
		icon.m_x	= monsters.x;
		icon.m_y	= monsters.y;
		icon.setIconSize(AScomp.toInt(monsters.width));
		// Inserted at the placeholder's child index so the icon takes its place in the draw order.
		icon.setParent(infoMc, infoMc.getChildIndex(monsters));
		// Kept so release and _outOfRange can free it; every call adds one more icon to the list.
		_aMonsterIcon.Add(icon);

		_setStatus(infoMc, profMons);
	}

	protected virtual void _setStatus(MovieClip infoMc, ProfileMonster profMons)
	{
		//レベル
		TextControl.setText(infoMc.getChildByTree("MonsLvMc.TextMc"), Printf.printf("%s：%s", MessageManager.getInstance().getMessage(32), profMons.m_dispLevel));
		//名前
		TextControl.setText(infoMc.getChildByTree("MonsNameMc.TextMc"), profMons.m_nick);
		//値段
		MovieClip costMc = infoMc.getChildByTreeNullable("costMc") as MovieClip;
		if (costMc != null)
		{
			TextControl.setText(costMc.getChildByTree("textMc.textDt"), ZnUtils.int2zen(profMons.m_cost));
		}
		//ランク
		ZnUtils.StopLabel(infoMc.getChildByName("rankMc"), MonsterCommon.A_LABEL_RANK[(int)profMons.m_rank]);
		//種類
		ZnUtils.StopLabel(infoMc.getChildByName("sexMc"), MonsterCommon.getSexLabel(profMons.m_sex, false));
		//NewIcon
		DisplayObject newMc = infoMc.getChildByNameNullable("newMc");
		// Optional marks are looked up with the nullable getter and skipped when the slot clip
		// lacks them.
		if (newMc != null)
		{
			newMc.visible = profMons.m_bNew;
		}
		//キャリーパーティ
		DisplayObject cartMc = infoMc.getChildByNameNullable("stamemMc");
		if (cartMc != null)
		{
			cartMc.visible = profMons.m_bCarriageParty;
		}
		//鍵
		DisplayObject keyMc = infoMc.getChildByNameNullable("KeyiconMc");
		if (keyMc != null)
		{
			keyMc.visible = profMons.m_bLock;
		}
		//ランクアップアイコン
		DisplayObject rankupMc = infoMc.getChildByNameNullable("rankUpIconMc");
		if (rankupMc != null)
		{
			// Shown only when the monster can rank up and the needed item is held.
			rankupMc.visible = profMons.isCanRankup() && RankupManager.getInstance().isHaveItemRankup(profMons);
		}
		//最高ソート情報
		DisplayObject sortInfoMc = infoMc.getChildByNameNullable("sortInfo");
		if (sortInfoMc != null)
		{
			// The row's sort id picks which status is shown; an empty string hides the box.
			string sortInfoText = _getDStatusString(MonsterSorter.getSortDstatus(_sortId), profMons);
			if (sortInfoText == string.Empty)
			{
				sortInfoMc.visible = false;
			}
			else
			{
				sortInfoMc.visible = true;
				TextControl.setText(infoMc.getChildByTree("sortInfo.textDt"), sortInfoText);
			}
		}
	}

	public void setCoupleNum(int monsterIndex, ProfileMonster profMonster)
	{
		// Does nothing without a row clip or a profile.
		if (_itemMc == null || profMonster == null)
		{
			return;
		}

		MovieClip monsterInfo = _itemMc.getChildByNameNullable(getMonsterInfoMcName(monsterIndex)) as MovieClip;
		if (monsterInfo == null)
		{
			return;
		}
		_setCoupleNum(monsterInfo, profMonster);
	}

	protected void _setCoupleNum(MovieClip infoMc, ProfileMonster profMonster)
	{
		int openNum	= profMonster.m_profSpecies.m_latentTraitOpenNum;
		int	couple	= profMonster.m_numCouple;

		MovieClip coupleMc = infoMc.getChildByNameNullable("traitCountMc") as MovieClip;
		if(coupleMc != null)
		{
			coupleMc.visible = true;

			// A count of zero hides the clip, but the label and text are still set below.
			if (couple == 0)
			{
				coupleMc.visible = false;
			}
			// With openNum 3, a count of 3 or more is full, 2 is reach, and 0 or 1 is normal.
			if (couple >= openNum)
			{
				ZnUtils.StopLabel(coupleMc, LABEL_COUNT_FULL);
			}
			else if (couple == openNum - 1)
			{
				ZnUtils.StopLabel(coupleMc, LABEL_COUNT_REACH);
			}
			else
			{
				ZnUtils.StopLabel(coupleMc, LABEL_COUNT_NORMAL);
			}
			TextControl.setText(coupleMc.getChildByTree("textMc.textDt"), ZnUtils.int2zen(couple));
		}
	}

	protected string _getDStatusString(int dstatus, ProfileMonster profMons)
	{
		// These sort statuses show no extra info, so the caller hides the sort box for them.
		switch(dstatus)
		{
		case 11:
		case 13:
		case 1:
		case 2:
			return string.Empty;
		}
		string title = MonsterCommon.getDStatusTitle(dstatus);
		string text = MonsterCommon.getDStatusParam(dstatus, profMons);
		// With a title the text becomes "title:value"; an empty title leaves the bare value.
		if (title.Length > 0)
		{
			text = title + ":" + text;
		}
		return text;
	}

	protected virtual void _setSelect(MovieClip infoMc, bool bEnable, int selectIndex, bool bVisibleNumber)
	{
		MovieClip	impossible	= infoMc.getChildByName("impossibleMc") as MovieClip;
		// Disabled slots show the impossibleMc overlay.
		impossible.visible	= !bEnable;

		MovieClip	selectRay	= infoMc.getChildByName("ChoiceRay") as MovieClip;
		// Any selectIndex other than -1 lights the ray and the number frame.
		selectRay.visible	= !(selectIndex == -1);

		MovieClip	numberMc	= infoMc.getChildByName("ChoiceNumberMc") as MovieClip;
		numberMc.visible	= selectRay.visible;

		MovieClip	numDispMc	= numberMc.getChildByTree("NumberMc") as MovieClip;
		// The digit shows only when numbering is also asked for, as selectIndex + 1, so index 0
		// shows 1.
		if (selectIndex != -1 && bVisibleNumber)
		{
			numDispMc.visible = true;
			TextControl.setText(numDispMc.getChildByName("textDt"), Printf.printf("%d", selectIndex+1));
		}
		else
		{
			numDispMc.visible = false;
		}
	}

	protected override void _inRange()
	{
		if (_cbInRange != null)
		{
			_cbInRange(m_index);
		}
	}

	protected override void	_outOfRange()
	{
		// Icons are released only when an out-of-range callback exists; without one they stay
		// alive.
		if (_cbOutRange != null)
		{
			//アイコンは待たずに解放
			_cbOutRange(m_index);
			foreach (MonsterImageIcon icon in _aMonsterIcon)
			{
				icon.release();
			}
			_aMonsterIcon.Clear();
		}
	}

	protected override bool _touchDown()
	{
		if (_itemMc == null)
		{
			return false;
		}
		AsPoint pos = InputManager.getInstance().getPoint();
		// The whole row clip is tested against the current input point; the slot is found later by
		// getMonsterIndex.
		if (AScomp.hitTestPoint(_itemMc, pos.x, pos.y))
		{
			return true;
		}
		return false;
	}

	protected override Rectangle _getRect()
	{
		// Bounds of the base sprite measured against the object from ProcessMain's getPriority(1),
		// then extended by the item height.
		Rectangle r = AScomp.getRect(this._baseSpr, ProcessMain.getInstance().getPriority(1));

		r.height	+= _itemHeight;

		return r;
	}
}
