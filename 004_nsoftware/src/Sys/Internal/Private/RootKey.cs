namespace nsoftware.Sys.Internal.Private;

/// <summary>
/// The high bit marks these as predefined handles; 0x80000001 is the current-user root.
/// </summary>
public enum RootKey : uint
{
	HKEY_CLASSES_ROOT = 0x80000000,
	HKEY_CURRENT_USER = 0x80000001,
	HKEY_LOCAL_MACHINE = 0x80000002,
	HKEY_USERS = 0x80000003,
}
