/** リタイア通信 */
public class MultiComParadeRetire : MultiComBase {
	/// <summary>
	/// Carries only the PARADE_RETIRE code, sent in the SLAVE direction.
	/// </summary>
	public MultiComParadeRetire() : base( COM.PARADE_RETIRE, SEND.SLAVE )
	{
	}
}
