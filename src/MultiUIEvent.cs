/*
 * Defines the payload classes that the multiplayer battle UI passes around, and the trigger
 * interface that carries them. Each class implements IMultiUIEvent and holds only the values given
 * to its constructor, plus a few flags derived from them. A sender builds one of these objects and
 * hands it to IMultiUIEventTrigger.fire. Subscribers to m_event then tell events apart by their
 * runtime type. Most properties have private setters. The target-selection events and
 * OpenActionSkillMenuCommandEvent have public setters, so a subscriber can change them after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public sealed partial class MultiUIEvent {

	#region Event

	#region UpdateHpEvent

	/// <summary>
	/// Carries the current and maximum HP of the unit identified by m_uniqId.
	/// </summary>
	public class UpdateHpEvent: IMultiUIEvent {

		public UpdateHpEvent( int uniqId, int hp, int maxHp ) {
			m_uniqId = uniqId;
			m_hp = hp;
			m_maxHp = maxHp;
		}

		public int m_uniqId { get; private set; }
		public int m_hp { get; private set; }
		public int m_maxHp { get; private set; }
	}

	#endregion UpdateHpEvent

	#region UpdateMpEvent

	/// <summary>
	/// Same shape as UpdateHpEvent, but for MP.
	/// </summary>
	public class UpdateMpEvent: IMultiUIEvent {

		public UpdateMpEvent( int uniqId, int mp, int maxMp ) {
			m_uniqId = uniqId;
			m_mp = mp;
			m_maxMp = maxMp;
		}

		public int m_uniqId { get; private set; }
		public int m_mp { get; private set; }
		public int m_maxMp { get; private set; }
	}

	#endregion UpdateMpEvent

	#region UpdateDisconnectEvent

	public class UpdateDisconnectEvent: IMultiUIEvent {

		public UpdateDisconnectEvent( int uniqId ) {
			m_uniqId = uniqId;
		}

		public int m_uniqId { get; private set; }
	}
	#endregion UpdateDisconnectEvent

	#region DisplayEmotEvent

	/// <summary>
	/// Carries which unit shows an emote and which emote it shows; DecideEmoteEvent below carries
	/// only the chosen emote id.
	/// </summary>
	public class DispEmoteEvent: IMultiUIEvent {

		public DispEmoteEvent( int uniqId, int emoteId ) {
			m_uniqId = uniqId;
			m_emoteId = emoteId;
		}

		public int m_uniqId { get; private set; }
		public int m_emoteId { get; private set; }
	}

	#endregion DisplayEmotEvent

	#region DecideEmoteEvent

	public class DecideEmoteEvent: IMultiUIEvent {

		public DecideEmoteEvent( int emoteId ) {
			m_emoteId = emoteId;
		}

		public int m_emoteId { get; private set; }
	}
	#endregion

	#region UpdateConditionEvent

	public class UpdateConditionEvent: IMultiUIEvent {

		/// <summary>
		/// The list is stored by reference, not copied, so later changes the caller makes to it are
		/// visible through m_conditionInfoList.
		/// </summary>
		public UpdateConditionEvent( bool bMyMonster, int uniqId, List<ConditionInfo> conditionInfoList ) {
			m_bMyMonster = bMyMonster;
			m_uniqId = uniqId;
			m_conditionInfoList = conditionInfoList;
		}

		public bool m_bMyMonster { get; private set; }
		public int m_uniqId { get; private set; }
		public List<ConditionInfo> m_conditionInfoList { get; private set; }
	}

	#endregion UpdateConditionEvent

	#region UpdateActionGaugeEvent

	/// <summary>
	/// m_ratio is the fill level of the action gauge; the only derived value is m_bMenuOpen.
	/// </summary>
	public class UpdateActionGaugeEvent: IMultiUIEvent {

		public UpdateActionGaugeEvent( float ratio, bool bForceOut ) {
			m_ratio = ratio;
			m_bForceOut = bForceOut;
		}
		
		public float m_ratio { get; private set; }
		public bool m_bForceOut { get; private set; }

		public bool m_bMenuOpen {
			// The menu counts as open once the gauge is full: a ratio of 0.99 gives false, while
			// 1.0 or 1.2 gives true.
			get { return 1.0f <= this.m_ratio; }
		}
	}

	#endregion UpdateActionGaugeEvent

	#region EnableCommandPaletteEvent

	public class EnableCommandPaletteEvent: IMultiUIEvent {

		public EnableCommandPaletteEvent( bool bEnable ) {
			m_bEnable = bEnable;
		}

		public bool m_bEnable { get; private set; }
	}

	#endregion EnableCommandPaletteEvent

	#region UpdateCanUseSkillEvent

	public class UpdateCanUseSkillEvent: IMultiUIEvent {

		/// <summary>
		/// Per-skill state for the palette, held in public mutable fields; the constructor below
		/// sets the flags so that a decidable skill is always also usable.
		/// </summary>
		public sealed class SkillInfo {

			public SkillBase m_skillBase;
			public bool m_bCanUseSkill;
			public bool m_bCanDecideSkill;
			public string m_sealText;

			public SkillInfo( SkillBase skillBase, bool bCanUseSkill, bool bCanDecideSkill, string sealText ) {
				this.m_skillBase = skillBase;
				this.m_bCanUseSkill = bCanUseSkill;
				this.m_bCanDecideSkill = bCanDecideSkill;
				this.m_sealText = sealText;
			}
		}

		/// <summary>
		/// Builds one SkillInfo for each skill in allSkillBaseList, in that list's order; the three
		/// id lists are consulted only with Contains, so duplicates in them have no effect.
		/// </summary>
		public UpdateCanUseSkillEvent( List<SkillBase> allSkillBaseList, List<int> canUseSkillIdList, List<int> sealSkillIdList, List<int> canDecideSkillIdList ) {
			m_skillInfoList = new List<UpdateCanUseSkillEvent.SkillInfo>();
			allSkillBaseList.ForEach( a => {
				// Skills that are not sealed keep an empty seal text.
				var sealText = string.Empty;
				if(sealSkillIdList.Contains( a.m_id ) == true) {
					// The table is rebuilt for each sealed skill, so message lookups happen only
					// for sealed skills; it has keys 1 to 7, and a hierarchy outside that range
					// makes the indexer throw KeyNotFoundException.
					var hierarchyMessageTable = new Dictionary<int, string>() {
						{1,MessageManager.getInstance().getMessage( 2551 )},
						{2,MessageManager.getInstance().getMessage( 2552 )},
						{3,MessageManager.getInstance().getMessage( 2553 )},
						{4,MessageManager.getInstance().getMessage( 2554 )},
						{5,MessageManager.getInstance().getMessage( 2555 )},
						{6,MessageManager.getInstance().getMessage( 2556 )},
						{7,MessageManager.getInstance().getMessage( 2557 )},
					};
					sealText = hierarchyMessageTable[a.m_skillParam.m_hierarchy];
				}
				// Sealing overrides usability: a skill in both canUseSkillIdList and
				// sealSkillIdList is not usable.
				var bCanUseSkill = canUseSkillIdList.Contains( a.m_id ) && sealSkillIdList.Contains( a.m_id ) == false;
				// A skill can be decided only if it is also usable. For example, a skill in canUse
				// and canDecide gives true/true, but if it is also sealed it gives false/false and
				// still receives its seal text.
				var bCanDecideSkill = canDecideSkillIdList.Contains( a.m_id ) && bCanUseSkill;
				m_skillInfoList.Add( new UpdateCanUseSkillEvent.SkillInfo( a, bCanUseSkill, bCanDecideSkill, sealText ) );
			} );
		}

		public List<UpdateCanUseSkillEvent.SkillInfo> m_skillInfoList { get; private set; }
	}

	#endregion UpdateCanUseSkillEvent

	#region TargetResetEvent

	public class TargetResetEvent: IMultiUIEvent {

		/// <summary>
		/// Raised when the target for a skill is reset; MultiUIMain copies all four values into a
		/// resetTargetNew callback.
		/// </summary>
		public TargetResetEvent( int skillId, bool bAutoTarget, bool bRandomTarget, int targetUniqId ) {
			m_skillId = skillId;
			m_bAutoTarget = bAutoTarget;
			m_bRandomTarget = bRandomTarget;
			m_targetUniqId = targetUniqId;
		}

		public int m_skillId { get; set; }
		public bool m_bAutoTarget { get; set; }
		public bool m_bRandomTarget { get; set; }
		/// <summary>
		/// A target id of -1 means no specific target; any other value, including 0, counts as a
		/// target.
		/// </summary>
		public bool m_bTargetUniqId { get { return(m_targetUniqId != -1); } }
		public int m_targetUniqId { get; set; }
	}
	#endregion TargetResetEvent

	#region TargetSelectWaitEvent

	public class TargetSelectWaitEvent: IMultiUIEvent {

		public TargetSelectWaitEvent( int skillId ) {
			m_skillId = skillId;
		}

		/// <summary>
		/// A skill id of -1 is treated as a physical attack rather than a skill.
		/// </summary>
		public bool m_bPhysicalAttack { get { return m_skillId == -1; } }

		public int m_skillId { get; set; }
	}
	#endregion TargetSelectWaitEvent

	#region TargetSelectCancelEvent

	public class TargetSelectCancelEvent: IMultiUIEvent {

		public TargetSelectCancelEvent() {

		}
	}
	#endregion TargetSelectCancelEvent

	#region DecideActionEvent

	public class DecideActionEvent: IMultiUIEvent {

		public DecideActionEvent() {

		}
	}
	#endregion

	#region Command3

	#region OpenActionSkillMenuCommandEvent

	public class OpenActionSkillMenuCommandEvent: IMultiUIEvent {

		public OpenActionSkillMenuCommandEvent( bool bOpen ) {
			m_bOpen = bOpen;
		}

		public bool m_bOpen { get; set; }
	}

	#endregion OpenActionSkillMenuCommandEvent

	#endregion Command3

	#region SpeedClear

	#region SpeedClearMissionInEvent

	public class SpeedClearMissionInEvent: IMultiUIEvent {

		/// <summary>
		/// The time arrives as an already formatted string and is stored unchanged.
		/// </summary>
		public SpeedClearMissionInEvent( string timeStr ) {
			m_timeStr = timeStr;
		}

		public string m_timeStr { get; private set; }
	}

	#endregion SpeedClearMissionInEvent

	#region SpeedClearTimerInEvent

	public class SpeedClearTimerInEvent: IMultiUIEvent {

		public SpeedClearTimerInEvent() {

		}
	}
	#endregion SpeedClearTimerInEvent

	#region UpdateSpeedClearTimerEvent

	public class UpdateSpeedClearTimerEvent: IMultiUIEvent {

		/// <summary>
		/// Carries the elapsed whole seconds together with two independent flags, time over and
		/// maximum time, for the speed-clear timer.
		/// </summary>
		public UpdateSpeedClearTimerEvent( int elapsedSec, bool bTimeOver, bool bMaxTime ) {
			m_elapsedSec = elapsedSec;
			m_bTimeOver = bTimeOver;
			m_bMaxTime = bMaxTime;
		}

		public int m_elapsedSec { get; private set; }
		public bool m_bTimeOver { get; private set; }
		public bool m_bMaxTime { get; private set; }
	}

	#endregion UpdateSpeedClearTimerEvent

	#region OpenTargetSelectCaptionEvent

	public class OpenTargetSelectCaptionEvent: IMultiUIEvent {

		public OpenTargetSelectCaptionEvent( bool bOpen ) {
			m_bOpen = bOpen;
		}

		public bool m_bOpen { get; private set; }
	}

	#endregion OpenTargetSelectCaptionEvent

	#region EnableRetireMenuEvent
	public class EnableRetireMenuEvent: IMultiUIEvent {

		public EnableRetireMenuEvent( bool bEnable ) {
			m_bEnable = bEnable;
		}

		public bool m_bEnable { get; private set; }
	}
	#endregion EnableRetireMenuEvent

	#region EnableEmoteMenu

	public class EnableEmoteMenuEvent: IMultiUIEvent {

		public EnableEmoteMenuEvent( bool bEnable ) {
			m_bEnable = bEnable;
		}

		public bool m_bEnable { get; private set; }
	}
	#endregion EnableEmote

	#region CloseRetireMenuEvent
	public class CloseRetireWindowEvent: IMultiUIEvent {

		public CloseRetireWindowEvent() {

		}
	}
	#endregion CloseRetireMenuEvent

	#region DecideRetireMenuEvent
	public class DecideRetireEvent: IMultiUIEvent {

		public DecideRetireEvent() {

		}
	}
	#endregion DecideRetireMenuEvent

	#region CloseEmoteMenu
	public class CloseEmoteMenu: IMultiUIEvent {

		public CloseEmoteMenu() {

		}
	}
	#endregion CloseEmoteMenu

	#region UpdateCanPhysicalAttackEvent
	public class UpdateCanPhysicalAttackEvent: IMultiUIEvent {

		public UpdateCanPhysicalAttackEvent( bool bCanPhysicalAttack ) {
			m_bCanPhysicalAttack = bCanPhysicalAttack;
		}

		public bool m_bCanPhysicalAttack { get; private set; }
	}
	#endregion UpdateCanPhysicalAttackEvent
	#endregion SpeedClear

	#endregion Event

	#region Trigger

	/// <summary>
	/// Senders call fire; MultiUIMain's implementation raises m_event with the same event object
	/// for every subscriber.
	/// </summary>
	public interface IMultiUIEventTrigger {
		event Action<IMultiUIEvent> m_event;
		void fire( IMultiUIEvent e );
	}
	#endregion Trigger
}
