/*
 * Plays the multiplayer rank and exp gain animation as a phase machine. start enters START, and
 * the caller's per-frame control returns true once END is reached. _setPhase runs each phase's
 * one-time entry method, and control runs that phase's per-frame method. EXP fills the bar toward
 * the gained exp. LVUP plays the level-up animation and resets the bar, looping back to EXP while
 * the remaining gain still crosses a threshold. RESULT then commits the rankup to the user
 * profile, and GET_TITLE waits for the new-title popup. Every value comes from the global user
 * profile and the journey result's rankup data, whose m_aExpNext list is read as cumulative exp
 * thresholds, with index 0 as the start of the current rank.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class MultiBattleResultRankup : MovieClip {
	public MultiBattleResultRankup(MovieClip mc) {
		_lvupMc = mc;
		_init();
	}

	public void release() {
		_lvupMc = null;
		_expBarMc = null;
		_addExpMc = (MovieClip)ZnUtils.removeParent(_addExpMc);
		_levelCount = null;
		_addExpCount = null;
		_expBarMc = null;
		_lvupMc = null;
	}

	public void start() {
		// Only a machine that has not started can start, so repeated calls are ignored.
		if(_phase != _PHASE.NONE) return;
		_setPhase(_PHASE.START);
	}

	private void _setPhase(_PHASE phase) {
		// The entry method runs only on a real change. Going from LVUP back to EXP is a change, so
		// EXP's entry recomputes its frame count for each new rank.
		if(_phase == phase) return;
		_phase = phase;
		switch(_phase) {
		case _PHASE.START:    _phaseStart();    break;
		case _PHASE.EXP:      _phaseExp();      break;
		case _PHASE.LVUP:     _phaseLevelUp();  break;
		case _PHASE.RESULT:   _phaseResult();   break;
		case _PHASE.GET_TITLE: _phaseGetTitle();   break;
		}
	}

	public bool control() {
		switch(_phase) {
		case _PHASE.START:    _controlStart();    break;
		case _PHASE.EXP:      _controlExp();      break;
		case _PHASE.LVUP:     _controlLevelUp();  break;
		case _PHASE.RESULT:   _controlResult();   break;
		case _PHASE.GET_TITLE: _controlGetTitle(); break;
		// NONE and every running phase return false.
		case _PHASE.END:      return true;
		}
		return false;
	}

	public void skip() {
		// From RESULT onward, the final values are already shown and committed, so skip does
		// nothing.
		if(_phase == _PHASE.RESULT || _phase == _PHASE.GET_TITLE || _phase == _PHASE.END) return;
		ProfileMultiParadeResult profileResult = (ProfileMultiParadeResult)ProfileSystem.m_profileJourneyResult;
		List<int> expNexts = profileResult.m_rankupData.m_aExpNext;
		// Jumps the displayed rank to the starting rank plus every rank gained.
		_updateRank(ProfileSystem.m_profileUser.m_multiRank + profileResult.m_rankupData.m_raisedRank);
		ZnUtils.StopLabel(_lvupMc, "stay");
		if(profileResult.m_rankupData.m_raisedRank > 0) {
			ZnUtils.playLabel(_lvupMc.getChildByTree("baseMcMc.levelupAnime"), "in");
			TextControl.setText(_lvupMc.getChildByTree("baseMcMc.levelupAnime.Lvupnum.TextMc.textDt"), "+" + profileResult.m_rankupData.m_raisedRank, false, true);
			// サウンド
			if(!_bPlayMe) {
				AsSoundManager.getInstance().playMe(10);
				_frameCount = _EXP_ANIME + 15;
			}
		}
		// 経験値バーを反映する
		_expBarMc.scaleX = _percentExpEnd;
		// 次のランクまでの距離反映
		if(_lvupMc.getChildByTreeNullable("baseMcMc.multiNextExp.num") != null) {
			// The remaining exp is the last threshold minus the total exp after the gain: for
			// example, with a threshold of 2100 and 1250+400 exp, it shows 450.
			new MCNumeric(_lvupMc.getChildByTree("baseMcMc.multiNextExp.num"), expNexts[expNexts.Count - 1] - (ProfileSystem.m_profileUser.m_multiExp + profileResult.m_rankupData.m_exp), false);
		}
		// Stops sound 49, which _controlExp plays while the bar moves, in case skip came during
		// EXP.
		AsSoundManager.getInstance().stopSe(49);
		_setPhase(_PHASE.RESULT);
	}

	private enum _PHASE {
		NONE,
		START,
		EXP,
		LVUP,
		RESULT,
		GET_TITLE,
		END,
	}
	
	/// <summary>
	/// A full bar takes 60 frames; a partial fill takes a proportional share of them.
	/// </summary>
	private const	int			_EXP_ANIME			= 60;	// 経験値バーアニメに60フレームを使用する
	private			_PHASE		_phase;						// フェーズ
	private			MovieClip	_lvupMc;					// ランクアップ
	private			MovieClip	_expBarMc;					// 経験値
	private			MovieClip	_addExpMc;					// 獲得経験値
	/// <summary>
	/// The index into m_aExpNext of the rank currently shown, which is also the number of ranks
	/// gained so far.
	/// </summary>
	private			int			_rankIdx;					// 到達したランク
	/// <summary>
	/// The exp inside the current rank that the bar starts from.
	/// </summary>
	private			int			_nowExp;
	/// <summary>
	/// The exp inside the current rank that the bar must reach. It can be larger than the rank's
	/// span, and each level-up subtracts that span.
	/// </summary>
	private			int			_endExp;
	/// <summary>
	/// A frame countdown shared by EXP, LVUP and RESULT.
	/// </summary>
	private			int			_frameCount;
	private			MCNumeric	_levelCount;				// 現在Lv
	private			MCNumeric	_addExpCount;				// 獲得経験値
	private			bool		_bPlayMe;					// ランクアップサウンドを再生しているか
	private			float		_percentExpEnd;				// 経験値%
	private			string		_lvCapText;					// レベル上限テキスト

	/**
	 * 初期化処理
	 */
	private void _init() {
		_bPlayMe			= false;
		_rankIdx			= 0;
		_nowExp				= 0;
		_endExp				= 0;
		_frameCount			= 0;
		_percentExpEnd		= 0;
		_lvCapText			= string.Empty;

		// ランクが上限に達している場合はランクキャップ表記用のテキストを用意する
		if(ProfileSystem.m_profileUser.m_multiRank >= ProfileSystem.m_profileUser.m_multiRankLimit) _lvCapText = TextControl.createColorTag(0xffe600);

		// ランクキャップの場合はランクキャップ表記
		if(_lvCapText != string.Empty) _rankCapNextExp();

		ProfileUser				user			= ProfileSystem.m_profileUser;
		// Worked example: with thresholds [1000, 1500, 2100], user exp 1250 and a gain of 400,
		// _nowExp is 250 and _endExp is 650.
		ProfileMultiParadeResult profileResult	= (ProfileMultiParadeResult)ProfileSystem.m_profileJourneyResult;
		_levelCount								= new MCNumeric(_lvupMc.getChildByTree("baseMcMc.multiLvMc"), 0, false);
		_levelCount.ResetAnimation();
		_updateRank(user.m_multiRank);
		
		List<int>				expNexts		= profileResult.m_rankupData.m_aExpNext;
		_expBarMc								= _lvupMc.getChildByTree("baseMcMc.barMc") as MovieClip;
		_nowExp									= user.m_multiExp - expNexts[0];
		_endExp									= _nowExp + profileResult.m_rankupData.m_exp;
		// The last two thresholds give the final rank's span: 600. The final position,
		// 1650-1500=150, gives _percentExpEnd 0.25, which skip applies directly.
		int	expMaxByNext						= expNexts[expNexts.Count - 1] - expNexts[expNexts.Count - 2];
		int	expInNext							= (user.m_multiExp + profileResult.m_rankupData.m_exp) - expNexts[expNexts.Count - 2];
		_percentExpEnd							= _calcDivPersent(expInNext, expMaxByNext);
		// 経験値テキスト
		_addExpMc								= ResourceManager.getInstance().createResource("ExpNumMc", "UserInterface/UI_ParadeMenu.swf");
		_addExpCount							= new MCNumeric(_addExpMc.getChildByName("ExpNam"), 0, true);
		_addExpCount.SetShowZero(2);
		_addExpCount.SetNumeric(profileResult.m_rankupData.m_exp);
		(_lvupMc.getChildByTree("baseMcMc.exp_pos") as DisplayObjectContainer).addChild(_addExpMc);
		// 次のランクまで
		int expNext = expNexts[_rankIdx + 1] - expNexts[_rankIdx];
		// When not capped, it shows the exp left to the next rank: 500-250=250 in the example.
		if(_lvCapText == string.Empty) new MCNumeric(_lvupMc.getChildByTree("baseMcMc.multiNextExp.num"), expNext - _nowExp, false);
		// 経験値バーセット
		int expMax = expNexts[1] - expNexts[0];
		// The bar starts at the current fraction: 250/500 = 0.5.
		_expBarMc.scaleX = _calcDivPersent(_nowExp, expMax);
	}

	// ランクキャップの場合の演出を行う
	private void _rankCapNextExp() {
		// Switches the next-exp display to its "levelCap" label and shows the colour tag prefix
		// together with message 1212.
		MovieClip rankUpMc = _lvupMc.getChildByTree("baseMcMc.multiNextExp") as MovieClip;
		ZnUtils.StopLabel(rankUpMc, "levelCap");
		TextControl.setText(rankUpMc.getChildByName("levelCapTextDt"), _lvCapText + MessageManager.getInstance().getMessage(1212), false, true);
	}

	/**
	 * ランクを更新する
	 */
	private void _updateRank(int lv) {
		// _init calls this only after creating _levelCount, and the check covers any earlier call.
		if(_levelCount == null) {
			return;
		}
		// The label is chosen by digit count: 7 uses level1column, 42 uses level2column, and 100
		// or more uses level3column.
		string	column		= "level1column";
		if(lv >= 100) {
			column			= "level3column";
		} else if(lv >= 10) {
			column			= "level2column";
		}
		ZnUtils.StopLabel(_lvupMc.getChildByTree("baseMcMc.multiLvMc"), column);
		_levelCount.SetNumeric(lv);
	}

	/**
	 * 除算結果を返す
	 */
	private float _calcDivPersent(int num, int max) {
		// A max of zero gives an infinite or NaN float, not an exception.
		return (float)num / (float)max;
	}

	/**
	 * フェーズ：start
	 */
	private void _phaseStart() {
		ZnUtils.playLabel(_lvupMc, "in");
	}

	/**
	 * コントロール：start
	 */
	private void _controlStart() {
		if(_lvupMc.currentLabel == "stay") {
			_setPhase(_PHASE.EXP);
		}
	}

	/**
	 * フェーズ：exp
	 */
	private void _phaseExp() {
		ProfileMultiParadeResult profileResult	= (ProfileMultiParadeResult)ProfileSystem.m_profileJourneyResult;
		List<int>				expNexts		= profileResult.m_rankupData.m_aExpNext;
		// 獲得経験値がなくなった場合は結果表示
		if(_nowExp == _endExp || _rankIdx + 1 >= expNexts.Count || _lvCapText != string.Empty) {
			_setPhase(_PHASE.RESULT);
			return;
		}
		// フレーム数を求める
		int expNext = expNexts[_rankIdx + 1] - expNexts[_rankIdx];
		////  現在フレーム数
		float periodNow = _calcDivPersent(_nowExp, expNext);
		////  フレーム数
		int periodEnd = (AScomp.toInt(AScomp.Min(60f, Mathf.Floor(_EXP_ANIME * _calcDivPersent(Mathf.Min(_endExp, expNext), expNext)))));
		_frameCount = periodEnd - AScomp.toInt(Mathf.Floor(_EXP_ANIME * periodNow));
	}

	/**
	 * コントロール：exp
	 */
	private void _controlExp() {
		ProfileMultiParadeResult profileResult	= (ProfileMultiParadeResult)ProfileSystem.m_profileJourneyResult;
		List<int> expNexts = profileResult.m_rankupData.m_aExpNext;
		int expNext = expNexts[_rankIdx + 1] - expNexts[_rankIdx];
		int periodEnd = (AScomp.toInt(AScomp.Min(60f, Mathf.Floor(_EXP_ANIME * _calcDivPersent(Mathf.Min(_endExp, expNext), expNext)))));
		_frameCount -= ASutil.GetProgressFrame();
		// 経験値バーのスケールを進める
		float numScale = Interpolate.GetF(periodEnd, 0, 0, AScomp.Min(_calcDivPersent(_endExp, expNext), 1f), 0, _frameCount);
		_expBarMc.scaleX = numScale;
		// 次のランクまでの残り経験値反映
		int nextRankExp = expNext - (int)Mathf.Ceil(expNext * numScale);
		new MCNumeric(_lvupMc.getChildByTree("baseMcMc.multiNextExp.num"), nextRankExp, false);
		if(_frameCount <= 0) {
			AsSoundManager.getInstance().stopSe(49);
			// Reaching the threshold leads to a level-up; otherwise the gain ends inside this
			// rank.
			if(_endExp >= expNext) {
				_setPhase(_PHASE.LVUP);
			} else {
				_setPhase(_PHASE.RESULT);
			}
		} else {
			AsSoundManager.getInstance().playSe(49, 1f, 2, 0);
		}
	}

	/**
	 * フェーズ：levelup
	 */
	private void _phaseLevelUp() {
		ProfileMultiParadeResult profileResult	= (ProfileMultiParadeResult)ProfileSystem.m_profileJourneyResult;
		List<int> expNexts = profileResult.m_rankupData.m_aExpNext;
		int expNext		= expNexts[_rankIdx + 1] - expNexts[_rankIdx];
		// The remainder carries into the next rank: the bar restarts at 0, _endExp goes from 650
		// to 150, and _rankIdx goes to 1.
		_nowExp			= 0;
		_endExp			-= expNext;
		_rankIdx++;
		ZnUtils.playLabel(_lvupMc.getChildByTree("baseMcMc.levelupAnime"), "in");
		// The new rank is read back from the displayed counter, plus one.
		int lv = AScomp.toInt(_levelCount.GetNumeric());
		_updateRank(lv + 1);
		TextControl.setText(_lvupMc.getChildByTree("baseMcMc.levelupAnime.Lvupnum.TextMc.textDt"), "+" + _rankIdx, false, true);
		AsSoundManager.getInstance().playMe(10);
		// Holds for 75 frames before the bar resets. _bPlayMe stops skip from replaying the sound.
		_frameCount		= _EXP_ANIME + 15;
		_bPlayMe		= true;
	}

	/**
	 * コントロール：levelup
	 */
	private void _controlLevelUp() {
		_frameCount -= ASutil.GetProgressFrame();
		if(_frameCount <= 0) {
			// Empties the bar before EXP starts filling the next rank.
			_expBarMc.scaleX = 0;
			_setPhase(_PHASE.EXP);
		}
	}
	
	/**
	 * フェーズ：result
	 */
	private void _phaseResult() {
		ProfileUser user = ProfileSystem.m_profileUser;
		ProfileMultiParadeResult profileResult = (ProfileMultiParadeResult)ProfileSystem.m_profileJourneyResult;
		// 次レベルの情報を表示する
		if(user.m_multiRank + profileResult.m_rankupData.m_raisedRank >= user.m_multiRankLimit) {
			_lvCapText = TextControl.createColorTag(0xffe600);
			_rankCapNextExp();
		} else {
			ZnUtils.playLabel(_addExpMc, "in");
		}
		// Writes the rankup into the user profile. This is the step that commits the result; the
		// earlier phases only animate it.
		ProfileSystem.m_profileUser.setMultiRankup(profileResult.m_rankupData);
	}
	
	/**
	 * コントロール：result
	 */
	private void _controlResult() {
		// _frameCount is not reset on entry, so the wait is whatever is left: zero or less after
		// the bar finishes, or 75 frames after a skip that played the level-up sound.
		_frameCount -= ASutil.GetProgressFrame();
		// 終了フレーム
		if(_frameCount <= 0) {
			_setPhase(_PHASE.GET_TITLE);
		}
	}

	/**
	* フェーズ：getTitle
	*/
	protected void _phaseGetTitle() {
		// Opens the new-title popup with the level-up title list; _controlGetTitle polls until it
		// ends.
		PlayerProfileManager.getInstance().openNewTitle(_lvupMc, PlayerProfileManager.getInstance().m_aNewTitleCaravanLevelUp);
	}

	/**
	 * コントロール：getTitle
	 */
	protected void _controlGetTitle() {
		// 終了フレーム
		if(PlayerProfileManager.getInstance().newTitleEnd()) {
			// 終了フェーズへ
			_setPhase(_PHASE.END);
		}
	}
}
