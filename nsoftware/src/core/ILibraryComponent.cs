namespace nsoftware.core {
	/// <summary>
	/// A component of the library.
	/// </summary>
	internal interface ILibraryComponent {
	}
}
