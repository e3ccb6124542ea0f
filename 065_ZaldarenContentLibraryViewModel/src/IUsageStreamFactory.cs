namespace Zaldaren.ContentLibrary.ViewModel;

using System.IO;

/// <summary>
/// Backing storage for usage data. Check Exists before calling Open.
/// </summary>
public interface IUsageStreamFactory
{
	// ReSharper disable UnusedMemberInSuper.Global
	bool Exists { get; }
	Stream Open();
	void Save(Stream stream);
	void Delete();
	// ReSharper restore UnusedMemberInSuper.Global
}
