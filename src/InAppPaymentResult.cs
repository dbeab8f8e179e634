/*
 * Pairs an error code with a Hashtable of result data, both set once in the constructor and
 * exposed through getters.
 */
using System.Collections;

public class InAppPaymentResult {
	private int _errorCode;
	private Hashtable _data;
	
	/**
	 * @param errCode : ブリッジAPIの型で持ってるエラー.
	 */
	public InAppPaymentResult(int errCode, Hashtable resultData) {
		_errorCode	= errCode;
		_data		= resultData;
	}
	
	public int errorCode {
		get { return _errorCode; }
	}
	
	public Hashtable data {
		get { return _data; }
	}
}
