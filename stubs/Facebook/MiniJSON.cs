// Stand-in for the Facebook SDK's MiniJSON: hands on to System.Text.Json, giving dictionaries, lists, strings, longs, doubles and bools.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (var document = JsonDocument.Parse(json)) return Convert(document.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(Plain(obj));
		}

		static object Plain(object obj)
		{
			var dictionary = obj as IDictionary;
			if (dictionary != null)
			{
				var result = new Dictionary<string, object>();
				foreach (DictionaryEntry entry in dictionary) result[entry.Key.ToString()] = Plain(entry.Value);
				return result;
			}
			if (obj is string || obj == null) return obj;
			var list = obj as IEnumerable;
			if (list != null) return list.Cast<object>().Select(Plain).ToList();
			if (obj is char || obj.GetType().IsEnum) return obj.ToString();
			return obj.GetType().IsPrimitive || obj is decimal ? obj : obj.ToString();
		}
	}
}
