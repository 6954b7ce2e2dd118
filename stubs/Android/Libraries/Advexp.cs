// Stand-in for the Advexp.Settings library: a working replacement that keeps each static
// property marked [Setting] in a file in the app's Personal folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.Json;

namespace Advexp
{
	[AttributeUsage(AttributeTargets.Property)]
	public class SettingAttribute : Attribute
	{
	}

	public class Settings<T>
	{
		static string FilePath
		{
			// .NET gives "" for a Personal folder that does not exist yet, so it is made here.
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create), typeof(T).FullName + ".settings.json"); }
		}

		static IEnumerable<PropertyInfo> SettingProperties
		{
			get
			{
				foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
					if (p.IsDefined(typeof(SettingAttribute), true))
						yield return p;
			}
		}

		static Dictionary<string, JsonElement> ReadFile()
		{
			if (!File.Exists(FilePath))
				return new Dictionary<string, JsonElement>();
			return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
		}

		/// <summary>
		/// Sets every marked property to its stored value, or to its type's default when none is stored.
		/// </summary>
		public static void LoadSettings()
		{
			Dictionary<string, JsonElement> stored = ReadFile();
			foreach (PropertyInfo p in SettingProperties)
			{
				JsonElement value;
				if (stored.TryGetValue(p.Name, out value))
					p.SetValue(null, value.Deserialize(p.PropertyType));
				else
					p.SetValue(null, p.PropertyType.IsValueType ? Activator.CreateInstance(p.PropertyType) : null);
			}
		}

		/// <summary>
		/// Writes the one property the expression names (e.g. x => Prop).
		/// </summary>
		public static void SaveSetting<TValue>(Expression<Func<T, TValue>> property)
		{
			Expression body = property.Body;
			if (body is UnaryExpression)
				body = ((UnaryExpression)body).Operand;
			PropertyInfo p = (PropertyInfo)((MemberExpression)body).Member;

			Dictionary<string, JsonElement> stored = ReadFile();
			stored[p.Name] = JsonSerializer.SerializeToElement(p.GetValue(null), p.PropertyType);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(stored));
		}
	}
}

namespace Advexp.Settings
{
	// The app imports this namespace but takes nothing from it.
	public class SettingsBaseConfiguration
	{
	}
}
