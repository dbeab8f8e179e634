/*
 * A balloon above one monster that shows one of four bonus tiers. Its clip is created on the first
 * popup. From then on it is placed at the bottom centre of the monster's collision rect on each
 * popup and control call. Frame labels drive its life: popup plays "in", hide requests "out",
 * which plays once the clip reaches "stay", and "end" stops updates. detach and reattach let an
 * owner rebuild the draw order.
 */
using pumpkin.display;
using UnityEngine;

public class MultiUIActionGaugeBonus
{
	/// <summary>
	/// The values equal the lower thresholds used by _convertToType.
	/// </summary>
	public enum	TYPE
	{
		BONUS1 = 5, 
		BONUS2 = 20, 
		BONUS3 = 50, 
		BONUS4 = 100, 
	}
	private static class TYPEHelper
	{
		public static string	toLabel(TYPE type)
		{
			switch(type){
			case TYPE.BONUS1:
				return "bonus1";
			case TYPE.BONUS2:
				return "bonus2";
			case TYPE.BONUS3:
				return "bonus3";
			case TYPE.BONUS4:
				return "bonus4";
			default:
				return "bonus1";
			}
		}
	}

	private const string						_SYMBOL_NAME = "GaugeBonusBalloonMc";

	private DisplayObjectContainer				_parent;
	private	MCBattleMonster						_mcBattleMons;
	
	private MovieClip							_bonusMc;
	private MovieClip							_bonusNumMc;
	
	private bool								_bIsSetuped;
	private bool								_bIsPopup;
	private bool								_bIsReleased;
	
	private bool								_bIsOrderedHide;

	public MultiUIActionGaugeBonus(DisplayObjectContainer parent, MCBattleMonster mcMons)
	{
		_parent = parent;
		_mcBattleMons = mcMons;
	}

	/// <summary>
	/// Returns zero until the clip has been created.
	/// </summary>
	public Vector2	m_point{get{
		return (_bonusMc != null) ? new Vector2(_bonusMc.x, _bonusMc.y) : Vector2.zero;
	}}

	public void	release()
	{
		if(_bonusMc != null){
			ZnUtils.removeParent(_bonusMc);
			_bonusMc = null;
		}
		_mcBattleMons = null;
		_parent = null;

		_bIsReleased = true;
	}

	public void	control()
	{
		// Nothing runs before the first popup, after "end" or after release.
		if(!_bIsPopup || _bIsReleased){return;}
		_adjust(_bonusMc, _mcBattleMons);

		// A hide that arrives during "in" waits until the clip reaches "stay".
		if(_bIsOrderedHide && _bonusMc.currentLabel == "stay"){
			ZnUtils.playLabel(_bonusMc, "out");
			_bIsOrderedHide = false;
		}else if(_bonusMc.currentLabel == "end"){
			_bIsPopup = false;
		}
	}
	
	public void	popup(float bonusValue)
	{
		// Only the first popup creates the clip. Later popups reuse it and replay "in".
		if(!_bIsSetuped){
			_setup();
		}

		_bIsPopup = true;
		_bIsOrderedHide = false;

		_adjust(_bonusMc, _mcBattleMons);

		TYPE	type = _convertToType(bonusValue);
		ZnUtils.StopLabel(_bonusNumMc, TYPEHelper.toLabel(type));

		ZnUtils.playLabel(_bonusMc, "in");
		ZnUtils.playLabel(_bonusNumMc.getChildByName("bonusNum"), "in");
	}

	public void	hide()
	{
		// Before setup there is no clip to hide.
		if(!_bIsSetuped || _bIsReleased){return;}
		_bIsOrderedHide = true;
	}
	
	public void	reattach()
	{
		if(!_bIsSetuped || _bIsReleased){return;}
		_parent.addChild(_bonusMc);
	}
	
	public void	detach()
	{
		if(!_bIsSetuped || _bIsReleased){return;}
		ZnUtils.removeParent(_bonusMc);
	}

	private void	_setup()
	{
		_bonusMc = ResourceManager.getInstance().createResource(_SYMBOL_NAME, "MultiBattle/UI_MultiParade.swf");
		
		_parent.addChild(_bonusMc);
		
		_bonusNumMc = _bonusMc.getChildByName("gaugeBonusMc") as MovieClip;
		
		_bIsSetuped = true;
	}

	private void	_adjust(MovieClip bonusMc, MCBattleMonster mcBattleMons)
	{
		// The anchor is the centre x and yMax of the monster's global collision rect, converted
		// into the parent's local space.
		Rect	rect = mcBattleMons.m_collisionGlobalRect.rect;
		Vector2	basePoint = new Vector2(rect.center.x, rect.yMax);

		Vector2	local = bonusMc.parent.globalToLocal(basePoint);
		bonusMc.x = local.x;
		bonusMc.y = local.y;
	}
	
	private TYPE	_convertToType(float bonusValue)
	{
		// For example, 19.9 gives BONUS1, 20 gives BONUS2, 75 gives BONUS3 and 100 or more gives
		// BONUS4. Negative values give BONUS1.
		if(bonusValue < 20.0f){
			return TYPE.BONUS1;
		}else if(bonusValue < 50.0f){
			return TYPE.BONUS2;
		}else if(bonusValue < 100.0f){
			return TYPE.BONUS3;
		}
		return TYPE.BONUS4;
	}
}
