/*
 * Typed-value readers for loosely typed dictionaries, mainly the string-to-object maps that
 * MiniJSON produces and string-to-string maps. Each reader falls back to a default or null when a
 * key is absent. JSON text comes in through DictionaryFromJson and ArrayListFromJson and goes out
 * through the ToJson overloads, all via the MiniJSON Json class. A CSV section splits text into a
 * header row and data rows with one shared static regex, and CSVContainer writes them back,
 * escaping what ToStringArray unescapes. A few generic list, array and dictionary helpers sit
 * alongside; the regex is the only static state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Facebook.MiniJSON;
using Zaltarex.Utils;

namespace Zaltarex.Collections
{

public static class CollectionsExtensions
{
	/// <summary>
	/// The first alternative matches an unquoted field bounded by line start or a comma on the left
	/// and by a comma or line end on the right, and may be empty. The second matches only the text
	/// between an opening quote (at line start or after a comma) and a closing quote followed by a
	/// comma or line end, so the quotes themselves are not part of the match.
	/// </summary>
	private const string CSV_REGEX_PATTERN = "((^|(?<=,))(([^\",][^,]*?)|([^\",]*?))((?=,)|$))|(((?<=^\")|(?<=,\")).*?(?=((\",)|(\"$))))";

	/// <summary>
	/// Built once and reused by every ParseCSV call rather than recreated per line.
	/// </summary>
	private static Regex CSV_REGEX = new Regex( CSV_REGEX_PATTERN );

	// grows lists to the given size
	public static void SetSize<T>( this IList<T> list, int size, T item = default(T) )
	{
		// Only grows: when Count is already size or more, the loop does not run and nothing is
		// removed. Every new slot gets the same item, so with Count 2 and size 5 three copies of
		// item are added, and for a reference type they are one shared instance.
		for (int i = list.Count; i < size; i++)
		{
			list.Add( item );
		}
	}


	/// <summary>
	/// Appends the item at the end of the array
	/// </summary>
	public static void Append<T>( ref T[] array, T item )
	{
		// Array.Resize allocates a new array and copies into it, which is why the parameter is
		// ref; each append costs a full copy.
		Array.Resize<T>( ref array, array.Length + 1 );
		array[array.Length - 1] = item;
	}


	/// <summary>
	/// Gets the element at element or the last element if the index is too big for the array
	/// </summary>
	public static T GetAtIndexOrLast<T>( this T[] array, int index )
	{
		// Clamped only from above: with length 3, index 7 becomes 2, but a negative index, or any
		// index on an empty array (clamped to -1), still throws.
		index = Mathf.Min( index, array.Length - 1 );
		return array[index];
	}


	public static T Get<T>( this IDictionary<string,object> dict, string key, T defaultValue = default(T) )
	{
		// A stored null fails the type test and gives defaultValue. Numbers must match T exactly,
		// so Get<int> on a boxed long returns the default.
		if (dict.ContainsKey( key ) && dict[key] is T)
		{
			return (T) dict[key];
		}

		return defaultValue;
	}


	/// <summary>
	/// Linear scan returning the first matching key in enumeration order; when nothing matches,
	/// default(TKey) is returned and cannot be told apart from a real key with that value.
	/// </summary>
	public static TKey GetKey<TKey, TValue>( this IDictionary<TKey,TValue> dict, TValue value )
	{
		foreach (KeyValuePair<TKey,TValue> keyValuePair in dict)
		{
			if (keyValuePair.Value.Equals( value ))
				return keyValuePair.Key;
		}

		return default(TKey);
	}


	public static IEnumerable<T> Reverse<T>( this LinkedList<T> list )
	{
		var node = list.Last;
		while (node != null)
		{
			// Previous is read before yielding so the walk continues even if the caller removes
			// the current node while paused; when it was null, it is read again after the yield to
			// pick up a node inserted before the first one.
			var previous = node.Previous;
			yield return node.Value;
			if (previous == null)
				previous = node.Previous;
			node = previous;
		}
	}


	/// <summary>
	/// Converts an array into a dictionary by applying the given functions to the values in the array.
	/// </summary>
	public static Dictionary<K,V> ToDictionary<K,V,T>( this T[] array, GetValueDelegate<T,K> getKey, GetValueDelegate<T,V> getValue )
	{
		Dictionary<K,V> dict = new Dictionary<K,V>();
		foreach (T item in array)
		{
			// Indexer assignment, so a duplicate key keeps the value from the last item with that
			// key instead of throwing.
			dict[getKey( item )] = getValue( item );
		}

		return dict;
	}


	/// <summary>
	/// Converts a separated list into an array by applying the converted value to all items in the list.
	/// </summary>
	public static V[] SeparateIntoArray<V>( this string source, char separator, GetValueDelegate<string,V> convert )
	{
		// Split keeps empty entries: "1,,2" gives three components and convert receives "" for the
		// middle one; an empty source gives one empty component.
		string[] components = source.Split( separator );
		V[] values = new V[components.Length];
		for (int i = 0; i < components.Length; i++)
		{
			values[i] = convert( components[i] );
		}

		return values;
	}


	public delegate V GetValueDelegate<T,V>( T data );


	#region json data

	/// <summary>
	/// Returns null both for a missing key and for a value that is not exactly a
	/// Dictionary&lt;string,object&gt;.
	/// </summary>
	public static Dictionary<string,object> GetDictionary( this IDictionary<string,object> dic, string key )
	{
		if (!dic.ContainsKey( key ))
			return null;

		return (dic[key] as Dictionary<string, object>);
	}


	/// <summary>
	/// A string value on the path is parsed as embedded JSON before descending, so a path can cross
	/// JSON stored inside a string. A missing key, or a value on the path that is no dictionary,
	/// gives null. With no keys, the input itself is returned and must be a
	/// Dictionary&lt;string,object&gt;.
	/// </summary>
	public static Dictionary<string,object> GetDictionaryAtPath( this IDictionary<string,object> dic, params string[] keys )
	{
		foreach (var key in keys)
		{
			if (!dic.ContainsKey( key ))
				return null;

			// A string that does not deserialize to a JSON object makes dic null, which ends the
			// walk with null below.
			if (dic[key] is string)
				dic = DictionaryFromJson( dic.GetString( key ) );
			else
				dic = dic.GetDictionary( key );

			if (dic == null)
				return null;
		}

		return (Dictionary<string,object>) dic;
	}


	public static List<object> GetList( this IDictionary<string,object> dic, string key )
	{
		if (!dic.ContainsKey( key ))
			return null;

		return (dic[key] as List<object>);
	}


	public static float[] GetFloatArray( this IDictionary<string,object> dic, string key )
	{
		// The key must hold a List<object>; otherwise array is null and reading Count throws.
		// Elements that are not double, long or float become 0.
		var array = dic.GetList( key );

		var floatArray = new float[array.Count];
		for (var i = 0; i < floatArray.Length; i++)
		{
			floatArray[i] = CastFloatFromJson( array[i] );
		}

		return floatArray;
	}


	public static int[] GetIntArray( this IDictionary<string,object> dic, string key )
	{
		var array = dic.GetList( key );

		var intArray = new int[array.Count];
		for (var i = 0; i < intArray.Length; i++)
		{
			// Goes through double and truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
			intArray[i] = (int) Convert.ToDouble( array[i] );
		}

		return intArray;
	}


	/// <summary>
	/// Get Enum from JSON value which is an Enum int
	/// </summary>
	/// <returns>The enum from int.</returns>
	/// <param name="dic">Dictionary Key-Value pair from json equivalent to object value </param>
	/// <param name="key">Key name from dic </param>
	/// <typeparam name="T">Enum to cast to</typeparam>
	public static T GetEnumFromInt<T>( this IDictionary<string,object> dic, string key )
	{
		// The int is boxed and then unboxed as T, which works only when T is an enum whose
		// underlying type is int; a missing key yields the enum's zero value.
		object value = dic.GetIntFromJson( key );
		return (T) value;
	}


	public static T GetEnum<T>( this IDictionary<string,object> dic, string key )
	{
		return dic.GetEnum<T,object>( key );
	}


	public static T GetEnum<T,TValue>( this IDictionary<string,TValue> dic, string key )
	{
		// The stored value is turned to text first, so a number from JSON reaches the parser as
		// its digits.
		if (dic.ContainsKey( key ))
			return EnumUtils.ParseEnum<T>( dic[key].ToString(), true );
		return default(T);
	}


	public static List<T> GetEnumList<T>( this IDictionary<string,object> dic, string key )
	{
		if (!dic.ContainsKey( key ))
			return null;

		var list = dic.GetList( key );
		if (list == null)
			return null;

		var finalList = new List<T>();
		foreach (object item in list)
		{
			// Items that are not strings reach the parser as null.
			finalList.Add( EnumUtils.ParseEnum<T> (item as string, true) );
		}
		return finalList;
	}

	public static string GetString( this IDictionary<string,object> dic, string key, string defaultValue = "" )
	{
		// A key that is present with a null value also gives defaultValue; other values come back
		// through ToString.
		return dic.ContainsKey( key ) && dic[key] != null ? dic[key].ToString() : defaultValue;
	}

	public static long GetLong( this IDictionary<string,object> dict, string key, long defaultValue = 0 )
	{
		if (dict.ContainsKey( key ))
		{
			long outValue;
			var objValue = dict[key];
			if (objValue == null)	return defaultValue;
			// A long is returned directly; anything else (a double, a string) goes through
			// ToString and TryParse, and a failed parse returns 0, not defaultValue, so a stored
			// 3.5 gives 0.
			if (objValue is long)	return (long) objValue;
			Int64.TryParse( objValue.ToString(), out outValue );

			return outValue;
		}

		return defaultValue;
	}


	public static int GetIntFromJson( this IDictionary<string,object> dict, string key, int defaultValue = 0 )
	{
		// Narrowing cast from long; stored values outside the int range do not keep their value.
		return (int) dict.GetLong( key, defaultValue );
	}


	public static uint GetUintFromJson( this IDictionary<string,object> dict, string key, uint defaultValue = 0 )
	{
		// Narrowing cast from long, so a negative stored value does not come back as negative.
		return (uint) dict.GetLong( key, defaultValue );
	}


	public static float GetFloatFromJson( this IDictionary<string,object> dict, string key, float defaultValue = 0 )
	{
		if (!dict.ContainsKey( key ))
			return defaultValue;

		return CastFloatFromJson( dict[key], defaultValue );
	}

	private static float CastFloatFromJson( object obj, float defaultValue = 0 )
	{
		if (obj is double)
		{
			// MiniJSON doubles are narrowed to float and may lose precision.
			return (float) (double) obj;
		}

		if (obj is long)
		{
			return (long) obj;
		}

		if (obj is float)
			return (float) obj;

		return defaultValue;
	}

	public static List<string> GetStringList( this IDictionary<string,object> dic, string key )
	{
		if (dic.ContainsKey( key ))
		{
			// Unlike GetList, a missing key or non-list value gives an empty list rather than
			// null.
			var list = dic[key] as List<object>;
			if (list != null)
			{
				var strings = new List<string>();
				foreach (var item in list)
				{
					strings.Add( item.ToString() );
				}

				return strings;
			}
		}

		return new List<string>();
	}


	public static bool GetBool( this IDictionary<string,object> dic, string key, bool defaultValue = false )
	{
		if (dic.ContainsKey( key ))
		{
			var b = defaultValue;
			// Stored bools parse because their ToString is "True" or "False"; a failed parse sets
			// b to false, not to defaultValue.
			Boolean.TryParse( dic[key].ToString(), out b );

			return b;
		}

		return defaultValue;
	}


	public static Vector2 GetVector2( this IDictionary<string,object> dic, string key )
	{
		return dic.GetVector2( key, Vector2.zero );
	}


	public static Vector2 GetVector2( this IDictionary<string,object> dic, string key, Vector2 defaultValue )
	{
		if (!dic.ContainsKey( key ))
			return defaultValue;

		// When the key is present its value must be a dictionary; a missing "x" or "y" inside it
		// reads as 0.
		return dic.UnsafeGetVector2( key );
	}

	private static Vector2 UnsafeGetVector2( this IDictionary<string,object> dic, string key )
	{
		Dictionary<string,object> point = dic.GetDictionary (key);
		return new Vector2( point.GetFloatFromJson( "x", 0 ), point.GetFloatFromJson( "y", 0 ) );
	}


	public static string ToJson( this IDictionary<string,object> obj )
	{
		return Json.Serialize( obj );
	}

	public static string ToJson( this IDictionary<string,string> obj )
	{
		return Json.Serialize( obj );
	}

	public static string ToJson( this string[] array )
	{
		// Items are copied into a List<object> before serializing.
		var list = new List<object> ();
		foreach (var text in array)
		{
			list.Add (text);
		}

		return Json.Serialize( list );
	}
	
	public static string ToJson<T>( this List<T> array )
	{
		var list = new List<object> ();
		foreach (var item in array)
		{
			list.Add( item );
		}

		return Json.Serialize( list );
	}
	
	public static string ToJson( this List<object> list )
	{
		return Json.Serialize( list );
	}

	// parse (json concerned dictionnary)
	public static List<object> ArrayListFromJson( this string json )
	{
		// Returns null when the top-level JSON value is not an array.
		return (Json.Deserialize(json) as List<object> );
	}

	public static Dictionary<string,object> DictionaryFromJson( this string json )
	{
		// Returns null when the top-level JSON value is not an object.
		return (Json.Deserialize(json) as Dictionary<string,object> );
	}

	/// <summary>
	/// Reads the given file and parses its content as a JSON dictionary.
	/// </summary>
	public static Dictionary<string,object> LoadJsonConfig( string path )
	{
		var json = ResourceUtils.ReadTextFromFile( path );
		return DictionaryFromJson( json );
	}


	/* //source ( http://stackoverflow.com/a/3524689 )   
	  Input as file contents (formatted to your liking)
	  Output as file contents minus any comments
	  Trailing whitespace before line breaks is removed afterwards.
	*/
	public static string StripComments( this string input )
	{
		var blockComments = @"/\*(.*?)\*/";
		// A line comment only matches when a line break follows it, so a // comment on a final
		// line with no trailing newline is left in place.
		var lineComments = @"//(.*?)\r?\n";
		var strings = @"""((\\[^\n]|[^""\n])*)""";
		var verbatimStrings = @"@(""[^""]*"")+";

		var pattern = string.Format( "{0}|{1}|{2}|{3}", blockComments, lineComments, strings, verbatimStrings );
		var regEx = new Regex( pattern, RegexOptions.Singleline );

		var noComments = regEx.Replace( input, me => {
			// Block comments are removed entirely; line comments become a newline because their
			// match consumed the line break.
			if ((me.Value.StartsWith( "/*" ) || me.Value.StartsWith( "//" )))
				return me.Value.StartsWith( "//" ) ? Environment.NewLine : string.Empty;
			//Keep the literal strings
			return me.Value;
		} );

		//clear extra whitespaces
		noComments = Regex.Replace( noComments, @"(\s+)\r?\n", System.Environment.NewLine );

		//clear extra new lines
		return noComments.Replace( "\n\n", "\n" ).Replace( "\n\n", "\n" );
	}

	#endregion


	#region String extensions

	public static string GetString( this IDictionary<string,string> dic, string key, string defaultValue = "" )
	{
		// Unlike the object-valued overload, a stored null is returned as null rather than
		// replaced by defaultValue.
		return dic.ContainsKey( key ) ? dic[key] : defaultValue;
	}

	public static int GetInt( this IDictionary<string,string> dict, string key, int defaultValue = 0 )
	{
		if (dict.ContainsKey( key ))
		{
			var outValue = 0;
			var strValue = dict[key];
			if (strValue == null)	return defaultValue;
			// Invariant culture with NumberStyles.Number accepts group separators, so "1,234"
			// gives 1234; a failed parse returns 0, not defaultValue.
			Int32.TryParse(strValue, NumberStyles.Number, CultureInfo.InvariantCulture.NumberFormat, out outValue);
			return outValue;
		}

		return defaultValue;
	}

	public static uint GetUint( this IDictionary<string,string> dict, string key, uint defaultValue = 0 )
	{
		if (dict.ContainsKey( key ))
		{
			var outValue = (uint) 0;
			var strValue = dict[key];
			if(strValue == null)    return defaultValue;
			// Parsed with the current culture and default number style, unlike GetInt.
			UInt32.TryParse(strValue, out outValue);

			return outValue;
		}

		return defaultValue;
	}


	public static float GetFloat( this IDictionary<string,string> dict, string key, float defaultValue = 0 )
	{
		if (dict.ContainsKey( key ))
		{
			var outValue = 0f;
			var strValue = dict[key];
			if(strValue == null)    return defaultValue;
			// Current-culture parse: "1.5" fails where the decimal separator is a comma, and
			// failure returns 0.
			Single.TryParse( strValue, out outValue );

			return outValue;
		}

		return defaultValue;
	}


	public static double GetDouble( this IDictionary<string,string> dict, string key, double defaultValue = 0 )
	{
		if (dict.ContainsKey( key ))
		{
			var outValue = 0d;
			var strValue = dict[key];
			if(strValue == null)    return defaultValue;
			Double.TryParse( strValue, out outValue );

			return outValue;
		}

		return defaultValue;
	}


	public static bool GetBool( this IDictionary<string,string> dict, string key, bool defaultValue = false )
	{
		if (dict.ContainsKey( key ))
		{
			var outValue = false;
			var strValue = dict[key];
			if(strValue == null)    return defaultValue;
			// A failed parse returns false rather than defaultValue.
			Boolean.TryParse( dict[key], out outValue );

			return outValue;
		}

		return defaultValue;
	}


	// extracts the list from a list of objects (use when type is known)
	public static List<string> GetStringList( this IDictionary<string,string> dic, string key )
	{
		if (dic.ContainsKey( key ))
		{
			// The stored string must be JSON array text; anything else gives an empty list.
			var list = dic[key].ArrayListFromJson();
			if (list != null)
			{
				var strings = new List<string>();
				foreach (var item in list)
				{
					strings.Add( item.ToString() );
				}

				return strings;
			}
		}

		return new List<string>();
	}

	#endregion


	#region CSV

	//https://www.codementor.io/jgefroh/efficient-csv-parsing-in-c-du107u5ra
	public static CSVContainer LoadCSV( TextAsset file )
	{
		return ParseCSV(file.text);
	}

	public static CSVContainer LoadCSVResource(string resourcePath)
	{
		string text = ResourceUtils.ReadTextFromFile( resourcePath );
		return ParseCSV( text );
	}

	public static CSVContainer LoadCSV (string assetPath )
	{
		using (var sr = new StreamReader( assetPath ))
		{
			var text = sr.ReadToEnd();
			sr.Close();
			return ParseCSV( text );
		}
	}
	
	public static CSVContainer ParseCSV(this string text)
	{
		var reader = new StringReader(text);
		// The first line is the header; empty text yields null instead of an empty container.
		var line = reader.ReadLine();
		if (line == null) {
			return null;
		}
		var attribs = CSV_REGEX.Matches(line).ToStringArray();
		var data = new List<string[]>();
		// Each line is matched on its own, so a quoted field cannot span lines; embedded newlines
		// must appear as the two-character \n escape, which ToStringArray turns back into real
		// newlines. Rows are not checked against the header's length.
		while ((line = reader.ReadLine()) != null)
		{
			MatchCollection matches = CSV_REGEX.Matches(line);
			string[] values = matches.ToStringArray();
			data.Add(values);
		}
		reader.Close();

		return new CSVContainer { attributes = attribs, csvRows = data.ToArray() };
	}

	public static string[] ToStringArray(this MatchCollection collection)
	{
		string[] strings = new string[collection.Count];
		for (int i = 0; i < collection.Count; i++)
		{
			// Both unescapes apply to every field, quoted or not: a doubled quote becomes one
			// quote and a backslash followed by n becomes a newline.
			strings[i] = collection[i].Value.Replace("\"\"", "\"").Replace("\\n", "\n");
		}
		return strings;
	}

	/// <summary>
	/// Maps each header that names a member of enum T to its column index.
	/// </summary>
	public static Dictionary<string,int> GetCSVEnumAttributeMap<T>(this CSVContainer csv) where T : struct, IConvertible
	{
		if (!typeof(T).IsEnum) {
            throw new ArgumentException("T must be an enumerated type");
		}

		var map = new Dictionary<string,int>();
		for (int i = 0; i < csv.attributes.Length; i++)
		{
			string attrib = csv.attributes[i];
			// Spaces are removed first, so "Max Speed (m/s)" normalizes to "MaxSpeed".
			attrib = attrib.Replace( " ", string.Empty );
			if (attrib.IndexOf( '(' ) >= 0) {
				int start = attrib.IndexOf( '(' );
				int end = attrib.LastIndexOf( ')' );
				if (end >= 0) {
					// Cuts from the first '(' through the last ')'; with no ')' the header is kept
					// as it is.
					attrib = attrib.Substring(0, start) + attrib.Substring(end + 1);
				}
			}

			try {
				// Case-insensitive, but the map key keeps the header's own casing. A purely
				// numeric header also parses as an enum value, so it is kept. A duplicate
				// normalized header keeps the later column index.
				Enum.Parse( typeof(T), attrib, true );
				map[attrib] = i;
			} catch (ArgumentException) {
				// do nothing if the enum attrib doesn't exist
			}
		}
		return map;
	}

	/// <summary>
	/// attributes holds the header fields and csvRows the data rows, one string array per line.
	/// </summary>
	public class CSVContainer
	{
		public string[] attributes;
		public string[][] csvRows;
		
		/// <summary>
		/// Rows are separated with AppendLine, so the separator is Environment.NewLine and no
		/// newline follows the last row.
		/// </summary>
		public override string ToString()
		{
			var str = new StringBuilder();
			for (int i = 0; i < attributes.Length; i++) {
				str.Append(EscapeForCSV(attributes[i]));
				if (i != attributes.Length-1) { str.Append(','); }
			}
			foreach (string[] row in csvRows)
			{
				str.AppendLine();
				for (int i = 0; i < row.Length; i++) {
					str.Append(EscapeForCSV(row[i]));
					if (i != row.Length-1) { str.Append(','); }
				}
			}
			
			return str.ToString();
		}

		/// <summary>
		/// Same content as ToString, but one string per line with no line breaks, header first.
		/// </summary>
		public List<string> GetCSVRows()
		{
			var retVal = new List<string>();
			var str = new StringBuilder();
			for (int i = 0; i < attributes.Length; i++) {
				str.Append(EscapeForCSV(attributes[i]));
				if (i != attributes.Length-1) { str.Append(','); }
			}
			retVal.Add(str.ToString());
			foreach (string[] row in csvRows)
			{
				str = new StringBuilder();
				for (int i = 0; i < row.Length; i++) {
					str.Append(EscapeForCSV(row[i]));
					if (i != row.Length-1) { str.Append(','); }
				}
				retVal.Add(str.ToString());
			}
			
			return retVal;
		}
		
		static string EscapeForCSV(string text)
		{
			// Newlines become the two-character \n so each record stays on one line, which
			// ParseCSV requires because it reads line by line.
			if (text.Contains("\n")) {
				text = text.Replace("\n", "\\n");
			}
			// Only text containing a comma or a quote is wrapped in quotes, and quotes are doubled
			// only then. For example, a,"b" is written as "a,""b""".
			if (text.Contains(",") || text.Contains("\"")) {
				text = '"' + text.Replace("\"", "\"\"") + '"';
			}
			return text;
		}
	}
	#endregion

}

}
