/*
 * Shows the base monster and the instructor monster in two preview clips, driven by status
 * notifications. _update compares each new status with the previous one: the first status builds
 * icons for whichever monsters it holds, a null status frees both icons, and otherwise an icon is
 * rebuilt only when the species differs. initalize must run first, because the update paths write
 * into the preview clips it looks up. release frees the icons but keeps the clips and the stored
 * status.
 */
using System.Linq;

using pumpkin.display;

/**
	統率モード選択用アイコンクラス
*/
public class SkillSynthesizeUIPartsInstructorIcon :
	ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
{
	// ======================================================================
	// field
	// ======================================================================
	private SkillSynthesizeSelectMonsterStatus _status;		// 現在のステータス
	// ・アイコン・
	private MovieClip _baseMonsterPreviewMc;				// 被スキル付与モンスターMC
	private MovieClip _instructorMonsterPreviewMc;			// スキル付与モンスターMC
	/// <summary>
	/// Icons owned here; each is released before it is replaced or dropped.
	/// </summary>
	private MonsterImageIcon _baseMonsterIcon;
	private MonsterImageIcon _instructorMonsterIcon;

	// ======================================================================
	// public
	// ======================================================================

	/** 初期化 */
	public void initalize(MovieClip windowMc){
		// The two clips every later update draws into, so this must run before the first notify
		// that carries a monster.
		_baseMonsterPreviewMc = windowMc.getChildByName("monsPreview01Mc") as MovieClip;
		_instructorMonsterPreviewMc = windowMc.getChildByName("monsPreview02Mc") as MovieClip;
	}

	/**	ステータス通知 */
	public void notify(SkillSynthesizeSelectMonsterStatus status){
		_update(status);
	}

	/** リリース
	 * 前画面が合成システムでない場合に呼ばれます */
	public void release(){
		if (_baseMonsterIcon != null) {
			_baseMonsterIcon.release();
			_baseMonsterIcon = null;
		}
		if (_instructorMonsterIcon != null) {
			_instructorMonsterIcon.release();
			_instructorMonsterIcon = null;
		}
	}

	// 師匠モンスター表示を更新
	public void updateInstructor(ProfileMonster monster){
		// A null monster is ignored; otherwise only the text fields are refreshed and the icon is
		// left as it is.
		if (monster == null) {
			return;
		}
		_setStatus(_instructorMonsterPreviewMc, monster);
	}

	// ======================================================================
	// private
	// ======================================================================
	// 表示を更新
	private void _update(SkillSynthesizeSelectMonsterStatus from){
		// With no previous and no new status there is nothing to show or free.
		if (_status == null && from == null) {
			return;
		}
		if (_status == null) {
			_updateWhenFieldNull(from);
		}
		else if( from == null ){
			_updateWhenFromNull();
		}
		else {
			_updateWhenExistBoth(from);
		}
		// The status is stored only after the branches, so they compare the new status against the
		// previous one.
		_status = from;
	}

	// 両方ステータス有り…一致しない種族がある場合のみ、アイコン等を更新
	private void _updateWhenExistBoth(SkillSynthesizeSelectMonsterStatus from){
		// 付与ベースが違えば更新
		if (from.m_baseMonster != null && !_status.isEqualBaseMonsterSpeicies(from.m_baseMonster)) {
			// Reached only when the new base monster's species differs; a null new base monster
			// leaves the old icon showing.
			if (_baseMonsterIcon != null) {
				_baseMonsterIcon.release();
				_baseMonsterIcon = null;
			}
			_baseMonsterIcon = new MonsterImageIcon(from.m_baseMonster.m_speciesId);
			_setMonsterIcon(_baseMonsterPreviewMc, _baseMonsterIcon, from.m_baseMonster);
		}
		// アタッチベースが違えば更新
		if (from.m_instructor != null && !_status.isEqualInstructorSpeicies(from.m_instructor)) {
			if (_instructorMonsterIcon != null) {
				_instructorMonsterIcon.release();
				_instructorMonsterIcon = null;
			}
			_instructorMonsterIcon = new MonsterImageIcon(from.m_instructor.m_speciesId);
			_setMonsterIcon(_instructorMonsterPreviewMc, _instructorMonsterIcon, from.m_instructor);
		}
	}

	// 自ステータスが無く、from内に内容がある場合には強制更新
	private void _updateWhenFieldNull(SkillSynthesizeSelectMonsterStatus from){
		if (from != null && from.m_baseMonster != null) {
			if (_baseMonsterIcon != null) {
				_baseMonsterIcon.release();
				_baseMonsterIcon = null;
			}
			_baseMonsterIcon = new MonsterImageIcon(from.m_baseMonster.m_speciesId);
			_setMonsterIcon(_baseMonsterPreviewMc, _baseMonsterIcon, from.m_baseMonster);
		}
		if (from != null && from.m_instructor != null) {
			if (_instructorMonsterIcon != null) {
				_instructorMonsterIcon.release();
				_instructorMonsterIcon = null;
			}
			_instructorMonsterIcon = new MonsterImageIcon(from.m_instructor.m_speciesId);
			_setMonsterIcon(_instructorMonsterPreviewMc, _instructorMonsterIcon, from.m_instructor);
		}
	}

	// from内に内容が無い場合にはアイコンを解放
	private void _updateWhenFromNull(){
		// Only the icons are released; the preview clips keep their visibility and text.
		if (_baseMonsterIcon != null) {
			_baseMonsterIcon.release();
			_baseMonsterIcon = null;
		}
		if (_instructorMonsterIcon != null) {
			_instructorMonsterIcon.release();
			_instructorMonsterIcon = null;
		}
	}

	// アイコン変更
	private void _setMonsterIcon(MovieClip infoMc, MonsterImageIcon icon, ProfileMonster profMons){
		// The clip is hidden first, so it stays hidden when the icon or the monster is missing.
		infoMc.visible = false;
		if (icon != null && profMons != null) {
			infoMc.visible = true;
			// The "monsters" child is a placeholder that supplies position and size and is then
			// hidden; the icon is inserted at its child index to take its place in the drawing
			// order.
			var mons = infoMc.getChildByName("monsters") as MovieClip;
			mons.visible = false;
			icon.m_x = mons.x;
			icon.m_y = mons.y;
			// The placeholder width, converted to int, becomes the icon size.
			icon.setIconSize(AScomp.toInt(mons.width));
			icon.setParent(infoMc, infoMc.getChildIndex(mons));
			_setStatus(infoMc, profMons);
		}
	}

	// 表示ステータス変更
	private void _setStatus(MovieClip infoMc, ProfileMonster profMons){
		// The level line joins message 32 and the display level with a full-width colon.
		TextControl.setText(infoMc.getChildByTree("MonsLvMc.TextMc"), Printf.printf("%s：%s",
			MessageManager.getInstance().getMessage(32),
			profMons.m_dispLevel));
		TextControl.setText(infoMc.getChildByTree("MonsNameMc.TextMc"), profMons.m_nick);
		// The rank value is used as an index into A_LABEL_RANK.
		ZnUtils.StopLabel(infoMc.getChildByName("rankMc"), MonsterCommon.A_LABEL_RANK[profMons.m_rank]);
		ZnUtils.StopLabel(infoMc.getChildByName("sexMc"), MonsterCommon.getSexLabel(profMons.m_sex, false));
		// sortInfo is optional and is hidden when the clip has one.
		var sort = infoMc.getChildByNameNullable("sortInfo");
		if (sort != null) {
			sort.visible = false;
		}
	}
}
