using System.Media;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

/// <summary>
/// A Metro message box whose text may hold links; it is shown without a caller-supplied owner when
/// the program cannot start far enough to have a main window.
/// </summary>
public class LinkMessageBox : MetroMessageBox
{
    public LinkMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        : base(null, null)
    {
        MessageText = text;
        Text = caption;
        Buttons = buttons;
        MessageBoxIcon = icon;
        MessageHasLinks = true;
    }

    /// <summary>Plays the system sound that goes with <paramref name="icon"/>.</summary>
    public static void PlaySound(MessageBoxIcon icon)
    {
        SystemSound sound = icon switch
        {
            MessageBoxIcon.Error => SystemSounds.Hand,
            MessageBoxIcon.Warning => SystemSounds.Exclamation,
            MessageBoxIcon.Question => SystemSounds.Question,
            MessageBoxIcon.Information => SystemSounds.Asterisk,
            _ => null,
        };

        sound?.Play();
    }
}
