/*
 * Holds one room's id, event id, password flag and player list, and stores them under the
 * ROOM_DATA resume key. setup fills in the id and event, and players are added one at a time.
 * convertToResumeData and convert mirror each other through the keys roomId, eventId, bPassword
 * and aPlayerData. Each player is converted by its own MultiRoomPlayer methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MultiRoomData : IMultiBattleResumeData
{
	private string					_roomId;
	private int						_eventId;

	private bool					_bPassword;

	private List<MultiRoomPlayer>	_aPlayerData;

	public MultiBattleResumeDataKey m_resumeDatakey { get{ return MultiBattleResumeDataKey.ROOM_DATA; } }

	public MultiRoomData()
	{
		this._aPlayerData	= new List<MultiRoomPlayer>();
	}

	public string m_roomId
	{
		get {
			return this._roomId;
		}
	}

	public int m_eventId
	{
		get {
			return this._eventId;
		}
	}

	public bool m_bPassWord
	{
		get {
			return this._bPassword;
		}
		set {
			this._bPassword = value;
		}
	}

	public List<MultiRoomPlayer> m_aPlayerData
	{
		get {
			return this._aPlayerData;
		}
	}

	public MultiRoomData setup(string roomId, int eventId)
	{
		this._roomId = roomId;
		this._eventId = eventId;

		return this;
	}

	public void addPlayer(MultiRoomPlayer player)
	{
		this._aPlayerData.Add(player);
	}

	public int getPlayerCount()
	{
		return this._aPlayerData.Count();
	}

	public void clearPlayer()
	{
		this._aPlayerData.Clear();
	}

	public MultiRoomPlayer getRoomPlayerData(int playerId)
	{
		// Returns null when no player has that id; if several share it, the first in list order
		// wins.
		return this.m_aPlayerData.FirstOrDefault(p => p.m_playerId == playerId);
	}

	public List<MultiRoomPlayer> getPlayerWithoutHost()
	{
		// Player id 0 is taken to be the host; every other player is returned in a new list.
		return this.m_aPlayerData.Where(p => p.m_playerId != 0).ToList();
	}

	public Hashtable convertToResumeData()
	{
		List<Hashtable>	aPlayerData = (from p in this._aPlayerData select p.convertToResumeData()).ToList();

		Hashtable	resumeData = new Hashtable();
		resumeData["roomId"]			= this.m_roomId;
		resumeData["eventId"]			= this.m_eventId;
		resumeData["bPassword"]			= this.m_bPassWord;
		resumeData["aPlayerData"]		= new ArrayList(aPlayerData);

		return resumeData;
	}

	public void convert(Hashtable data)
	{
		this._roomId			= data["roomId"].toString();
		this._eventId			= data["eventId"].toInt();
		this._bPassword			= data["bPassword"].toBoolean();
		ArrayList		aPlayerData = data["aPlayerData"] as ArrayList;
		// Every entry must be a Hashtable, or the typed ToArray throws.
		Hashtable[]		plyaers = (Hashtable[])aPlayerData.ToArray(typeof(Hashtable));
		// Each entry gets a fresh MultiRoomPlayer filled in by _convertToPlayer, keeping the
		// stored order; the old list is replaced, not merged.
		this._aPlayerData		= (from p in (from p in plyaers select new { player = new MultiRoomPlayer(), data = p })
		                           select _convertToPlayer(p.player, p.data)).ToList();
	}

	private MultiRoomPlayer _convertToPlayer(MultiRoomPlayer player, Hashtable data)
	{
		player.convert(data);
		return player;
	}
}
