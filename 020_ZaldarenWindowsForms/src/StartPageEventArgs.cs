using System;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Handler signatures for start page and summary events.
	/// </summary>
	public delegate void StartPageEventHandler(object sender, StartPageEventArgs e);
	public delegate void StartPageSummaryEventHandler(object sender, StartPageSummaryEventArgs e);

	/// <summary>
	/// The project file a start page entry asks to create or open, and whether to edit it as a template.
	/// </summary>
	public class StartPageEventArgs : EventArgs
	{
		public StartPageEventArgs(string fileName, bool editAsTemplate = false, bool commandLine = false)
		{
			FileName = fileName;
			EditAsTemplate = editAsTemplate;
			CommandLine = commandLine;
		}

		public string FileName { get; }

		public bool EditAsTemplate { get; }

		/// <summary>True when the file was named on the program's command line, not chosen on the start page.</summary>
		public bool CommandLine { get; }
	}
}
