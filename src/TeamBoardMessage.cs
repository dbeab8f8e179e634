using System.Collections;

/// <summary>
/// サーバーから受け取ったメッセージのデータ保持クラス
/// </summary>
public class TeamBoardMessage
{
	// systemType: the kinds TeamMemberBoardScrollList sizes as player rows (0, 2, 3) and as a
	// system notice (1).
	public const int SERV_TYPE_NO_MESSAGE = 0;
	public const int SERV_TYPE_SYSTEM_INFORMATION = 1;
	public const int SERV_TYPE_PLAYER_MAX2 = 2;
	public const int SERV_TYPE_PLAYER_RECRUIT = 3;

	/// <summary>
	/// Gets or sets the index.
	/// </summary>
	/// <value>
	/// The index.
	/// </value>
	public TeamMessageIndex m_index
	{
		get;
		set;
	}

	/// <summary>
	/// 招待者のInquiryId
	/// </summary>
	/// <value>
	/// The sender.
	/// </value>
	public uint m_inquiryId
	{
		get;
		set;
	}

	/// <summary>
	/// The time
	/// </summary>
	public int m_time
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the message.
	/// </summary>
	/// <value>
	/// The message.
	/// </value>
	public string m_message
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the name.
	/// </summary>
	/// <value>
	/// The name.
	/// </value>
	public string m_name
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the icon identifier.
	/// </summary>
	/// <value>
	/// The icon identifier.
	/// </value>
	public int m_iconId
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the kind.
	/// </summary>
	/// <value>
	/// The kind.
	/// </value>
	public int m_kind
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the type of the system.
	/// </summary>
	/// <value>
	/// The type of the system.
	/// </value>
	public int m_systemType
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the room identifier.
	/// </summary>
	/// <value>
	/// The room identifier.
	/// </value>
	public string m_roomId
	{
		get;
		set;
	}

	/// <summary>
	/// 削除フラグ
	/// </summary>
	public bool m_bDelete
	{
		get;
		set;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TeamBoardMessage"/> class.
	/// </summary>
	/// <param name="obj">The object.</param>
	public TeamBoardMessage(Hashtable obj)
	{
		// The index is built from a nested hashtable; a missing or non-hashtable entry passes null
		// to the constructor.
		m_index = new TeamMessageIndex(obj["index"] as Hashtable);

		m_inquiryId = AScomp.toUint(obj["inquiryId"]);

		m_name = AScomp.toString(obj["userName"]);

		m_iconId = AScomp.toInt(obj["iconId"]);

		m_time = AScomp.toInt(obj["sendTime"]);

		m_kind = AScomp.toInt(obj["role"]);
		m_message = AScomp.toString(obj["message"]);
		m_systemType = AScomp.toInt(obj["systemType"]);
		m_roomId = AScomp.toString(obj["multiRoomId"]);

		// Never set from server data here; it starts false and only changes when other code marks
		// the message deleted.
		m_bDelete = false;
	}

}
