/// <summary>
/// Event created with an empty type string that carries a settable message, alongside two string
/// identifiers.
/// </summary>
public class CreatureEvent : pumpkin.events.CEvent
{
	//メッセージ
	public const string MESSAGE = "ME_Message" ;
	public const string TARGET_CARRIAGE = "ME_TargetCarriage" ;

	private string	_message ;

	public CreatureEvent() : base("")
	{
	}

	public	string	m_message	{	get {	return	_message ;	}	set {	_message = value ;	}	}

}
