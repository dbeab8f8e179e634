using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// 技能合成.タイトル部UIクラス
/// </summary>
public class SkillSynthesizeUITitleBar : ISkillSynthesizeObservable<SkillSynthesizeSelectMonsterStatus>
                                       , ISkillSynthesizeObservable<SkillSynthesizeBuff>
{
	//-------------------------------------------------------
	// シンボル・定数
	//-------------------------------------------------------
	/// <summary>
	/// タイトルバーのシンボル.
	/// </summary>
	private const string _TITLE_BAR_SYMBOL = "titlebarMc";

	/// <summary>
	/// チーム攻撃力ラベル(アニメ用).
	/// </summary>
	private const string _LABEL_TEAM_SKILL = "bigSuccess";

	/// <summary>
	/// 個数制限.
	/// </summary>
	private const int _SELECT_LIMIT = 11;

	//-------------------------------------------------------
	/// <summary>
	/// モンスターリストが空の時のウィンドウ.
	/// </summary>
	public DisplayObjectContainer m_monsListNull
	{
		// This property reads from _titleBarMc, so it must not be used before initialize or after
		// release.
		get
		{
			// 取れなかったら、null値.
			return _titleBarMc.getChildByName("monsListNull") as DisplayObjectContainer;
		}
	}

	//-------------------------------------------------------
	#region タイトルバー用の定数.
    
    /// <summary>
    /// 戻るボタンの位置を取得する.
    /// </summary>
	public AsPoint m_backButtonCenterPosition
	{
		// An empty point is returned after release or before initialize, when no button exists.
		get
		{
			// ボタンが取れなかったら、
			if (_backButton == null) {
				// 空の位置が返る.
				return new AsPoint();
			}

			// 位置はボタンの中心で返す.
			AsPoint pos = new AsPoint(_backButton.movie.localToGlobal(Vector2.zero));
			// localToGlobal gives the top-left corner in global space, so half the width and
			// height are added to reach the centre; e.g. a 120x60 button at (10, 20) yields (70,
			// 50).
			pos.x += (_backButton.movie.width  / 2);
			pos.y += (_backButton.movie.height / 2);

			return pos;
		}
	}
	#endregion
	//-------------------------------------------------------
	// メンバ変数
	/// <summary>
	/// タイトルバー表示に使うムービークリップ.
	/// </summary>
	private MovieClip _titleBarMc;

	/// <summary>
	/// チーム攻撃力吹き出し要素.
	/// </summary>
	private MovieClip _teamSkillMc;

	/// <summary>
	/// チーム攻撃力吹き出し要素テキスト.
	/// </summary>
	private pumpkin.text.TextField _teamSkillText;

	/// <summary>
	/// 戻るボタン.
	/// </summary>
	private ButtonBase _backButton;

	/// <summary>
	/// Android 戻るキー
	/// </summary>
	private AndroidBackKey _backKey;

	/// <summary>
	/// チーム攻撃力バフ.
	/// </summary>
	private SkillSynthesizeBuff _buff;

	/// <summary>
	/// 選択数.
	/// </summary>
	private MovieClip _numSelected;

	/// <summary>
	/// 選択数上限値.
	/// </summary>
	private MovieClip _numLimit;

	/// <summary>
	/// チーム攻撃力バフに反応してバルーンを表示しているフラグ.
	/// </summary>
	bool _bVisibleBalloon = false;

	//-------------------------------------------------------
	#region イベント周り.
	/// <summary>
	/// 戻るボタンが押されたイベントを通知する.
	/// </summary>
	public event Action m_backButtonClicked = () => {};
	
	/// <summary>
	/// 戻るボタンがクリックされた通知を受け取る.
	/// </summary>
	/// <param name="btn">Button.</param>
	/// <param name="pos">Position.</param>
	private void _backButtonClicked(ButtonBase btn, AsPoint pos)
	{
		// デリゲートを実行.
		m_backButtonClicked();
	}
	#endregion
	//-------------------------------------------------------
	#region *** ISkillSynthesizeObservable 実装 ***
	/// <summary>
	/// 通知を受け取る.
	///  see ISkillSynthesizeObservable.
	/// </summary>
	/// <param name="status">選択状態.</param>
	public void notify(SkillSynthesizeSelectMonsterStatus status)
	{
		// When no selection is completed, the count shows 0 even if supporters are still listed.
		_changeNumber(status);
	}
	
	/// <summary>
	/// 通知を受け取る.
	///  see ISkillSynthesizeObservable.
	/// </summary>
	/// <param name="buff">バフ情報.</param>
	public void notify(SkillSynthesizeBuff buff)
	{
		// バフ情報を保持する.
		_buff = buff;

		// バルーン表示しているかどうか.
		if (_bVisibleBalloon) {
			// バフ値を持っていない時.
			if (!_buff.m_bHasBuffTeam) {
				// 強制的に消す.
				changeBalloonDispable(false);
			}
			// まだバルーンが表示されていないなら
			else if (!_teamSkillMc.visible) {
				// 強制的に表示する.
				changeBalloonDispable(true);
			}
		}
	}
	#endregion
	//-------------------------------------------------------
	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="parent">親にするディスプレイオブジェクト.</param>
	public void initialize(DisplayObjectContainer parent)
	{
		// タイトルバーにするムービークリップを生成.
		_titleBarMc = ResourceManager.getInstance().createResource(_TITLE_BAR_SYMBOL
															, "SkillSynthesize/SkillSynthesize.swf");
		// 親に追加.
		parent.addChild(_titleBarMc);

		// チーム攻撃力吹き出し要素ムービー取得.
		_teamSkillMc = _titleBarMc.getChildByName("teamSkill1Mc") as MovieClip;
		// 吹き出し要素ムービー取得要素を非表示にする.
		_teamSkillMc.visible = false;

		// ラベルの位置を一旦止める.
		ZnUtils.StopLabel(_teamSkillMc, _LABEL_TEAM_SKILL);

		// テキストフィールド取得.
		_teamSkillText = _teamSkillMc.getChildByTree("textMc.textDt") as pumpkin.text.TextField;

		// 使わないバルーンを非表示にする.
		_titleBarMc.getChildByName("teamSkill2Mc").visible = false;

		// 戻るボタンを生成する.
		_backButton = ButtonManager.getInstance().createButton(
		                                    _titleBarMc.getChildByName("backBtn"),
		                                    _backButtonClicked
		                                  );
		// 戻るボタンのテキストをセットする.
		TextControl.setIdText(_backButton.movie.getChildByTree("textMc.textDt"),
							  3);

		// 有効なタイミングになるまで使えないようにする.
		_backButton.enable(false);
		
		// 戻るキーを生成し, ボタンを設定する.
		_backKey = new AndroidBackKey(this);
		// The back key is tied to the same button, so the Android key obeys the disabled state set
		// just above.
		_backKey.addBackKeyButton(_backButton);

		// タイトルのテキストを書き換える.
		TextControl.setIdText(_titleBarMc.getChildByTree("titleMc.textDt"), 
		                      2581);

		// 選択数居関係.
		MovieClip numMc = _titleBarMc.getChildByName("monsNumMc") as MovieClip;
		// 新規.
		_numSelected = numMc.getChildByName("numNawMc") as MovieClip;
		// 初期値は 0
		MonsterSynthesizeSelectWindow.setMonsterNum(_numSelected, 0);
		// 最大
		_numLimit    = numMc.getChildByName("numMaxMc") as MovieClip;
		// The limit display is filled once from the constant and is not changed by later
		// notifications.
		MonsterSynthesizeSelectWindow.setMonsterNum(_numLimit, _SELECT_LIMIT);
	}
	
	/// <summary>
	/// 終了処理.
	/// </summary>
	public void release()
	{
		// 戻るキー削除.
		if (_backKey != null) {
			// The back key is released before the button is deleted, so it no longer refers to a
			// removed button.
			_backKey.release();
			_backKey = null;
		}
		// 戻るボタン削除.
		if (_backButton != null) {
			ButtonManager.getInstance().delButton(_backButton);
			_backButton   = null;
		}
		_teamSkillMc   = null;
		_teamSkillText = null;
		// タイトルバー削除.
		if (_titleBarMc != null) {
			// The clip is detached from its parent before the reference is dropped, so it leaves
			// the display list.
			ZnUtils.removeParent(_titleBarMc);
			_titleBarMc = null;
		}
		// イベントクリア.
		m_backButtonClicked = null;
	}

	/// <summary>
	/// チーム攻撃力吹き出し表示・非表示を変更する.
	/// </summary>
	/// <param name="bVisible">If set to <c>true</c> b visible.</param>
	public void changeBalloonDispable(bool bVisible)
	{
		// 表示か非表示.
		if (bVisible
		    && _teamSkillMc != null
		    && _buff != null
		    && _buff.m_bHasBuffTeam) {
			// チーム攻撃力値設定.
			TextControl.setText(_teamSkillText
						, MessageManager.getInstance().getMessage(2602)
	                    + _buff.m_teamAddVal.ToString(MessageManager.getInstance().getMessage(2580))
	                  );
			// The flag is set only after the text is written, so notify(SkillSynthesizeBuff)
			// re-shows the balloon only once it has been shown here.
			_teamSkillMc.visible = true;
			_bVisibleBalloon = true;
		} else {
			// Hiding still works after release has nulled the clip; the flag is cleared either way
			// so later buff notifications leave the balloon hidden.
			if (_teamSkillMc != null) {
				_teamSkillMc.visible = false;
			}
			_bVisibleBalloon = false;
		}
	}

	/// <summary>
	/// タイトルバーのボタンにより, 操作可能かどうかを切り替える.
	/// </summary>
	/// <param name="bEnable">If set to <c>true</c> b enable.</param>
	public void enable(bool bEnable)
	{
		// ボタンが有効になっているかどうか.
		if (_backButton != null) {
			// Calls after release are ignored because the button reference is null.
			_backButton.enable(bEnable);
		}
	}

	//-------------------------------------------------------
	/// <summary>
	/// 選択数が変わった時の表示変更.
	/// </summary>
	/// <param name="status">合成モンスター状態.</param>
	private void _changeNumber(SkillSynthesizeSelectMonsterStatus status)
	{
		// モンスターを選択しているか
		if (status.m_bSelectCompleted) {
			// The main monster always counts as one, so a main with 10 supporters gives 11, which
			// reaches the limit.
			int num = 1; // MAIN
			num += status.m_aSupporter.Count;
			// 数字の表示の色変更.
			_changeNumberColor(num);
			// 数字を入れ替える.
			MonsterSynthesizeSelectWindow.setMonsterNum(_numSelected, num);
		} else {
			// 数字の表示の色変更.
			_changeNumberColor(0);
			// ０を入れる.
			MonsterSynthesizeSelectWindow.setMonsterNum(_numSelected, 0);
		}
	}

	/// <summary>
	/// 選択数表示の色変更.
	/// </summary>
	/// <param name="num">選択数.</param>
	private void _changeNumberColor(int num)
	{
		// Zero shows the "off" look, 1 to 10 the "add" look, and 11 or more the "max" look,
		// because the comparison is strictly below _SELECT_LIMIT.
		if (num == 0) {
			ZnUtils.StopLabel(_numSelected
			                  , MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_OFF);
		} else if (num < _SELECT_LIMIT) {
			ZnUtils.StopLabel(_numSelected
			                  , MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_ADD);
		} else {
			ZnUtils.StopLabel(_numSelected
			                  , MonsterSynthesizeSelectWindow.LABEL_MONSTER_NUM_MAX);
		}
	}
}
