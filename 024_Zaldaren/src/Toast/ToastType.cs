namespace Zaldaren.Toast;

/// <summary>
///     Describes the type of toast required.
/// </summary>
public enum ToastType
{
    /// <summary>
    ///     Displayed when an error occurs.
    /// </summary>
    Error,

    /// <summary>
    ///     Displayed to communicate success.
    /// </summary>
    Success,

    /// <summary>
    ///     Displays generic information on the toast.
    /// </summary>
    Info,

    /// <summary>
    ///     Displays a persistent toast that requires manual dismissal.
    /// </summary>
    Persistent,

    /// <summary>
    /// Values follow declaration order with Error at zero, so inserting a member shifts the value
    /// of every later one.
    /// </summary>
    Content,
    Warning,
    SuccessNoClose,
    ErrorNoClose,

    /// <summary>
    ///     Announces an update of the program; it stays until dismissed.
    /// </summary>
    AppUpdate,

    /// <summary>
    ///     Reports on work done in the cloud.
    /// </summary>
    Cloud
}
