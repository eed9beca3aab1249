/// <summary>
/// Three font kinds with fixed integer values zero through two.
/// </summary>
public enum CustomFontType { regualar = 0, regularExtended = 1, thai = 2 }
