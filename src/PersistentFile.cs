/*
 * Keeps every key and value in one static Hashtable, which is read from the file the first time
 * any method needs it. Setters change only memory, and nothing reaches the disk until save writes
 * the whole table.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// 端末に残すキーと値の組(persistentDataPath/persistent.dat)。save で書き出す。
/// </summary>
public class PersistentFile
{
	private const string _FILE_NAME = "persistent.dat";
	private static Hashtable _data = null;

	private static string _path
	{
		get { return Application.persistentDataPath + "/" + _FILE_NAME; }
	}

	private static Hashtable _getData()
	{
		if( _data == null )
		{
			_data = new Hashtable();
			if( File.Exists( _path ) )
			{
				_data = BinSerializer.deserialize( File.ReadAllBytes( _path ) ) as Hashtable;
			}
		}
		return _data;
	}

	public static bool hasKey( string key )
	{
		return _getData().ContainsKey( key );
	}

	public static void setString( string key, string value )
	{
		_getData()[key] = value;
	}

	public static string getString( string key )
	{
		// A missing key, or a value that is not a string, returns null.
		return _getData()[key] as string;
	}

	public static void setInt( string key, int value )
	{
		_getData()[key] = value;
	}

	public static int getInt( string key )
	{
		object v = _getData()[key];
		// A missing key, or a value stored as another type, reads as 0.
		return ( v is int ) ? (int)v : 0;
	}

	public static void save()
	{
		File.WriteAllBytes( _path, BinSerializer.serializeToArray( _getData(), false ) );
	}
}
