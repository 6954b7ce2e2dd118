/*
 * Declares enumerations with no explicit values, so each member's integer is its zero-based
 * position. AdsType lists banner sizes and interstitial orientations inside the Quadevel
 * namespace, while CountryCode and AdType sit in the global namespace.
 */
namespace Quadevel
{
    public enum AdsType
    {
        Banner
    , LargeBanner
    , IntestitialPortrait
    , InterstitialLandscape
    }

}

/// <summary>
/// Members are language names rather than country codes; Haitian and Creole are two separate
/// members with consecutive values.
/// </summary>
public enum CountryCode
{
	Afrikaans,
	Albanian,
	Arabic,
	Armenian,
	Azerbaijani,
	Basque,
	Belarusian,
	Bengali,
	Bosnian,
	Bulgarian,
	Catalan,
	Cebuano,
	Chichewa,
	Chinese_Simplified,
	Chinese_Traditional,
	Croatian,
	Czech,
	Danish,
	Dutch,
	English,
	Esperanto,
	Estonian,
	Filipino,
	Finnish,
	French,
	Galician,
	Georgian,
	German,
	Greek,
	Gujarati,
	Haitian,
	Creole,
	Hausa,
	Hebrew,
	Hindi,
	Hmong,
	Hungarian,
	Icelandic,
	Igbo,
	Indonesian,
	Irish,
	Italian,
	Japanese,
	Javanese,
	Kannada,
	Kazakh,
	Khmer,
	Korean,
	Lao,
	Latin,
	Latvian,
	Lithuanian,
	Macedonian,
	Malagasy,
	Malay,
	Malayalam,
	Maltese,
	Maori,
	Marathi,
	Mongolian,
	Myanmar,
	Nepali,
	Norwegian,
	Persian,
	Polish,
	Portuguese,
	Punjabi,
	Romanian,
	Russian,
	Serbian,
	Sesotho,
	Sinhala,
	Slovak,
	Slovenian,
	Somali,
	Spanish,
	Sundanese,
	Swahili,
	Swedish,
	Tajik,
	Tamil,
	Telugu,
	Thai,
	Turkish,
	Ukrainian,
	Urdu,
	Uzbek,
	Vietnamese,
	Welsh,
	Yiddish,
	Yoruba,
	Zulu

}

public enum AdType
{
	Interstitial,
	Video,
	Incentivized,
	Banner
}
