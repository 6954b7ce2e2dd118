using System;

/// <summary>
/// Language Type Enum
/// </summary>
public enum LanguageType
{
    /// <summary>
    /// English is 0, so a default LanguageType is English.
    /// </summary>
    English,
    Myanmar
}
