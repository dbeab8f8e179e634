/*
 * Fills a quest detail panel made of two Pumpkin movie clips. The detail clip holds the quest
 * number, title, kind label, message, reward, date line and a clear stamp; the optional terms clip
 * holds the accept conditions. The constructor writes fixed label texts and wraps two overlay
 * clips in InStayOutClip. setEquest then fills the panel from an Equest and its phase data, or
 * blanks it for null, and always resets both overlays. The clear and continued animations play a
 * sound, run an overlay's in-animation and pass this instance to the caller's callback; release
 * nulls the overlay wrappers, so it must be the last call.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using UnityEngine;

public class EquestDetailDisp {
  private const bool _CHARGE = true;

  #region 変数
  //. Pumpkin MovieClip  pumpkin.display.MovieClip
  protected pumpkin.display.MovieClip _detailMc;
  /// <summary>
  /// May be null: every use of the terms clip is guarded by a null check, unlike _detailMc.
  /// </summary>
  protected pumpkin.display.MovieClip _termsMc;

  //. InStayOutClip
  protected InStayOutClip _clearLIsoc    = null;
  /// <summary>
  /// Created in the constructor and nulled by release; setEquest and both start*Anim methods
  /// dereference these without a null check.
  /// </summary>
  protected InStayOutClip _continuedLIsoc = null;

  //. Equest
  protected Equest              _equest            = null;

  //. EquestPhaseData
  protected EquestPhaseData     _equestPhaseData   = null;

  /// <summary>
  /// The callback receives the display itself, so one handler can serve several panels.
  /// </summary>
  public delegate void EquestDetailDispCallback(EquestDetailDisp a);

  #endregion 変数


  #region プロパティ
  /// <summary>
  /// Null until setEquest gets a quest, and null again after setEquest(null).
  /// </summary>
  public Equest m_equest {
    get { return _equest; }
  }
  #endregion プロパティ


  #region 関数
  //--------------------------------------------------------------------------
  /**
   *  MovieClip初期化.
   */
  public EquestDetailDisp(pumpkin.display.MovieClip detailMc, pumpkin.display.MovieClip termsMc) {
    // detailMc is used without a null check from the first label lookup on, so it must be
    // non-null; termsMc may be null and disables the accept-terms section.
    _detailMc = detailMc;
    _termsMc = termsMc;

    //-- 表示物
    TextControl.setIdText(
       _detailMc.getChildByTree("questRewardTitle1Mc.textDt") as pumpkin.text.TextField, 106
      , false, true);

    // #32969 【結晶フェスクエスト】報酬の表記
    TextControl.setIdText(
       _detailMc.getChildByTree("questRewardTitle1Mc.textDt") as pumpkin.text.TextField, 883
      , false, true);

    if (_termsMc != null) {
      TextControl.setIdText(
         (_termsMc.getChildByTree("termsTitleMc.textDt") as pumpkin.text.TextField), 108
        , false, true);
    }

    // Children are found by name; the as cast gives null if the child is not a MovieClip.
    _clearLIsoc     = new InStayOutClip(detailMc.getChildByName("clear_L_Mc") as pumpkin.display.MovieClip, false);
    _continuedLIsoc = new InStayOutClip(detailMc.getChildByName("continued_L_Mc") as pumpkin.display.MovieClip, false);

    //-- 各データ
    _equest                 = null;
    // With no quest set, setEndPlotText does nothing until setEquest runs.
    _equestPhaseData        = null;
  }

  //-------------------------------------------------------------------------------
  /**
   *  メンバ変数など、使わなくなったものは参照を切る.
   */
  public void release() {
    // Not guarded: a second release, or any later setEquest or animation call, hits a null
    // wrapper.
    _clearLIsoc.release();
    _clearLIsoc = null;
    _continuedLIsoc.release();
    _continuedLIsoc = null;
  }

  //--------------------------------------------------------------------------
  //. データをセットする.
  public void setEquest(Equest equest, EquestPhaseData equestPhaseData = null) {
    _equest = equest;
    _equestPhaseData = equestPhaseData;

    if (_equest != null) {
      EquestData ed = equest.m_data;

      // Without explicit phase data, the quest's current phase is used; the parameter is
      // reassigned too because the title, message and end-text code read equestPhaseData, not the
      // field.
      if (_equestPhaseData == null) {
        _equestPhaseData = _equest.m_currentPhaseData;
        equestPhaseData = _equestPhaseData;
      }

      // クエストNo.
      // #33442【日替わりイベント】クエストNo. の表示がおかしい
      string no = ZnUtils.str2zenkaku(Printf.printf("%03d", _equest.m_data.m_questNo));
      // The number is zero-padded to three digits, then made full-width, e.g. 7 becomes "007" and
      // then its full-width form.
      TextControl.setText(_detailMc.getChildByTree("questNumMc.textDt") as pumpkin.text.TextField, no);

      // クエストのタイトル
      // #28519 「キャラクターイベント」進行中のクエストのタイトル隠し対策
      TextControl.setText(_detailMc.getChildByTree("questTitleMc.textDt") as pumpkin.text.TextField, equestPhaseData.m_title);

      // 区分
      if (_detailMc.getChildByNameNullable("questKindMc") != null) {
        // Hidden first so it stays hidden for quests that are neither friendly nor hard; friendly
        // is tested first, so a friendly quest that is also hard shows text 852.
        _detailMc.getChildByName("questKindMc").visible = false;

        // クエスト区分
        // #32990 友情ポイントクエストとキャラクターイベントのクエスト名表示対応
        if (ed.m_type == (int)Equest.QUEST_TYPE.eFriendly) {
          _detailMc.getChildByName("questKindMc").visible = true;
          TextControl.setIdText
          (
              _detailMc.getChildByTree("questKindMc.textDt") as pumpkin.text.TextField
            , 852 // [友情ポイント] から文言を変更. #32915
            , false
            , true
          );
        }
        // EventQuestの場合、 #33272 クエスト区分の仕様見直し
        else if (ed.m_isHard) {
          _detailMc.getChildByName("questKindMc").visible = true;
          TextControl.setIdText
          (
              _detailMc.getChildByTree("questKindMc.textDt") as pumpkin.text.TextField
            , 853 // [イベントクエスト] から文言を変更. #32915
          );
        }
      }


      // クエスト内容
      string message = AScomp.toString(equestPhaseData.m_message);
      // States not listed keep the raw phase message; each listed state picks a message type, and
      // an in-progress quest uses the after-clear type once its battle is cleared, otherwise its
      // phase progress value.
      switch (_equest.m_state) {
        case (int)Equest.STATE.eSTATE_BEFORE_START:
          // #33272 クエスト区分の仕様見直し
          message = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, (int)Equest.MESGTYPE.eMESGTYPE_BEFORE_START);
          break;

        case (int)Equest.STATE.eSTATE_UNDER_PROGRESS:
          if (_equest.m_clearBattleFlag) {
            message = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, (int)Equest.MESGTYPE.eMESGTYPE_AFTER_CLEAR);
          } else {
            message = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, _equest.m_phaseProgress);
          }
          break;

        case (int)Equest.STATE.eSTATE_FINISHED:
        case (int)Equest.STATE.eSTATE_EXPIRED:
          // #33272 クエスト区分の仕様見直し
          message = EquestUtil.resolveMessageByEquestPhaseData(null, equestPhaseData, (int)Equest.MESGTYPE.eMESGTYPE_EXPIRED);
          break;
      }

      // #33212 [クエスト]チュートリアル用「クエスト」情報の名前置き換え事象
      message = AScomp.replace(message, new RegexPack(@"/name/", "g"), ProfileSystem.m_profileUser.m_name);

      // The message has already had its name placeholder matches (global flag) replaced by the
      // profile user's name.
      TextControl.setText
      (
          _detailMc.getChildByTree("questInfotextMc.textDt") as pumpkin.text.TextField
        , message
        , false
        , true
      );


      // 達成報酬
      _updateReward(_detailMc.getChildByName("questReward1Mc"), _equest.m_data.m_rewardFirst);

      // あったらOPEN.
      if (_equest.m_data.m_rewardFirst != null) {
        // #33362 クエストの報酬のフォントの調整に伴う座席レイアウトの調整
        if (_detailMc.getChildByNameNullable("rewardSeatMc") != null) {
          (_detailMc.getChildByName("rewardSeatMc")).visible = true;
        }
        (_detailMc.getChildByName("questRewardTitle1Mc")).visible = true;
        (_detailMc.getChildByName("questReward1Mc")).visible = true;
      }
      // 無かったらCLOSE.
      else {
        // #33362 クエストの報酬のフォントの調整に伴う座席レイアウトの調整
        if (_detailMc.getChildByNameNullable("rewardSeatMc") != null) {
          (_detailMc.getChildByName("rewardSeatMc")).visible = false;
        }
        (_detailMc.getChildByName("questRewardTitle1Mc")).visible = false;
        (_detailMc.getChildByName("questReward1Mc")).visible = false;
      }

      // クリア日時
      AsDate asDate = new AsDate();

      // Epoch time is the fallback shown when the quest's start or end date is -1.
      asDate.setTime(0);
      // Month is zero-based, hence +1; separators are full-width characters.
      string completionDate = Printf.printf(
          "%04d　%02d／%02d　%02d：%02d"
        , asDate.fullYear
        , asDate.month + 1
        , asDate.date
        , asDate.hours
        , asDate.minutes
      );

      // Before start the date line stays empty.
      string completionMessage = string.Empty;

      switch (_equest.m_state) {
        case (int)Equest.STATE.eSTATE_BEFORE_START:
          completionMessage = string.Empty;
          break;

        // Label 885 for friendly and 886 for paid; any other type keeps an empty label, so the
        // text begins with the space before the date.
        case (int)Equest.STATE.eSTATE_UNDER_PROGRESS:
          // #33374 クエスト受注日付と完了日付の文言を分ける
          if (ed.m_type == (int)Equest.QUEST_TYPE.eFriendly) {
            completionMessage = MessageManager.getInstance().getMessage(885); // Quest受注日
          }
          else if (ed.m_type == (int)Equest.QUEST_TYPE.ePaid) {
            completionMessage = MessageManager.getInstance().getMessage(886); // 特殊Quest受注日
          }


          if (_equest.m_startDate != -1) {
            // Stored dates are seconds and setTime takes milliseconds; casting to double first
            // keeps the product from overflowing int, e.g. 1500000000 becomes 1.5e12.
            asDate.setTime((double)_equest.m_startDate * 1000);
            completionDate = Printf.printf(
                "%04d　%02d／%02d　%02d：%02d"
              , asDate.fullYear
              , asDate.month + 1
              , asDate.date
              , asDate.hours
              , asDate.minutes
            );
          }

          completionMessage = completionMessage + " " + completionDate;
          break;

        case (int)Equest.STATE.eSTATE_FINISHED:
        case (int)Equest.STATE.eSTATE_EXPIRED:
          // Finished and expired quests show label 888 with the end date instead of the start
          // date.
          completionMessage = MessageManager.getInstance().getMessage(888); // クリア日時

          // 完了日時
          if (_equest.m_endDate != -1) {
            asDate.setTime((double)_equest.m_endDate * 1000);
            completionDate = Printf.printf(
                "%04d　%02d／%02d　%02d：%02d"
              , asDate.fullYear
              , asDate.month + 1
              , asDate.date
              , asDate.hours
              , asDate.minutes
            );
          }

          completionMessage = completionMessage + " " + completionDate;
          break;
      }

      // #33178 （致命的）【クエスト詳細】カタカナの制限
      // 半角をすべて全角に変換する
      completionMessage = ZnUtils.str2zenkaku(completionMessage);

      // The label and date, already full-width by the line above, replace whatever the field held.
      TextControl.setText(_detailMc.getChildByTree("questCompletionDateMc.textDt"), completionMessage);

      // クエスト進行度
      if (_equest.m_state == (int)Equest.STATE.eSTATE_FINISHED) {
        // The clear stamp shows for both finished and expired quests and is hidden in every other
        // state.
        _detailMc.getChildByName("clear_s_Mc").visible = true;
      }
      else {
        if (_equest.m_state == (int)Equest.STATE.eSTATE_EXPIRED) {
          _detailMc.getChildByName("clear_s_Mc").visible = true;
        }
        else {
          _detailMc.getChildByName("clear_s_Mc").visible = false;
        }
      }


      //----------------
      //. 受注条件
      if (_termsMc != null) {
        (_termsMc).visible = true;

        // Only the first two entries are read, so the helper's list must have at least two.
        ArrayList texts = EquestUtil.createAcceptTermsTextArray(
            ed.m_acceptTerms
          , ed.m_acceptParam1
          , ed.m_acceptParam2
          , ed.m_acceptParam3
        );

        TextControl.setText(((DisplayObjectContainer)_termsMc).getChildByTree("termsText1Mc.textDt"), (string)texts[0]);
        TextControl.setText(((DisplayObjectContainer)_termsMc).getChildByTree("termsText2Mc.textDt"), (string)texts[1]);

        // The texts are still written, but the panel is hidden when the quest has no accept term.
        if (ed.m_acceptTerms == (int)Equest.ACCEPT_TERM.eNONE) {
          (_termsMc).visible = false;
        }
      }

    } else {
      //. デフォルト値

      //  クエスト番号
      TextControl.setText(_detailMc.getChildByTree("questNumMc.textDt")         as pumpkin.text.TextField, string.Empty);
      //  クエスト名　
      TextControl.setText(_detailMc.getChildByTree("questTitleMc.textDt")       as pumpkin.text.TextField, string.Empty);
      //  クエスト内容
      TextControl.setText(_detailMc.getChildByTree("questInfotextMc.textDt")    as pumpkin.text.TextField, string.Empty);

      //. 達成報酬
      // #32959 【QUEST】表記文言のリクエスト対応
      // #32969 【結晶フェスクエスト】報酬の表記
      TextControl.setIdText(_detailMc.getChildByTree("questRewardTitle1Mc.textDt") as pumpkin.text.TextField, 883);

      // A null reward clears the reward text.
      _updateReward(_detailMc.getChildByName("questReward1Mc"), null);

      //  クエスト完了日
      TextControl.setText(_detailMc.getChildByTree("questCompletionDateMc.textDt") as pumpkin.text.TextField, string.Empty);

      // クエスト進行度
      _detailMc.getChildByName("clear_s_Mc").visible = false;

      //----------------
      //. 受注条件
      if (_termsMc != null) {
        (_termsMc).visible = false;
        // The cast to DisplayObjectContainer gives access to getChildByTree on the terms clip.
        TextControl.setText(((DisplayObjectContainer)_termsMc).getChildByTree("termsText1Mc.textDt"), string.Empty);
        TextControl.setText(((DisplayObjectContainer)_termsMc).getChildByTree("termsText2Mc.textDt"), string.Empty);
      }
    }
    // #31233 クエスト名・クエスト内容がアニメーションクリア後のレイアウトができていない事象の対策
    _clearLIsoc.m_bOffVisible = false;
    // Runs for both branches, so a newly shown quest does not keep a stay state left over from an
    // earlier clear or continued animation.
    _clearLIsoc.m_bStay = false;

    _continuedLIsoc.m_bOffVisible = false;
    _continuedLIsoc.m_bStay = false;
  }

  //--------------------------------------------------------------------------
  //. 受注条件の表示のセット.
  public void setAcceptTermsVisible(bool bVisible) {
    // #33071 【QUEST】クエスト選択画面で情報が表示されない
    // 現在表示されているクエストの受注条件を反映させる.
    if (_termsMc != null) {
      (_termsMc).visible = bVisible;
    }
  }

  //--------------------------------------------------------------------------
  //. クリア表示のセット.
  public void setClearVisible(bool bVisible) {
    // setClearVisible, setEmptyAcceptedDate and setEmptyFinishedDate all need the detail clip from
    // the constructor.
    DebugUtil.assert(_detailMc != null, "EquestDetailDisp.as:234");
    (_detailMc.getChildByName("clear_s_Mc")).visible = bVisible;
  }
  //--------------------------------------------------------------------------
  //. 受注日時を空にする.
  public void setEmptyAcceptedDate() {
    // #33374 クエスト受注日付と完了日付の文言を分ける
    DebugUtil.assert(_detailMc != null, "EquestDetailDisp.as:241");
    // Overwrites the date line with label 886 alone, with no date after it.
    TextControl.setIdText(_detailMc.getChildByTree("questCompletionDateMc.textDt"), 886);
  }
  //--------------------------------------------------------------------------
  //. 完了日時を空にする.
  public void setEmptyFinishedDate() {
    // #33374 クエスト受注日付と完了日付の文言を分ける
    DebugUtil.assert(_detailMc != null, "EquestDetailDisp.as:248");
    // Same as above with the clear label 888, dropping the end date that setEquest wrote.
    TextControl.setIdText(_detailMc.getChildByTree("questCompletionDateMc.textDt"), 888);
  }

  //--------------------------------------------------------------------------
  //. クエストテキストをセット.
  public void setEndPlotText() {
    // クエストが設定されていて.
    if (_equest != null && _equestPhaseData != null) {
      // - 完了済みもしくは期限切れのものだけ.
      if (_equest.m_state == (int)Equest.STATE.eSTATE_FINISHED || _equest.m_state == (int)Equest.STATE.eSTATE_EXPIRED) {
        // Only a finished or expired quest with a non-empty end message changes the text;
        // otherwise the message written by setEquest stays.
        var message = _equestPhaseData.m_endMessage;

        // default(string) is null, so this skips both null and empty end messages.
        if (message != default(string) && message != AScomp.toString(string.Empty)) {
          // Unlike setEquest, the end message is passed in rather than null, and the expired
          // message type is used.
          message = EquestUtil.resolveMessageByEquestPhaseData(message, _equestPhaseData, (int)Equest.MESGTYPE.eMESGTYPE_EXPIRED);

          // #33212 [クエスト]チュートリアル用「クエスト」情報の名前置き換え事象
          message = AScomp.replace(message, new RegexPack(@"/name/", "g"), ProfileSystem.m_profileUser.m_name);

          // 終了時のテキストをセットする.
          TextControl.setText
          (
              _detailMc.getChildByTree("questInfotextMc.textDt") as pumpkin.text.TextField
            , message
            , false
            , true
          );
        }
      }
    }
  }

  //--------------------------------------------------------------------------
  //. クリアアニメーション開始.
  public void startClearAnim(EquestDetailDispCallback cbEnd) {
    // Sets the flags that setEquest cleared, then plays the overlay's in-animation; the callback
    // fires when that animation ends.
    AsSoundManager.getInstance().playSe(31, 1, 2);

    _clearLIsoc.m_bOffVisible = true;
    _clearLIsoc.m_bOn = true;

    _clearLIsoc.startIn(
        (target) => {
          _cbEndClearAnim(cbEnd);
        }
        , true
      );
  }

  //--------------------------------------------------------------------------
  //. クリアステートアニメーション終了.
  private void _cbEndClearAnim(EquestDetailDispCallback cbEnd) {
    // A null callback is allowed and simply skipped.
    if (cbEnd != null) {
      cbEnd(this);
    }
  }

  //--------------------------------------------------------------------------
  //. 継続の巻アニメーション開始.
  //  #33403 [友情ポイントクエスト]継続巻クリア後にレイアウト表示確認
  public void startContinuedAnim(EquestDetailDispCallback cbEnd) {
    // Same steps as startClearAnim, applied to the continued overlay.
    AsSoundManager.getInstance().playSe(31, 1, 2);

    _continuedLIsoc.m_bOffVisible = true;
    _continuedLIsoc.m_bOn = true;

    _continuedLIsoc.startIn(
        (target) => {
          _cbEndContinuedAnim(cbEnd);
        }
        , true
      );
  }

  //--------------------------------------------------------------------------
  //. 継続の巻アニメーション終了.
  private void _cbEndContinuedAnim(EquestDetailDispCallback cbEnd) {
    // A null callback is allowed here as well.
    if (cbEnd != null) {
      cbEnd(this);
    }
  }

  //--------------------------------------------------------------------------
  //. 達成報酬をセットする。
  protected void _updateReward(DisplayObject rewardMc, EquestRewardData rewardData) {
    // Stays empty for null data, unknown reward types and a missing character icon.
    string rewardString = string.Empty;

    if (rewardData != null) {
      switch (rewardData.m_rewardType) {
        //. 報酬アイテム
        //
        case EquestRewardData.RType.REWARD_DATA_RTYPE_ITEM: {
            //. アイテムデータ
            EquestRewardItemData equestRewardItemData = rewardData as EquestRewardItemData;

            // The item name is padded to width 8, then "×" and a two-wide count are added, then
            // made full-width, e.g. a count of 3 gives " 3".
            string itemName = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(equestRewardItemData.m_itemData.item);
            rewardString = ZnUtils.str2zenkaku(ZnUtils.addSpace(itemName, 8, true) + "×" + Printf.printf("%2d", equestRewardItemData.m_itemData.num));
          }
          break;

        //. 報酬ゴールド
        //
        case EquestRewardData.RType.REWARD_DATA_RTYPE_GOLD: {
            //. ゴールドデータ
            EquestRewardGoldData equestRewardGoldData = rewardData as EquestRewardGoldData;

            // Gold is right-aligned to eight digits, e.g. 500 gives five spaces then 500, and Ｇ is
            // appended before the full-width conversion.
            rewardString = ZnUtils.str2zenkaku(Printf.printf("%8d", equestRewardGoldData.m_gold) + "Ｇ");
          }
          break;

        //. 報酬モンスター
        //
        case EquestRewardData.RType.REWARD_DATA_RTYPE_MONSTER: {
            //. モンスターデータ
            EquestRewardMonsterData equestRewardMonsterData = rewardData as EquestRewardMonsterData;

            // The species name is used as is, without full-width conversion.
            ProfileMonsterSpecies speciesData = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(equestRewardMonsterData.m_monsId);
            rewardString = speciesData.m_name;
          }
          break;

        //. 報酬プロフアイコン.
        //  #32549
        case EquestRewardData.RType.REWARD_DATA_RTYPE_CHARACTER_ICON: {
            //. キャラクターアイコンデータ
            EquestRewardProfileIconData classData = rewardData as EquestRewardProfileIconData;

            int iconId = classData.m_iconId;
            // If the icon id is not found, the reward text stays empty.
            CharacterIconBase icon = CharacterIconTable.GetCharacterIcon(iconId);

            // iconのなまえセット.
            if (icon != null) {
              var Message = MessageManager.getInstance().getMessage(884);
              // Message 884 is used as the format string, with the icon name filled in.
              rewardString = Printf.printf(Message, icon.m_name);
            }
          }
          break;

        // Reward types without a case leave the text empty.
        default:
          break;

        // #GEM
        case EquestRewardData.RType.REWARD_DATA_RTYPE_GEM: {
            //. ジェムデータ
            EquestRewardGemData equestRewardItemData = rewardData as EquestRewardGemData;

            // Formatted like gold: eight-digit right-aligned amount, a suffix, then full-width.
            rewardString = ZnUtils.str2zenkaku(Printf.printf("%8d", equestRewardItemData.m_Gem) + "紅鑽");
          }
          break;

      //. 装備データ
      case EquestRewardData.RType.REWARD_DATA_RTYPE_EQUIP: {
            EquestRewardEquipData equestRewardItemData = rewardData as EquestRewardEquipData;
            // Equipment shows only its name, with no count and no full-width conversion.
            rewardString = ProfileSystem.m_pItemDataManager.getItemNameFromSpec(equestRewardItemData.m_itemData.item);
          }
        break;
      }
    } else {
      rewardString = string.Empty;
    }

    // rewardMc must have a child named textDt that holds the reward text.
    TextControl.setText(rewardMc.getChildByName("textDt"), rewardString);
  }

  #endregion 関数
}
