/*
 * Loads localised strings from a JSON file into a static map keyed by text ID, and returns the
 * text for the current or a requested language. Initialise reads the file, and SetupLanguages
 * clears the map and refills it through SetupLanguage. GetText looks IDs up through
 * GetLocalisedText, which also reads PR_Profile.FontType. Each LanguageText holds one entry's
 * English, Unicode and Zawgyi strings.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;

namespace Quadevel
{
	public class LanguageText
	{

		public string English;

		public string Unicode;

		public string Zawgyi;

		public void SetData (Hashtable data) {

			this.English = data.ParseString ("EN");
			this.Unicode = data.ParseString ("UNICODE");
			this.Zawgyi = data.ParseString ("ZAWGYI");
		}

		public void SetData(JObject data)
		{
			this.English = data.ParseString ("EN",false);
			this.Unicode = data.ParseString ("UNICODE",false);
			this.Zawgyi = data.ParseString ("ZAWGYI",false);
		}
	}

	public class Localisation
	{

		protected static ELanguage curLanguage;
		public static ELanguage Language
		{
			get { return curLanguage; }
			set { curLanguage = value; }
		}

		public static void Initialise()
		{

			var dirs = Directory.EnumerateDirectories ("./");

			foreach (var dir in dirs) {
				Console.WriteLine (dir);

			}

			// The path is relative to the working directory, and File.ReadAllText throws if it
			// cannot be read there. English is set as the starting language only after the map is
			// built.
			string dataString = File.ReadAllText ("base.lproj/Localisations.json");
			stringIDMap = new Hashtable ();

			SetupLanguages (dataString);
			ChangeLanguage (ELanguage.English);
		}

		protected static Hashtable stringIDMap = new Hashtable ();

		/// <summary>
		/// Guards only against a null ID and otherwise forwards all three arguments to
		/// GetLocalisedText.
		/// </summary>
		public static string GetText( string textID, ELanguage language = ELanguage.None, bool bForce = false)
		{
			if (textID == null)
				return textID;

			return GetLocalisedText (textID, language, bForce);
		}

		public static void ChangeLanguage(ELanguage language)
		{
			Language = language;
		}

		/// <summary>
		/// Clearing first means a second call replaces the whole table instead of merging into it.
		/// </summary>
		public static void SetupLanguages(string strLanguage)
		{
			stringIDMap.Clear();
			SetupLanguage (strLanguage);
		}

		static void SetupLanguage(string dataString)
		{
			if (dataString == null) {
				Console.WriteLine ("TextAsset Doesn't exist");
				return;
			}

			JObject jo = JsonConvert.DeserializeObject<JObject> (dataString);

			// Only the entries of the Sheet1 array are read, and each needs an ID field. A
			// repeated ID keeps its first entry and only logs the duplicate.
			JArray localisationArray = jo.ParseArray ("Sheet1");

			foreach (JObject data in localisationArray) {
				string id = data["ID"].ToString();

				LanguageText txt = new LanguageText ();
				txt.SetData (data);

				if (stringIDMap.Contains (id))
					Console.WriteLine (id + " already in the list");
				else {
					stringIDMap.Add (id, txt);
				}
			}


		}

		static string GetLocalisedText(string key, ELanguage language =  ELanguage.None, bool bForce = false)
		{
			LanguageText languageString = null;
			string returns = key;

			if (stringIDMap == null)
				return returns;

			// The map check comes first, so FontType and Language are read only for IDs that were
			// loaded.
			if (stringIDMap.ContainsKey (key))
				languageString =  (LanguageText)stringIDMap [key];
			else
				return returns;

			if (languageString == null) {
				Console.WriteLine (string.Format ("ID with {0} currently not existed in the list", key));
				return returns;
			}

			// None means the app's current Language. English is returned when requested. Any other
			// language without bForce follows the stored FontType: "Unicode" picks Unicode and
			// anything else picks Zawgyi. With bForce the requested language decides, and a
			// current Language of None gives Unicode. Unknown IDs return the key itself.
			if (language == ELanguage.None)
				language = Language;
			if (language != ELanguage.None) {
				if (language == ELanguage.English)
					returns = languageString.English;
				else if (bForce == false) {
					if (PR_Profile.FontType == "Unicode")				
						returns = languageString.Unicode;
					else
						returns = languageString.Zawgyi;
				} else {
					if (language == ELanguage.Unicode)
						returns = languageString.Unicode;
					else
						returns = languageString.Zawgyi;
				}
			} else {
				returns = languageString.Unicode;
			}
		
			return returns;
		}
	}
}
