using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;
using pumpkin.events;
using System;

public class ParadeBriefing : EventDispatcherEx
{
	private const string _LABEL_IN			= "in";
	private const string _LABEL_STAY 		= "stay";
	private const string _LABEL_SHAKE		= "shake";
	private const string _LABEL_PAUSE 		= "pause";
	private const string _LABEL_SHAKE2 		= "shake2";
	private const string _LABEL_PAUSE2 		= "pause2";
	private const string _LABEL_OUT			= "out";
	private const string _LABEL_END 		= "end";
	
	public const int TYPE_PARADE			= 0;		// パレードのブリーフィング
	public const int TYPE_EVENT				= 1;		
	
	public const int NEXT_NOT_SELECT		= 0;
	public const int NEXT_START				= 1;
	public const int NEXT_STNTH_MONS		= 2;			// もんすたを増やして出撃
	public const int NEXT_STNTH_EQUIP		= 3;			// そうびを増やして出撃
	public const int NEXT_FAREWELL			= 4;
	public const int NEXT_FORMATION			= 5;
	public const int CANCEL					= 10;
	public const int NEXT_BATTLE_SKIP		= 100;
	
	private const int _PHASE_NONE				= 0;		// 初期化前
	private const int _PHASE_LOADING			= 1;		// ロード中
	private const int _PHASE_MONSTERBUFF		= 2;		// もんすたBOXが一杯です確認
	private const int _PHASE_EQUIPBUFF			= 3;		// そうびBOXが一杯です確認
	private const int _PHASE_IN					= 4;		// 入場
	private const int _PHASE_SELECT				= 5;		// はい、いいえ選択
	private const int _PHASE_STAMINA			= 6;		// スタミナが足りません
	private const int _PHASE_DONE				= 7;		// 確定
	private const int _PHASE_OUT				= 8;		// 退場
	private const int _PHASE_ADD_CARRIAGE		= 9;		// もんすたBOXをジェムで拡張
	private const int _PHASE_ADD_EQUIP_BOX		= 10;		// そうびBOXをジェムで拡張
	private const int _PHASE_HEAL_STAMINA		= 11;		// スタミナボックスを開く
	private const int _PHASE_NOTICE_MESSAGE		= 20;		// 共闘で招待者が週間限定パレイベでパーティ未編成時
	private const int _PHASE_CHECK_TIME			= 40;		// 時間超えてないかチェック
	private const int _PHASE_END				= 50;		// 終了
	private const int _PHASE_SELECT_ITEM		= 60;
	private int						_phase			= _PHASE_NONE;
	private DisplayObjectContainer	_parent;
	
	private MovieClip				_baseMc;
	private MovieClip				_mcMain;
	private MovieClip				_mcBossEffect;
	private MovieClip				_mcHuntEffect;
	private MonsterImageIcon		_imgWanted;
	private MovieClip				_mcDelivery;
	private ItemIcon				_imgItem;
	private ButtonBase				_btnYes;
	private ButtonBase				_btnNo;
	private ButtonBase				_btnFormation;
	private bool					_bYes;
	private bool					_bDecided;
	private bool					_bFormation;
	private bool					_bCancel;
	public bool						m_bFormation	{get{ return _bFormation;}}
	public bool						m_bCancel		{get{ return _bCancel;}}
	private bool					_bEventStartNg	= false;
	
	private ProfileBriefing			_profile;
	private int						_exitCommand	= NEXT_NOT_SELECT;
	public int						m_exitCommand	{get{ return _exitCommand;}}
	public bool						m_bEventStartNg{get{ return _bEventStartNg;}}
	private AreaCampInfo			_campInfo;
	private bool					_bWingMode = false;
	public bool						m_bWingMode {
		get{
			return _bWingMode;
		}
	}

	private bool					_bInfoBoardSet = false;
	private string					_noticeText = "";
	private ParadeBriefingNotice	_paradeBriefingNotice = null;
	private AndroidBackKey			_backkey;
	
	private bool					_bSuccesClose = true;
	public bool						m_bSuccesClose { get{ return _bSuccesClose; } set{_bSuccesClose = value;}}
	
	private AccelerateOnOffSwitch _accelerateOnOffSwitch;
	private ParadeRuleInOut _paradeRuleInOut;
	protected SlayerMonsterIconView _slayerView;
	private SelectUseItem _selectUseItem;
	private ButtonBase _paradeSkipButton;
	private HasMonsterFullWindow _monsterFullWindow;
	private WindowYesNoWindow _windowEquipBuff;
	private GemRequestExtend _addCarriage;
	private GemRequestExtend _addEquip;
	private GemRequestStaminaRecover _staminaRecover;
	private WindowYesNoWindow _commonWindow;
	private WindowYesNoWindow _shortageStaminaWindow;
	private WindowYesNoWindow _confirmParadeSkipWindow;
	
