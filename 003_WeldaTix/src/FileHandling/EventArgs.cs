using System;

namespace WeldaTix.FileHandling
{
	/// <summary>
	/// A message the FileHandler wants shown; the handler sets the user's answer.
	/// </summary>
	public class ShowMessageBoxEventArgs : EventArgs
	{
		public ShowMessageBoxEventArgs(string message, MessageBoxButton buttons, MessageBoxIcon icon)
		{
			Message = message;
			Buttons = buttons;
			Icon = icon;
		}

		public string Message { get; private set; }
		public MessageBoxButton Buttons { get; private set; }
		public MessageBoxIcon Icon { get; private set; }
		public DialogResult DialogResult { get; set; }
	}

	public class DocumentDirtyChangedEventArgs : EventArgs
	{
		public DocumentDirtyChangedEventArgs(bool newValue)
		{
			NewValue = newValue;
		}

		public bool NewValue { get; private set; }
	}

	public class DocumentFileNameChangedEventArgs : EventArgs
	{
		public DocumentFileNameChangedEventArgs(string newName)
		{
			NewName = newName;
		}

		public string NewName { get; private set; }
	}

	/// <summary>
	/// A value the FileHandler asks the user for, such as a PDF password; the handler sets the
	/// answer and the value entered.
	/// </summary>
	public class UserInputRequestedEventArgs : EventArgs
	{
		public UserInputRequestedEventArgs(string value, string title, string label, bool isPassword, UserInputRequestReason reason)
		{
			Value = value;
			Title = title;
			Label = label;
			IsPassword = isPassword;
			Reason = reason;
			DialogResult = DialogResult.Cancel;
		}

		public string Value { get; set; }
		public string Title { get; private set; }
		public string Label { get; private set; }
		public bool IsPassword { get; private set; }
		public UserInputRequestReason Reason { get; private set; }
		public DialogResult DialogResult { get; set; }
	}
}
