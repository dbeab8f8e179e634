/*
 * Drives one synthesis slot on screen. The base clip shows the name, rank, gauge and rank-up
 * animations. The circle clip highlights while a pointer is over the slot. setMonster attaches an
 * icon, applies the flip setting and refreshes the name and rank. control must run every frame to
 * update the icon and keep the base clip under it. Virtual hooks such as _control,
 * _checkCirclePosX and _getName let subclasses change parts of this behavior.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.text;

public class MonsterSynthesizeParam
{
	protected MovieClip _baseMc;
	protected MovieClip _circleMc;
	protected SynthesizeIcon _monster;
	protected bool _bOnMonster;
	protected bool _bReverse;
	protected int _synthExp;
	protected bool _bInfo;
	protected bool _bDispNameLv;

	protected static int NAME_LENGTH = 13;

	public MonsterSynthesizeParam(MovieClip baseMc, MovieClip circleMc)
	{
		_baseMc = baseMc;
		_circleMc = circleMc;
		_bOnMonster = false;

		_baseMc.getChildByName("TextMc").visible = false;
		_baseMc.getChildByName("rankMc").visible = false;
	}

	public virtual SynthesizeIcon m_monster
	{
		get{return _monster;}
	}

	public bool m_bHasMonster
	{
		get
		{
			return m_monster != null;
		}
	}

	public virtual bool m_bReverse
	{
		set
		{
			_bReverse = value;
		}
	}

	public bool m_bDispNameLv
	{
		get
		{
			return _bDispNameLv;
		}

		set
		{
			_bDispNameLv = value;
		}
	}

	public virtual void release(){}

	public virtual void control()
	{
		if(_monster != null)
		{
			_monster.control();
			
			_control();
			
			// The icon's original layer position is converted to global coordinates and then into
			// the base clip's parent space, so the panel tracks the icon.
			AsPoint local = _monster.m_orgPos;
			local = _monster.layerToGlobal(local);
			local = new AsPoint(_baseMc.parent.globalToLocal(local.v));
			
			_baseMc.x = local.x;
			_baseMc.y = local.y;
		}
	}

	protected virtual void _control(){}

	public virtual void visibleGauge(bool bVisible) {

		_baseMc.getChildByName("gaugeMc").visible = bVisible;

		_baseMc.getChildByTree("gaugeMc.lvUpTextMc").visible = false;
	}

	public virtual void setMonster(SynthesizeIcon monster)
	{
		bool bCreate = false;
		// Only a different, non-null icon gets the flip setting and a name refresh; assigning null
		// just clears the slot.
		if(_monster != monster)
		{
			if(monster != null)
			{
				bCreate = true;
			}
			
			_monster = monster;
			
			if(bCreate)
			{
				_monster.m_bFlipX = _bReverse;
				_monster.m_bIcon = false;
				_updateNameInfo();
			}
		}
		
		// Any assignment, even of the same icon, ends a hover highlight, playing "out" unless the
		// circle is already at "end".
		if(_bOnMonster)
		{
			if(AScomp.currentFrameLabel(_circleMc) != "end")
			{
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bOnMonster = false;
		}
	}
	
	public virtual bool checkCircle(AsPoint pos)
	{
		bool bHit = AScomp.hitTestPoint(_circleMc, pos.x, pos.y);
		
		// A miss on the circle falls back to the x-position test only for points above y 576; the
		// base test always misses.
		if(!bHit && pos.y < 576)
		{
			bHit = _checkCirclePosX(pos.x);
		}
		
		// Animations play only when the hover state changes, not on every call.
		if(_bOnMonster != bHit)
		{
			if(bHit)
			{
				ZnUtils.playLabel(_circleMc, "in");
			}
			else
			{
				ZnUtils.playLabel(_circleMc, "out");
			}
			_bOnMonster = bHit;
		}
		return bHit;
	}

	protected virtual bool _checkCirclePosX(float pos)
	{
		return false;
	}

	public virtual bool isHitPositon(AsPoint pos)
	{
		return _monster.isHitGlobalPos(pos, false ,0);
	}

	public virtual bool checkHit(AsPoint pos, object keyObj)
	{
		if(_monster != null)
		{
			// Selection also requires that no button is under the pointer; a hit registers the
			// icon's collision position with the target cursor.
			if( isHitPositon(pos) && !ButtonManager.getInstance().m_bOnButton)
			{
				TargetCursor.getInstance().addPointedPos(keyObj, 0, _monster.m_collisionGlobalPos, 0);
				_monster.m_bSelected = true;
			}
			else
			{
				_monster.m_bSelected = false;
			}
			
			return _monster.m_bSelected;
		}
		
		return false;
	}

	public virtual void rankupIn()
	{
		ZnUtils.playLabel(_baseMc.getChildByName("rankupMc"),"in");
	}

	public virtual bool isRankupStay() {
		return AScomp.currentFrameLabel(_baseMc.getChildByName("rankupMc")) == "stay";
	}

	public virtual bool isRankupEnd() {
		return AScomp.currentFrameLabel(_baseMc.getChildByName("rankupMc")) == "end";
	}

	public virtual void rankupOut()
	{
		// From "stay" the rank-up clip plays "out"; in any other state it is stopped on "stop".
		if(this.isRankupStay())
		{
			ZnUtils.playLabel(_baseMc.getChildByName("rankupMc"), "out");
		}
		else
		{
			ZnUtils.StopLabel(_baseMc.getChildByName("rankupMc"), "stop");
		}
	}

	protected virtual string _getName()
	{
		return _monster.m_profMons.m_nick + "　" + MessageManager.getInstance().getMessage(217) + _monster.m_profMons.m_dispLevel;
	}

	protected virtual void _updateNameInfo()
	{
		string name = _getName();
		
		TextControl text = TextControl.setText(_baseMc.getChildByTree("TextMc.TextDt"), name);
		
		// Offsets the rank badge by half the unused name width, measured in text heights per
		// character. For example, a 9-character name at height 20 gives (13 - 9) × 20 / 2 = 40.
		float x = (MonsterSynthesizeParam.NAME_LENGTH - AScomp.toFloat(name.Length)) * text.m_textHeight / 2;
		
		_baseMc.getChildByTree("rankMc.baseMc").x = x;
		
		// The rank label is picked by indexing A_LABEL_RANK with the monster's rank, so the rank
		// must lie within that array.
		ZnUtils.StopLabel(_baseMc.getChildByTree("rankMc.baseMc"), MonsterCommon.A_LABEL_RANK[_monster.m_profMons.m_rank]);
	}

	public virtual void setSynthExp(int val)
	{
		_synthExp = val;
	}



}
