/*
 * Parses JSON text into Hashtable, ArrayList, string, bool, null and numbers, and writes such
 * objects back out as JSON text. Parsing is recursive descent over one shared position index:
 * _value dispatches on the first non-space character and uses _string for keys and string values.
 * decode rejects any text left after the top value. Writing dispatches on the runtime type in an
 * order that matters: strings before other sequences, enums and floating types before other
 * IConvertible values, and dictionaries before other enumerables.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace MarronJson
{
	/// <summary>
	/// JSONとHashtable/ArrayListの相互変換。
	/// 整数はintに収まればint、収まらなければlong、小数はdoubleで返す。
	/// </summary>
	public class Json
	{
		public static object decode( string text )
		{
			int pos = 0;
			object v = _value( text, ref pos );
			_skip( text, ref pos );
			if( pos != text.Length )
			{
				throw new FormatException( "json: trailing data at " + pos );
			}
			return v;
		}

		public static string encode( object value )
		{
			StringBuilder sb = new StringBuilder();
			_write( sb, value );
			return sb.ToString();
		}

		private static void _skip( string s, ref int p )
		{
			while( p < s.Length && char.IsWhiteSpace( s[p] ) ) p++;
		}

		private static object _value( string s, ref int p )
		{
			_skip( s, ref p );
			if( p >= s.Length ) throw new FormatException( "json: unexpected end" );
			char c = s[p];
			if( c == '{' )
			{
				Hashtable h = new Hashtable();
				p++;
				_skip( s, ref p );
				// The empty object is handled here so the loop below can demand a key.
				if( s[p] == '}' ) { p++; return h; }
				while( true )
				{
					_skip( s, ref p );
					string key = _string( s, ref p );
					_skip( s, ref p );
					if( s[p++] != ':' ) throw new FormatException( "json: ':' expected at " + p );
					// A duplicate key keeps its last value.
					h[key] = _value( s, ref p );
					_skip( s, ref p );
					char e = s[p++];
					if( e == '}' ) return h;
					if( e != ',' ) throw new FormatException( "json: ',' expected at " + p );
				}
			}
			if( c == '[' )
			{
				ArrayList a = new ArrayList();
				p++;
				_skip( s, ref p );
				if( s[p] == ']' ) { p++; return a; }
				while( true )
				{
					a.Add( _value( s, ref p ) );
					_skip( s, ref p );
					char e = s[p++];
					if( e == ']' ) return a;
					if( e != ',' ) throw new FormatException( "json: ',' expected at " + p );
				}
			}
			if( c == '"' ) return _string( s, ref p );
			// Keywords must match exactly, case included.
			if( string.CompareOrdinal( s, p, "true", 0, 4 ) == 0 ) { p += 4; return true; }
			if( string.CompareOrdinal( s, p, "false", 0, 5 ) == 0 ) { p += 5; return false; }
			if( string.CompareOrdinal( s, p, "null", 0, 4 ) == 0 ) { p += 4; return null; }
			int start = p;
			while( p < s.Length && "+-0123456789.eE".IndexOf( s[p] ) >= 0 ) p++;
			string num = s.Substring( start, p - start );
			if( num.Length == 0 ) throw new FormatException( "json: bad value at " + start );
			int i;
			long l;
			// The narrowest type wins: 42 gives int, 3000000000 gives long, 1.5 or 1e3 gives
			// double.
			if( int.TryParse( num, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out i ) ) return i;
			if( long.TryParse( num, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l ) ) return l;
			return double.Parse( num, NumberStyles.Float, CultureInfo.InvariantCulture );
		}

		private static string _string( string s, ref int p )
		{
			if( s[p] != '"' ) throw new FormatException( "json: string expected at " + p );
			p++;
			StringBuilder sb = new StringBuilder();
			while( true )
			{
				char c = s[p++];
				if( c == '"' ) return sb.ToString();
				if( c != '\\' ) { sb.Append( c ); continue; }
				char e = s[p++];
				switch( e )
				{
					case 'b': sb.Append( '\b' ); break;
					case 'f': sb.Append( '\f' ); break;
					case 'n': sb.Append( '\n' ); break;
					case 'r': sb.Append( '\r' ); break;
					case 't': sb.Append( '\t' ); break;
					case 'u': sb.Append( (char)Convert.ToInt32( s.Substring( p, 4 ), 16 ) ); p += 4; break;
					// Any other escaped character stands for itself, which covers \", \\ and \/.
					default: sb.Append( e ); break;
				}
			}
		}

		private static void _write( StringBuilder sb, object v )
		{
			if( v == null ) { sb.Append( "null" ); return; }
			// Checked first because string and char are also IConvertible and string is
			// IEnumerable, which would write them unquoted or as arrays.
			if( v is string || v is char ) { _writeString( sb, v.ToString() ); return; }
			if( v is bool ) { sb.Append( (bool)v ? "true" : "false" ); return; }
			// Enums are written as their numbers, not their names.
			if( v is Enum ) { sb.Append( Convert.ToInt64( v ).ToString( CultureInfo.InvariantCulture ) ); return; }
			if( v is float || v is double || v is decimal )
			{
				// "R" gives a round-trip form, and invariant culture keeps the decimal point a
				// dot.
				sb.Append( Convert.ToDouble( v ).ToString( "R", CultureInfo.InvariantCulture ) );
				return;
			}
			// Remaining numbers are written in invariant culture; DateTime is excluded, so it
			// falls through to the quoted ToString at the end.
			if( v is IConvertible && !( v is DateTime ) )
			{
				sb.Append( Convert.ToString( v, CultureInfo.InvariantCulture ) );
				return;
			}
			IDictionary d = v as IDictionary;
			if( d != null )
			{
				sb.Append( '{' );
				bool first = true;
				foreach( DictionaryEntry de in d )
				{
					if( !first ) sb.Append( ',' );
					first = false;
					// Keys become strings, so an int key 5 is written as "5".
					_writeString( sb, Convert.ToString( de.Key, CultureInfo.InvariantCulture ) );
					sb.Append( ':' );
					_write( sb, de.Value );
				}
				sb.Append( '}' );
				return;
			}
			IEnumerable list = v as IEnumerable;
			if( list != null )
			{
				sb.Append( '[' );
				bool first = true;
				foreach( object o in list )
				{
					if( !first ) sb.Append( ',' );
					first = false;
					_write( sb, o );
				}
				sb.Append( ']' );
				return;
			}
			_writeString( sb, v.ToString() );
		}

		private static void _writeString( StringBuilder sb, string s )
		{
			sb.Append( '"' );
			foreach( char c in s )
			{
				switch( c )
				{
					case '"': sb.Append( "\\\"" ); break;
					case '\\': sb.Append( "\\\\" ); break;
					case '\n': sb.Append( "\\n" ); break;
					case '\r': sb.Append( "\\r" ); break;
					case '\t': sb.Append( "\\t" ); break;
					default:
						if( c < 0x20 ) sb.Append( "\\u" ).Append( ((int)c).ToString( "x4" ) );
						else sb.Append( c );
						break;
				}
			}
			sb.Append( '"' );
		}
	}
}
