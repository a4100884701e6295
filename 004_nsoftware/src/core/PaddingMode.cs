namespace nsoftware.core;

/// <summary>
/// Starts at 1; a default of 0 matches no member.
/// </summary>
public enum PaddingMode : int
{
	None = 1,
	PKCS7 = 2,
	Zeros = 3,
}
