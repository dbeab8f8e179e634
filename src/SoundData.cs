/// <summary>
/// Stands in for the missing sound table: the file of a sound effect's bank, the same file that
/// AsSoundManager.loadSeResource loads.
/// </summary>
public static class SoundData
{
	public static string selectSeBandleFileName(int seId)
	{
		return "sound/se_" + seId + ".akb";
	}
}
