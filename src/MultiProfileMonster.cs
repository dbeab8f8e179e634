/*
 * Extends ProfileMonster with multiplayer battle state: an action delay that runs down from 100 to
 * 0 at an agility-based speed, a stock of pending commands, the owning player id and an AI script
 * name. Each tick, subDelay drains the delay and isDelayWaiting reports whether it is still above
 * zero. addStockCommand and resetStockCommand put the delay back to full through resetDelay.
 * setProfile loads the base profile, then picks the AI script and falls back to the NPC default.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MultiProfileMonster : ProfileMonster
{
	private float			_actionDelayMax;
	protected float			_actionDelay;
	private int				_playerId;

	private List<MultiOrderBase>	_aOrder;

	private CallBackUseSkill	_cbUseSkill;

	private int					_stockCommand;

	public MultiProfileMonster()
	{
		// -1 means no player controls this monster, and isPlayer tests for exactly this value.
		this._playerId = -1;

		this._aOrder = new List<MultiOrderBase>();

		this._cbUseSkill		= null;
		this._stockCommand		= 0;

		this.resetDelay();
	}

	public float getActionDelayMax()
	{
		return this._actionDelayMax;
	}

	public float m_actionDelay
	{
		get {
			return this._actionDelay;
		}
	}

	public int m_playerId
	{
		get {
			return this._playerId;
		}
		set {
			this._playerId = value;
		}
	}

	/// <summary>
	/// True only on the host, as reported by MultiNetworkManager.m_bHost.
	/// </summary>
	public bool isPreCalc()
	{	//!<	予測演算用チェック
		return MultiNetworkManager.getInstance().m_bHost;
	}

	public CallBackUseSkill m_cbUseSkill
	{
		get {
			return this._cbUseSkill;
		}
	}

	public int m_stockCommand
	{
		get {
			return this._stockCommand;
		}
		set {
			this._stockCommand = value;
		}
	}

	public string m_aiScriptName
	{
		get;private set;
	}

	public delegate void CallBackUseSkill(int UniqueId, MonsterSkill skill);

	public void release()
	{
		this._cbUseSkill = null;
	}

	public bool isPlayer()
	{
		return (this._playerId != -1);
	}

	public void addOrder(MultiOrderBase order)
	{
		this._aOrder.Add(order);
	}

	
	public void resetDelay()
	{
		this._actionDelayMax = 100.0f;
		this._actionDelay = this._actionDelayMax;
	}

	public override bool hasPassiveSkill()
	{
		return false;
	}

	/// <summary>
	/// Clamps to the range 0 to _actionDelayMax, so 150 becomes 100 and -5 becomes 0.
	/// </summary>
	public void initDelay(float actionDelay)
	{
		this._actionDelay = Mathf.Min(Mathf.Max(actionDelay, 0.0f), this._actionDelayMax);
	}

	public void subDelay(float sec, float rate)
	{
		// Once the delay reaches zero it stays there until something resets it.
		if (this._actionDelay <= 0.0f)
		{
			return;
		}

		// Example: agility 500 gives 500*0.013+8.3 = 14.8, which is inside 10..20, so with rate 1
		// and sec 0.5 the delay drops by 7.4. Agility 0 gives 8.3, which is raised to 10, and
		// agility 1000 gives 21.3, which is lowered to 20.
		float	subValue = ((float)this.m_totalAgl * 0.013f + 8.3f);

		subValue = Mathf.Max(MultiConst.DELAY_SPEED_MIN, subValue);
		subValue = Mathf.Min(MultiConst.DELAY_SPEED_MAX, subValue);
		subValue *= rate;

		this._actionDelay -= subValue * sec;
		this._actionDelay = Mathf.Max(0.0f, Mathf.Min(this._actionDelay, this._actionDelayMax));
	}

	public bool isDelayWaiting()
	{
		if (this._actionDelay > 0.0f)
		{
			return true;
		}

		return false;
	}

	public void addStockCommand(int stock)
	{
		this._stockCommand += stock;

		//!<	ストックコマンドの追加を優先する為、減ったら初期化
		if (this._stockCommand < 1)
		{
			this.resetDelay();
		}
	}

	public void subStockCommand()
	{
		// The stock is floored at zero here, but addStockCommand does not floor a negative result.
		--this._stockCommand;
		if (this._stockCommand < 0)
		{
			this._stockCommand = 0;
		}
	}

	public void resetStockCommand()
	{
		this._stockCommand = 0;
		this.resetDelay();
	}

	public override  void setProfile(Hashtable objectData)
	{
		base.setProfile(objectData);

		this.m_aiScriptName = null;
		// A missing key and an empty string both leave the name null, and the default below
		// handles that.
		if(objectData["aiScriptName"] != null && (string)objectData["aiScriptName"] != string.Empty){
			this.m_aiScriptName = (string)objectData["aiScriptName"];
		}

		if(string.IsNullOrEmpty(this.m_aiScriptName)){
			this.m_aiScriptName = AIScriptManager.NPC_AI_SCRIPT_NAME;
		}
	}
}
