/*
 * Keeps the ten most recently logged strings in memory and returns them joined, oldest first, each
 * followed by a newline.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

public class ConsoleLogger:Logger
{
	const int _logNum = 10;
	private List<string> _logs = new List<string>();

	public void log( string text )
	{
		_logs.Add( text );

		// Trims from the front after each add, so the newest ten stay.
		if( _logNum < _logs.Count )
		{
			_logs.RemoveRange(0, _logs.Count - _logNum );
		}
	}

	public string latest()
	{
		string dst = string.Empty;

		foreach( string text in _logs )
		{
			dst += text + "\n";
		}

		return dst;
	}
}
