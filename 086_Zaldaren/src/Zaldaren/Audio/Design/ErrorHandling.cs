using System.Windows.Forms;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Audio.Design;

/// <summary>
///     Error handling.
/// </summary>
public sealed class ErrorHandling
{
    /// <summary>
    /// This static field is shared by all callers and holds the text of the most recent error.
    /// </summary>
    private static string lasterrortext = string.Empty;

    /// <summary>
    ///     Gets the last error.
    /// </summary>
    public static string LastError => lasterrortext;

    /// <summary>
    ///     Shows the error.
    /// </summary>
    /// <param name="errorcode">The error code.</param>
    public static void ShowError(int errorcode)
    {
        ShowError(errorcode, string.Empty);
    }

    /// <summary>
    ///     Shows the error.
    /// </summary>
    /// <param name="errorcode">The error code.</param>
    /// <param name="info">The info.</param>
    public static void ShowError(int errorcode, string info)
    {
        ShowError(errorcode, info, null);
    }

    /// <summary>
    ///     Shows the error.
    /// </summary>
    /// <param name="errorcode">The error code.</param>
    /// <param name="parentform">The parent form.</param>
    public static void ShowError(int errorcode, Form parentform)
    {
        ShowError(errorcode, string.Empty, parentform);
    }

    /// <summary>
    ///     Shows the error.
    /// </summary>
    /// <param name="errorcode">The error code.</param>
    /// <param name="info">The info.</param>
    /// <param name="parentform">The parent form.</param>
    public static void ShowError(int errorcode, string info, Form parentform)
    {
        switch (errorcode)
        {
            case 0:
                // Codes that are not listed leave the previous text in place and show it again.
                lasterrortext = Properties.Resources.Error0;
                break;
            case 1:
                lasterrortext = Properties.Resources.Error1;
                break;
            case 2:
                lasterrortext = Properties.Resources.Error2;
                break;
            case 3:
                lasterrortext = Properties.Resources.Error3;
                break;
            case 4:
                lasterrortext = Properties.Resources.Error4;
                break;
            case 5:
                lasterrortext = Properties.Resources.Error5;
                break;
            case 6:
                lasterrortext = Properties.Resources.Error6;
                break;
            case 7:
                lasterrortext = Properties.Resources.Error7;
                break;
            case 8:
                // Code 8 includes the extra info when it is given; the info must not be null, or
                // Length throws.
                lasterrortext = info.Length == 0 ? Properties.Resources.Error8B : string.Format(Properties.Resources.Error8A, info);
                break;
            case 9:
                lasterrortext = Properties.Resources.Error9;
                // Code 9 is informational, so it shows an information box with the parent form and
                // returns without showing the error box.
                MessageBoxEx.Show(parentform, lasterrortext, Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            case 10:
                lasterrortext = Properties.Resources.Error10;
                break;
        }

        // The error box is shown without the parent form, even when one is passed.
        MessageBoxEx.ShowError(lasterrortext);
    }
}
