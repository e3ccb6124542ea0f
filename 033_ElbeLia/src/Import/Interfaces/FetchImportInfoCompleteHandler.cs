using System.Collections.Generic;
namespace ElbeLia.Import.Interfaces;

/// <summary>
/// Delegate method that is called when FetchImportInfo has successfully completed.
/// </summary>
public delegate void FetchImportInfoCompleteHandler(IList<SlideInfo> slides);
