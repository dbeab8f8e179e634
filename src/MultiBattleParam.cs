/*
 * Holds the extra state for a networked multiplayer battle on top of BattleParam: player id lists
 * for load completion, phase sync and disconnects, flags for the parade and sync phases, a frame
 * counter, an emote callback, an emote bitmap manager and a random source. The nested regulation
 * object times the battle with a stopwatch capped at 5,999,000 ms and judges speed-clear,
 * perfect-clear and anger-turn conditions from it. The constructor installs a regulation with no
 * practical limits, and setupJourney replaces it with limits read from the quest table. release
 * frees the emote bitmap manager and drops the emote callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MultiBattleParam : BattleParam
{
	private bool _bGetParadeStartOk;

	private List<int> _aLoadOkId;

	private List<int> _aDisconnectPlayerId;

	private bool _bLoadOk;

	private MultiBattleParam.callbackEmote _cbEmote;

	protected bool _bParadeEnd;

	private int _frameCount;

	private List<int> _aSyncPhasePlayerId;

	private bool _bSyncPhase;

	private ZnRandom _rand;

	private MultiEmoteBitmapManager _emoteBmpManager;

	private List<int> _aEmoteIdList;

	public bool m_bGetParadeStartOk
	{
		get
		{
			return this._bGetParadeStartOk;
		}
		set
		{
			this._bGetParadeStartOk = value;
		}
	}

	public List<int> m_aLoadOkId
	{
		get
		{
			return this._aLoadOkId;
		}
	}

	public List<int> m_aDisconnectPlayerId
	{
		get
		{
			return this._aDisconnectPlayerId;
		}
	}

	public List<int> m_aCapturedDisconnectPlayerId { get; private set; }

	public bool m_bLoadOk
	{
		get
		{
			return this._bLoadOk;
		}
		set
		{
			this._bLoadOk = value;
		}
	}

	public MultiBattleParam.callbackEmote m_cbEmote
	{
		get
		{
			return this._cbEmote;
		}
		set
		{
			this._cbEmote = value;
		}
	}

	public bool m_bParadeEnd
	{
		get
		{
			return this._bParadeEnd;
		}
		set
		{
			this._bParadeEnd = value;
		}
	}

	public int m_frameCount
	{
		get
		{
			return this._frameCount;
		}
		set
		{
			this._frameCount = value;
		}
	}

	public bool m_bDisconnected { get; set; }

	public List<int> m_aSyncPhasePlayerId
	{
		get
		{
			return this._aSyncPhasePlayerId;
		}
	}

	public bool m_bSyncPhase
	{
		get
		{
			return this._bSyncPhase;
		}
		set
		{
			this._bSyncPhase = value;
		}
	}

	public ZnRandom m_rand
	{
		get
		{
			// Falls back to ZnRandom.globalInstance() while no instance is set, so assigning null
			// restores the global source.
			return (this._rand != null) ? this._rand : ZnRandom.globalInstance();
		}
		set
		{
			this._rand = value;
		}
	}

	public bool m_bSyncParadeEnd { get; set; }

	public MultiBattleParam.MultiBattleRegulation m_regulation { get; private set; }

	public bool m_bSlaveRetire { get; set; }

	public MultiEmoteBitmapManager m_emoteBmpManager
	{
		get
		{
			return this._emoteBmpManager;
		}
	}

	public List<int> m_aEmoteIdList
	{
		get
		{
			return this._aEmoteIdList;
		}
		set
		{
			this._aEmoteIdList = value;
		}
	}

	public MultiBattleParam(PriorityBattle priority) : base(priority)
	{
		this._bGetParadeStartOk = false;
		this._aLoadOkId = new List<int>();
		this._aDisconnectPlayerId = new List<int>();
		this._bLoadOk = false;
		this._bParadeEnd = false;
		this._frameCount = 0;
		this._bMulti = true;
		// With both limits at int.MaxValue, speed clear holds for any elapsed time, since elapsed
		// seconds never exceed 5999, and the anger turn is never reached.
		this.m_regulation = new MultiBattleParam.MultiBattleRegulation(2147483647, 2147483647);
		this._aSyncPhasePlayerId = new List<int>();
		this.m_aCapturedDisconnectPlayerId = new List<int>();
		this._emoteBmpManager = new MultiEmoteBitmapManager();
		this._aEmoteIdList = new List<int>();
	}

	public void captureDisconnectPlayerId()
	{
		// Copies the list, so disconnects added afterwards do not change this snapshot.
		this.m_aCapturedDisconnectPlayerId = new List<int>(this.m_aDisconnectPlayerId.ToArray());
	}

	public override void release()
	{
		base.release();
		if (this._emoteBmpManager != null)
		{
			this._emoteBmpManager.release();
		}
		this._cbEmote = null;
	}

	public override void setupJourney(Hashtable netTaskQuestObject)
	{
		// The base setup runs first, and this regulation then replaces the constructor's default.
		base.setupJourney(netTaskQuestObject);
		// A missing "speadClearTime" leaves 0, so speed clear is met only within the first second.
		int speadClearTime = 0;
		if (netTaskQuestObject["speadClearTime"] != null)
		{
			speadClearTime = AScomp.toInt(netTaskQuestObject["speadClearTime"]);
		}
		// A missing "timeLimit" leaves a limit the capped elapsed time can never reach, so there
		// is no anger turn.
		int angerTurnTime = 2147483646;
		if (netTaskQuestObject["timeLimit"] != null)
		{
			angerTurnTime = AScomp.toInt(netTaskQuestObject["timeLimit"]);
		}
		this.m_regulation = new MultiBattleParam.MultiBattleRegulation(speadClearTime, angerTurnTime);
	}

	protected override ProfileJourney _createProfileJourney()
	{
		return new MultiProfileJourney();
	}

	public int addLoadOkId(int id)
	{
		this._aLoadOkId.Add(id);
		// Returns the count after adding, without filtering duplicates, so a repeated id is
		// counted twice.
		return this._aLoadOkId.Count;
	}

	public int addSyncPhasePlayerId(int id)
	{
		// The Contains check keeps ids unique, so the returned count is the number of distinct
		// players.
		if (!this._aSyncPhasePlayerId.Contains(id))
		{
			this._aSyncPhasePlayerId.Add(id);
		}
		return this._aSyncPhasePlayerId.Count;
	}

	public void clearSyncPhasePlayer()
	{
		this._aSyncPhasePlayerId.Clear();
		this._bSyncPhase = false;
	}

	public void addDisconnectPlayers(params int[] aPlayerId)
	{
		// The query is evaluated lazily, so an id repeated within aPlayerId is seen as present
		// after its first Add and is stored once.
		foreach (int current in from p in aPlayerId
		where !this.m_aDisconnectPlayerId.Contains(p)
		select p)
		{
			this.m_aDisconnectPlayerId.Add(current);
		}
	}

	public delegate void callbackReceiveParadeStart(Hashtable data);

	public delegate void callbackEmote(int uniqueId, int emoteId);

	public class MultiBattleRegulation
	{
		/// <summary>
		/// 5,999,000 ms is 5999 s, or 99:59.
		/// </summary>
		private const int _MaxElapsedTimeMilisec = 5999000;

		private MultiBattleStopwatch _sw;

		private int _angerTurnTimeSec;

		public int m_deadCount { get; set; }

		public MultiBattleRegulation(int speedClearTimeSec, int angerTurnTimeSec)
		{
			this.m_speedClearTimeSec = speedClearTimeSec;
			this._angerTurnTimeSec = angerTurnTimeSec;
		}

		public void startTimeCount()
		{
			this._sw = MultiBattleStopwatch.startNew();
		}

		public void stopTimeCount()
		{
			if (this._sw != null)
			{
				this._sw.stop();
			}
		}

		public int m_elapsedTimeMilisec
		{
			get
			{
				if (this._sw == null)
				{
					// Before startTimeCount this is -1, and m_elapsedTimeSec then gives 0 through
					// integer division.
					return -1;
				}
				int num = this._sw.m_elapsedMillisec;
				if (5999000 < num)
				{
					// Once past the cap the stopwatch is stopped, and the value is clamped to the
					// cap.
					this._sw.stop();
				}
				return Mathf.Min(num, 5999000);
			}
		}

		public int m_elapsedTimeSec
		{
			get
			{
				return this.m_elapsedTimeMilisec / 1000;
			}
		}

		public bool m_bElapsedTimeIsMax
		{
			get
			{
				return 5999000 <= this.m_elapsedTimeMilisec;
			}
		}

		public int m_speedClearTimeSec { get; private set; }

		public string m_speedClearTimeSecText
		{
			get
			{
				// Minutes wrap at 60, so hours are dropped: 125 gives "2:05", 45 gives "45", and
				// 3725 also gives "2:05".
				int num = this.m_speedClearTimeSec / 60 % 60;
				int num2 = this.m_speedClearTimeSec % 60;
				if (num == 0)
				{
					return ZnUtils.str2zenkaku(string.Format("{0}", num2));
				}
				return ZnUtils.str2zenkaku(string.Format("{0}:{1:00}", num, num2));
			}
		}

		public bool m_bSpeedClearComplete
		{
			get
			{
				// Inclusive, so finishing exactly at the limit counts, for example elapsed 90
				// against a limit of 90.
				return this.m_elapsedTimeSec <= this.m_speedClearTimeSec;
			}
		}

		public bool m_bPerfectClearComplete
		{
			get
			{
				// Met only when no death has been recorded.
				return this.m_deadCount <= 0;
			}
		}

		public bool m_bAngerTurn
		{
			get
			{
				// Inclusive: becomes true once the elapsed whole seconds reach the limit.
				return this._angerTurnTimeSec <= this.m_elapsedTimeSec;
			}
		}
	}
}
