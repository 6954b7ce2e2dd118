using System;

/// <summary>
/// Font Type Enum
/// </summary>
public enum FontType
{
    /// <summary>
    /// Unicode is 0, so a default FontType is Unicode.
    /// </summary>
    Unicode,
    Zawgyi
}
