/*
 * Drives two EXP panels of a synthesis selection screen: one for the receiving monster's current
 * or forecast level and the EXP left to its next level, and one for the EXP being sent plus any
 * metal bonus. The constructor finds child clips by name, sets fixed captions and starts with the
 * receiving panel hidden. update is the entry point whenever the selection or added EXP changes:
 * with a null monster it refreshes only the sending panel, otherwise it feeds the gauge, forecasts
 * a level through m_expTable and redraws both panels. control advances the gauge each call, and
 * release drops it, so update must not run with a monster after release.
 */
using pumpkin.utils;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

/// <summary>
/// 合成する系統ウィンドウ EXP情報
/// </summary>
public class MonsterSynthesizeSelectWindowExpInfo
{
	/// <summary>
	/// Frame labels that _sendExpWindowMc is stopped on: metal while a positive bonus is shown,
	/// normal otherwise.
	/// </summary>
	private const string _LABEL_NORMAL = "normal";
	private const string _LABEL_METAL = "metal";

	/// <summary>
	/// Must be assigned before update receives a monster, since it supplies both the forecast level
	/// and the total EXP needed for the next level.
	/// </summary>
	public ProfileExpTable m_expTable{ get; set; }

	// MovieClip
	private MovieClip _receiveExpWindowMc;	// あと何EXPのウィンドウ
	private MovieClip _sendExpWindowMc;		// どれだけ上がるのかのウィンドウ

	private MonsterSyntheExpGauge _gauge;
	/// <summary>
	/// Last monster handed to the gauge, compared by m_uniqId so the gauge is re-initialised only
	/// when the selection changes or a refresh is forced.
	/// </summary>
	private ProfileMonster _currentMonster;

	// ( 経験値ウィンドウ )
	private DisplayObjectContainer _levelTextMc;
	private DisplayObjectContainer _levelMaxTextMc;
	private DisplayObjectContainer _nextExpTitleMc;
	private DisplayObjectContainer _nextExpNumMc;

	private DisplayObjectContainer _sendExpNumMc;
	private DisplayObjectContainer _metalBonusMc;

	public MonsterSynthesizeSelectWindowExpInfo(MovieClip receiveExpWindowMc, MovieClip sendExpWindowMc)
	{
		this._receiveExpWindowMc = receiveExpWindowMc;
		this._sendExpWindowMc = sendExpWindowMc;

		// The gauge draws into the same nextExpNumMc child that _nextExpNumMc refers to; its last
		// three arguments are null.
		this._gauge = new MonsterSyntheExpGauge(
			this._receiveExpWindowMc, 
			this._receiveExpWindowMc.getChildByName("nextExpNumMc") as MovieClip, 
			null, null, null /* anime, text, levelMc*/ 
		);

		// ( 合成素材情報ウィンドウ ) 経験値 - ウィンドウ
		this._levelTextMc  = this._receiveExpWindowMc.getChildByName("lvMc") as DisplayObjectContainer;
		this._nextExpTitleMc = this._receiveExpWindowMc.getChildByName("nextExpTagMc") as DisplayObjectContainer;
		this._nextExpNumMc  = this._receiveExpWindowMc.getChildByName("nextExpNumMc") as DisplayObjectContainer;
		this._levelMaxTextMc = this._receiveExpWindowMc.getChildByName("maxLvTextMc") as DisplayObjectContainer;

		// The max-level caption is written once here and later only shown or hidden by
		// _updateMonsterLevel.
		TextControl.setText(this._levelMaxTextMc.getChildByName("textDt"), 
		                    TextControl.createColorTag(0xfaf500) + MessageManager.getInstance().getMessage(426), 
		                    false, true);

		// ( XXXXそうび! ) 経験値 - 装備ウィンドウ
		TextControl.setIdText(this._sendExpWindowMc.getChildByTree("titleMc.textDt"), 1421, false, true);
		this._sendExpNumMc  = this._sendExpWindowMc.getChildByName("textMc") as DisplayObjectContainer;
		this._metalBonusMc  = this._sendExpWindowMc.getChildByName("metalBonusMc") as DisplayObjectContainer;
		TextControl.setIdText(this._metalBonusMc.getChildByName("titleDt"), 1423, false, true);

		// Hidden until update is given a monster.
		this._changeInfoVisible(false);
	}

