/*
 * Builds the multiplayer battle HUD from a movie clip resource and wires its child UI parts
 * together through one shared event trigger. Every child gets the same trigger, and the
 * constructor subscribes onEvent to it, so an event fired by any child reaches this class. onEvent
 * turns the target, decide, emote and retire events into a MultiBattleUICallbackInfo for the
 * caller's delegate. It then passes every event on to base.onEvent. release clears the delegate
 * and parent, and detaches the clip.
 */
using System;
using System.Collections.Generic;

public class MultiUIMain: MultiUIContainer {

	pumpkin.display.DisplayObjectContainer _parent;
	pumpkin.display.MovieClip _mc;
	/// <summary>
	/// Receives the callback objects built in onEvent; it is cleared in release.
	/// </summary>
	Action<MultiUIMain.MultiBattleUICallbackInfo> _eventDelegate;

	public MultiUIMain( pumpkin.display.DisplayObjectContainer parent, pumpkin.display.DisplayObjectContainer retireParent, System.Action<MultiUIMain.MultiBattleUICallbackInfo> eventDelegate, List<MultiUIPlayerSetting> playerList, MultiBattleParam battleParam, bool bHost )
		: base( null ) {
		_parent = parent;
		_eventDelegate = eventDelegate;
		// The trigger is created and subscribed before any child is added, so each child is built
		// with a trigger that already reaches onEvent.
		m_trigger = new MultiUIEventTrigger();
		m_trigger.m_event += e => {
			this.onEvent( e );
		};
		_mc = ResourceManager.getInstance().createResource( "MultiParadeMainMc", "MultiBattle/UI_MultiParade.swf" );
		_parent.addChild( _mc );
		{//プレイヤー数分表示
			// Hides every playerNMc slot, starting at 1, until a lookup returns null; a clip with
			// player1Mc to player4Mc hides four slots and stops at player5Mc.
			int num = 1;
			while(true) {
				pumpkin.display.DisplayObject mc = _mc.getChildByTreeNullable( string.Format( "player{0}Mc", num ) );
				if(mc == null)break;
				mc.visible = false;
				++num;
			}
		}

		// Only the host gets a working retire menu; other players just have the retire button
		// hidden.
		if(bHost) {
			addUI( new MultiUIRetireMenu( m_trigger, retireParent, _mc.getChildByTree( "retireBtn" ) as pumpkin.display.MovieClip ) );
		}
		else
		{
			_mc.getChildByTree( "retireBtn" ).visible = false;
		}

		// dispIndex is incremented before it is used, so the first player in playerList shows in
		// player1Mc, the second in player2Mc, and so on.
		int dispIndex = 0;
		playerList.ForEach( a => {
			++dispIndex;
			var m = _mc.getChildByTree( string.Format( "player{0}Mc", dispIndex ) ) as pumpkin.display.MovieClip;
			m.visible = true;
			addUI( MultiUIPlayerInfo.infoNew( m_trigger, m, a.m_playerNo, a.m_symbolId, a.m_playerName, a.m_vipRank, a.m_battleMonster, a.m_bMyMonster ) );
		} );

		addUI( new MultiUIEmoteMenu( m_trigger, _mc.getChildByTree( "emotesIconDisplayNull" ) as pumpkin.display.DisplayObjectContainer, battleParam ) );
		addUI( new MultiUITimer( m_trigger, _mc.getChildByTree( "speedTimeLimitNull" ) as pumpkin.display.DisplayObjectContainer ) );
		addUI( new MultiUIActionGauge( m_trigger, _mc ) );

		addUI( new MultiUITargetSelectCaption( m_trigger, _mc.getChildByTree( "targetSelectTitleNull" ) as pumpkin.display.DisplayObjectContainer ) );

		// The UI is left disabled when construction finishes.
		this.m_bEnabled = false;
	}

