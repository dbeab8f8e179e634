/*
 * Converts values to and from a PHP-serialize style text format. serialize writes null, booleans,
 * numbers, strings, dates, ArrayLists as index/value pairs and Hashtables as stdClass objects with
 * sorted string keys. stringSerialize writes a labelled variant that includes names and type
 * names. unserialize decodes through recursive unserialize_internal calls that share the static
 * cursor _index. Each call advances the cursor past exactly what it consumed, so nested values
 * come back in order. String lengths are written as UTF-8 byte counts and converted back to
 * character counts when reading, and strings that match a date pattern are returned as AsDate.
 */
using System;
using System.Collections;
using System.Collections.Generic;


public class Serializer
{
	/// <summary>
	/// The read position shared by every recursive decode call; only unserialize() resets it to 0.
	/// </summary>
	private static uint _index = 0u;

	private static Dictionary<string, int> cbw;

	/// <summary>
	/// Matches a three-letter weekday, a two-digit day, a three-letter month, a four-digit year,
	/// three space-separated two-digit time fields and a signed four-digit offset, the shape that
	/// the ParseExact format below expects.
	/// </summary>
	private static RegexPack pattern = new RegexPack("[A-Z][a-z]{2}, \\d{2} [A-Z][a-z]{2} \\d{4} \\d{2} \\d{2} \\d{2} (\\+|\\-)\\d{4}", "g");

	/// <summary>
	/// Keys of a Hashtable must be strings; the foreach casts each key to string and throws
	/// InvalidCastException for any other type.
	/// </summary>
	public static string stringSerialize(string name, object data)
	{
		string result;
		ArrayList parts = new ArrayList();
		int count = 0;
		if (data == null)
		{
			result = "N;";
		}
		else if (data is bool)
		{
			result = name + "(bool):" + AScomp.toUint(data) + ";";
		}
		else if (data is int)
		{
			result = name + "(int):" + ((int)data).ToString() + ";";
		}
		else if (data is uint)
		{
			result = name + "(uint):" + ((uint)data).ToString() + ";";
		}
		else if (data is double)
		{
			result = name + "(double):" + ((double)data).ToString() + ";";
		}
		else if (data is float)
		{
			result = name + "(float):" + ((float)data).ToString() + ";";
		}
		else if (data is string)
		{
			// The length is the UTF-8 byte count, not the character count; for example, "aé" is
			// written with length 3.
			result = name + "(string):" + Serializer._calcUtf8StrSize((string)data) + ":\"" + data + "\";";
		}
		else if (data is AsDate)
		{
			result = name + "(AsDate):" + (data as AsDate).toString().Length + ":\"" + data + "\";";
		}
		else if (data is ArrayList)
		{
			for (int i = 0; i < (data as ArrayList).Count; i++)
			{
				// Elements are written as pairs with an empty name: the index first, then the
				// value.
				parts.Add(Serializer.stringSerialize(string.Empty, i));
				parts.Add(Serializer.stringSerialize(string.Empty, (data as ArrayList)[i]));
				count++;
			}
			result = string.Concat(new object[]
			{
				name,
				"(ArrayList):",
				count,
				":{",
				AScomp.join(parts, string.Empty),
				"}"
			});
		}
		else if (data is Hashtable)
		{
			ArrayList keys = new ArrayList();
			foreach (string value in (data as Hashtable).Keys)
			{
				keys.Add(value);
			}
			// Sorting makes the output independent of the Hashtable's internal key order.
			keys.Sort();
			foreach (string key in keys)
			{
				parts.Add(Serializer.stringSerialize(key, (data as Hashtable)[key]));
				count++;
			}
			result = string.Concat(new object[]
			{
				name,
				":\"Hashtable\":[",
				count,
				"]:{",
				AScomp.join(parts, string.Empty),
				"}"
			});
		}
		else
		{
			result = name + "(unknown):0;";
		}
		return result;
	}

