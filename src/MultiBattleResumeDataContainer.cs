/*
 * Reads resume data from a Hashtable into room data and the action-delay bonus. Each comes from
 * its own sub-table and fills itself through its convert method. A section whose key is absent
 * stays at its default.
 */
using System;
using System.Collections;

public class MultiBattleResumeDataContainer
{
	public MultiBattleResumeDataContainer()
	{
	}

	public MultiRoomData m_roomData { get; set; }

	public MultiActionDelayContainer m_actionDelayBonus { get; set; }

	public void convert(Hashtable data)
	{
		this.m_roomData = this._takeout<MultiRoomData>(data, MultiBattleResumeDataKey.ROOM_DATA);
		this.m_actionDelayBonus = this._takeout<MultiActionDelayContainer>(data, MultiBattleResumeDataKey.ACTION_DELAY_BONUS);
	}

	/// <summary>
	/// When the key is absent this returns default(T), which is null for class types. Otherwise a
	/// new T is created and converted.
	/// </summary>
	private T _takeout<T>(Hashtable data, MultiBattleResumeDataKey key) where T : IMultiBattleResumeData, new()
	{
		if (data[MultiBattleResumeDataKeyHelper.toStringEx(key)] != null)
		{
			T result = (default(T) == null) ? ((default(T) == null) ? Activator.CreateInstance<T>() : default(T)) : default(T);
			result.convert(data[MultiBattleResumeDataKeyHelper.toStringEx(key)] as Hashtable);
			return result;
		}
		return default(T);
	}
}
