using System.Windows;

namespace Zaldaren.Wpf;

public enum LinkMessageBoxButtons
{
    /// <summary>
    /// Members are kept in this order because other code may depend on their numeric values.
    /// </summary>
    OK, // Do not change the order of these members.
    YesNo,
    RetryCancel,
    SignInCancel,
    DeleteKeep,
    OKCancel,
    YesNoCancel,
    None,
    // Other spellings of OK and OKCancel that callers use.
    Ok = OK,
    OkCancel = OKCancel,
}