	/// <summary>
	/// For example, an ArrayList holding 5 and "ab" becomes a:2:{i:0;i:5;i:1;s:2:"ab";}.
	/// </summary>
	public static string serialize(object data)
	{
		string result;
		ArrayList parts = new ArrayList();
		int count = 0;
		if (data == null)
		{
			result = "N;";
		}
		else if (data is bool)
		{
			result = "b:" + AScomp.toUint(data) + ";";
		}
		else if (data is int)
		{
			result = "i:" + ((int)data).ToString() + ";";
		}
		else if (data is uint)
		{
			// Unsigned values share the "i" tag, so they decode as int.
			result = "i:" + ((uint)data).ToString() + ";";
		}
		else if (data is double)
		{
			result = "d:" + ((double)data).ToString() + ";";
		}
		else if (data is float)
		{
			result = "d:" + ((float)data).ToString() + ";";
		}
		else if (data is string)
		{
			result = "s:" + Serializer._calcUtf8StrSize((string)data) + ":\"" + data + "\";";
		}
		else if (data is AsDate)
		{
			result = "s:" + (data as AsDate).toString().Length + ":\"" + data + "\";";
		}
		else if (data is ArrayList)
		{
			for (int i = 0; i < (data as ArrayList).Count; i++)
			{
				parts.Add(Serializer.serialize(i));
				parts.Add(Serializer.serialize((data as ArrayList)[i]));
				count++;
			}
			result = string.Concat(new object[]
			{
				"a:",
				count,
				":{",
				AScomp.join(parts, string.Empty),
				"}"
			});
		}
		else if (data is Hashtable)
		{
			ArrayList keys = new ArrayList();
			foreach (string value in (data as Hashtable).Keys)
			{
				keys.Add(value);
			}
			keys.Sort();
			foreach (string key in keys)
			{
				parts.Add(Serializer.serialize(key));
				parts.Add(Serializer.serialize((data as Hashtable)[key]));
				count++;
			}
			result = string.Concat(new object[]
			{
				"O:8:\"stdClass\":",
				count,
				":{",
				AScomp.join(parts, string.Empty),
				"}"
			});
		}
		else
		{
			// Unknown types are written as integer 0, which differs from stringSerialize's
			// "(unknown)" marker.
			result = "i:0;";
		}
		return result;
	}

	public static object unserialize(string data)
	{
		// The cursor must be reset here because a previous decode leaves it at the end of its
		// input.
		Serializer._index = 0u;
		return Serializer.unserialize_internal(data);
	}

	private static object unserialize_internal(string data)
	{
		object result = null;
		ArrayList work = new ArrayList();
		// The letter at the cursor selects the decoder; an unrecognised letter leaves the cursor
		// where it is and returns null.
		string type = AScomp.charAt(data, AScomp.toInt(Serializer._index));
		uint start = 0u;
		bool isList = true;
		switch (type)
		{
		case "N":
			// Skips the two characters of "N;".
			Serializer._index += 2u;
			break;
		case "b":
			// In "b:1;" the value digit sits two characters past the tag, and the whole token is
			// four characters long.
			result = (AScomp.substr(data, AScomp.toInt(Serializer._index) + 2, 1) == "1");
			Serializer._index += 4u;
			break;
		case "i":
			// The number runs from just after "i:" to the next ";", and the cursor moves past that
			// semicolon; for example, "i:42;" at 0 finds ";" at 4, reads "42" and leaves the
			// cursor at 5.
			work.Add(AScomp.toInt(AScomp.indexOf(data, ";", AScomp.toInt(Serializer._index))));
			start = Serializer._index + 2u;
			Serializer._index = AScomp.toUint(work[0]) + 1u;
			result = AScomp.toInt(AScomp.substring(data, AScomp.toInt(start), AScomp.toInt(work[0])));
			break;
		case "d":
			work.Add(AScomp.toInt(AScomp.indexOf(data, ";", AScomp.toInt(Serializer._index))));
			start = Serializer._index + 2u;
			Serializer._index = AScomp.toUint(work[0]) + 1u;
			result = AScomp.toFloat(AScomp.substring(data, AScomp.toInt(start), AScomp.toInt(work[0])));
			break;
		case "s":
			// The layout is s:<bytes>:"text";. work[0] holds the colon after the length and
			// work[3] holds the declared byte count.
			work.Add(AScomp.toInt(AScomp.indexOf(data, ":", AScomp.toInt(Serializer._index) + 2)));
			work.Add(AScomp.toInt(work[0]) + 2);
			start = Serializer._index + 2u;
			work.Add(0);
			work.Add(AScomp.toInt(AScomp.substring(data, AScomp.toInt(start), AScomp.toInt(work[0]))));
			if (AScomp.toInt(work[3]) == 0)
			{
				result = string.Empty;
				// An empty string is the seven characters s:0:"";, which is start plus 5.
				Serializer._index = start + 5u;
			}
			else
			{
				// The declared count is in UTF-8 bytes, so it is converted to a character count.
				// For s:3:"aé"; the count is 3 bytes but 2 characters, text starts at colon+2, and
				// the cursor lands at colon+4+2, past the closing quote and semicolon.
				int length = Serializer._calcUtf8StrLength(data, Serializer._index, AScomp.toUint(work[3]));
				if (length != AScomp.toInt(work[3]))
				{
					result = AScomp.substr(data, AScomp.toInt(work[0]) + 2, length);
					Serializer._index = AScomp.toUint(work[0]) + 4u + AScomp.toUint(length);
				}
				else
				{
					result = AScomp.substr(data, AScomp.toInt(work[0]) + 2, AScomp.toInt(work[3]));
					Serializer._index = AScomp.toUint(work[0]) + 4u + AScomp.toUint(work[3]);
				}
			}
			// Any decoded string that matches the date pattern becomes an AsDate built from its
			// Unix milliseconds, including strings that were not written as dates.
			if (Serializer.pattern.IsMatch((string)result))
			{
				result = new AsDate(DateTimeOffset.ParseExact((string)result, "ddd, dd MMM yyyy HH mm ss zzz",
					System.Globalization.CultureInfo.InvariantCulture).ToUnixTimeMilliseconds());
			}
			break;
		case "a":
			// Reads n from a:<n>:{ and places the cursor just after "{".
			start = Serializer._index + 2u;
			work.Add(AScomp.toInt(AScomp.indexOf(data, ":", AScomp.toInt(start))));
			work.Add(AScomp.toInt(AScomp.substring(data, AScomp.toInt(start), AScomp.toInt(work[0]))));
			Serializer._index = AScomp.toUint(work[0]) + 2u;
			result = new ArrayList();
			for (uint i = 0u; (long)i < (long)AScomp.toInt(work[1]); i += 1u)
			{
				object key = Serializer.unserialize_internal(data);
				int index = AScomp.toInt(key);
				object value = Serializer.unserialize_internal(data);
				// Non-negative integer keys place the value at that index and pad with nulls as
				// needed. A non-int or negative key clears isList but keeps the partly filled
				// list.
				if (index >= 0)
				{
					while ((result as ArrayList).Count <= index)
					{
						(result as ArrayList).Add(null);
					}
					(result as ArrayList)[index] = value;
				}
				if (!(key is int) || index < 0)
				{
					isList = false;
				}
			}
			if (isList)
			{
				work.Add(new ArrayList());
				// Copies the result into a fresh list one element at a time, adding nulls first if
				// the index runs ahead of the copy's length.
				for (uint j = 0u; (long)j < (long)(result as ArrayList).Count; j += 1u)
				{
					start = AScomp.toUint((work[2] as ArrayList).Count);
					while (j > start)
					{
						(work[2] as ArrayList).Add(null);
						start += 1u;
					}
					(work[2] as ArrayList).Add((result as ArrayList)[AScomp.toInt(j)]);
				}
				result = work[2];
			}
			// Skips the closing "}".
			Serializer._index += 1u;
			break;
		case "O":
			// For O:8:"stdClass":n:{, the class name is read between the quotes. The cursor then
			// moves past the quote and colon to read n, and past ":{" to the first pair.
			start = AScomp.toUint(AScomp.indexOf(data, "\"", AScomp.toInt(Serializer._index))) + 1u;
			Serializer._index = AScomp.toUint(AScomp.indexOf(data, "\"", AScomp.toInt(start)));
			string className = AScomp.substring(data, AScomp.toInt(start), AScomp.toInt(Serializer._index));
			work.Add(className);
			Serializer._index += 2u;
			uint count = Serializer._index;
			Serializer._index = AScomp.toUint(AScomp.indexOf(data, ":", AScomp.toInt(count)));
			count = AScomp.toUint(AScomp.substring(data, AScomp.toInt(count), AScomp.toInt(Serializer._index)));
			Serializer._index += 2u;
			result = new Hashtable();
			while (count > 0u)
			{
				object key = Serializer.unserialize_internal(data);
				object value = Serializer.unserialize_internal(data);
				// Pairs whose key decodes to null are dropped.
				if (key != null)
				{
					(result as Hashtable)[key] = value;
				}
				count -= 1u;
			}
			Serializer._index += 1u;
			break;
		}
		return result;
	}

