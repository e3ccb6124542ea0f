using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Asks the host for the summary of a recent project file: its thumbnail and whether it is a cloud project.
	/// </summary>
	public class StartPageSummaryEventArgs : EventArgs
	{
		public StartPageSummaryEventArgs(string filename)
		{
			Filename = filename;
		}

		public string Filename { get; }

		public Image Thumbnail { get; set; }

		public bool IsCloudProject { get; set; }
	}
}
