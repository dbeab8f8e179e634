/// <summary>
/// Lazily created singleton that shows and hides the shared LoadingDisp wait indicator during
/// network access.
/// </summary>
public class NetAccessDisp
{
	private static NetAccessDisp _inscance = null;
	public static NetAccessDisp getInstance()
	{
		if (_inscance == null)
		{
			_inscance = new NetAccessDisp();
		}
		return _inscance;
	}

	private NetAccessDisp()
	{
	}

	public void show()
	{
		LoadingDisp.getInstance().showWait();
	}

	public void hide()
	{
		LoadingDisp.getInstance().hideWait();
	}
}