	/// <summary>
	/// Starts at the first character after the opening quote: "s:", the length digits, ':' and '"'
	/// take 4 plus the digit count. It adds each character's UTF-8 size until the declared size is
	/// reached; for example, size 3 over "aé" counts 'a' as 1 and 'é' as 2, giving 2 characters.
	/// </summary>
	private static int _calcUtf8StrLength(string data, uint from, uint size)
	{
		uint length = 0u;
		uint position = from + 4u + AScomp.toUint(size.ToString().Length);
		uint codeSize = 0u;
		for (uint bytes = 0u; bytes < size; bytes += codeSize)
		{
			codeSize = Serializer._codeUtf8Size((uint)AScomp.charCodeAt(data, AScomp.toInt(position)));
			position += 1u;
			length += 1u;
		}
		return AScomp.toInt(length);
	}

	private static uint _calcUtf8StrSize(string str)
	{
		uint size = 0u;
		for (uint i = 0u; i < (uint)str.Length; i += 1u)
		{
			uint codeSize = Serializer._codeUtf8Size((uint)AScomp.charCodeAt(str, AScomp.toInt(i)));
			size += codeSize;
		}
		return size;
	}

	/// <summary>
	/// The thresholds are 127 or less for 1 byte, 2047 for 2 and 65535 for 3, with larger codes
	/// taking 4 to 6 bytes.
	/// </summary>
	private static uint _codeUtf8Size(uint code)
	{
		uint result;
		if (code <= 127u)
		{
			result = 1u;
		}
		else if (code <= 2047u)
		{
			result = 2u;
		}
		else if (code <= 65535u)
		{
			result = 3u;
		}
		else if (code <= 2097151u)
		{
			result = 4u;
		}
		else if (code <= 67108863u)
		{
			result = 5u;
		}
		else
		{
			result = 6u;
		}
		return result;
	}
}
