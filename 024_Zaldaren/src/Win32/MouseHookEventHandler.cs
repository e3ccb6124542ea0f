namespace Zaldaren.Win32;

/// <summary>
///		Handler delegate for the MouseHookEvent event.
/// </summary>
public delegate void MouseHookEventHandler(object sender, MouseHookEventArgs e);
