/*
 * Models one player slot in a multiplayer lobby room. The constructor reads the player from a
 * received Hashtable. The send methods pack this player's ready flag, emote, selection or monster
 * for MultiNetworkManager.sendRoomData. The set and update methods apply received values to the
 * slot's MovieClip m_mc. An m_monsterId of -1 means no monster is chosen, and most display steps
 * check it together with m_mc. The nested classes hold the monster's status, skills and traits and
 * convert them to and from ArrayLists for the network. control counts frames down to hide the
 * emote balloon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

public class MultiLobbyRoomPlayer
{
	private MovieClip	_emoteMc;
	/// <summary>
	/// The previous pop clip, kept so it can play "out" while the new one plays "in". It is
	/// destroyed when the next emote arrives.
	/// </summary>
	private MovieClip	_emoteOldMc;
	/// <summary>
	/// Path of the bitmap currently awaited. _cbEmoteLoad ignores loads for any other path, and the
	/// path is emptied once the bitmap is attached.
	/// </summary>
	private string _lodingEmotePath;
	private string _lastEmoteFileName;
	/// <summary>
	/// Frames left before the emote balloon plays "out". updateEmote sets it to 30, control
	/// decrements it, and it is negative once the balloon has been told to leave.
	/// </summary>
	private int _dispLimitCountdown;
	private bool _bReady;
	private MultiEmoteBitmapManager _bmpManager;
	private DETAIL_TYPE _detailType;
	private IMultiLobbyRoomMonsterDetailView _detailViewer;
	public DisplayObjectContainer _traitHelpParent;

	/// <summary>
	/// Minimum number of frames between two emotes sent by sendEmote.
	/// </summary>
	private static uint _EMOTE_SKIP_FRAME = 10;
	/// <summary>
	/// sendEmote sends again only once the current frame number exceeds this value.
	/// </summary>
	private uint _emoteSend;
    /// <summary>
    /// Balloon container, created on the first emote and then reused; each new pop clip goes into
    /// its "stampNull" child.
    /// </summary>
    private MovieClip _emoteBoundMc;

	public MultiLobbyRoomPlayer( Hashtable user, MultiEmoteBitmapManager bmpManager, DisplayObjectContainer traitHelpParent )
	{
		// Only "teamId" and "teamName" are optional and default to empty; every other key is read
		// unconditionally.
		m_position = AScomp.toInt(user["lid"]);
		m_userId = AScomp.toString(user["userId"]);
		m_name = AScomp.toString(user["name"]);
		m_titleId = AScomp.toInt(user["titleId"]);
		m_level = AScomp.toInt(user["level"]);
		m_multiLevel = AScomp.toInt(user["multiLevel"]);
		// -1 marks that no monster is chosen; sendMonster, updateMonster and isMonsterHit test for
		// it.
		m_monsterId = -1;
		m_teamId = user.ContainsKey("teamId")? AScomp.toString(user["teamId"]) : string.Empty;
		m_teamName = user.ContainsKey("teamName")? AScomp.toString(user["teamName"]) : string.Empty;
		m_vipRank = AScomp.toInt(user["vipRank"]);
		m_icon = null;
		m_monsterProfile = null;
		_lodingEmotePath = string.Empty;
		_lastEmoteFileName = string.Empty;
		_bmpManager = bmpManager;
		_traitHelpParent = traitHelpParent;

		m_roomStatusInfo = new RoomPlayerStatusInfo();
		m_roomSkillInfo = new RoomPlayerSkillInfo();
		m_roomTraitInfo = new RoomPlayerTraitInfo();
	}

	public void release()
	{
		_traitHelpParent = null;
		_releaseMonster();
		if( _emoteMc != null ){
			_emoteMc.removeAllChildren();
			_emoteMc = ZnUtils.removeParent( _emoteMc );
		}
		if( m_button != null ){
			ButtonManager.getInstance().delButton( m_button, true );
			m_button = null;
		}
	}

	public void control()
	{
		if( _dispLimitCountdown < 0  ){
			return;
		}
		// Example: after updateEmote sets 30, the 31st call takes the counter to -1, plays "out"
		// and clears _lastEmoteFileName. Sending the same file again then builds a fresh balloon
		// instead of enlarging the old one.
		--_dispLimitCountdown;
		if( _dispLimitCountdown < 0  && _emoteMc != null){
            ZnUtils.playLabel(_emoteMc, "out");
            _lastEmoteFileName = string.Empty;
		}
	}

	public int m_position {get; private set;}
	public string m_userId {get; private set;}
	public string m_name {get; private set;}
	public int m_titleId {get; private set;}
	public int m_level {get; private set;}
	public int m_multiLevel {get; private set;}

	public int m_monsterId {get; private set;}
	public string m_monsterName {get; private set;}
	public int m_monsterSpeciesId {get; private set;}
	public int m_monsterLevel {get; private set;}
	public int m_monsterRank {get; private set;}
	public int m_monsterSex {get; private set;}

	public MonsterImageIcon m_icon {get; private set;}
	public string m_teamId {get; private set;}
	public string m_teamName { get; private set; }
	/// <summary>
	/// An empty teamId, which the constructor sets when the key is missing, means the player is in
	/// no team.
	/// </summary>
	public bool m_bTeamJoined{ get{ return m_teamId != string.Empty; }}
	public int m_vipRank { get; private set; }
	public bool m_bDisp {get {return m_name != string.Empty;}}

	public ButtonBase m_button { get; set; }
	public MovieClip m_mc {get; set;}
	public ProfileMonster m_monsterProfile {get; set;}
	public bool m_bReady {get {return _bReady;}}
	public bool m_bStart {get; set;}

	public RoomPlayerStatusInfo m_roomStatusInfo {get; private set;}
	public RoomPlayerSkillInfo m_roomSkillInfo {get; private set;}
	public RoomPlayerTraitInfo m_roomTraitInfo {get; private set;}

	public void sendReady()
	{
		Hashtable sendData = new Hashtable();
		sendData[ROOM_PROTOCOL.M_USERID] = m_userId;
		// Sends the stored flag rather than a parameter, so call setReady first to change what is
		// sent.
		sendData[ROOM_PROTOCOL.M_FLAGREADY] = _bReady;
		MultiNetworkManager.getInstance().sendRoomData( ROOM_PROTOCOL.P_READY, sendData );
	}

	public void setReady( bool bReady )
	{
		_bReady = bReady;
		if ( m_mc != null ) {
			m_mc.getChildByTree( "readyBgMc" ).visible = _bReady;
			DisplayObject readyMc       = m_mc.getChildByTree( "readyMc" );
			DisplayObject playerReadyMc = m_mc.getChildByTree( "playerReadyMc" );
			// The local player's slot shows readyBtn and playerReadyMc; other players' slots show
			// readyMc instead.
			if( this.m_userId == ProfileSystem.m_profileUser.m_userId ) {
				m_mc.getChildByTree( "readyBtn" ).visible = true;
				playerReadyMc.visible = _bReady;
				readyMc.visible = false;
			} else {
				readyMc.visible = _bReady;
				playerReadyMc.visible = false;
			}
		}
	}

	public void sendEmote( string fileName )
	{
		//スタンプ送信側の対策。スキップフレーム以下の入力は捨てる
		if( _emoteSend < ProcessMain.getInstance().m_frame ){
			// Example: at frame 100 with _emoteSend at 0, the emote is sent and _emoteSend becomes
			// 110. Calls on frames 101 to 110 are dropped, and frame 111 sends again, because the
			// test is strict.
			_emoteSend = ProcessMain.getInstance().m_frame + _EMOTE_SKIP_FRAME;
			Hashtable sendData = new Hashtable();
			sendData[ROOM_PROTOCOL.M_USERID] = m_userId;
			sendData[ROOM_PROTOCOL.M_EMOTEFILENAME] = fileName;
			MultiNetworkManager.getInstance().sendRoomData( ROOM_PROTOCOL.P_EMOTE, sendData );
		}
	}

	public void updateEmote( string fileName )
	{
		_dispLimitCountdown = 30;	//約2秒のリミット
		// Same file as the emote shown last. This branch uses _emoteMc and _emoteBoundMc without
		// checking m_mc, so they must already exist from an earlier emote.
		if( _lastEmoteFileName == fileName ){
			//直近と同じファイルなら、吹き出しを強化して帰る
			_emoteMc.scaleX = Mathf.Min( _emoteMc.scaleX + 0.1f, 1.3f );
			// Each repeat grows the balloon by 0.1 on both axes up to 1.3; for example, 1.25
			// becomes 1.3 and then stays there.
			_emoteMc.scaleY = Mathf.Min( _emoteMc.scaleY + 0.1f, 1.3f );
			ZnUtils.playLabel(_emoteBoundMc, "start");
		}
		else if( m_mc != null ){
			//初スタンプは吹き出し本体生成
			if( _emoteBoundMc == null ){
				// The container is placed at the global position of "emotesIconNull" and added to
				// m_mc's parent, so it draws outside the player clip.
				_emoteBoundMc = ResourceManager.getInstance().createResource( "StampIconBound", MultiLobbyProcessMain.m_swfName );
				var emotesIcon = m_mc.getChildByTree( "emotesIconNull" ) as MovieClip;
				var emotesIconGPos = emotesIcon.localToGlobal(Vector2.zero);
				_emoteBoundMc.x = emotesIconGPos.x;
				_emoteBoundMc.y = emotesIconGPos.y;
				m_mc.parent.addChild( _emoteBoundMc );
			}
			
			// The clip from two emotes ago is destroyed before the current clip becomes the old
			// one, so at most two pop clips exist at a time.
			if( _emoteOldMc != null && _emoteOldMc.parent != null ){
				_emoteOldMc.removeAllChildren();
				_emoteOldMc = ZnUtils.removeParent( _emoteOldMc );
			}
			_emoteOldMc = _emoteMc;
			_emoteMc = ResourceManager.getInstance().createResource( "StampIconPop", MultiLobbyProcessMain.m_swfName );
			// The bitmap loads through _bmpManager and is attached later by _cbEmoteLoad.
			// Recording the path here lets that callback reject results for emotes that were
			// already replaced.
			_lodingEmotePath = "stamp/balloon/" + fileName;
			( _bmpManager ).loadBitmap( _lodingEmotePath, new MultiEmoteBitmapManager.CallBackLoadBmp( _cbEmoteLoad ));
			var nullMc = _emoteBoundMc.getChildByName("stampNull") as MovieClip;
			nullMc.addChild( _emoteMc );
			// The old clip plays "out" only if it has not already reached its "end" label.
			if( _emoteOldMc != null && _emoteOldMc.currentLabel != "end" ){
				ZnUtils.playLabel(_emoteOldMc, "out");
			}
			ZnUtils.playLabel(_emoteMc, "in");
			
			_lastEmoteFileName = fileName;			
		}
	}
	private void _cbEmoteLoad( string filePath, BitmapArk bmp )
	{
		// Example: emote A is requested, then B before A's bitmap arrives. A's callback no longer
		// matches _lodingEmotePath and is ignored, so B's balloon never shows A's image.
		if( _lodingEmotePath == filePath ){
			var nullMc = _emoteMc.getChildByTree( "stampIconMc.stampNull" ) as MovieClip;
			nullMc.addChild( bmp );
			_lodingEmotePath = string.Empty;
		}
	}
	public void sendSelectStart()
	{
		Hashtable sendData = new Hashtable();
		sendData[ROOM_PROTOCOL.M_USERID] = m_userId;
		MultiNetworkManager.getInstance().sendRoomData( ROOM_PROTOCOL.P_SELECT, sendData );
	}
	public void selectStart()
	{
		// Stays true until setMonster(Hashtable) resets it; updateMonster shows "recruitMc"
		// according to this flag.
		_bSelect = true;
	}
	public bool m_bSelect {get { return _bSelect; } }

	public void sendMonster()
	{
		// Nothing is sent until a monster is chosen. After sending, the id is also stored on the
		// local profile and requested through NetMediator with NetTaskMultSetUserMonster.
		if( m_monsterId != -1 ){
			Hashtable sendData = new Hashtable();
			sendData[ROOM_PROTOCOL.M_USERID] = m_userId;
			sendData[ROOM_PROTOCOL.M_MONSTER_ID] = m_monsterId;
			sendData[ROOM_PROTOCOL.M_MONSTER_NAME] = m_monsterName;
			sendData[ROOM_PROTOCOL.M_MONSTER_SPECIES] = m_monsterSpeciesId;
			sendData[ROOM_PROTOCOL.M_MONSTER_LEVEL] = m_monsterLevel;
			sendData[ROOM_PROTOCOL.M_MONSTER_RANK] = m_monsterRank;
			sendData[ROOM_PROTOCOL.M_MONSTER_SEX] = m_monsterSex;
			sendData[ROOM_PROTOCOL.M_MONSTER_STATUS] = m_roomStatusInfo.toNet();
			sendData[ROOM_PROTOCOL.M_MONSTER_SKILL] = m_roomSkillInfo.toNet();
			sendData[ROOM_PROTOCOL.M_MONSTER_TRAIT] = m_roomTraitInfo.toNet();
			MultiNetworkManager.getInstance().sendRoomData( ROOM_PROTOCOL.P_MONSTER, sendData );

			ProfileSystem.m_profileUser.m_multiMonsterId = m_monsterId;
			NetMediator.getInstance().request( new NetTaskMultSetUserMonster(null, m_monsterId) );
		}
	}

	public void setMonster( Hashtable monster )
	{
		_bSelect = false;
		int monsterId = AScomp.toInt(monster["id"]);
		string monsterName = AScomp.toString(monster[ROOM_PROTOCOL.M_MONSTER_NAME]);
		// bSame is true when the incoming id differs. The comparison reads the "id" key, while the
		// stored id comes from ROOM_PROTOCOL.M_MONSTER_ID.
		bool bSame = ( m_monsterId != monsterId );
		bool bUpdate = bSame ||  m_monsterName != monsterName;
		if ( !bUpdate ) return;
		// A new id replaces all monster fields. With the same id and only a new name, only the
		// name changes and the icon is rebuilt; for example, id 5 renamed from "A" to "B".
		if ( bSame ) {
			m_monsterId = AScomp.toInt(monster[ROOM_PROTOCOL.M_MONSTER_ID]);
			m_monsterSpeciesId = AScomp.toInt(monster[ROOM_PROTOCOL.M_MONSTER_SPECIES]);
			m_monsterLevel = AScomp.toInt(monster[ROOM_PROTOCOL.M_MONSTER_LEVEL]);
			m_monsterRank = AScomp.toInt(monster[ROOM_PROTOCOL.M_MONSTER_RANK]);
			m_monsterSex = AScomp.toInt(monster[ROOM_PROTOCOL.M_MONSTER_SEX]);
			m_roomStatusInfo.fromNet(monster[ROOM_PROTOCOL.M_MONSTER_STATUS]);
			m_roomSkillInfo.fromNet(monster[ROOM_PROTOCOL.M_MONSTER_SKILL]);
			m_roomTraitInfo.fromNet(monster[ROOM_PROTOCOL.M_MONSTER_TRAIT]);
		}
		m_monsterName = monsterName;
		_updateMonsterIcon();
	}

	public void setMonster( ProfileMonster monster )
	{
		bool bSame = ( m_monsterId != monster.m_uniqId );
		// Also updates when the skill sets differ, which RoomPlayerSkillInfo.equals compares
		// regardless of order.
		bool bUpdate = bSame || m_monsterName != monster.m_nick || !m_roomSkillInfo.equals( monster.m_aMonsSkill );
		if ( !bUpdate ) return;
		if ( bSame ) {
			m_monsterId = monster.m_uniqId;
			m_monsterSpeciesId = monster.m_speciesId;
			m_monsterLevel = monster.m_level;
			m_monsterRank = monster.m_rank;
			m_monsterSex = monster.m_sex;
			m_roomStatusInfo.fromMonster( monster );
			m_roomTraitInfo.fromMonster( monster );
		}
		m_monsterName = monster.m_nick;
		// Skills are refreshed on every update, while status and traits are re-read only when the
		// id changes.
		m_roomSkillInfo.fromMonster( monster );
		_updateMonsterIcon();
	}

	public enum DETAIL_TYPE { BLANK, SKILL, TRAIT, STATUS, VISUAL }
	/// <summary>
	/// Builds the view data for one detail page from the stored monster fields; BLANK and any
	/// unlisted value give a blank page.
	/// </summary>
	private IMultiLobbyRoomMonsterDetailViewInfo createDetailViewInfo(DETAIL_TYPE type)
	{
		if( type == DETAIL_TYPE.STATUS ){
			return MultiLobbyRoomMonsterDetailView.statusInfoNew(
				m_roomStatusInfo.m_hp, m_roomStatusInfo.m_mp, 
				m_roomStatusInfo.m_atk, m_roomStatusInfo.m_def, m_roomStatusInfo.m_int, 
				m_roomStatusInfo.m_agl, m_roomStatusInfo.m_ddg, m_roomStatusInfo.m_crt, 
				m_roomStatusInfo.m_luk );
		}
		if( type == DETAIL_TYPE.SKILL ){
			return MultiLobbyRoomMonsterDetailView.skillInfoNew( 
				m_monsterLevel, 
				m_roomSkillInfo.m_skillList );
		}
		if( type == DETAIL_TYPE.TRAIT ){
			return MultiLobbyRoomMonsterDetailView.traitInfoNew(
				m_roomTraitInfo.m_traitIdList,
				_traitHelpParent );
		}
		if( type == DETAIL_TYPE.VISUAL ){
			return MultiLobbyRoomMonsterDetailView.visualInfoNew(
				m_monsterName, m_monsterLevel, m_monsterRank, m_monsterSex );
		}
		return MultiLobbyRoomMonsterDetailView.blankInfoNew();
	}

	public void updateDetailType( DETAIL_TYPE type )
	{
		// The type is stored even when nothing is drawn, so updateMonster can reapply it later.
		_detailType = type;
		
    	//モンスターがいるかどうか、いない場合はBlankとするようにした
    	bool bHaveMonster = !string.IsNullOrEmpty(m_monsterName);
    	
		//ブランク要求のときはblankterminalも噛む
		bool bSetTerminal = bHaveMonster || ( !bHaveMonster && type == DETAIL_TYPE.BLANK );

		// The viewer is created only once a monster name exists. Without a monster, only a BLANK
		// request reaches an existing viewer; for example, no monster plus SKILL leaves the viewer
		// showing its previous page.
		if ( m_mc != null && _detailViewer == null && bHaveMonster ) {
			_detailViewer = new MultiLobbyRoomMonsterDetailView( m_mc.getChildByTree("infoMc") as MovieClip );
		}
		if( _detailViewer != null && bSetTerminal ){
			_detailViewer.update( createDetailViewInfo(_detailType) );
		}
	}

	public void updateMonster()
	{
		// Unlike updateDetailType, this creates the viewer even when no monster is chosen.
		if ( m_mc != null && _detailViewer == null ) {
			_detailViewer = new MultiLobbyRoomMonsterDetailView( m_mc.getChildByTree("infoMc") as MovieClip );
		}
		// This branch reads m_mc without a null check, so m_mc must be set whenever a monster is
		// chosen.
		if ( m_monsterId != -1 ) {
			var recruit = m_mc.getChildByTree("recruitMc") as MovieClip;
			recruit.visible = _bSelect;
			if ( m_button != null ) {
				m_button.visible( true );
			}
			if ( m_icon == null ) {
				_updateMonsterIcon();
			}
			updateDetailType( _detailType );
		}
		else {
			// Other players' empty slots hide their button, while the local player's button stays
			// visible.
			if ( ProfileSystem.m_profileUser.m_userId != m_userId && m_button != null ) {
				m_button.visible( false );
			}
			// Shows the blank page without losing the page the user picked, so that page returns
			// once a monster is set.
			var backupType = _detailType;
			updateDetailType( DETAIL_TYPE.BLANK );
			_detailType = backupType;
		}
	}
	
	public bool isMonsterHit( float x, float y )
	{
		// True only when a monster is chosen, a viewer exists, the point misses the viewer and the
		// point lies inside "infoMc.monsters".
		if( m_mc != null && m_monsterId != -1 
			&& _detailViewer != null && !_detailViewer.hitTestPoint(x, y) ){
			var monsters = m_mc.getChildByTree("infoMc.monsters") as MovieClip;
			return AScomp.hitTestPoint( monsters, x, y );
		}
		return false;
	}

	private void _updateMonsterIcon()
	{
		if ( m_mc != null ) {
			var monsters = m_mc.getChildByTree("infoMc.monsters") as MovieClip;
			// The old icon is released first so only one is attached. The new icon is sized to the
			// width of "monstersMask", which is then hidden.
			_releaseMonster();
			m_icon = new MonsterImageIcon(m_monsterSpeciesId);
			m_icon.setIconCenter();
			m_icon.setIconSize( AScomp.toInt(monsters.getChildByTree("monstersMask").width) );
			m_icon.setParent( monsters, -1 );
			monsters.getChildByTree("monstersMask").visible = false;
		}
	}
	private void _releaseMonster()
	{
		if ( m_icon != null ) {
			m_icon.release();
			m_icon = null;
		}
		// Also drops m_monsterProfile, so both release and every icon rebuild clear it.
		m_monsterProfile = null;
	}
    protected bool _bSelect;

	public class RoomPlayerStatusInfo
	{
		public RoomPlayerStatusInfo()
		{
		}

		public ArrayList toNet()
		{
			// A fixed order of nine values, which fromNet reads by the same positions, so both
			// must change together. Index 6 is m_ddg and index 7 is m_crt, the two float fields.
			return new ArrayList(){
					m_hp, m_mp, m_atk, 
					m_def, m_int, m_agl, 
					m_ddg, m_crt, m_luk };
		}

		public void fromNet( object netInfo )
		{
			int i = 0;
			// The list must hold at least nine elements in toNet's order.
			ArrayList netData = netInfo as ArrayList;
			m_hp = AScomp.toInt(netData[i++]);
			m_mp = AScomp.toInt(netData[i++]);
			m_atk = AScomp.toInt(netData[i++]);
			m_def = AScomp.toInt(netData[i++]);
			m_int = AScomp.toInt(netData[i++]);
			m_agl = AScomp.toInt(netData[i++]);
			m_ddg = AScomp.toFloat(netData[i++]);
			m_crt = AScomp.toFloat(netData[i++]);
			m_luk = AScomp.toInt(netData[i++]);
		}

		public void fromMonster( ProfileMonster pm )
		{
			m_hp = pm.m_totalHp;
			m_mp = pm.m_totalMp;
			m_atk = pm.m_totalAtk;
			m_def = pm.m_totalDef;
			m_int = pm.m_totalInt;
			m_agl = pm.m_totalAgl;
			m_ddg = pm.m_totalDdg;
			m_crt = pm.m_totalCrt;
			m_luk = pm.m_totalLuk;
		}

		public int m_hp				{ get; private set; }
		public int m_mp				{ get; private set; }
		public int m_atk			{ get; private set; }
		public int m_def			{ get; private set; }
		public int m_int			{ get; private set; }
		public int m_agl			{ get; private set; }
		public float m_ddg			{ get; private set; }
		public float m_crt			{ get; private set; }
		public int m_luk			{ get; private set; }

	}
	public class RoomPlayerSkillInfo
	{
		public RoomPlayerSkillInfo()
		{
		}

		public ArrayList toNet()
		{
			ArrayList info = new ArrayList();
			// Each skill is stored in its network form from getNetData; fromNet rebuilds
			// ProfileMonsterSkill objects from those Hashtables.
			_skillList.ForEach(
					(skill) => { info.Add( skill.getNetData() ); }
				);
			return info;
		}

		public void fromNet( object netInfo )
		{
			ArrayList netData = netInfo as ArrayList;
			_skillList.Clear();
			// Every element must be a Hashtable, because foreach casts each one.
			foreach( Hashtable ht in netData ) {
				var skill = new ProfileMonsterSkill();
				skill.setNetData( ht );
				_skillList.Add( skill );
			}
		}

		public void fromMonster( ProfileMonster pm )
		{
			_skillList.Clear();
			foreach( ProfileMonsterSkill skill in pm.m_aMonsSkill ) {
				_skillList.Add( skill );
			}
		}


		/// <summary>
		/// Compares the two lists as multisets, ignoring order: each incoming skill must match a
		/// still-unused entry in a copy of this list. Example: this list [A, A, B] against [A, B,
		/// B] passes the count check and matches A, then B, then finds no B left and returns false.
		/// </summary>
		public bool equals(ArrayList aMonsSkill)
		{
			if( aMonsSkill.Count != _skillList.Count ){
				return false;
			}
			//比較用のリストを作っておいて、
			//一つでも見つかなったら比較失敗、
			//一つ発見したら比較用リストから削除して、
			//止めずに比較を最後まで続けるようにした・・・O(n^2)
			var cmpList = new List<ProfileMonsterSkill>(_skillList);
			foreach( ProfileMonsterSkill skill in aMonsSkill ){
				//保守的にequalNotAssigned
				int index = cmpList.FindIndex(
						(a) => { return a.equals(skill, false); }
					);
				if( index == -1 ){
					return false;
				}
				else {
					cmpList.RemoveAt(index);
				}
			}
			return true;
		}

		public List<ProfileMonsterSkill> m_skillList{ get{ return _skillList; } }
		private List<ProfileMonsterSkill> _skillList = new List<ProfileMonsterSkill>();
	}

	public class RoomPlayerTraitInfo
	{
		public RoomPlayerTraitInfo()
		{
		}

		public ArrayList toNet()
		{
			ArrayList info = new ArrayList();
			_traitIdList.ForEach(
					(id) => { info.Add(id); }
				);
			return info;
		}

		public void fromNet( object netInfo )
		{
			ArrayList netData = netInfo as ArrayList;
            
			_traitIdList.Clear();
			// Every element must be a boxed int, because foreach unboxes each one; the trait order
			// is kept in both directions.
			foreach( int id in netData ) {
				_traitIdList.Add( id );
			}
		}

		public void fromMonster( ProfileMonster pm )
		{
			_traitIdList.Clear();
			foreach( int id in pm.m_aTraitId ) {
				_traitIdList.Add( id );
			}
		}


		public List<int> m_traitIdList{ get{ return _traitIdList; } }
		private List<int> _traitIdList = new List<int>();
	}
}
