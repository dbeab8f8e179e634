/** パレード強制終了 */
public class MultiComParadeEnd : MultiComBase {
	/// <summary>
	/// Carries only the PARADE_END code and has no other fields.
	/// </summary>
	public MultiComParadeEnd() : base( COM.PARADE_END, SEND.SLAVE )
	{
	}
}