	// Getメソッドは未定義
	protected static AsPoint _CHAR_WND_POS	= new AsPoint(CharaWnd.LARGE_R_CENTER_W, 568);
	
	public static List< int > getSoundResourceList() {
		return new List< int >() {
			55,
			46
		};
	}
	
	public ParadeBriefing(DisplayObjectContainer parent, ProfileBriefing profile, AreaCampInfo campInfo=null)
	{
		
		_parent			= parent;
		_profile		= profile;
		_campInfo		= campInfo;
	
		_bYes			= false;
		_bDecided		= false;
		_bInfoBoardSet	= false;
		_bEventStartNg	= false;
		_exitCommand	= NEXT_NOT_SELECT;
		
		m_bSuccesClose  = true;
		
		_noticeText = "";
		_paradeBriefingNotice = null;
		
		ResourceManager.getInstance().preloadArray(new System.Collections.ArrayList(BattleBase.m_aPreloadFileName));
		
		_step(_PHASE_LOADING);
	}

	public override void release() {
		if (_accelerateOnOffSwitch != null) {
			_accelerateOnOffSwitch.release();
		}
		_accelerateOnOffSwitch = null;

		if (_paradeRuleInOut != null) {
			_paradeRuleInOut.release();
		}
		_paradeRuleInOut = null;
		
		if (_slayerView != null) _slayerView.release();
		_slayerView = null;

		if (_baseMc != null ) {
			if (_baseMc.parent != null) {_baseMc.parent.removeChild(_baseMc);}
		}
		_baseMc = null;
		
		if (_paradeBriefingNotice != null) _paradeBriefingNotice.release();
		_paradeBriefingNotice = null;
		
		if (_backkey != null) { _backkey.release(); }
		_backkey = null;

		_releaseCampInfo();
	
		if (_imgWanted != null) _imgWanted.release();
		_imgWanted = null;
		if (_btnYes != null)	ButtonManager.getInstance().delButton(_btnYes, true);
		_btnYes	= null;
		if (_btnNo != null)		ButtonManager.getInstance().delButton(_btnNo, true);
		_btnNo	= null;
		if (_paradeSkipButton != null)	ButtonManager.getInstance().delButton(_paradeSkipButton, true);
		_paradeSkipButton = null;
		if (_btnFormation != null)	ButtonManager.getInstance().delButton(_btnFormation, true);
		_btnFormation = null;
		
		if (_monsterFullWindow != null) { _monsterFullWindow.release();	 _monsterFullWindow = null; }
		if (_windowEquipBuff != null) { _windowEquipBuff.release();	 _windowEquipBuff = null; }
		if (_addCarriage != null) { _addCarriage.release();	 _addCarriage = null; }
		if (_addEquip != null) { _addEquip.release();	 _addEquip = null; }
		if (_staminaRecover != null) { _staminaRecover.release();	 _staminaRecover = null; }
		
		_mcBossEffect	= null;
		_mcHuntEffect	= null;
		_mcDelivery	= null;		
		if (_imgItem != null) { _imgItem.Release(); }
		_imgItem = null;
		_mcMain	 		= null;
		
		if (_selectUseItem != null) { _selectUseItem.release(); }
		_selectUseItem = null;
		
		base.release();
	}
	
	private void _releaseCampInfo() {
		if (_campInfo != null) {
			_campInfo.infoEnd();
		}
		_campInfo = null;
	}
	
	public bool isEnd(){
		return _phase == _PHASE_END;
	}
	
	private void _exitCancel() {
		_exitCommand = CANCEL;	
		_bCancel = true;
		if (_phase == _PHASE_MONSTERBUFF || _phase == _PHASE_EQUIPBUFF) {
			_step(_PHASE_END);
		}else {
			_paradeRuleInOut.startOut();
			_step(_PHASE_DONE);
		}
	}
	
	public static void setLevelStar(MovieClip mc, int rank) {
		int n = (rank-1)/10;
		int n2	= rank - n*10;
		n2 = ZnUtils.max(ZnUtils.min(n2,10),0);
		n =  ZnUtils.max(ZnUtils.min(n,10),0);
		ZnUtils.StopLabel(mc.getChildByTree("starMc"), n2);
		if ((mc.getChildByTreeNullable("starMc.allPowStarXMc")) != null) {
			ZnUtils.StopLabel(mc.getChildByTree("starMc.allPowStarXMc"), "star"+(n));
		}
	}
	
