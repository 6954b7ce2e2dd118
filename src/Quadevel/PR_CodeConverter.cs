using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Quadevel
{
	/// <summary>
	/// Myanmar text in its two encodings. Unicode keeps a syllable in spoken order: kinzi, the
	/// consonant, a stacked consonant, the medials ya, ra, wa, ha, then the vowel sign E and the
	/// other signs. Zawgyi keeps it in the order it is drawn: E and medial RA before the
	/// consonant, kinzi after it, stacked letters and many sign combinations as glyphs of their
	/// own (U+1060-U+1097), and the medials and asat on shifted code points (Zawgyi U+1039 asat,
	/// U+103A ya, U+103B ra, U+103C wa, U+103D ha). Text outside the Myanmar block is kept.
	/// </summary>
	public class PR_CodeConverter
	{
		public enum MyanmarFontType
		{
			Unicode,
			Zawgyi
		}

		// Stands for a kinzi while syllables are rebuilt.
		const char Kinzi = '\uE000';
		const string UnicodeKinzi = "\u1004\u103A\u1039";

		// Zawgyi code point -> Unicode text (kinzi as the Kinzi mark, placed later).
		static readonly Dictionary<char, string> zawgyiToUnicode = new Dictionary<char, string> {
			{ '\u1033', "\u102F" }, { '\u1034', "\u1030" },
			{ '\u1039', "\u103A" }, { '\u103A', "\u103B" }, { '\u103B', "\u103C" },
			{ '\u103C', "\u103D" }, { '\u103D', "\u103E" },
			{ '\u105A', "\u102B\u103A" },
			{ '\u1060', "\u1039\u1000" }, { '\u1061', "\u1039\u1001" }, { '\u1062', "\u1039\u1002" },
			{ '\u1063', "\u1039\u1003" }, { '\u1064', Kinzi.ToString () }, { '\u1065', "\u1039\u1005" },
			{ '\u1066', "\u1039\u1006" }, { '\u1067', "\u1039\u1006" }, { '\u1068', "\u1039\u1007" },
			{ '\u1069', "\u1039\u1008" }, { '\u106A', "\u1009" }, { '\u106B', "\u100A" },
			{ '\u106C', "\u1039\u100B" }, { '\u106D', "\u1039\u100C" }, { '\u106E', "\u100D\u1039\u100D" },
			{ '\u106F', "\u100D\u1039\u100E" }, { '\u1070', "\u1039\u100F" }, { '\u1071', "\u1039\u1010" },
			{ '\u1072', "\u1039\u1010" }, { '\u1073', "\u1039\u1011" }, { '\u1074', "\u1039\u1011" },
			{ '\u1075', "\u1039\u1012" }, { '\u1076', "\u1039\u1013" }, { '\u1077', "\u1039\u1014" },
			{ '\u1078', "\u1039\u1015" }, { '\u1079', "\u1039\u1016" }, { '\u107A', "\u1039\u1017" },
			{ '\u107B', "\u1039\u1018" }, { '\u107C', "\u1039\u1019" }, { '\u107D', "\u103B" },
			{ '\u107E', "\u103C" }, { '\u107F', "\u103C" }, { '\u1080', "\u103C" }, { '\u1081', "\u103C" },
			{ '\u1082', "\u103C" }, { '\u1083', "\u103C" }, { '\u1084', "\u103C" },
			{ '\u1085', "\u1039\u101C" }, { '\u1086', "\u103F" }, { '\u1087', "\u103E" },
			{ '\u1088', "\u103E\u102F" }, { '\u1089', "\u103E\u1030" }, { '\u108A', "\u103D\u103E" },
			{ '\u108B', Kinzi + "\u102D" }, { '\u108C', Kinzi + "\u102E" }, { '\u108D', Kinzi + "\u1036" },
			{ '\u108E', "\u102D\u1036" }, { '\u108F', "\u1014" }, { '\u1090', "\u101B" },
			{ '\u1091', "\u100F\u1039\u100D" }, { '\u1092', "\u100B\u1039\u100C" }, { '\u1093', "\u1039\u1018" },
			{ '\u1094', "\u1037" }, { '\u1095', "\u1037" }, { '\u1096', "\u1039\u1010\u103D" },
			{ '\u1097', "\u100B\u1039\u100B" },
		};

		// Unicode stacked consonant -> Zawgyi glyph drawn under the consonant.
		static readonly Dictionary<char, char> stackedToZawgyi = new Dictionary<char, char> {
			{ '\u1000', '\u1060' }, { '\u1001', '\u1061' }, { '\u1002', '\u1062' }, { '\u1003', '\u1063' },
			{ '\u1005', '\u1065' }, { '\u1006', '\u1066' }, { '\u1007', '\u1068' }, { '\u1008', '\u1069' },
			{ '\u100B', '\u106C' }, { '\u100C', '\u106D' }, { '\u100F', '\u1070' }, { '\u1010', '\u1071' },
			{ '\u1011', '\u1073' }, { '\u1012', '\u1075' }, { '\u1013', '\u1076' }, { '\u1014', '\u1077' },
			{ '\u1015', '\u1078' }, { '\u1016', '\u1079' }, { '\u1017', '\u107A' }, { '\u1018', '\u107B' },
			{ '\u1019', '\u107C' }, { '\u101C', '\u1085' },
		};

		// Unicode consonant with its stacked consonant -> one Zawgyi glyph.
		static readonly Dictionary<string, char> ligatureToZawgyi = new Dictionary<string, char> {
			{ "\u100D\u1039\u100D", '\u106E' }, { "\u100D\u1039\u100E", '\u106F' },
			{ "\u100F\u1039\u100D", '\u1091' }, { "\u100B\u1039\u100C", '\u1092' },
			{ "\u100B\u1039\u100B", '\u1097' },
		};

		// Consonants that take Zawgyi's wide medial RA.
		const string wideConsonants = "\u1000\u1003\u1006\u100F\u1010\u1011\u1018\u101A\u101C\u101E\u101F\u1021";

		const string consonantClass = "[\u1000-\u1021]";
		const string letterClass = "[\u1000-\u1021\u1023-\u1027\u1029\u102A\u103F\u104E]";
		const string signsGroup = "([\u102B-\u1030\u1032-\u1038\u103A]*)";

		// A Zawgyi syllable once its code points are mapped: E and RA before the letter, then kinzi,
		// stacked letters and the other medials in any order, then the signs.
		static readonly Regex zawgyiSyllable = new Regex (
			"(\u1031)?(\u103C)?(\u1031)?(" + letterClass + ")((?:" + Kinzi + "|\u1039" + consonantClass + "|[\u103B\u103D\u103E])*)" + signsGroup);

		// A Unicode syllable in its standard order.
		static readonly Regex unicodeSyllable = new Regex (
			"(" + UnicodeKinzi + ")?(" + letterClass + ")(\u1039" + consonantClass + ")?(\u103B)?(\u103C)?(\u103D)?(\u103E)?(\u1031)?" + signsGroup);

		// The zero that Zawgyi writers use for the letter WA (before a sign or a killed consonant,
		// or after E).
		static readonly Regex zeroAsWa = new Regex ("\u1040(?=[\u102B-\u1032\u1036\u103A-\u103E]|[\u1000-\u1021]\u103A)|(?<=[\u1031\u103C])\u1040");

		static readonly Regex[] zawgyiMarks = {
			new Regex ("[\u1033\u1034\u105A\u1060-\u1097]"),						// Zawgyi's own glyphs
			new Regex ("(?<![\u1000-\u1021\u1023-\u102A\u103B-\u103F])\u1031"),	// E before its consonant
			new Regex ("\u1039(?!" + consonantClass + ")"),								// U+1039 as asat
			new Regex ("(?<![\u1000-\u1021\u103F])\u103B(?=" + consonantClass + ")"),	// medial RA before its consonant
			new Regex ("\u1036[\u102F\u1030]"),									// anusvara before U
		};

		static readonly Regex[] unicodeMarks = {
			new Regex ("\u103E"),													// medial HA
			new Regex (UnicodeKinzi),												// kinzi
			new Regex ("[\u102B\u102C\u1036\u1037]\u103A|(?<!\u1031[\u1000-\u1021])\u103A\u1038"),	// asat after a sign, before visarga (not Zawgyi's E, consonant, medial YA)
			new Regex ("(?<=[\u1000-\u1021\u103B-\u103E])\u1031(?!" + consonantClass + ")"),	// E after its consonant
		};

		/// <summary>
		/// Zawgyi when the text shows more of Zawgyi's marks than of Unicode's; Unicode otherwise
		/// (also for empty or non-Myanmar text).
		/// </summary>
		public static MyanmarFontType DetectEncoding (string text)
		{
			if (string.IsNullOrEmpty (text))
				return MyanmarFontType.Unicode;

			int zawgyi = zawgyiMarks.Sum (r => r.Matches (text).Count);
			int unicode = unicodeMarks.Sum (r => r.Matches (text).Count);
			return (zawgyi > unicode) ? MyanmarFontType.Zawgyi : MyanmarFontType.Unicode;
		}

		public static string ConvertZawgyiToUnicode (string text)
		{
			if (string.IsNullOrEmpty (text))
				return text;

			StringBuilder mapped = new StringBuilder (text.Length + 8);
			foreach (char c in text) {
				string unicode;
				if (zawgyiToUnicode.TryGetValue (c, out unicode))
					mapped.Append (unicode);
				else
					mapped.Append (c);
			}

			string result = zeroAsWa.Replace (mapped.ToString (), "\u101D");
			result = zawgyiSyllable.Replace (result, ReorderZawgyiSyllable);
			result = result.Replace ("\u1025\u102E", "\u1026").Replace ("\u1025\u103A", "\u1009\u103A");
			return result.Replace (Kinzi.ToString (), UnicodeKinzi);
		}

		static string ReorderZawgyiSyllable (Match m)
		{
			string rest = m.Groups [5].Value;
			StringBuilder sb = new StringBuilder ();

			if (rest.IndexOf (Kinzi) >= 0)
				sb.Append (UnicodeKinzi);
			sb.Append (m.Groups [4].Value);
			for (int i = 0; i < rest.Length - 1; i++) {
				if (rest [i] == '\u1039')
					sb.Append (rest, i, 2);
			}
			if (rest.IndexOf ('\u103B') >= 0)
				sb.Append ('\u103B');
			if (m.Groups [2].Success)
				sb.Append ('\u103C');
			if (rest.IndexOf ('\u103D') >= 0)
				sb.Append ('\u103D');
			if (rest.IndexOf ('\u103E') >= 0)
				sb.Append ('\u103E');
			if (m.Groups [1].Success || m.Groups [3].Success)
				sb.Append ('\u1031');

			// Signs in Unicode's order: upper vowels, lower vowels, AA, anusvara, dot below, asat,
			// visarga (an asat right after AA stays with it).
			sb.Append (m.Groups [6].Value.OrderBy (SignRank).ToArray ());
			return sb.ToString ();
		}

		static int SignRank (char c)
		{
			switch (c) {
			case '\u102D': case '\u102E': case '\u1032': return 1;
			case '\u102F': case '\u1030': return 2;
			case '\u102B': case '\u102C': return 3;
			case '\u1036': return 4;
			case '\u1037': return 5;
			case '\u103A': return 6;
			case '\u1038': return 7;
			default: return 0;
			}
		}

		public static string ConvertUnicodeToZawgyi (string text)
		{
			if (string.IsNullOrEmpty (text))
				return text;

			return unicodeSyllable.Replace (text, BuildZawgyiSyllable);
		}

		static string BuildZawgyiSyllable (Match m)
		{
			char letter = m.Groups [2].Value [0];
			string stacked = m.Groups [3].Value;
			bool kinzi = m.Groups [1].Success;
			bool ya = m.Groups [4].Success, ra = m.Groups [5].Success;
			bool wa = m.Groups [6].Success, ha = m.Groups [7].Success;
			string signs = m.Groups [9].Value;
			StringBuilder sb = new StringBuilder ();

			if (m.Groups [8].Success)
				sb.Append ('\u1031');
			if (ra)
				sb.Append (wideConsonants.IndexOf (letter) >= 0 ? '\u107E' : '\u103B');

			char glyph;
			if (stacked.Length > 0 && ligatureToZawgyi.TryGetValue (letter + stacked, out glyph)) {
				sb.Append (glyph);
			} else {
				bool lower = stacked.Length > 0 || wa || ha || signs.IndexOfAny (new[] { '\u102F', '\u1030' }) >= 0;
				sb.Append ((letter == '\u1014' && lower) ? '\u108F' : letter);
				if (stacked.Length > 0)
					sb.Append (stackedToZawgyi.TryGetValue (stacked [1], out glyph) ? glyph.ToString () : stacked);
			}

			if (kinzi) {
				// Kinzi joins a following I, II or anusvara into one glyph when no medial is between.
				char combined = '\u1064';
				if (!ya && !wa && !ha && signs.Length > 0) {
					if (signs [0] == '\u102D') combined = '\u108B';
					else if (signs [0] == '\u102E') combined = '\u108C';
					else if (signs [0] == '\u1036') combined = '\u108D';
					if (combined != '\u1064')
						signs = signs.Substring (1);
				}
				sb.Append (combined);
			}

			if (ya)
				sb.Append ((wa || ha) ? '\u107D' : '\u103A');
			if (wa && ha)
				sb.Append ('\u108A');
			else if (wa)
				sb.Append ('\u103C');
			else if (ha) {
				// HA joins a following U or UU into one glyph.
				if (signs.StartsWith ("\u102F")) {
					sb.Append ('\u1088');
					signs = signs.Substring (1);
				} else if (signs.StartsWith ("\u1030")) {
					sb.Append ('\u1089');
					signs = signs.Substring (1);
				} else
					sb.Append ('\u103D');
			}

			// Short U and UU under a medial YA, RA or a stacked letter.
			bool tall = ya || ra || stacked.Length > 0;
			signs = signs.Replace ("\u102D\u1036", "\u108E").Replace ("\u102B\u103A", "\u105A").Replace ('\u103A', '\u1039');
			if (tall)
				signs = signs.Replace ('\u102F', '\u1033').Replace ('\u1030', '\u1034');
			sb.Append (signs);
			return sb.ToString ();
		}
	}
}
