/*
 * Groups delegate types under one class so callers name a callback signature as
 * ZnCallback.IntCallback and so on; nothing here holds state or runs.
 */
using System.Collections;
using pumpkin.geom;
using UnityEngine;

/// <summary>
/// 関数ポインタ
/// </summary>
public class ZnCallback {
	//BoolCallback
	public delegate void BoolCallback( bool a );
	//IntCallback
	public delegate void IntCallback( int a );
	public delegate bool IntCallbackBool( int a );
	//DefaultCallback
	public delegate void DefaultCallback();
	//ArrayCallback
	public delegate void ArrayCallback( ArrayList a );
	//ButtonCallback
	public delegate void ButtonCallback( ButtonBase buttonbase, AsPoint pt );
	//StringCallback
	public delegate void StringCallback( string a );
	//NetResultCallback
	public delegate void NetResultCallback( NetResult a );
	
	
	/// <summary>
	/// Returns a bool result for the pair rather than a numeric comparison.
	/// </summary>
	public delegate bool SortCallback(object a, object b);
	public delegate void CharWndCallback(CharaWnd a);
	public delegate AsPoint PointSortCallback(AsPoint pt);
	public delegate Vector3 Vector3Callback(Vector3 pt);
}
