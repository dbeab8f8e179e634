/// <summary>
/// Declares the condition IDs as integer constants running from 0 to 34 with no gaps, so each ID
/// can serve directly as a zero-based index. NUM_ID closes the list as the count of IDs.
/// </summary>
static class ConditionId
{
	public const int EAT               = 0;
	public const int POISON            = 1;
  public const int DEADLY_POISON     = 2;
	public const int PARALYZE          = 3;
  public const int CONFUSION         = 4;
	public const int SLEEP             = 5;
  public const int TAIGI_SEAL        = 6;
	public const int ZANGEKI_SEAL      = 7;
  public const int BREATH_SEAL       = 8;
	public const int DANCE_SEAL        = 9;
  public const int MIND              = 10;
	public const int LICK              = 11;
  public const int DOWN              = 12;
	public const int RUKANI            = 13;
  public const int BOMIE             = 14;
	public const int FOOL              = 15;
  public const int MANUSA            = 16;
	public const int MAHOTON           = 17;
  public const int HACK              = 18;
	public const int REHOIMI           = 19;
  public const int REZAORARU         = 20;
	public const int BAIKIRUTO         = 21;
  public const int SUKURUTO          = 22;
	public const int PIORIMU           = 23;
  public const int INTERA            = 24;
	public const int MAHOKANTA         = 25;
  public const int ATTACKKANTA       = 26;
	public const int FUBAHA            = 27;
  public const int MAGIC_BARRIER     = 28;
	public const int HEADWIND          = 29;
  public const int MIKAWASHI         = 30;
	public const int DAIBOUGYO         = 31;
  public const int MAMORINOKIRI      = 32;
	public const int KUROIKIRI         = 33;
  public const int NOCATCH           = 34;

	/// <summary>
	/// Equals one past the highest ID above, which matches the number of IDs. A new ID must take
	/// this value, and NUM_ID must then go up by one.
	/// </summary>
	public const int NUM_ID            = 35;
}
