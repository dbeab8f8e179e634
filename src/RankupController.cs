/*
 * Runs one rank-up from request to finish, with RankupSetting carrying the parent container,
 * target monster, from and to ranks, and items used. start works out rank names and slot gains,
 * preloads sounds, turns news off, and enters LOADING or START depending on whether the movie and
 * sounds are ready. START sends the network request; the reply updates items and the monster, and
 * ANIMATION then fades the BGM and runs RankupAnimation with the built messages. The caption event
 * turns news back on and calls the staying callback, and the animation's end resumes the BGM and
 * calls the ended callback. control must run every frame and drives the animation as well.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using pumpkin.events;

public class RankupSetting : IRankupSetting {

	public pumpkin.display.DisplayObjectContainer m_parent {get;set;}
	public ProfileMonster m_target {get;set;}
	public int m_fromRank {get;set;}
	public int m_toRank {get;set;}
	public List<RankupItemInfo> m_aUseItem {get;set;}
}



public class RankupController {

	private enum _PHASE {
		NONE,
		LOADING,
		START,
		ANIMATION,
		END
	};
	
	/// <summary>
	/// release nulls this and _stepAnimation calls it without a check, so start is only for before
	/// release.
	/// </summary>
	private RankupAnimation _rankupAnim = new RankupAnimation();
	private readonly NewsEnableController _newsController = new NewsEnableController();
	
	private Action<IRankupSetting> _cbAnimationStaying;
	private ZnCallback.DefaultCallback _cbEnded;
	
	private IRankupSetting _setting;
	private _PHASE _phase;

	private int _bgmId;
	private int _skillSlotUpNum;
	private int _traitSlotUpNum;
	private string _fromRank;
	private string _toRank;

	public RankupController(ZnCallback.DefaultCallback cbEnded, Action<IRankupSetting> cbAnimationStaying) {
		this._cbEnded = cbEnded;
		this._cbAnimationStaying = cbAnimationStaying;
		this._rankupAnim.m_captionDisplaying += this._onAnimCaptionDisplaying;
		this._rankupAnim.m_ended += this._onAnimEnded;
	}
	/// <summary>
	/// News is re-enabled here too, since it stays off from start until the caption appears. The
	/// movie file is unloaded only if it is loaded.
	/// </summary>
	public void release() {
		if(this._rankupAnim != null) {
			this._rankupAnim.m_ended -= this._onAnimEnded;
			this._rankupAnim.release();
			this._rankupAnim = null;
		}
		this._newsController.enableNews(true);
		this._cbAnimationStaying = null;
		this._cbEnded = null;
		this._setting = null;

		if(ResourceManager.getInstance().isLoaded(RankupAnimation.SWF_PATH)) {
			ResourceManager.getInstance().unload(RankupAnimation.SWF_PATH);
		}
	}
	
	/// <summary>
	/// Slot gains are the slot count at the new rank minus that at the old one; for example, 2 and
	/// 3 skill slots give a gain of 1. A gain of zero or less leaves that line out of the message.
	/// </summary>
	public void start(IRankupSetting setting) {
		this._setting = setting;
		
		this._fromRank = MonsterCommon.getRankName(setting.m_fromRank);
		this._toRank = MonsterCommon.getRankName(setting.m_toRank);
		this._skillSlotUpNum = MonsterCommon.getNumSkillSlotByRank(setting.m_toRank) - MonsterCommon.getNumSkillSlotByRank(setting.m_fromRank);
		this._traitSlotUpNum = MonsterCommon.getNumTraitSlotByRank(setting.m_toRank) - MonsterCommon.getNumTraitSlotByRank(setting.m_fromRank);

		foreach(int soundId in RankupAnimation.A_SE_PATH) {
			AsSoundManager.getInstance().loadSeResource(soundId, false);
		}

		this._newsController.enableNews(false);
		if(ResourceManager.getInstance().isLoaded(RankupAnimation.SWF_PATH) && 
			AsSoundManager.getInstance().isLoaded()
		) {
			this._step(_PHASE.START);
		} else {
			this._step(_PHASE.LOADING);
		}
	}
	
	/// <summary>
	/// The animation is driven every frame after the phase logic, in every phase; in NONE it is
	/// idle.
	/// </summary>
	public void control() {
		switch(this._phase) {
			case _PHASE.NONE:
				break;
			case _PHASE.LOADING:
				this._controlLoading();
				break;
			case _PHASE.START:
				this._controlStart();
				break;
			case _PHASE.ANIMATION:
				this._controlAnimation();
				break;
			case _PHASE.END:
				this._controlEnd();
				break;
		}
		
		if(this._rankupAnim != null) {
			this._rankupAnim.control();
		}
	}
	
	private void _step(_PHASE phase) {
		if(this._phase == phase) return;
		
		this._phase = phase;
		switch(this._phase) {
			case _PHASE.NONE:
				break;
			case _PHASE.LOADING:
				this._stepLoading();
				break;
			case _PHASE.START:
				this._stepStart();
				break;
			case _PHASE.ANIMATION:
				this._stepAnimation();
				break;
			case _PHASE.END:
				this._stepEnd();
				break;
		}
	}
	
	/// <summary>
	/// The movie file is loaded only if absent; _controlLoading then polls each frame until both
	/// loads report done, hides the loading display and enters START.
	/// </summary>
	private void _stepLoading() {
		LoadingDisp.getInstance().show(false, false, 0);

		if(ResourceManager.getInstance().isLoaded(RankupAnimation.SWF_PATH) == false) {
			ResourceManager.getInstance().load(RankupAnimation.SWF_PATH, null, null, false);
		}

	}
	private void _controlLoading() {
		if(ResourceManager.getInstance().isLoaded(string.Empty) &&
			AsSoundManager.getInstance().isLoaded()
		) {
			LoadingDisp.getInstance().hide();
			this._step(_PHASE.START);
		}
	}

	/// <summary>
	/// The phase advances only from the reply callback, so _controlStart does nothing.
	/// </summary>
	private void _stepStart() {
		NetMediator.getInstance().request(new NetTaskRankup(
			this._onNetResultReceived,
			this._setting.m_target,
			this._setting.m_aUseItem));
	}
	private void _controlStart() {
	}

	/// <summary>
	/// Each unlocked item entry in "aItem" is checked into the user profile, and then the monster's
	/// profile is replaced. This happens before ANIMATION, whose setup builds the icon from the
	/// updated monster.
	/// </summary>
	private void _onNetResultReceived(NetResult res) {
		var aStoryUnlockedItem = res.data["aItem"] as ArrayList;
		foreach(Hashtable unlockItem in aStoryUnlockedItem) {
			ProfileSystem.m_profileUser.verifyItemByNetItemInfo(unlockItem);
		}

		this._setting.m_target.setProfile(res.data["monster"] as Hashtable);
		this._step(_PHASE.ANIMATION);
	}

	private void _stepAnimation() {
		// The playing BGM id is saved before the 30-step fade so _stepEnd can resume it.
		this._bgmId = AsSoundManager.getInstance().m_playingBgmId;
		AsSoundManager.getInstance().fadeOutBgm(30, false);

		var aResultMessage = this._createMessage(
			this._setting.m_target.m_nick,
			this._skillSlotUpNum,
			this._traitSlotUpNum);
		this._rankupAnim.start(this._setting, aResultMessage);
	}
	
	private void _controlAnimation() {
	}

	private void _onAnimCaptionDisplaying() {
		this._newsController.enableNews(true);
		if(this._cbAnimationStaying != null) {
			this._cbAnimationStaying(this._setting);
		}
	}
	private void _onAnimEnded() {
		this._step(_PHASE.END);
	}
	
	/// <summary>
	/// Going back to NONE lets a later start run the whole sequence again.
	/// </summary>
	private void _stepEnd() {
		AsSoundManager.getInstance().resumeBgm(this._bgmId, 0, false);
		if(this._cbEnded != null) {
			this._cbEnded();
		}
		this._step(_PHASE.NONE);
	}
	private void _controlEnd() {
	}
	

	/// <summary>
	/// Returns two strings: the rank line from template 2632 with from rank, to rank and name
	/// filled in, and a status block joining, with newlines, an optional skill line, an optional
	/// trait line and template 2635, which always comes last. Example: skill gain 1 and trait gain
	/// 0 give the skill line, a newline, then the closing line. Counts pass through str2zenkaku
	/// before insertion.
	/// </summary>
	private string[] _createMessage(string monsterName, int skillUpNum, int traitUpNum) {
		var aTargetMessage = new List<string>() {
			MessageManager.getInstance().getMessage(2632)
				.Replace("/fromRank/", this._fromRank)
				.Replace("/toRank/", this._toRank)
				.Replace("/name/", monsterName)
		};

		var aStatusMessage = new List<string>();
		if(skillUpNum > 0) {
			var skillMessage = MessageManager.getInstance().getMessage(2633)
				.Replace("/num/", ZnUtils.str2zenkaku(skillUpNum.ToString()));
			aStatusMessage.Add(skillMessage);
		}
		if(traitUpNum > 0) {
			var traitMessage = MessageManager.getInstance().getMessage(2634)
				.Replace("/num/", ZnUtils.str2zenkaku(traitUpNum.ToString()));
			aStatusMessage.Add(traitMessage);
		}
		aStatusMessage.Add(MessageManager.getInstance().getMessage(2635));
		var statusMessage = string.Join("\n", aStatusMessage.ToArray());
		aTargetMessage.Add(statusMessage);

		return aTargetMessage.ToArray();
	}
}