	private void _exitFormation() {
		ProfileSystem.getInstance().setParadeBriefingData(_profile, ProfileSystem.m_profileUser.m_toBaseId, _noticeText);
		_exitCommand = NEXT_FORMATION;
		_step(_PHASE_END);
	}
	//-------------------------------------------------
	private void _step(int phase) {
		if (_phase != phase) {
			_phase = phase;
			switch (phase) {
			case _PHASE_LOADING:		_stepLoading();			break;
			case _PHASE_MONSTERBUFF:		_stepMonsterBuff();			break;
			case _PHASE_EQUIPBUFF:		_stepEquipBuff();			break;
			case _PHASE_IN:				_stepIn();				break;
			case _PHASE_SELECT:			_stepSelect();			break;
			case _PHASE_STAMINA:		_stepStamina();			break;
			case _PHASE_DONE:			_stepDone();			break;
			case _PHASE_OUT:			_stepOut();				break;
			case _PHASE_ADD_CARRIAGE:	_stepAddCarriage();		break;
			case _PHASE_ADD_EQUIP_BOX:	_stepAddEquipBox();		break;
			case _PHASE_HEAL_STAMINA:	_stepHealStamina();		break;
			case _PHASE_NOTICE_MESSAGE:	_stepNoticeMessage();	break;
			case _PHASE_CHECK_TIME :	_stepCheckTime();			break;
			case _PHASE_SELECT_ITEM:	_stepSelectItem();			break;
			case _PHASE_END:			_stepEnd();				break;
			}
		}
	}
	//-------------------------------------------------
	public bool control() {
		switch (_phase) {
		case _PHASE_LOADING:	_controlLoading();		break;
		case _PHASE_MONSTERBUFF:	_controlMonsterBuff();		break;
		case _PHASE_EQUIPBUFF:	_controlEquipBuff();		break;
		case _PHASE_IN:			_controlIn();			break;
		case _PHASE_SELECT:		_controlSelect();		break;
		case _PHASE_STAMINA:	_controlStamina();		break;
		case _PHASE_DONE:		_controlDone();			break;
		case _PHASE_OUT:		_controlOut();			break;
		case _PHASE_ADD_CARRIAGE:	_controlAddCarriage();	break;
		case _PHASE_ADD_EQUIP_BOX:	_controlAddEquipBox();		break;
		case _PHASE_HEAL_STAMINA:	_controlHealStamina();		break;
		case _PHASE_NOTICE_MESSAGE:	_controlNoticeMessage();	break;
		case _PHASE_CHECK_TIME:		_controlCheckTime();		break;
		case _PHASE_SELECT_ITEM:	_controlSelectItem();		break;
		case _PHASE_END:		return false;
		}
				
		if (_paradeBriefingNotice != null) {
			_paradeBriefingNotice.control();
		}
		
		if (_selectUseItem != null) {
			_selectUseItem.control();
		}

		if( _confirmParadeSkipWindow!=null ){
			_confirmParadeSkipWindow.control();
		}
		
		return true;
	}

