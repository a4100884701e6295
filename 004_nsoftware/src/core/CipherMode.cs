namespace nsoftware.core;

/// <summary>
/// Explicit numbering starts at 1, so a zeroed value names no mode.
/// </summary>
public enum CipherMode : int
{
	CBC = 1,
	ECB = 2,
	OFB = 3,
	CFB = 4,
	CTS = 5,
}
