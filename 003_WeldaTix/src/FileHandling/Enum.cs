namespace WeldaTix.FileHandling
{
	/// <summary>
	/// Representations of the System.Windows.Forms.DialogResult enumeration
	/// </summary>
	public enum DialogResult
	{
		/// <summary>
		/// Numbering starts at zero and does not match the WinForms DialogResult values, so convert
		/// by name, not by cast.
		/// </summary>
		OK,
		Cancel,
		Yes,
		No		
	}

	/// <summary>
	/// Representations of the System.Windows.Forms.MessageBoxButton enumeration
	/// </summary>
	public enum MessageBoxButton
	{
		OK,
		OKCancel,
		AbortRetryIgnore,
		YesNoCancel,
		YesNo,
		RetryCancel
	}

	/// <summary>
	/// Representations of the System.Windows.Forms.MessageBoxIcon enumeration
	/// </summary>
	public enum MessageBoxIcon
	{
		/// <summary>
		/// These values differ from the WinForms MessageBoxIcon numbers; map by name.
		/// </summary>
		None,
		Error,
		Question,
		Exclamation,
		Information
	}

	/// <summary>
	/// Determines the reason why password is requested
	/// </summary>
	public enum UserInputRequestReason
	{
		Unknown,
		PdfUserPassword,
		PdfMasterPassword
	}
}	// end of namespace WeldaTix.FileHandling
