namespace Zaldaren.Win32;

/// <summary>
///		Styles of window which can be displayed by WPF.
/// </summary>
public enum WindowStyle
{
    /// <summary>
    /// No style has been specified.
    /// </summary>
    None,

    /// <summary>
    /// The default "Classic" Windows style.
    /// </summary>
    Classic,

    /// <summary>
    /// The Windows XP style (light blue header).
    /// </summary>
    XP,

    /// <summary>
    /// The Vista style (semi-transparent header).
    /// </summary>
    Vista,

    /// <summary>
    /// The style designed for Win7.
    /// </summary>
    Aero
}
