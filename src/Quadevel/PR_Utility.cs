using System;
using System.Collections;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Quadevel
{
	/// <summary>
	/// Reads fields out of the API's JSON. Every reader gives a usable value for a missing key, a
	/// null value or null data: "" for text, 0 for numbers, an empty object or array, and the Unix
	/// epoch (UTC) for dates. Each one can also be called as an extension (data.ParseString(...)).
	/// </summary>
	public static class PR_Utility
	{
		/// <summary>
		/// The value under key as text. An id object {"$oid":"..."} gives its "$oid" text. With
		/// bShowError a missing key is written to the console (outside release builds).
		/// </summary>
		public static string ParseString (this JObject data, string key, bool bShowError = true)
		{
			JToken token = (data != null) ? data [key] : null;
			if (token == null || token.Type == JTokenType.Null) {
				if (bShowError && !PR_Config.bReleaseVersion)
					Console.WriteLine ("ParseString : no value for " + key);
				return "";
			}

			if (token.Type == JTokenType.Object) {
				JToken oid = token ["$oid"];
				if (oid != null)
					return oid.ToString ();
				return token.ToString (Formatting.None);
			}

			if (token.Type == JTokenType.Array)
				return token.ToString (Formatting.None);

			if (token.Type == JTokenType.Date)
				return ((DateTime)token).ToString ("o", CultureInfo.InvariantCulture);

			return Convert.ToString (((JValue)token).Value, CultureInfo.InvariantCulture);
		}

		public static string ParseString (this Hashtable data, string key, bool bShowError = true)
		{
			object value = (data != null && key != null) ? data [key] : null;
			if (value == null) {
				if (bShowError && !PR_Config.bReleaseVersion)
					Console.WriteLine ("ParseString : no value for " + key);
				return "";
			}

			return Convert.ToString (value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A number or a numeric text under key; 0 otherwise.
		/// </summary>
		public static int ParseInt (this JObject data, string key)
		{
			JToken token = (data != null) ? data [key] : null;
			if (token == null)
				return 0;

			if (token.Type == JTokenType.Integer || token.Type == JTokenType.Float)
				return (int)(double)token;

			int value = 0;
			if (token.Type == JTokenType.String)
				int.TryParse ((string)token, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}

		/// <summary>
		/// The object under key; an empty object when the key is missing or holds no object.
		/// </summary>
		public static JObject ParseHashtable (this JObject data, string key)
		{
			JObject value = (data != null) ? data [key] as JObject : null;
			return value ?? new JObject ();
		}

		/// <summary>
		/// The array under key; an empty array when the key is missing or holds no array.
		/// </summary>
		public static JArray ParseArray (this JObject data, string key)
		{
			JArray value = (data != null) ? data [key] as JArray : null;
			return value ?? new JArray ();
		}

		/// <summary>
		/// The date under key (ISO 8601) as UTC, Kind Utc. A missing or unreadable date gives the
		/// Unix epoch, which stays valid when PR_Resource adds the zone's offset.
		/// </summary>
		public static DateTime ParseDate (this JObject data, string key)
		{
			DateTime epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			JToken token = (data != null) ? data [key] : null;
			if (token == null)
				return epoch;

			if (token.Type == JTokenType.Date) {
				DateTime date = (DateTime)token;
				if (date.Kind == DateTimeKind.Local)
					return date.ToUniversalTime ();
				return DateTime.SpecifyKind (date, DateTimeKind.Utc);
			}

			DateTime parsed;
			if (token.Type == JTokenType.String &&
			    DateTime.TryParse ((string)token, CultureInfo.InvariantCulture,
			                       DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed))
				return parsed;

			return epoch;
		}

		/// <summary>
		/// The object as compact JSON text.
		/// </summary>
		public static string toJson (this JObject data)
		{
			return data.ToString (Formatting.None);
		}

		public static JObject toJObject (this string text)
		{
			return JObject.Parse (text);
		}

		public static JArray toJArrayList (this string text)
		{
			return JArray.Parse (text);
		}
	}
}