	//------------------------------------------------
	private void _stepLoading() {
		ResourceManager.getInstance().load("Event/Chr/Hand.swf");
		ResourceManager.getInstance().load("UserInterface/UI_BriefingWindow.swf");
		if (!ProfileSystem.getInstance().isSystemSwitch(5)) {
			ResourceManager.getInstance().load("UserInterface/UI_UseItemList.swf");
		}
	}
	//-------------------------------------------------
	private void _controlLoading() {
		if (ResourceManager.getInstance().isLoaded("")) {
			_step(_PHASE_MONSTERBUFF);
		}
	}
	//-------------------------------------------------
	private void _stepMonsterBuff() {
		if (HasMonsterFullWindow.isMonsterFull()) {
			_monsterFullWindow = new	HasMonsterFullWindow(_cbCloseBoxFullPopup, MessageManager.getInstance().getMessage(1898));
		}else {
			_step(_PHASE_EQUIPBUFF);
		}
	}
	private void _controlMonsterBuff() {
	}
	private void _cbCloseBoxFullPopup(bool wasExtendBox, bool wasSynthe, bool wasSell, bool wasClose) {
		_monsterFullWindow.release();
		_monsterFullWindow = null;
		if (wasExtendBox) {
			_step(_PHASE_ADD_CARRIAGE);
		}else if (wasSynthe) {
			_exitCommand = NEXT_STNTH_MONS;
			_step(_PHASE_END);
		}else if (wasSell) {
			_exitCommand = NEXT_FAREWELL;
			_step(_PHASE_END);
		}else if (wasClose) {
			_exitCancel();
		}
	}
	//-------------------------------------------------
	private void _stepEquipBuff() {
		if (ProfileSystem.m_profileUser.m_aEquipItem.Count > ProfileSystem.m_profileUser.m_equipMax) {
			WindowYesNoWindowConfig conf = new WindowYesNoWindowConfig();
			conf.addTitle(2119);
			conf.addClosedCallback(_cbClosedEquipBuff);
			if (_isMimic()) {
				conf.addTexts(new string[] {
						MessageManager.getInstance().getMessage(2120),
					});
				conf.add3ChoiceButton(2000, 708, 10);
			}else {
				conf.addTexts(new string[] {
						MessageManager.getInstance().getMessage(2121),
					});
				conf.add2ChoiceButton(10, 708);
			}
			_windowEquipBuff = new WindowYesNoWindow(conf);
		}else{
			_step(_PHASE_IN);
		}
	}
	private void _controlEquipBuff() {
	}
	private bool _isMimic() {
		return !ProfileSystem.getInstance().isSystemSwitch(1);
	}
	private void _cbClosedEquipBuff(WindowYesNoWindow window) {
		if (_isMimic()) {
			if (window.m_bWasChoiceA) {
				_exitCommand = NEXT_STNTH_EQUIP;
				_step(_PHASE_END);
			}else if (window.m_bWasChoiceB) {
				_step(_PHASE_ADD_EQUIP_BOX);
			}else if (window.m_bWasChoiceC) {
				_exitCancel();
			}
		}else {
			if (window.m_bWasChoiceB) {
				_step(_PHASE_ADD_EQUIP_BOX);
			}else if (window.m_bWasChoiceA) {
				_exitCancel();
			}
		}
	}
	
	
	//-------------------------------------------------
	private void _init() {
		_baseMc = ResourceManager.getInstance().createResource("BriefingWindowMc", "UserInterface/UI_BriefingWindow.swf");
		_parent.addChild(_baseMc);
		
		_mcBossEffect	= _baseMc.getChildByName("enemyEffecMc") as MovieClip;
		_mcHuntEffect	= _baseMc.getChildByName("questEffecMc") as MovieClip;
		_mcDelivery	    = _baseMc.getChildByName("questItemMc") as MovieClip;
		_mcMain			= _baseMc.getChildByTree("windowSetMc") as MovieClip;
		TextControl.setText(_mcMain.getChildByTree("titleBarAnimMc.titleBarMc.titleMc.textDt"), _profile.m_title);
				
		MovieClip mcLevel	= _mcMain.getChildByTree("textBardAnimMc.textBard1Mc.levelMc") as MovieClip;
		MovieClip mcBg		= _mcMain.getChildByTree("bgGraMc") as MovieClip;
		ZnUtils.StopLabel(mcLevel, _profile.m_type == TYPE_PARADE ? "parade" : "event");
		switch (_profile.m_type) {
		case TYPE_PARADE:
			setLevelStar(mcLevel, _profile.m_level);
			TextControl.setIdText(mcLevel.getChildByTree("titleMc.textDt") as TextField, 1874);
			if (_campInfo != null) {
				_campInfo.infoStart(_mcMain.getChildByName("InfoboardAnimMc") as DisplayObjectContainer
					, AreaCampInfo.TYPE_BRIEFING, _cbExitInfo, false, true);
			}
			break;
		case TYPE_EVENT:
			ProfileEventBriefing p	= _profile as ProfileEventBriefing;
			TextControl.setText(mcLevel.getChildByTree("levelMc.levelDt") as TextField, p.m_name);
			if (_profile.m_bossData != null) {
				_mcMain.getChildByName("textBardAnimMc").visible	= false;
			}
			ZnUtils.StopLabel(mcBg, "event");
			_mcMain.getChildByTree("monter_b").visible	= false;
			_mcMain.getChildByTree("monter_f").visible	= false;
			break;
		}
		string s = MessageManager.getInstance().getMessage(1915) + ZnUtils.str2zenkaku(_profile.m_waveNum.ToString());
		TextControl.setText(_mcMain.getChildByTree("textBardAnimMc.textBard2Mc.textMc.textDt"), s);
		
		// 討伐
		bool bSetItem		= false;
		if (_profile.m_bossData != null) {
			BriefingBossData p	= _profile.m_bossData;
			TextControl.setIdText(_mcMain.getChildByTree("textBardMc.textBard1Mc.levelMc.levelDt"), 1875);
			TextControl.setText(_mcMain.getChildByTree("textBardMc.textBard2Mc.textMc.textDt"), p.m_bossName);
			bSetItem	= true;
		}
		
		// 指名手配
		if (_profile.m_huntData != null && !bSetItem) {
			BriefingHuntData p	= _profile.m_huntData;
			MovieClip mc = _mcMain.getChildByTree("wantedMonsAnimMc.wantedMonsMc.monsnull") as MovieClip;
			DisplayObjectContainer guide = mc.getChildByName("guideMc") as DisplayObjectContainer;
			int imgSize	=  (int)guide.width;
			guide.visible = false;
			_imgWanted	= new MonsterImageIcon(p.m_monsId);
			_imgWanted.m_bFlipX	= true;
			_imgWanted.setIconCenter();
			_imgWanted.setIconSize(imgSize);
			_imgWanted.setParent(mc, -1);
			TextControl.setText(_mcMain.getChildByTree("wantedMonsAnimMc.wantedMonsMc.numMc.numDt") as TextField
				, Printf.printf(MessageManager.getInstance().getMessage(1894), p.m_huntCount, p.m_huntMax));
			bSetItem	= true;
		}
		// 素材きぼう  -> -7
		if (_profile.m_DeliveryHunt != null && !bSetItem) {
			var item = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(_profile.m_DeliveryHunt.m_dropItem);
			_imgItem	= new ItemIcon(item.m_spec);
			var mcDeli = _mcMain.getChildByTree("wantedMonsAnimMc.wantedMonsMc.monsnull") as MovieClip;
			mcDeli.addChild(_imgItem);
			TextControl.setText(_mcMain.getChildByTree("wantedMonsAnimMc.wantedMonsMc.numMc.numDt") as TextField
				, item.m_name);
			var guide = mcDeli.getChildByName("guideMc") as DisplayObjectContainer;
			guide.visible = false;
			bSetItem = true;
		}
		
		// Header
		MovieClip mcTitleBar	= _mcMain.getChildByTree("titleBarAnimMc.titleBarMc") as MovieClip;
		MovieClip mcExcNotice	= mcTitleBar.getChildByName("expNotesMc") as MovieClip;
		if (_profile.m_eventKind == 5) {
			TextControl.setIdText(mcExcNotice.getChildByTree("textMc.textDt") as TextField, 1886);	
		}else {
			mcExcNotice.visible = false;
		}
		
		// チームスキル/チームブースト発動
		DisplayObject mcTeamSpIcon	= _baseMc.getChildByTree("windowSetMc.titleBarAnimMc.titleBarMc.teamSPIconMc"); 
		mcTeamSpIcon.visible	= false;
		if (_profile is ProfileEventBriefing) {
			var pEvent	= _profile as ProfileEventBriefing;
			if (pEvent.m_partyComment != string.Empty || pEvent.m_enemyComment != string.Empty) {
				MovieClip mcSet	= mcTitleBar.getChildByTree("captionSetMc") as MovieClip;
				ZnUtils.StopLabel(mcTitleBar, "captionON");
				if (pEvent.m_partyComment != string.Empty && pEvent.m_enemyComment != string.Empty) {
					ZnUtils.StopLabel(mcSet, "two");
					_setCommnet(mcSet.getChildByName("caption2Mc") as MovieClip
						, TextControl.createColorTag(0x00aaFF)+MessageManager.getInstance().getMessage(1896), pEvent.m_partyComment);
					_setCommnet(mcSet.getChildByName("caption1Mc") as MovieClip
						, TextControl.createColorTag(0xFF0000)+MessageManager.getInstance().getMessage(1895), pEvent.m_enemyComment);
				}else {
					ZnUtils.StopLabel(mcSet, "one");
					string msg		= (pEvent.m_partyComment != string.Empty ? pEvent.m_partyComment : pEvent.m_enemyComment);
					uint colorValue	= (uint)(pEvent.m_partyComment != string.Empty ? 0x00aaFF : 0xFF0000);
					int titleMsgId		= pEvent.m_partyComment != string.Empty ? 1896 : 1895;
					_setCommnet(mcSet.getChildByName("caption1Mc") as MovieClip
						, TextControl.createColorTag(colorValue)+MessageManager.getInstance().getMessage(titleMsgId), msg);
				}
			}
			if (!pEvent.m_bUseHeal) {
				mcExcNotice.visible	= true;// ようせいスカウトを使用不可
				TextControl.setIdText(mcExcNotice.getChildByTree("textMc.textDt") as TextField, 1897);	
			}
			mcTeamSpIcon.visible	= 0 < pEvent.m_teamEffectTextList.Count;
		}
		// 出陣確定
		TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.YesBtn.textMc.textDt"), 1892);
		_btnYes		= ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.YesBtn"), _cbBtnYes);
		
		// もどる
		TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.noBtn.textMc.textDt") , 12);
		_btnNo		= ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.noBtn"), _cbBtnNo);
		
		//パレードスキップボタン
		TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.paradeSkipButton.textMc.textDt") , 2730);
		_paradeSkipButton = ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.paradeSkipButton"), _onTapParadeSkipButton);
		_paradeSkipButton.visible( false );

		// 出陣準備に変更
		(_baseMc.getChildByTree("windowSetMc.formationBtnMc") as MovieClip).visible = false;
		if ( !ProfileSystem.getInstance().isSystemSwitch(5) ) {
			(_baseMc.getChildByTree("windowSetMc.formationBtnMc") as MovieClip).visible = true;
			TextControl.setIdText(_baseMc.getChildByTree("windowSetMc.formationBtnMc.textMc.textDt") , 153);
			_btnFormation		= ButtonManager.getInstance().createButton(_baseMc.getChildByTree("windowSetMc.formationBtnMc"), _cbFormation);
		}
		
		_backkey	= new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_btnNo);
		
