namespace nsoftware.core {
	/// <summary>
	/// A component of the library.
	/// </summary>
	internal interface ips62c18bq {
	}
}