	public void control()
	{
		// The null check lets control keep being called after release.
		if (this._gauge != null) {
			this._gauge.control();
		}
	}

	public void release()
	{
		if (this._gauge != null) {
			this._gauge.release();
			this._gauge = null;
		}
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	/// <param name="monster"></param>
	/// <param name="temporaryAddExp"></param>
	/// <param name="metalBonus"></param>
	/// <param name="bForce"></param>
	public void update(ProfileMonster monster, 
	                   int temporaryAddExp, int metalBonus, bool bForce = false)
	{
		// Example: 300 EXP from materials plus a 50 metal bonus gives 350 for the gauge, forecast
		// and remaining EXP, while the sending panel shows 300 and 50 separately.
		int addExpTotal = temporaryAddExp + metalBonus;

		// 未選択
		if (monster == null) {
			// With nothing selected the receiving panel is hidden, but the sending panel and bonus
			// still reflect the chosen materials.
			this._changeInfoVisible(false);

			this._updateSendExpInfo(temporaryAddExp);
			this._updateMetalBonus(metalBonus);
			return;
		}

		// 選択中
		this._changeInfoVisible(true);

		// ゲージ
		this._gauge.m_temporaryTotalExp = monster.m_nowExp + addExpTotal;

		// 予測レベル
		int forecastLevel = m_expTable.calculateForecastLevel(monster, addExpTotal);
		this._updateMonsterInfo(monster, forecastLevel, bForce);
		this._updateMonsterLevel(monster, m_expTable, forecastLevel, addExpTotal);

		this._updateSendExpInfo(temporaryAddExp);
		this._updateMetalBonus(metalBonus);
	}

	private void _changeInfoVisible(bool bVisible)
	{
		// ( 合成素材情報ウィンドウ ) 経験値 - ウィンドウ
		this._receiveExpWindowMc.visible	= bVisible;
		this._levelTextMc.visible			= bVisible;
		this._nextExpTitleMc.visible		= bVisible;
		this._nextExpNumMc.visible			= bVisible;

		// Hiding resets the sending window to the normal label; when update calls
		// _updateMetalBonus afterwards, a positive bonus switches it back to metal.
		if (! bVisible) {
			ZnUtils.StopLabel(this._sendExpWindowMc, _LABEL_NORMAL);
		}
	}

	private void _updateMonsterInfo(ProfileMonster monster, int forecastLevel, bool bForce = false)
	{
		////////////////////////
		// モンスター情報の表示
		////////////////////////
		this._printMonsterInfo(monster, forecastLevel);
		////////////////////
		// ゲージ
		////////////////////
		if (bForce || this._currentMonster == null || monster.m_uniqId != this._currentMonster.m_uniqId) {
			// A different added EXP for the same monster keeps the gauge as it is; only
			// m_temporaryTotalExp above changes.
			this._currentMonster = monster;

			this._gauge.setMons(monster);
		}
	}

	/// <summary>
	/// モンスター情報の表示
	/// </summary>
	/// <param name="monster"></param>
	/// <param name="forecastLevel"></param>
	private void _printMonsterInfo(ProfileMonster monster, int forecastLevel)
	{
		// Caption from message 217, placed before each level number.
		string lvTxt = MessageManager.getInstance().getMessage(217);

		// レベルアップしない際
		if (monster.m_level == forecastLevel) {
			// 表示
			TextControl.setText(this._levelTextMc.getChildByName("textDt"), lvTxt + ZnUtils.str2zenkaku(monster.m_level.ToString()), false, true);
			// With no level-up only textDt shows the level, so every from/to field is blanked to
			// clear an earlier level-up display.
			TextControl.setText(this._levelTextMc.getChildByName("fromLvDt"), string.Empty, false, true);
			TextControl.setText(this._levelTextMc.getChildByName("fromNumDt"), string.Empty, false, true);
			TextControl.setText(this._levelTextMc.getChildByName("hyphenDt"), string.Empty, false, true);
			TextControl.setText(this._levelTextMc.getChildByName("toLvDt"), string.Empty, false, true);
			TextControl.setText(this._levelTextMc.getChildByName("toNumDt"), string.Empty, false, true);
		}
		else {
			// 非表示
			TextControl.setText(this._levelTextMc.getChildByName("textDt"), string.Empty, false, true);
			// 表示
			TextControl.setText(this._levelTextMc.getChildByName("fromLvDt"), lvTxt, false, true);
			// Example: level 10 forecasting 12 fills from and to fields so the level, hyphen text
			// and forecast read as a range.
			TextControl.setText(this._levelTextMc.getChildByName("fromNumDt"), ZnUtils.str2zenkaku(monster.m_level.ToString()), false, true);
			TextControl.setText(this._levelTextMc.getChildByName("hyphenDt"), MessageManager.getInstance().getMessage(1420), false, true);
			TextControl.setText(this._levelTextMc.getChildByName("toLvDt"), lvTxt, false, true);

			// A forecast reaching m_levelMax gets the same 0xfaf500 colour tag used for the
			// max-level caption.
			if(forecastLevel < monster.m_levelMax){
				// 予測レベル
				TextControl.setText(this._levelTextMc.getChildByName("toNumDt"), ZnUtils.str2zenkaku(forecastLevel.ToString()), false, true);
			}
			else {
				// 予測レベル(MAX)
				TextControl.setText(this._levelTextMc.getChildByName("toNumDt"), TextControl.createColorTag(0xfaf500) + ZnUtils.str2zenkaku(forecastLevel.ToString()), false, true);
			}
		}
	}

	/// <summary>
	/// Shows only the max-level caption when the forecast equals m_maxLevel; otherwise shows the
	/// next-level title and the EXP still needed after the additions.
	/// </summary>
	private void _updateMonsterLevel(ProfileMonster monster, ProfileExpTable expTable, int forecastLevel, int addTotalExp)
	{
		// 最大レベルの際
		if (monster.m_maxLevel == forecastLevel) {
			// 表示
			this._levelMaxTextMc.visible	= true;
			// 非表示
			this._nextExpTitleMc.visible	= false;
			this._nextExpNumMc.visible		= false;
		}
		else {
			// 非表示
			this._levelMaxTextMc.visible	= false;
			// 表示
			this._nextExpTitleMc.visible	= true;
			this._nextExpNumMc.visible		= true;

			// 現在レベルと予測レベルが同じ際
			if (monster.m_level == forecastLevel) {
				// Message 403 when the level stays; otherwise message 404 formatted with the level
				// after the forecast, e.g. forecast 12 passes 13.
				TextControl.setIdText(this._nextExpTitleMc.getChildByName("textDt"), 403, false, true);
			}
			else {
				string txt = MessageManager.getInstance().getMessage(404);
				txt = Printf.printf(txt, forecastLevel + 1);
				TextControl.setText(this._nextExpTitleMc.getChildByName("textDt"), txt, false, true);
			}

			// (次のレベルまで)
			// ( 予測レベルにおける累計経験値 - ( 現在の経験値 + *加算中の経験値 ) )
			int totalExpNext = this.m_expTable.getTotalExpNext(monster, forecastLevel);
			// Example: a next total of 5000 with 4200 current and 350 added leaves 450,
			// right-aligned to eight characters and converted to full-width.
			int nextLevelExp = totalExpNext - (monster.m_nowExp + addTotalExp);
			string exp1 = ZnUtils.str2zenkaku(Printf.printf("%8s", nextLevelExp.ToString()));
			TextControl.setText(this._nextExpNumMc.getChildByName("textDt"), exp1, false, true);
		}
	}

	/// <summary>
	/// 素材モンスターの情報表示
	/// </summary>
	/// <param name="addExp"></param>
	private void _updateSendExpInfo(int addExp)
	{
		// Same eight-character right alignment and full-width conversion as the remaining-EXP
		// number.
		string exp = ZnUtils.str2zenkaku(Printf.printf("%8s", addExp.ToString()));
		TextControl.setText(this._sendExpNumMc.getChildByName("textDt"), exp, false, true);
	}

	private void _updateMetalBonus(int metalBonus)
	{
		// メタルボーナスがあるとき
		if (metalBonus > 0) {
			// A positive bonus switches the window to the metal label and fills the bonus text
			// from message 405; zero or less falls back to normal.
			ZnUtils.StopLabel(this._sendExpWindowMc, _LABEL_METAL);

			// メタルEXPボーナス
			string txt = Printf.printf(MessageManager.getInstance().getMessage(405), metalBonus);
			TextControl.setText(this._metalBonusMc.getChildByName("bonusDt"), txt, false, true);
		}
		else {
			ZnUtils.StopLabel(this._sendExpWindowMc, _LABEL_NORMAL);
		}
	}
}
