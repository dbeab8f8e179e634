/*
 * Runs the caravan level-up part of the battle result screen as a phase machine: `_step` switches
 * the phase and runs that phase's one-time `_change` handler, and `Control` runs the current
 * phase's per-frame handler. After `start`, the experience bar fills one rank at a time. Each rank
 * crossed triggers a level-up animation before the bar refills for the next rank; reaching the
 * level cap or running out of thresholds ends the filling. The screen then waits for the
 * move-ticket counter animation in `DirectEventTicket` and applies the result to the user profile.
 * Last come an optional event script and the new-title popup, after which `Control` returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.net;
using pumpkin.swf;
using pumpkin.geom;

//----------------------------------------------
public class BattleResultCarriageLvup : MovieClip
{
	//----------------------------------------------
	protected	const int STEP_NONE				= 0;
	protected	const int STEP_INIT				= 1;
	protected	const int STEP_START			= 2;
	protected	const int STEP_EXP				= 3;
	protected	const int STEP_LVUP				= 4;
	protected	const int STEP_RESULT_WAIT		= 5;
	protected	const int STEP_RESULT			= 6;
	protected	const int STEP_EVENT_TURN		= 7;
	protected	const int STEP_MAIN				= 8;
	protected	const int STEP_NEW_TITLE		= 10;
	protected	const int STEP_DESTROY_WAIT	    = 11;

	private bool _bLimitDisp = false;

	/// <summary>
	/// Queue of small animation steps for the move-ticket counter: an up number animating toward
	/// the new value and a down number animating from the old maximum.
	/// </summary>
	public class DirectEventTicket{
		private delegate bool DirectAction();
		/// <summary>
		/// Steps run in order; a step returning false stays at the head and is retried on the next
		/// `control` call.
		/// </summary>
		private List<DirectAction> _directList = new List<DirectAction>();

		/// <summary>
		/// Draws the current and maximum ticket counts at once, with no surplus animation.
		/// </summary>
		public DirectEventTicket(MovieClip iveNumMc, int now, int max){
			m_iveNumMc = iveNumMc;
			m_nowTicket = now;
			m_maxTicket = max;
			_updateDispTicketNum(true, m_nowTicket, false);
			_updateDispTicketNum(false, m_maxTicket, false);
		}
		/// <summary>
		/// Drops queued steps and clip references, so later `control` calls do nothing.
		/// </summary>
		public void release(){
			_directList.Clear();
			m_upNumMc = null;
			m_downNumMc = null;
			m_iveNumMc = null;
		}
		// コントロール.
		public void control(){
			// 保持がなかったらここまで.
			if(_directList.Count <= 0){ return; }
			// Runs as many steps as are ready in one call, so steps that return true immediately
			// chain within a single frame.
			while(0 < _directList.Count){
				// falseだったら抜ける.
				if(!_directList[0]()){
					break;
				}
				// Each finished step is removed before the next one is tried.
				_directList.Remove(_directList[0]);
			}
		}
		// 終了確認.
		public bool isEnd(){
			return _directList.Count <= 0 ? true : false;
		}
		// 演出開始.
		// next = 次の値を入れる.
		public void play(int next){
			// Queues three steps: start the count animations, wait for them to finish, then redraw
			// both numbers at their final values.
			m_nextTicket = next;
			// The up number only animates while the current count is below the user's move limit;
			// the down number always animates from the old maximum to `next` over a span of 30.
			_directList.Add(() => {
				ZnUtils.playLabel(m_iveNumMc, "in");
				if(m_nowTicket < ProfileSystem.m_profileUser.m_limitMove){
					m_upNumMc.AddAnimation(m_nowTicket, m_nextTicket, 30);
				}					
				m_downNumMc.AddAnimation(m_maxTicket, m_nextTicket, 30);
				return true;
			});
			// Polling step: it finishes only when neither numeric reports ongoing animation and
			// the container clip has reached its "end" label.
			_directList.Add(() => {
				bool upControl = m_upNumMc.control();
				bool downControl = m_downNumMc.control();
				return (!upControl && !downControl && m_iveNumMc.currentLabel == "end") ? true : false;
			});

			// The up side never shows less than the starting count: with now 5 and next 3 it keeps
			// 5. Surplus playback is allowed only in this final redraw.
			_directList.Add(() => {
				_updateDispTicketNum(true, m_nowTicket < m_nextTicket ? m_nextTicket : m_nowTicket, true);
				_updateDispTicketNum(false, m_nextTicket, false);
				return true;
			});
		}
		/// <summary>
		/// チケット数値の移動.
		/// </summary>
		/// <param name="bUpNum">Up numの方.</param>
		/// <param name="num">数値.</param>
		/// <param name="bPlaySurplus">剰余演出を再生するか.</param>
		private void _updateDispTicketNum(bool bUpNum, int num, bool bPlaySurplus){
			// swf名.
			var keyStr = bUpNum ? "numMc.uNumMc" : "numMc.dNumMc";
			// 3DmovieClip名.
			var key3DStr = bUpNum ? "numMc.uNum3dMc" : "numMc.dNum3dMc";
			// 0～99と100以上で使用するものが違うので用意する.
			var noraml = m_iveNumMc.getChildByTree(num <= 99 ? keyStr : key3DStr) as MovieClip;
			// Values up to 99 use the plain clip and 100 or more use the 3D clip; the other one is
			// hidden. For example, 120 shows "numMc.uNum3dMc" and hides "numMc.uNumMc".
			var limit = m_iveNumMc.getChildByTree(99 < num ? keyStr : key3DStr) as MovieClip;
			noraml.visible = true;
			limit.visible = false;
			// The up number shows "surplus" when it exceeds the maximum, otherwise "normal"; it is
			// only played from the "normal" state, so a surplus already shown is not restarted.
			if(bUpNum){
				// 演出どちらを再生するか.
				var label = m_maxTicket < num ? "surplus" : "normal";
				if(bPlaySurplus && noraml.currentLabel == "normal"){
					ZnUtils.playLabel(noraml, label);
				}
				else if(!bPlaySurplus){
					ZnUtils.StopLabel(noraml, label);
				}
			}
			// A fresh numeric replaces the previous one for that side, so any animation it was
			// running is dropped.
			if(bUpNum){
				m_upNumMc = new MCNumeric(noraml, num, true);
			}
			else{
				m_downNumMc = new MCNumeric(noraml, num, true);
			}
		}
		/// <summary>
		/// スキップ処理.
		/// </summary>
		public void skip(){
			// 演出中なら進める.
			if(m_iveNumMc.currentLabel == "stop" && _directList.Count > 0){
				// Only one queued step is dropped, and only while the clip sits at "stop".
				_directList.Remove(_directList[0]);
			}
			// Jumping to "end" satisfies the label check of the polling step, so the queue can
			// finish once the numerics stop.
			ZnUtils.StopLabel(m_iveNumMc, "end");
		}



		private MovieClip m_iveNumMc { get; set; }		
		private int m_nowTicket { get; set; }
		private int m_maxTicket { get; set; }
		private int m_nextTicket { get; set; }
		private MCNumeric m_upNumMc { get; set; }
		private MCNumeric m_downNumMc { get; set; }
	}
	
	/// <summary>
	/// Frame count for filling a whole rank's bar; partial fills get a proportional share.
	/// </summary>
	protected	const int				_EXP_ANIME		= 60;
	
	/// <summary>
	/// Current phase; 0 (STEP_NONE) after initialisation until `start` is called.
	/// </summary>
	protected	int						_phase;
	protected	MovieClip				_lvupMc;
	/// <summary>
	/// Index into the carriage experience thresholds; it also counts level-ups animated so far.
	/// </summary>
	protected	int						_carriageLevelIdx;

	protected   MovieClip               _addExpMc;
	protected   MCNumeric               _numExp;                // 経験値追加.
	protected   MCNumeric               _numLevel;              // レベル設定.
	protected   MCNumeric               _numLevelUpAnm;         // レベルアップ演出.
	protected	string					_lvCapText;

	protected	MovieClip				_expBarMc;
	/// <summary>
	/// Experience already held within the current rank, measured from the first threshold.
	/// </summary>
	protected	int						_paramNow;
	/// <summary>
	/// Target experience relative to the same rank start; reduced by one rank's width on each
	/// level-up.
	/// </summary>
	protected	int						_paramEnd;
	/// <summary>
	/// Final bar fraction inside the last rank, used when skipping straight to the end.
	/// </summary>
	protected	float					_paramBarEnd;
	protected	int						_paramMaxNum;
	protected	float					_paramRate;
	/// <summary>
	/// Set once the level-up jingle has played, so `Skip` does not play it again.
	/// </summary>
	protected	bool					_bMe;
	/// <summary>
	/// Frame countdown shared by the exp, level-up and result phases.
	/// </summary>
	protected	int						_waitCount;

	// 直接送りチケットの保持.
	protected	DirectEventTicket		_directEventTicket;
	
	//----------------------------------------------
	public BattleResultCarriageLvup( MovieClip lvupMc )
	{
		// Everything is built from the profile data inside `_changeInit`, which runs from the
		// constructor through `_step`.
		_lvupMc = lvupMc;
		_addExpMc = null;
		_carriageLevelIdx = 0;
		_paramBarEnd = 0.0f;
		_paramNow = 0;
		_bMe = false;
		_waitCount = 0;
		_lvCapText = string.Empty;

		// `_changeInit` ends by moving to STEP_NONE, so the object idles until `start`.
		_step( STEP_INIT );
	}
	
	//----------------------------------------------
	public void release(){
		(_lvupMc.getChildByName("exp_pos") as DisplayObjectContainer).removeChild(_addExpMc);
		if(_numExp != null){ _numExp.ResetAnimation(); }
		if(_numLevel != null){ _numLevel.ResetAnimation(); }
		if(_directEventTicket != null){ _directEventTicket.release(); }
		_numExp = null;
		_numLevel = null;
		_lvupMc = null;
	}
	
	//----------------------------------------------
	public void	start()
	{
		// STEP_START immediately chains into STEP_EXP through `_changeStart`.
		_step( STEP_START );
	}
	
	//----------------------------------------------
	public bool	isAlreadyStarted()
	{
		// STEP_NONE is 0, so this is false from construction until `start`.
		return ( _phase >= STEP_START );
	}
	
	public bool isLevelup() {
		ProfileJourneyResult p = ProfileSystem.m_profileJourneyResult;
		
		// A positive level gain in the journey result means at least one level-up.
		return (p.m_carriageLevel > 0);
	}

	//----------------------------------------------
	protected void	_step( int phase )
	{
		// Re-entering the current phase does nothing. A `_change` handler may itself call `_step`,
		// so transitions can chain within one call.
		if( _phase != phase ) {
			_phase	= phase;
			switch( phase )
			{
			case	STEP_INIT:
				_changeInit();
				break;

			case	STEP_START:
				_changeStart();
				break;

			case	STEP_EXP:
				_changeExp();
				break;
				
			case	STEP_LVUP:
				_changeLvup();
				break;
				
			case	STEP_RESULT_WAIT:
				_changeResultWait();
				break;
				
			case	STEP_RESULT:
				_changeResult();
				break;
				
			case	STEP_MAIN:
				_changeMain();
				break;
				
			case	STEP_NEW_TITLE:
				_changeNewTitle();
				break;
			}
		}
	}

	//----------------------------------------------
	public bool	Control()
	{
	    // Phases without a handler here, STEP_NONE and STEP_EVENT_TURN, still get the number and
	    // ticket updates below.
	    switch( _phase ) {
		case	STEP_INIT:
			_controlInit();
			break;

		case	STEP_START:
			_controlStart();
			break;

  		case	STEP_EXP:
			_controlExp();
			break;
			
		case	STEP_LVUP:
			_controlLvup();
			break;
			
		case	STEP_RESULT_WAIT:
			_controlResultWait();
			break;
			
		case	STEP_RESULT:
			_controlResult();
			break;
			
		case	STEP_MAIN:
			_controlMain();
			break;
			
		case	STEP_NEW_TITLE:
			_controlNewTitle();
			break;
			
		case	STEP_DESTROY_WAIT:
			// False tells the caller the screen is finished; every other phase returns true.
			return false;
	    }
		// 数字の更新.
		if(_numLevel != null){ _numLevel.control(); }
		// チケット演出.
		if(_directEventTicket != null){ _directEventTicket.control(); }

		return	true;
	}
	
	//----------------------------------------------
	public bool Skip()
	{
	    // Only the exp-filling phase can be skipped; it jumps straight to the final level, bar and
	    // ticket state and returns true, otherwise false.
	    switch( _phase ) {
	    	
  		case	STEP_EXP:
  			ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;
  			// Shows the final level: the starting level plus all gained levels.
  			_updateCarriageLv(ProfileSystem.m_profileUser.m_level + journeyResult.m_carriageLevel);
			if( journeyResult.m_carriageLevel > 0 ) {
				ZnUtils.StopLabel(_lvupMc.getChildByName("levelupAnime"), "stay");
				if(journeyResult.m_carriageLevel > 0) {
					// Shows the total levels gained, not the per-step index the level-up phase
					// uses.
					if(_numLevelUpAnm == null) {
						(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip).visible = true;
						_numLevelUpAnm = new MCNumeric((_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip), journeyResult.m_carriageLevel, false, 2);
					}
					else {
						_numLevelUpAnm.SetNumeric(journeyResult.m_carriageLevel);
					}
				}
				// If no animated level-up played the jingle yet, it plays now and the result phase
				// waits 75 frames.
				if(!_bMe) {
					AsSoundManager.getInstance().playMe(10);
					_waitCount = 75;
				}
			}
			ArrayList expData = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
			// The bar jumps to its final fraction within the last rank.
			_expBarMc.scaleX = _paramBarEnd;
			// Remaining experience equals the last threshold minus the experience after the gain.
			new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"), AScomp.toInt(expData[expData.Count-1]) - (ProfileSystem.m_profileUser.m_exp + journeyResult.m_exp));
			AsSoundManager.getInstance().stopSe(49);

			// 必要経験値とランク上限日数の一時更新を行う.
			_dispNextLimit();

			// チケット演出終了.
			_directEventTicket.skip();
			// Goes to STEP_RESULT directly, bypassing the wait for the ticket queue.
			_step(STEP_RESULT);
			return true;
		}
		return false;
	}
	
	//----------------------------------------------
	protected void	_changeInit()
	{
		// Already at the cap on entry: the colour tag is prefixed to displayed values and the exp
		// fields switch to the cap message.
		if((ProfileSystem.m_profileUser.m_level >= ProfileSystem.m_profileUser.m_levelMax)){
			_lvCapText = TextControl.createColorTag((uint)0xFFE600);
		}

		if( _lvCapText == string.Empty ) {
			TextControl.setText(_lvupMc.getChildByTree("caravanNextExp.textDt"),	MessageManager.getInstance().getMessage(724));
			TextControl.setText(_lvupMc.getChildByTree("caravanNextExp.nextDt"),	MessageManager.getInstance().getMessage(725));
			TextControl.setText(_lvupMc.getChildByTree("caravanNextExp.colon"),	    "：");
			new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"),	0);
		}
		else {
			_levelCapNextExp();
		}
		
		ProfileUser sessionUser = ProfileSystem.m_profileUser;
		ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;
		
		_lvupMc.getChildByName("caravanLvMc").visible = true;
		_numLevel = new MCNumeric(_lvupMc.getChildByName("caravanLvMc"));
		_numLevel.ResetAnimation();
		_updateCarriageLv(sessionUser.m_level);
		

		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.textDt"),		MessageManager.getInstance().getMessage(726));
		// Cost row: the previous value is the current maximum cost; the gain is added only in the
		// next value.
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.prevDt"),		_lvCapText+AScomp.toString(sessionUser.m_costMax));
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.allowDt"),		"");
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.nextDt"),		"");
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.colon"),		"：");

		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.textDt"),		MessageManager.getInstance().getMessage(727));
		// Move-limit row: the previous value subtracts this result's gain, so the user's stored
		// limit already includes it.
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.prevDt"),		_lvCapText+AScomp.toString(sessionUser.m_limitMove-journeyResult.m_carriageLimitMove));
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.allowDt"),		"");
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.nextDt"),		"");
		TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.colon"),		"：");

		ArrayList expData = journeyResult.m_aCarriageExp;
		_expBarMc = _lvupMc.getChildByTree("expBarMc.barMc") as MovieClip;
		// For example, 1250 exp with a first threshold of 1000 gives 250 toward the next rank.
		_paramNow = sessionUser.m_exp - AScomp.toInt(expData[0]);		// 今の経験値 - 現在のランクの経験値 = 持ってる経験値で、現在ランクの開始位置
		_paramEnd = _paramNow + journeyResult.m_exp;					// 持ってる経験値 + 獲得経験値

		// バーセットアップ
		int allExp = AScomp.toInt(expData[expData.Count-1]) - AScomp.toInt(expData[expData.Count-2]);				// 今のランクから次のランクまでの経験値
		// Measured against the last two thresholds. For example, thresholds ending 1500, 2000 and
		// 1800 exp after the gain give 300/500 = 0.6.
		int getExp = sessionUser.m_exp + journeyResult.m_exp - AScomp.toInt(expData[expData.Count-2]);			// 持ってる経験値 + 獲得経験値
		_paramBarEnd = _calcDivPersent(getExp, allExp);
		
		// 経験値表示
		_addExpMc = ResourceManager.getInstance().createResource( "ExpNumMc", "UserInterface/UI_ParadeMenu.swf" );		
		_numExp = new MCNumeric(_addExpMc.getChildByName("ExpNam"), 0, true);
		_numExp.SetShowZero(2);
		_numExp.SetNumeric(journeyResult.m_exp);
		(_lvupMc.getChildByName("exp_pos") as DisplayObjectContainer).addChild(_addExpMc);

		// レベルアップ演出
		ZnUtils.StopLabel(_lvupMc.getChildByName("levelupAnime"), "stop");
		(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip).visible = false;

		// チケット演出用.
		_directEventTicket = new DirectEventTicket(_lvupMc.getChildByTree("iveNumMc") as MovieClip, journeyResult.m_stamina, ProfileSystem.m_profileUser.m_limitMove - journeyResult.m_carriageLimitMove);
		
		// Remaining shown as the first rank width minus exp held; for example, thresholds 1000 and
		// 1500 with 250 held show 250.
		int nextRankExp	= AScomp.toInt(expData[_carriageLevelIdx + 1]) - AScomp.toInt(expData[_carriageLevelIdx]);				// 次ランクに必要な経験値
		
		if(_lvCapText == string.Empty){
			new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"), nextRankExp - _paramNow);
		}

		ProfileJourneyResult t_profileJourneyResult = ProfileSystem.m_profileJourneyResult;
		int _carriageLevelExp= AScomp.toInt(t_profileJourneyResult.m_aCarriageExp[1]) - AScomp.toInt(t_profileJourneyResult.m_aCarriageExp[0]);
		// Sets the starting bar from the first rank's width before any animation.
		_expBarMc.scaleX = _calcDivPersent(_paramNow, _carriageLevelExp);

		// Leaves the init phase without handlers, so nothing animates until `start`.
		_step( STEP_NONE );
	}
	
	//----------------------------------------------
	protected void	_controlInit()
	{
	}

	/// <summary>
	/// Lv限界の際の必要経験値の表示を変更する.
	/// </summary>
	protected void _levelCapNextExp(){
		// Switches the next-exp panel to its "levelCap" frame and shows the cap message with the
		// colour prefix.
		MovieClip nextObj = _lvupMc.getChildByName("caravanNextExp") as MovieClip;

		if( _lvCapText == string.Empty ) {
			TextControl.setText(nextObj.getChildByTree("num.numMc.numDt"),	"");
			TextControl.setText(nextObj.getChildByName("textDt"),			"");
			TextControl.setText(nextObj.getChildByName("nextDt"),			"");
			TextControl.setText(nextObj.getChildByName("colon"),			"");
		}

		// LvMaxなのを表示.
		ZnUtils.StopLabel(nextObj, "levelCap");
		// `_lvCapText` is non-empty on every call from this class, so the message always carries
		// the colour tag.
		TextControl.setText(nextObj.getChildByName("levelCapTextDt"), _lvCapText + MessageManager.getInstance().getMessage(1212));
	}

	//----------------------------------------------
	protected void	_changeStart()
	{
		// No start animation exists; filling begins at once.
		_step( STEP_EXP );
	}
	
	//----------------------------------------------
	protected void	_controlStart()
	{
	}

	//----------------------------------------------
	protected void	_changeExp()
	{
		ArrayList expData = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
		// No filling when nothing was gained, when no further threshold exists, or at the level
		// cap.
		if( _paramNow == _paramEnd || _carriageLevelIdx + 1 >= expData.Count || _lvCapText != string.Empty ) {
			_step( STEP_RESULT_WAIT );
			return;
		}

		int nextRankExp	= AScomp.toInt(expData[_carriageLevelIdx + 1]) - AScomp.toInt(expData[_carriageLevelIdx]);				// 次ランクに必要な経験値

		float divPersent = _calcDivPersent(_paramNow, nextRankExp);
		// Frame at which the fill stops, capped at 60; it is reached early when the target lies
		// inside this rank.
		int max = AScomp.toInt(AScomp.Min(_EXP_ANIME, Mathf.Floor(_EXP_ANIME * _calcDivPersent(Mathf.Min(_paramEnd, nextRankExp), nextRankExp))));
		// For example, a rank width of 200, 50 held and a target of 150 give floor(60*0.75) -
		// floor(60*0.25) = 45 - 15 = 30 frames.
		_waitCount = max - AScomp.toInt(Mathf.Floor(_EXP_ANIME * divPersent));			// 演出フレーム数.
	}
	
	//----------------------------------------------
	protected void	_controlExp()
	{
		ArrayList expData = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
		int nextRankExp	= AScomp.toInt(expData[_carriageLevelIdx + 1]) - AScomp.toInt(expData[_carriageLevelIdx]);				// 次ランクに必要な経験値
		float max = AScomp.toInt(AScomp.Min(_EXP_ANIME, Mathf.Floor(_EXP_ANIME * _calcDivPersent(Mathf.Min(_paramEnd, nextRankExp), nextRankExp))));
		// Frames advanced since the last update are subtracted, so slow frames shorten the
		// remaining count.
		_waitCount -= ASutil.GetProgressFrame();		
		// Interpolates the bar fraction from the countdown, with the end fraction clamped to 1
		// when the target passes this rank.
		float percent = Interpolate.GetF((int)max, 0, 0, AScomp.Min(_calcDivPersent(_paramEnd, nextRankExp), 1), 0, _waitCount);
		_expBarMc.scaleX = percent;								// バーの長さ.
		// Remaining exp is derived from the bar: a width of 200 at 0.75 gives 200 - 150 = 50.
		int calcNextRankExp = nextRankExp - (int)Mathf.Ceil(nextRankExp * percent);
		new MCNumeric(_lvupMc.getChildByTree("caravanNextExp.num"), calcNextRankExp);

		if( _waitCount <= 0 ) {
			AsSoundManager.getInstance().stopSe(49);
			// Reaching or passing this rank's width means a level-up; otherwise filling ends here.
			if( _paramEnd >= nextRankExp ) {
				_step( STEP_LVUP );
			}
			else {
				_step( STEP_RESULT_WAIT );
			}
		}
		else {
			// The fill sound effect 49 keeps playing while the countdown runs; it is stopped when
			// the fill ends.
			AsSoundManager.getInstance().playSe(49, 1.0f, 2);
		}
	}

	//----------------------------------------------
		protected void	_changeLvup()
		{
			ArrayList expData = ProfileSystem.m_profileJourneyResult.m_aCarriageExp;
			int nextRankExp	= AScomp.toInt(expData[_carriageLevelIdx + 1]) - AScomp.toInt(expData[_carriageLevelIdx]);				// 次ランクに必要な経験値
			// The next rank starts empty, and the excess carries over: a target of 300 in a rank
			// of 200 leaves 100.
			_paramNow = 0;
			_paramEnd -= nextRankExp;
			_carriageLevelIdx ++;
			if(AScomp.currentFrameLabel(_lvupMc.getChildByName("levelupAnime")) == "stop") {
				ZnUtils.playLabel(_lvupMc.getChildByName("levelupAnime"), "_in");
			}
			
			int lv = _numLevel.GetNumeric();
			_updateCarriageLv(lv + 1);
			if(_numLevelUpAnm == null) {
				(_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip).visible = true;
				// Shows how many level-ups have been animated so far.
				_numLevelUpAnm = new MCNumeric((_lvupMc.getChildByTree("levelupAnime.lvupnum") as MovieClip), _carriageLevelIdx, false, 2);
			}
			else {
				_numLevelUpAnm.SetNumeric(_carriageLevelIdx);
			}
			AsSoundManager.getInstance().playMe(10,1,false,false);
			_waitCount = 75;
			// With an acceleration scale of 2 the wait becomes 75*2 + (60 - 30) = 180 frames.
			if(ProfileSystem.m_profileBattle.m_paradeAccelerateScale > 1) {				
				_waitCount *= ProfileSystem.m_profileBattle.m_paradeAccelerateScale;
				_waitCount += (_EXP_ANIME - _EXP_ANIME/ProfileSystem.m_profileBattle.m_paradeAccelerateScale);
			}
			// レベルアップしたので表示を変更する.
			_bMe = true;
			// Only the first level-up starts the ticket animation and updates the status rows,
			// because `_dispNextLimit` guards itself with `_bLimitDisp`.
			_dispNextLimit();
		}
	
	//----------------------------------------------
	protected void	_controlLvup()
	{
		// After the level-up pause, the bar empties and the phase returns to STEP_EXP, which plans
		// the next rank's fill.
		_waitCount -= ASutil.GetProgressFrame();

		if( _waitCount <= 0 ) {
			_expBarMc.scaleX = 0;
			// Refills the journey stamina to the user's move limit.
			ProfileSystem.m_profileJourneyResult.m_stamina = ProfileSystem.m_profileUser.m_limitMove;
			_step( STEP_EXP );
		}
	}

	/// <summary>
	/// 旅の限界日数調整値と移動チケット更新値を更新する.
	/// </summary>
	private void _dispNextLimit(){
		// 表示してなかったら.
		if(!_bLimitDisp){
			// Runs once, whether reached from a level-up or from `Skip`.
			ProfileUser sessionUser = ProfileSystem.m_profileUser;
			ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;
			// 演出開始.
			if(journeyResult.m_carriageLevel > 0){
				// The ticket counter only animates when levels were gained, moving toward the
				// user's current move limit.
				_directEventTicket.play(ProfileSystem.m_profileUser.m_limitMove);
			}
				// 次回値の設定.
				if(journeyResult.m_carriageCost > 0){
					TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.allowDt"),	"→");
					TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus1.nextDt"),	_lvCapText+AScomp.toString(sessionUser.m_costMax + journeyResult.m_carriageCost));
				}
				if(journeyResult.m_carriageLimitMove > 0){
					TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.allowDt"),	"→");
					TextControl.setText(_lvupMc.getChildByTree("levelupAnime.lvUpStatusMc.caravanStatus2.nextDt"),	_lvCapText+AScomp.toString(sessionUser.m_limitMove));
				}
				// Only the rows whose value actually rises get an arrow and next value.
				_bLimitDisp = true;
			}
	}

	//----------------------------------------------
	protected void	_changeResultWait()
	{
	}
	
	//----------------------------------------------
	protected void	_controlResultWait()
	{
		// If `play` was never queued, the queue is already empty and the result phase starts at
		// once.
		if(_directEventTicket.isEnd()){
			_step( STEP_RESULT );
		}
	}
	
	//----------------------------------------------
	protected void	_changeResult()
	{
		ProfileUser sessionUser = ProfileSystem.m_profileUser;
		ProfileJourneyResult journeyResult = ProfileSystem.m_profileJourneyResult;

		// 最大だったら.
		if((sessionUser.m_level + journeyResult.m_carriageLevel) >= sessionUser.m_levelMax){
			// Reaching the cap with this result switches the panel to the cap message; otherwise
			// the gained-exp clip plays its "in" animation.
			_lvCapText = TextControl.createColorTag((uint)0xFFE600);
			_levelCapNextExp();
		}
		else{
			ZnUtils.playLabel(_addExpMc, "in");
		}
		// Applies the journey result's level-up data to the user profile.
		ProfileSystem.m_profileUser.setCarriageLevelup(ProfileSystem.m_profileJourneyResult);
	}
	
	//----------------------------------------------
	protected void	_controlResult()
	{
		_waitCount -= ASutil.GetProgressFrame();
		if( _waitCount <= 0 ) {
			// Once the remaining wait runs out, the event script manager is asked to start event
			// 152. If it does, this object idles in STEP_EVENT_TURN until the callback arrives.
			if(EventScriptManager.getInstance().checkStart(_cbEndTurnEventScript, 152
		                                               ,(uint eventId,ArrayList aArg)=>{
						return true;
			})){
				// STEP_EVENT_TURN has no handlers, so only the callback moves it on.
				_step( STEP_EVENT_TURN );
			}
			else {
				_step( STEP_NEW_TITLE );
			}
		}
	}
	
	//----------------------------------------------
	private void _cbEndTurnEventScript(int value)
	{
  		// End of the event script; continues to the new-title popup.
  		_step( STEP_NEW_TITLE );
	}
	
	//----------------------------------------------
	protected void	_changeMain()
	{
	}
	
	//----------------------------------------------
	protected void	_controlMain()
	{
	}
	
	//----------------------------------------------
	protected void	_changeNewTitle()
	{
		// Opens the popup for titles earned by this caravan level-up, anchored on the level-up
		// clip.
		PlayerProfileManager.getInstance().openNewTitle( _lvupMc, PlayerProfileManager.getInstance().m_aNewTitleCaravanLevelUp );
	}
	
	//----------------------------------------------
	protected void	_controlNewTitle()
	{
	    if( PlayerProfileManager.getInstance().newTitleEnd() ) {
			// STEP_DESTROY_WAIT makes `Control` return false from then on.
			_step( STEP_DESTROY_WAIT );
	    }
	}

	/// <summary>
	/// 旅のLv表示を更新する.
	/// </summary>
	/// <param name="lv">設定したいlv.</param>
	private void _updateCarriageLv(int lv){
		// Nothing happens before `_changeInit` has created the level numeric.
		if(_numLevel == null){ return; }
		// The layout frame follows digit count: 7 uses "level1column", 42 "level2column", 100
		// "level3column".
		string labelStr = "level1column";
		if(lv >= 100){
			labelStr = "level3column";
		}
		else if(lv >= 10){
			labelStr = "level2column";
		}
		// 数字の羅列を調整.
		ZnUtils.StopLabel(_lvupMc.getChildByName("caravanLvMc"), labelStr);
		// 数字を調整.
		_numLevel.SetNumeric(lv);
	}
	
	//----------------------------------------------
	protected float _calcDivPersent(int num, int max)
	{
		// Float division: a max of zero gives infinity, or NaN for 0/0, rather than throwing.
		return (float)num / (float)max;
	}
}
