using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.Common.Interfaces;

/// <summary>
/// A delegate definition for when a continuation action has occurred.
/// </summary>
public delegate void ContinuationEventHandler(object sender, ContinuationCancelEventArgs args);