	public override void release() {
		// The base is released first, then the references are cleared; _mc takes whatever
		// removeParent returns.
		base.release();

		_eventDelegate = null;
		_parent = null;
		_mc = ZnUtils.removeParent( _mc );
	}
	/// <summary>
	/// At most one of the else-if branches sends a callback. Every event, matched or not, then goes
	/// to base.onEvent, whose result is returned.
	/// </summary>
	public override bool onEvent( MultiUIEvent.IMultiUIEvent e ) {

		if(e is MultiUIEvent.TargetSelectWaitEvent) {
			var wait = e as MultiUIEvent.TargetSelectWaitEvent;
			_eventDelegate( MultiUIMain.MultiBattleUICallbackInfo.selectTargetNew( wait.m_skillId ) );
		}
		else if(e is MultiUIEvent.TargetSelectCancelEvent) {
			_eventDelegate( MultiUIMain.MultiBattleUICallbackInfo.cancelSelectTargetNew() );
		}
		else if(e is MultiUIEvent.TargetResetEvent) {
			var reset = e as MultiUIEvent.TargetResetEvent;
			_eventDelegate( MultiUIMain.MultiBattleUICallbackInfo.resetTargetNew( reset.m_skillId, reset.m_bAutoTarget, reset.m_bRandomTarget, reset.m_targetUniqId ) );
		}
		else if(e is MultiUIEvent.DecideActionEvent) {
			_eventDelegate( MultiUIMain.MultiBattleUICallbackInfo.decideCommandNew() );
		}
		else if(e is MultiUIEvent.DecideEmoteEvent) {
			_eventDelegate( MultiUIMain.MultiBattleUICallbackInfo.emoteNew( (e as MultiUIEvent.DecideEmoteEvent).m_emoteId ) );
		}
		else if(e is MultiUIEvent.DecideRetireEvent) {
			_eventDelegate( MultiUIMain.MultiBattleUICallbackInfo.decideRetireNew() );
		}

		return base.onEvent( e );
	}

	public override bool m_bInitialized {
		get {
			// Needs both the loaded clip and the base container to be initialized.
			return _mc != null && base.m_bInitialized;
		}
	}

	class MultiUIEventTrigger: MultiUIEvent.IMultiUIEventTrigger {
		public event Action<MultiUIEvent.IMultiUIEvent> m_event;
		/// <summary>
		/// Invokes m_event directly; the MultiUIMain constructor subscribes to it, so each fire
		/// reaches onEvent.
		/// </summary>
		public void fire( MultiUIEvent.IMultiUIEvent e ) {
			m_event( e );
		}
	}

	/// <summary>
	/// The constructor is private, so instances come only from the factory methods. Each factory
	/// sets one action flag (emoteNew sets only the emote id), and any field it does not set keeps
	/// its default.
	/// </summary>
	public class MultiBattleUICallbackInfo {
		MultiBattleUICallbackInfo() {
			// int.MinValue marks "no emote" so that emote id 0 stays valid: emoteNew(0) gives
			// m_bEmoteId true, while decideCommandNew() gives false.
			m_emoteId = int.MinValue;
		}

		public static MultiBattleUICallbackInfo resetTargetNew( int skillId, bool bAutoTarget, bool bRandomTarget, int targetUniqId ) {
			return new MultiBattleUICallbackInfo {
				m_bResetTarget = true,
				m_skillId = skillId,
				m_targetUniqId = targetUniqId,
				m_bAutoTarget = bAutoTarget,
				m_bRandomTarget = bRandomTarget,
			};
		}
		public static MultiBattleUICallbackInfo selectTargetNew( int skillId ) {
			return new MultiBattleUICallbackInfo {
				m_bSelectTarget = true,
				m_skillId = skillId,
			};
		}
		public static MultiBattleUICallbackInfo cancelSelectTargetNew() {
			return new MultiBattleUICallbackInfo {
				m_bCancelSelectTarget = true,
			};
		}
		public static MultiBattleUICallbackInfo decideCommandNew() {
			return new MultiBattleUICallbackInfo {
				m_bDecideCommand = true,
			};
		}
		public static MultiBattleUICallbackInfo emoteNew( int emoteId ) {
			return new MultiBattleUICallbackInfo {
				m_emoteId = emoteId,
			};
		}
		public static MultiBattleUICallbackInfo decideRetireNew() {
			return new MultiBattleUICallbackInfo {
				m_bDecideRetire = true,
			};
		}

		public bool m_bDecideCommand { get; private set; }
		public int m_emoteId { get; private set; }
		public bool m_bEmoteId { get { return ( m_emoteId != int.MinValue ); } }
		public int m_skillId { get; private set; }
		/// <summary>
		/// Factories that do not set a skill id leave it at 0, so m_bPhysicalAttack is true only
		/// when -1 was passed in.
		/// </summary>
		public bool m_bPhysicalAttack { get { return ( m_skillId == -1 ); } }
		public int m_targetUniqId { get; private set; }
		/// <summary>
		/// The target id defaults to 0, so this reads true on every info except a reset with target
		/// -1; check m_bResetTarget before relying on it.
		/// </summary>
		public bool m_bTargetUniqId { get { return ( m_targetUniqId != -1 ); } }
		public bool m_bAutoTarget { get; private set; }
		public bool m_bRandomTarget { get; private set; }
		public bool m_bSelectTarget { get; private set; }
		public bool m_bCancelSelectTarget { get; private set; }
		public bool m_bResetTarget { get; private set; }
		public bool m_bDecideRetire { get; private set; }
	}
}