		// パレードルール
		_paradeRuleInOut = new ParadeRuleInOut(_baseMc.getChildByTree("parardeRuleMc") as MovieClip, _profile.m_paradeRule);

		// スロットボーナス
		_slayerView = new SlayerMonsterIconView(_baseMc.getChildByTree("windowSetMc.bonusMonsterMc") as MovieClip, _profile.m_slayerMonster);

		//	加速ボタンの初期化
		_accelerateOnOffSwitch=new AccelerateOnOffSwitch( _baseMc.getChildByTree("windowSetMc.speedUpBtn") as MovieClip );
		
		_enableButton(false);
	}
	
	private void _setCommnet(MovieClip mc, string title, string comment) {
		comment = comment.Replace("[br]", "　");
		TextControl.setText(mc.getChildByTree("titleMc.textDt"), title);
		TextControl.setText(mc.getChildByTree("text1Mc.textDt"), comment);
	}
	private void _cbExitInfo(bool b) {
		_bWingMode = b;
		_enableButton(false);
		_bDecided = true;
		_releaseCampInfo();
	}

	//-------------------------------------------------
	private void _stepIn() {
		// メインウィンドウ
		_init();
		ZnUtils.playLabel(_baseMc, _LABEL_IN);
		_paradeRuleInOut.startIn();
	}
	//-------------------------------------------------
	private void _controlIn() {
		if (_baseMc.currentFrameLabel() == _LABEL_STAY) {
			_step(_PHASE_SELECT);
		}
	}
	//-------------------------------------------------
	private void _stepSelect() {
		if (!_bDecided) {
			ZnUtils.playLabel(_mcMain, _LABEL_IN);
			ZnUtils.playLabel(_mcMain.getChildByTree("titleBarAnimMc"), _LABEL_IN);
			AsSoundManager.getInstance().playSe(55, 1, 2, 0);		
		}
		_bDecided			= false;
		_bYes				= false;
		_bFormation			= false;
		_enableButton(true);
	}
	//-------------------------------------------------
	private void _controlSelect() {
		//	Boss設定	: ベースのフレームラベルがstayで、TitleBarのフレームラベルがendで、_pvicEffectのフレームがstart
		if (_profile.m_type == TYPE_PARADE && _profile.m_bossData != null 
		 && _baseMc.currentFrameLabel() == _LABEL_STAY && _mcMain.getChildByTree("titleBarAnimMc").currentFrameLabel() == _LABEL_END
		 && _mcBossEffect.currentFrameLabel() == "stop") {
			ZnUtils.playLabel(_mcBossEffect, _LABEL_IN);
			ZnUtils.playLabel(_baseMc, _LABEL_SHAKE);
			ZnUtils.playLabel(_mcMain.getChildByName("textBardAnimMc"), _LABEL_IN);
			AsSoundManager.getInstance().playSe(46, 1, 2, 0);
		}
		//	指名手配設定
		if (_profile.m_huntData != null && !_bInfoBoardSet && _baseMc.currentFrameLabel() == _LABEL_STAY) {
			_paradeSkipButton.visible( true );  //手配書出た時にスキップ文字も出す!
			if (_mcMain.getChildByTree("titleBarAnimMc").currentFrameLabel() == _LABEL_END
			 && _mcHuntEffect.currentFrameLabel() == "stop") {
				ZnUtils.playLabel(_mcHuntEffect, _LABEL_IN);
				ZnUtils.playLabel(_baseMc, _LABEL_SHAKE2);
				ZnUtils.playLabel(_mcMain.getChildByName("wantedMonsAnimMc"), _LABEL_IN);
				AsSoundManager.getInstance().playSe(46, 1, 2, 0);
				_bInfoBoardSet = true;
			}
		}
		//  素材きぼう -> -7
		if (_profile.m_DeliveryHunt != null && !_bInfoBoardSet) {
			if (_baseMc.currentFrameLabel() == _LABEL_STAY && _mcMain.getChildByTree("titleBarAnimMc").currentFrameLabel() == _LABEL_END
			 && _mcDelivery.currentFrameLabel() == "stop") {
				ZnUtils.playLabel(_mcDelivery, _LABEL_IN);
				ZnUtils.playLabel(_baseMc, _LABEL_SHAKE2);
				ZnUtils.playLabel(_mcMain.getChildByName("wantedMonsAnimMc"), _LABEL_IN);
				AsSoundManager.getInstance().playSe(46, 1, 2, 0);
				_bInfoBoardSet = true;
			}
		}
		
		if (_bDecided) {
			if (_bYes) {
				_step(_PHASE_NOTICE_MESSAGE);
			}
			else if (_bFormation) {
				_exitFormation();
			}
			else {
				_exitCancel();
			}
		}
	}
	//-------------------------------------------------
	// スタミナ不足
	private void _stepStamina() {
		_shortageStaminaWindow = SelectUseItem.OpenShortageStaminaWindow(_cbCloseShortageStaminaWindow);
	}

	private void _controlStamina() {
		if (_shortageStaminaWindow != null) {
			_shortageStaminaWindow.control();
		}
	}
	
	private void _cbCloseShortageStaminaWindow(WindowYesNoWindow window) {
		if (_shortageStaminaWindow.m_bWasChoiceB) {
			_step(_PHASE_HEAL_STAMINA);
		}else if(_shortageStaminaWindow.m_bWasChoiceA){
			_step(_PHASE_SELECT_ITEM);
		}else{
			_step(_PHASE_SELECT);
		}

		_shortageStaminaWindow.release();
		_shortageStaminaWindow = null;
	}
	//-------------------------------------------------
	private void _stepDone() {
		ProfileSystem.m_profileUser.m_briefing	= _profile;
	}
	//-------------------------------------------------
	private void _controlDone() {
		_step(_PHASE_OUT);
	}
	//-------------------------------------------------
	private void _stepOut() {
		_enableButton(false);
		if (_exitCommand == NEXT_START && !_bSuccesClose) {
			_step(_PHASE_END);
		}else {
			ZnUtils.playLabel(_baseMc, _LABEL_OUT);
		}
	}
	//-------------------------------------------------
	private void _controlOut() {
		if (_baseMc.currentFrameLabel() == _LABEL_END) {
			_step(_PHASE_END);
		}
	}
	//-------------------------------------------------
	private void _stepAddCarriage() {
		_addCarriage	= new GemRequestExtend(_cbEndAddCarriage, 0);
	}
	//-------------------------------------------------
	private void _controlAddCarriage() {
		_addCarriage.control();
		if (_addCarriage.m_bEnd) {
			_addCarriage.release();
			_addCarriage	= null;
			_step(_PHASE_MONSTERBUFF);
		}
	}
	//-------------------------------------------------
	private void _cbEndAddCarriage() {
	}
	//-------------------------------------------------
	private void _stepAddEquipBox() {
		_addEquip	= new GemRequestExtend(_cbEndAddEquipBox, 2);
	}
	//-------------------------------------------------
	private void _controlAddEquipBox() {
		_addEquip.control();
		if (_addEquip.m_bEnd) {
			_addEquip.release();
			_addEquip	= null;
			_step(_PHASE_EQUIPBUFF);
		}
	}
	//-------------------------------------------------
	private void _cbEndAddEquipBox() {
	}
	//-------------------------------------------------
	private void _stepHealStamina() {
		_staminaRecover	= new GemRequestStaminaRecover(_cbEndStaminaRecover);
	}
	//-------------------------------------------------
	private void _controlHealStamina() {
		_staminaRecover.control();
		if (_staminaRecover.m_bEnd) {
			_staminaRecover.release();
			_staminaRecover	= null;
			_step(_PHASE_SELECT);
		}
	}
	//-------------------------------------------------
	private void _cbEndStaminaRecover() {
	}
	//------------------------------------------------
	private void _stepNoticeMessage() {
		if (_noticeText != string.Empty) {
			if (_paradeBriefingNotice == null) _paradeBriefingNotice = new ParadeBriefingNotice(_noticeText);
			_paradeBriefingNotice.open();
		}else {
			_gotoParadeCheck();
		}
	}
	
	private void _controlNoticeMessage() {
		if (_paradeBriefingNotice != null && _paradeBriefingNotice.isbEnd()) {
			if (_paradeBriefingNotice.m_bYes) {
				_gotoParadeCheck();
			}else {
				_step(_PHASE_SELECT);
			}
		}
	}
	//------------------------------------------------
	
	private void _gotoParadeCheck() {
		//スタミナが足りているか確認
		if(ProfileSystem.m_profileUser.m_move >=_profile.m_stamina){
			if (_profile.m_bCheck) {
				//イベントが飛ばされていないか
				_step(_PHASE_CHECK_TIME); // イベント時間が飛んでないかチェック
			}else {
				_exitCommand = NEXT_START;
				_step(_PHASE_DONE);
			}
		}else{
			_step(_PHASE_STAMINA); // スタミナボックスへ
		}
	}
	//-------------------------------------------------
	private void _stepCheckTime() {
		// チェック
		NetMediator.getInstance().request(new NetTaskEventListCheckTime(_cbNetTaskCheck, _profile as ProfileEventBriefing));
	}
	//-------------------------------------------------
	private void _controlCheckTime() {
		if (_commonWindow != null) _commonWindow.control();
	}
	//-------------------------------------------------
	private void _cbNetTaskCheck(NetResult cevent) {
		int result				= AScomp.toInt(cevent.data["result"]);
		if (result == 0) {
			ProfileSystem.m_profileUser.m_move	-= _profile.m_stamina;
			_exitCommand = NEXT_START;
			_step(_PHASE_DONE);
		}else {
			_commonWindow	= new WindowYesNoWindow(new WindowYesNoWindowConfig()
					.addTitle( 1913 )
					.addTexts( new int[]{ 1914 } )
					.addCloseButton( 1888 )
					.addClosedCallback( _cbCloseCheckTimeError )
				);
			_bEventStartNg	= true;
		}
	}
	
	private void _cbCloseCheckTimeError(WindowYesNoWindow window) {
		_commonWindow.release();
		_commonWindow = null;
		_exitCancel();
	}
	//-------------------------------------------------
	private void _stepEnd() {
	}
	//-------------------------------------------------
	private void _cbBtnYes(ButtonBase btn, AsPoint pos) {
		_enableButton(false);
		_bYes			= true;
		_bDecided		= true;
		_bFormation = false;
	}
	private void _cbBtnNo(ButtonBase btn, AsPoint pos) {
		_enableButton(false);
		_bDecided		= true;
	}
	private void _cbFormation(ButtonBase btn, AsPoint pos) {
		_enableButton(false);
		_bYes = false;
		_bDecided		= true;
		_bFormation = true;
	}
	private void _enableButton(bool sw) {
		if (_btnYes != null)	_btnYes.enable(sw);
		if (_btnNo != null)		_btnNo.enable(sw);
		if (_btnFormation != null)		_btnFormation.enable(sw);
		if (_accelerateOnOffSwitch != null) {
			_accelerateOnOffSwitch.enable(sw);
		}
		if (_paradeSkipButton != null) { _paradeSkipButton.enable( sw ); }
	}
	
	// くんれん場予告通知セット
	public void setNotice(string notice) {
		_noticeText		= notice;
	}

	//	----------アイテム使用-------------
	private void _stepSelectItem(){
		_selectUseItem=new SelectUseItem(ProcessMain.getInstance().getPriority( (int)ProcessMain.PR_KIND.SELECT_USE_ITEM1 ));
	}
	//-------------------------------------------------
	private void _controlSelectItem(){
		if(_selectUseItem.m_isClose==true){
			_selectUseItem.release();
			_selectUseItem=null;
			_step(_PHASE_SELECT);
		}
	}

	//---------パレードスキップ関連-------------
	private void _onTapParadeSkipButton( ButtonBase buttonbase , AsPoint pt ){
		string msg;
		WindowYesNoWindowConfig winConfig = new WindowYesNoWindowConfig();
		if ( BattleSkipJourney.canUseParadeSkipItem( ProfileSystem.m_profileUser ) ) {
			msg = MessageManager.getInstance().getMessage( 2731 );
			winConfig.addYesNoButton( 1, 2 );
		}else if( BattleSkipJourney.canUseParadeSkipGem( ProfileSystem.m_profileUser ) ) {
			msg = Printf.printf( MessageManager.getInstance().getMessage( 2732 ), 30 );
			winConfig.addYesNoButton( 1, 2 );
		}else{
			msg = Printf.printf( MessageManager.getInstance().getMessage( 2733 ), 30 );
			winConfig.addCloseButton( 10 );
		}

		_confirmParadeSkipWindow = new WindowYesNoWindow( winConfig
			.addTexts( new string[]{ msg } )
			.addClosedCallback( _onConfirmedParadeSkip )
		);
	}

	protected void _onConfirmedParadeSkip( WindowYesNoWindow window ){
		if( window.m_bWasYes ){
			_exitCommand = ParadeBriefing.NEXT_BATTLE_SKIP;
			_step( _PHASE_END );
		}

		//クローズ時とキャンセルの扱いが同じ
		_confirmParadeSkipWindow.release();
		_confirmParadeSkipWindow = null;
	}
}
