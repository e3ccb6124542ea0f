namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// The host product as seen by the sign-in flow: its display name, its signed-out prompt
  /// behaviour and the window that owns its dialogs.
  /// </summary>
  public interface ISubscriptionApplication
  {
    /// <summary>
    /// Indicates the actual product name being used. Useful for unbranding scenarios.
    /// </summary>
    string ProductName { get; }

    /// <summary>
    /// Specifies the buttons to show in the signed out social messenger dialog.
    /// </summary>
    SignedOutMessageBoxButtons SignedOutButtons { get; }

    /// <summary>
    /// Indicates whether this product is ready to sign in.
    /// </summary>
    bool IsReady { get; }

    /// <summary>
    /// Executes the logic that should be performed for a signed out
    /// social messenger prompt.
    /// </summary>
    bool ExecuteSignedOutAction();

    /// <summary>
    /// Gets the parent window (Win32 interface)
    /// </summary>
    System.Windows.Forms.IWin32Window GetParentWindow();
  }
}
