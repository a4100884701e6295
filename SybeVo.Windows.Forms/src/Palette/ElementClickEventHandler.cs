namespace SybeVo.Windows.Forms.Palette {
	/// <summary>
	/// Handles a click on a palette element.
	/// </summary>
	public delegate void ElementClickEventHandler(object sender, ElementClickEventArgs e);
}
