/*
 * Carriage creature wrapping a CarriageBase movie. On construction it seeds the carriage HP in the
 * battle params from the user profile. It forwards avatar, arrow and motion calls to CarriageBase
 * and copies its map position onto the movie in controlAft. A monster hit starts a damage phase
 * that shows a caption for 60 control frames and blocks motion changes meanwhile. The hit reports
 * the new HP in a BATEVENT_CARRIAGE_DAMAGE event instead of storing it. A list of warning monster
 * ids keeps a warning caption up while non-empty. A list of coffin monster ids decides how far
 * left of the carriage each coffin sits. Pause nests through the base counter and reaches
 * CarriageBase only when the overall state flips.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class CreatureCarriage : CreatureBase
{
	// 馬車動作
	public const int MOTION_STOP = 0;
	public const int MOTION_WALK = 1;
	public const int MOTION_DAMAGE = 2;
	public const int MOTION_PARADE = 3;		// 止まってパレードの構え

	// ダメージキャプション
	public const int DAMAGE_CAPTION_X = 32;
	public const int DAMAGE_CAPTION_Y = 250;

	/// <summary>
	/// Screen position of the warning caption.
	/// </summary>
	public const int WARNING_CAPTION_X = 512;
	public const int WARNING_CAPTION_Y = 94;

	// スワップ ID
	protected const int ID_CAPTION_CART_DAMAGE = 0;
	/// <summary>
	/// Indexes into getSwfPath(); both entries name the same swf.
	/// </summary>
	protected const int ID_CAPTION_CART_WARNING = 1;

	// 馬車ムービー
	private CarriageBase _carriageBase;

	// 警告モンスターリスト
	private ArrayList _aWarningMons;

	// キャプションエフェクト
	private EffectInStayOut _warningEffect;
	/// <summary>
	/// Set while the damage caption is up. It is dropped after playOut, and the effect manager
	/// keeps the effect.
	/// </summary>
	private EffectInStayOut _dangerEffect;
	/// <summary>
	/// Countdown in control calls until the damage caption ends; each new hit resets it to 60.
	/// </summary>
	private int _captionTime;

	private int _nextMotion;

	/// <summary>
	/// Holds one of the MOTION_* values. control() switches on it, and only _addDamageEffect and
	/// the caption countdown change it.
	/// </summary>
	private int _phase;	//待機、再生、ダメージ

	/// <summary>
	/// The pause state last passed to CarriageBase, used to send only changes.
	/// </summary>
	private bool _bPause;

	// 影 
	protected Sprite _shadowSpr;

	// 棺桶付きモンスター
	protected ArrayList _aCoffin;	//int

	// 当たり判定
	protected Sprite _dbBoxSpr;

	// ============================
	// インスタンス化、解放
	// ============================
	// コンストラクタ
	public CreatureCarriage(CreatureManager manager) : base(manager, 2) {
		// CarriageBase must exist before changeMotion(MOTION_STOP) at the end of the constructor.
		// Building a carriage also resets m_hp_carriage in the battle params from the profile.
		_carriageBase = new CarriageBase();

		//xml
		manager.m_battleParam.m_hp_carriage = ProfileSystem.m_profileUser.m_carriage.getHP() ;

		// 座標
		_pos.x = BattleConfig.CARRIAGE_POSITION_X;
		_pos.y = BattleConfig.CARRIAGE_POSITION_Y;

		// モンスター警告リスト
		_aWarningMons = new ArrayList();

		// キャプションエフェクト
		_warningEffect = null;
		// Both captions are created lazily, on the first hit or the first warning monster.
		_dangerEffect = null;

		// 影
		_shadowSpr = new Sprite();

		// 棺桶
		_aCoffin = new ArrayList();

		// 動作を馬待機に
		changeMotion(MOTION_STOP);
	}

	// 解放
	public override void release() {
		// Detaches the shadow sprite from the layer that draw() attached it to.
		if (_shadowSpr.parent != null) {
			_shadowSpr.parent.removeChild(_shadowSpr);
		}

		if (_carriageBase != null) {
			_carriageBase.release();
		}
		_carriageBase = null;

		base.release();
	}

	// 再生するスワップのパスを返す
	public static ArrayList getSwfPath() {
		// A new list is built on each call, one entry per ID_CAPTION_* index.
		ArrayList aPath = new ArrayList(new string[] {
			"Caption/CaptionCart.swf",
			"Caption/CaptionCart.swf",
	});
		return aPath;
	}

	// ============================
	// プロパティ
	// ============================
	public override MovieClip getMc()				{	return	_carriageBase.m_baseMc ; }
	public override int m_classType		{	get { return CLASS_TYPE_CARRIAGE ; }	}
	/// <summary>
	/// Depth is the map y coordinate.
	/// </summary>
	public override float getDepth()	{	return _pos.y;	}

	/// <summary>
	/// The setter goes through _pause, so setting true twice needs two falses before the carriage
	/// resumes.
	/// </summary>
	public override	bool	m_bPause	{	get { return _pauseCount > 0; }
											set { _pause(value); }}

	/// <summary>
	/// Dead only when HP is exactly 0.
	/// </summary>
	public	bool	m_bDead	{	get { return _manager.m_battleParam.m_hp_carriage == 0 ; }	}

	public Sprite m_shadowSpr	{	get { return _shadowSpr;	}	}

	/// <summary>
	/// The getter maps the movie's origin to global space. The setter maps a global point into the
	/// parent's local space and replaces _pos with a new point.
	/// </summary>
	public override AsPoint	m_globalPos		{	get {	return new AsPoint(_carriageBase.m_baseMc.localToGlobal(new AsPoint().v)) ;	}
										set		{	_pos = new AsPoint(_carriageBase.m_baseMc.parent.globalToLocal(value.v) );	}	 }

	public	float	m_speed		{	get {	return	_carriageBase.m_speed ;	}	set	{_carriageBase.m_speed = value ;	}	}

	// 帰還位置（グローバル座標）
	public AsPoint getReturnGlobalPos() {
		// The movie must contain a child named return_pos.
		MovieClip returnMc = _carriageBase.m_baseMc.getChildByName("return_pos") as MovieClip;
		AsPoint pos = new AsPoint(returnMc.localToGlobal(new AsPoint().v));
		return pos;
	}

	// ゲーム開始処理
	public void procGameStart() { }

	// ゲーム終了処理
	public void procGameEnd() { }

	// アバターモーション
	public void avaterMotion(string label, object param = null) {
		// Avatar motions are ignored during the damage phase.
		if (_phase == MOTION_DAMAGE) {
			return;
		}
		_carriageBase.avaterMotion(label, param);
	}

	public void avaterEndMotion() {
		_carriageBase.avaterEndMotion();
	}

	public void setEndFrameGotoLabel(string label) {
		_carriageBase.setEndFrameGotoLabel(label);
	}

	public bool isAvaterMotionStop() {
		return _carriageBase.isAvaterMotionStop();
	}

	public bool m_bAvaterAutoMotionReturn	{	set {	_carriageBase.m_bAvaterAutoMotionReturn = value;	}	}

	public AsPoint getItemNullGlobalPos() {
		return _carriageBase.getItemNullGlobalPos();
	}

	public AsPoint getArrowGlobalPos() {
		return _carriageBase.getArrowGlobalPos();
	}

	public void changeArrowAnim(string label) {
		_carriageBase.changeArrowAnim(label);
	}

	public CarriageBase m_carriageBase	{	get {	return _carriageBase;	}	}

	// ポーズ処理
	protected override bool _pause(bool bPause) {
		// The base counts nested calls, and only a flip of the overall state reaches CarriageBase.
		// Example: two pause(true) calls give a count of 2 but one CarriageBase.pause(true).
		bool result = base._pause(bPause);
		if (_bPause != result) {
			_carriageBase.pause(result);
			_bPause = result;
		}
		return _bPause;
	}

	// ============================
	// フレームワーク
	// ============================

	// 動作
	public override void control() {

		// Only STOP, WALK and DAMAGE have handlers; PARADE falls through with no phase work.
		switch (_phase) {
			case MOTION_STOP:
				_stop();
				break;
			case MOTION_WALK:
				_play();
				break;
			case MOTION_DAMAGE:
				_damage();
				break;
		}

		// CarriageBase runs its own control every frame, whatever the phase.
		_carriageBase.control();

		// キャプション
		if (_dangerEffect != null) {
			_captionTime--;
			// Reached on the 60th control call after the last hit. The caption plays out and the
			// phase returns to MOTION_STOP, which lets changeMotion work again.
			if (_captionTime == 0) {
				_dangerEffect.playOut();
				// やられポーズ終了
				_phase = MOTION_STOP;
				_dangerEffect = null;			// エフェクトマネージャに任せる
			}
		}
	}

	// 後制動作
	public override void controlAft() {
		// Runs after control, so each frame ends with the movie at _pos.
		_carriageBase.m_baseMc.x = _pos.x;
		_carriageBase.m_baseMc.y = _pos.y;
	}

	// 描画
	public override void draw() {
		// 影
		_carriageBase.drawShadow(_shadowSpr);
		// The shadow is redrawn and attached to the depth field's shadow layer on every draw.
		_manager.m_battleParam.m_depthField.m_sprShadow.addChild(_shadowSpr);
	}

	// 動作
	public void _stop() {/*馬車棒立ち*/	}
	public void _play() {
		/*馬車動く*/
		if (_manager.m_battleParam.m_hp_carriage > 0) {
			float rate = _manager.m_battleParam.m_hp_carriage / ProfileSystem.m_profileUser.m_carriage.getHP();
			_carriageBase.m_baseMc.x = BattleConfig.CARRIAGE_POSITION_X * rate;
		}
	}
	public void _damage() { }

	// ============================
	// ============================


	// 馬車モーション変更
	public void changeMotion(int motion) {
		// While in the damage phase, no motion change is accepted; control() leaves the phase
		// when the damage caption ends.
		if (_phase == MOTION_DAMAGE) {
			return;
		}
		// A motion outside the four cases sends an empty label to setMotion.
		string label = string.Empty;			// ラベル
		switch (motion) {
			case MOTION_STOP:
				label = "stop";
				break;
			case MOTION_WALK:
				label = "walk";
				break;
			case MOTION_PARADE:
				label = "parade";
				break;
			case MOTION_DAMAGE:
				label = "damage";
				// The damage motion turns off automatic avatar motion return.
				m_bAvaterAutoMotionReturn = false;
				break;
		}
		_carriageBase.setMotion(label);
	}

	// 深度スケール
	public float getDepthScale() {
		// A fixed scale, independent of position.
		return 0.75f;
	}

	// ダメージ
	public void addDamage(BattleMonster fromMons, bool bFlash) {
		// Damage comes from the attacker's species data.
		int damageValue = fromMons.m_profMons.m_profSpecies.m_carriageDamage;
		if (_manager.m_bTutorialBattleMode) {
			// Example: HP 3 and damage 5 become damage 2, leaving 1.
			damageValue = ZnUtils.min(damageValue, _manager.m_battleParam.m_hp_carriage - 1);		// チュートリアルでは手持ち数が減ると先に進められない
		}
		// Must come before _addDamageEffect. That call sets the phase to MOTION_DAMAGE, after
		// which changeMotion would refuse and the damage label would never play.
		changeMotion(MOTION_DAMAGE);

		// ダメージエフェクト
		_addDamageEffect(fromMons, damageValue);

		// 馬車被ダメージのメッセージ
		string	msg = "馬車は\u3000ダメージを\u3000うけた" ;
		_manager.addMessage(msg);

		// 馬車耐久度をセット
		int hpValue = _manager.m_battleParam.m_hp_carriage - damageValue;
		// Example: HP 2 minus damage 5 gives 0. The value is not written to m_hp_carriage here; it
		// only travels in the dispatched event.
		if (hpValue < 0) {
			hpValue = 0;
		}

		//	ダメージイベントを送信
		dispatchEvent(new BattleEvent("BATEVENT_CARRIAGE_DAMAGE", fromMons, hpValue));
	}

	// 汎発 馬車防衛メッセージ
	public void setDefenceCarriageMessage(BattleMonster fromMons) {
		// （パートナー名 ）は アイテムを くべ かれらの いけにえを したが 馬車は きずつかない
		string	msg = MessageManager.getInstance().getMessage(1025) ;
		// The placeholder gets the attacker's nick.
		msg = AScomp.replace(msg, new RegexPack("/monster/", "g"), fromMons.m_nick);
		_manager.addMessage(msg);

		// 馬車に ダメージが ない ようだ
		_manager.addMessage(MessageManager.getInstance().getMessage(1026));

		// うごけー！
		msg = MessageManager.getInstance().getMessage(1027);
		_manager.addMessage(msg);
	}

	// ダメージエフェクトを作成
	protected void _addDamageEffect(BattleMonster fromMons, int damagePoint) {
		// Repeated hits reuse the caption already shown and only restart its countdown.
		if (_dangerEffect == null) {
			_dangerEffect = new EffectInStayOut(ResourceManager.getInstance().createResource("CartDamageMc", (string)getSwfPath()[ID_CAPTION_CART_DAMAGE])
							, _manager.m_battleParam.getPrioritySpr(113)
							, new AsPoint(CreatureCarriage.DAMAGE_CAPTION_X, CreatureCarriage.DAMAGE_CAPTION_Y)
							);
			_manager.m_effectManager.addEffect(_dangerEffect);
			_dangerEffect.playIn();
		}
		// 60 control calls of caption time. The hit effect uses the carriage's damage rectangle
		// and current HP, and the phase then switches to MOTION_DAMAGE.
		_captionTime = 60;

		// エフェクト
		_hitEffect(_carriageBase.m_damageGlobalRect, damagePoint, 1,
						_manager.m_battleParam.m_hp_carriage ,true, false,0,false, damagePoint, false, 0, false);

		// やられポーズへ
		_phase = MOTION_DAMAGE;
	}

	// 棺桶付きのモンスターを追加
	public float addCoffin(BattleMonster monster) {
		// Ids are appended in arrival order, which decides each coffin's offset.
		_aCoffin.Add(monster.m_uniqId);
		// 棺桶の位置を変更
		return getCoffinPos(monster);
	}

	// 棺桶付きのモンスターを削除
	public void delCoffin(BattleMonster monster) {
		for (int i = 0; i < _aCoffin.Count; i++) {
			// Removes the first matching id only. Later coffins keep their offsets, because
			// positions are not recomputed.
			int id = AScomp.toInt(_aCoffin[i]);
			if (id == monster.m_uniqId) {
				AScomp.splice(_aCoffin, i, 1);
				// 棺桶の位置を変更するとわかりにくくなるので、消さない
				break;
			}
		}
	}

	// 棺桶の位置更新
	public float getCoffinPos(BattleMonster monster) {
		// Starts at the carriage's left edge in its parent, subtracts the widths of coffins added
		// earlier, then subtracts this monster's own right bound. Example: left 300, one earlier
		// width 40, own right 20 gives 240. If the monster is not listed, every listed width is
		// subtracted.
		Rectangle rect = getMc().getBounds(getMc().parent);			// 基点
		float coffinPos = rect.left;
		foreach (int uniqId in _aCoffin) {
			if (uniqId != monster.m_uniqId) {
				// Every listed id must resolve to a monster with a movie clip.
				BattleMonster mons = _manager.getMonster(uniqId);
				coffinPos -= mons.getMc().getBounds(mons.getMc()).width;
			}
			else {
				break;
			}
		}

		// 自分が存在している場合は、足す
		if (monster != null) {
			rect = monster.getMc().getBounds(monster.getMc());
			coffinPos -= rect.right;
		}
		return coffinPos;
	}

	// 警告モンスターを追加
	public void addWarningMonster(int id) {
		// Duplicates are ignored, and the caption updates only when the list changes.
		int index = AScomp.indexOf(_aWarningMons, id);
		if (index < 0) {
			// 未登録だった
			_aWarningMons.Add(id);
			_updateCaptionCarriageWarning();
		}
	}

	// 警告モンスターを削除
	public void removeWarningMonster(int id) {
		// Only ids present in the list trigger removal and a caption update.
		int index = AScomp.indexOf(_aWarningMons, id);
		if (index >= 0) {
			// 見つかったので削除
			AScomp.splice(_aWarningMons, index, 1);
			_updateCaptionCarriageWarning();
		}
	}

	// キャプション更新
	public void _updateCaptionCarriageWarning() {
		// The caption stays up while any warning monster is listed. It is created and played in
		// once, then played out and forgotten when the list empties.
		bool bView = (_aWarningMons.Count > 0) ? true : false;
		if (bView) {
			// 表示準備
			if (_warningEffect == null) {
				_warningEffect = new EffectInStayOut(ResourceManager.getInstance().createResource("CartWarningMc", (string)getSwfPath()[ID_CAPTION_CART_WARNING])
								, _manager.m_battleParam.getPrioritySpr(113)
								, new AsPoint(CreatureCarriage.WARNING_CAPTION_X, CreatureCarriage.WARNING_CAPTION_Y)
								);
				_manager.m_effectManager.addEffect(_warningEffect);
				_warningEffect.playIn();
			}
		}
		else {
			if (_warningEffect != null) {
				// 消滅準備
				_warningEffect.playOut();
				_warningEffect = null;
			}
		}
	}

	// カウンターアイコン更新
	public void updateCounterIcon() {
		// 一旦全て削除する
		delCounterIcon();
	}

	// 状態異常解除処理
	public void delCounterIcon() {
		// updateCounterIcon also ends up here, so both clear every icon.
		_carriageBase.delIcon();
	}

	// デバッグ用、当たり判定描画
	protected void _dbDrawBox() {
	}
}
