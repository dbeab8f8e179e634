/// <summary>
/// Stores a cloned network result with an expiry epoch: validSec of 0 or more sets expiry to now
/// plus validSec, and a negative value never expires. Each read returns a fresh clone.
/// </summary>
public class NetCashData
{	
	private NetResult _res = null;
	private int _cachEndEpoch;

	public NetCashData(NetResult res, int validSec)
	{
		_res = res.clone();
		
		if (validSec >= 0)
		{
			int nowTime = ProfileSystem.getInstance().getNowEpochTime();
			_cachEndEpoch = nowTime + validSec;
		}
		else
		{
			_cachEndEpoch = -1;
		}
	}

	public void release()
	{
		_res = null;
	}

	public NetResult m_res
	{
		get
		{
			return _res.clone();
		}
	}

	public bool isValid()
	{
		if (_cachEndEpoch == -1)
		{
			return true;
		}
		int nowTime = ProfileSystem.getInstance().getNowEpochTime();
		return (_cachEndEpoch > nowTime);
	}
}
