using System;
using MessagePack;
using Zaldaren.Doubles;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model
{
	/// <summary>
	/// Type of the asset being downloaded.
	/// </summary>
	public enum AssetDownloadType
	{
		/// <summary> An Zaldaren asset </summary>
		[Key(0)]
		ZaldarenAsset,
		/// <summary> A generic file </summary>
		[Key(1)]
		FileAsset,
		/// <summary> The setup executable for updates and installation of new apps </summary>
		[Key(2)]
		SetupExecutable,
	}

	/// <summary>
	/// Integer keys serialize as an array in index order. Never reuse or reorder indices 0 to 5,
	/// and add new fields with the next index.
	/// </summary>
	[MessagePackObject]
	/// <summary>
	/// Result of an asset download operation, including status and any error information.  
	/// </summary>
	public class AssetsDownloadsRequestResult
	{
		/// <summary>
		/// Unique request ID for this download operation.
		/// </summary>
		[Key(0)]
		public string RequestID { get; set; }

		/// <summary>
		/// Current state of the download operation.
		/// </summary>
		[Key(1)]
		public string State { get; set; }

		/// <summary>
		/// Category the download belongs to (e.g., themes, shapes, files).
		/// </summary>
		[Key(2)]
		public string Category { get; set; }

		/// <summary>
		/// Human-readable message describing the result or reason for failure.
		/// </summary>
		[Key(3)]
		public string Message { get; set; }

		/// <summary>
		///  The message is Html encoded
		/// </summary>
		[Key(4)]
		public bool WasMessageHtmlEncoded { get; set; } = false;

		/// <summary>
		/// Absolute path of the file(s) downloaded. Null if file copy failed.
		/// </summary>
		[Key(5)]
		public string FilePath { get; set; }

		/// <inheritdoc />
		public override string ToString()
	{
		return $"Asset Download Request: RequestID={RequestID}, State={State}, Category={Category}, Message={Message}, FilePath={FilePath}";
	}
	}
}
