namespace Zaldaren.Win32;

/// <summary>
///		CBT Event Handler delegate.
/// </summary>
public delegate void CBTEventHandler(object sender, CBTEventArgs e);
